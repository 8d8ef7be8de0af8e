using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using TELRETIA.Common;

namespace Autodesk.TELRETIA.Common
{
	/// <summary>
	/// Context of data parameters passed with TELRETIA Extensions Demand-Driven Environment
	/// </summary>
	public class TELRETIAApplicationContext 
	{
        /// <summary>
        /// Extension name
        /// </summary>
        public string Name;
        /// <summary>
        /// Extension description
        /// </summary>
        public string Description;
        /// <summary>
        /// Revit version name
        /// </summary>
        public string EngineVersion;
        /// <summary>
        /// Handler to the parent Windows
        /// </summary>
        public IWin32Window Parent;
        /// <summary>
        /// Revit language identificator
        /// </summary>
        public int Language;
        /// <summary>
        /// Revit units system
        /// </summary>
        public TELRETIAUnitsSystemType UnitsSystem;
        /// <summary>
        /// Execution mode
        /// </summary>
        public TELRETIAMode Mode;
        /// <summary>
        /// Extension control mode
        /// </summary>
        public TELRETIAControlMode ControlMode;
        /// <summary>
        /// Session information and current project data
        /// </summary>
        public TELRETIAProduct Product;
        /// <summary>
        /// Extension-level preferences
        /// </summary>
        public IREXPreferences Preferences;
        /// <summary>
        /// Unit conversion tools
        /// </summary>
        public IREXUnits Units;
        /// <summary>
        /// System Environment information
        /// </summary>
        public IREXSystem System;
        /// <summary>
        /// Extension manager
        /// </summary>
        public IREXManager Manager;
        /// <summary>
        /// Application execution result 
        /// </summary>
        public TELRETIAResultType Result;
		/// <summary>
		/// Revit Extension Data Context - default constructor
		/// </summary>
		public TELRETIAApplicationContext() 
		{
            // Parent stays null until a host supplies a window, so dialogs opened from this
            // context have no owner until then.
            Parent = null;
			// Language -1 means no language has been chosen yet; any valid identifier the host
			// sets replaces it.
			Language = -1;
			UnitsSystem = TELRETIAUnitsSystemType.Metric;
			Result = TELRETIAResultType.None;
            Name = "";
            Description = "";
            EngineVersion = "";
            Mode = TELRETIAMode.Dialog;
            ControlMode = TELRETIAControlMode.ModalDialog;

            Preferences = null;
            Units = null;
            System = null;
            Manager = null;

            // Product is assigned field by field, which compiles only if TELRETIAProduct is a struct;
            // as a class this would need an instance first.
            Product.Type = TELRETIAInterfaceType.None;
            Product.Objects = null;
            Product.Data = null;
            Product.Resources = null;
            Product.Product = null;
		}
	}

    /// <summary>
    /// TELRETIA Application Dynamic Caller interface
    /// </summary>
    public class TELRETIAApplicationCaller
    {
        /// <summary>
        /// One static reference shared by every caller, so loading a second extension replaces the
        /// first for all later Modal, Create, Show and Command calls.
        /// </summary>
        static IREXApplication Extension;

        /// <summary>
        /// Create a class based on Assembly
        /// </summary>
        /// <param name="File">Path to assembly binary file</param>
        /// <param name="InstanceName">Class name to construct</param>
        /// <returns>New Object based on Assembly class</returns>
        public static object CreateAssemblyClass(string File, string InstanceName)
        {
            //dynamically invoke a type and return a TELRETIA object
            try
            {
                // LoadFrom loads into the load-from context, and the assembly stays loaded until
                // the AppDomain ends; nothing here can unload it.
                Assembly extensionAssembly = Assembly.LoadFrom(File);

                if (Object.ReferenceEquals(extensionAssembly,null)) 
				{
                    return null;
				}

                // An empty class name returns null before CreateInstance.
                if (InstanceName == "") 
				{
                    return null;
				}

                // CreateInstance returns null when the type is not found, so a misspelled name
                // gives null, not an exception.
                return extensionAssembly.CreateInstance(InstanceName);
            }
            catch (Exception e)
            {
                // Set resets level and format through Init before logging, so a file name given
                // earlier to TELRETIALogger is kept but a custom format is lost.
                TELRETIALogger.Set(TELRETIALogger.LOG_ENGINE);
                TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_CREATE_ASSEMBLY, File + " / " + InstanceName +" / " + e.Message);
                return null;
            }
        }


        /// <summary>
        /// Load an extension (dynamic library)
        /// </summary>
        /// <param name="File">Path to dynamic library with TELRETIA Application class</param>
        /// <returns>true if extension is found and is a TELRETIA Application; false otherwise</returns>
        public static bool LoadExtension(string File)
        {
            // The class is named after the library, as for standard extensions: Name.dll holds
            // TELRETIA.Name.Application.
            return LoadExtension(File, "TELRETIA." + System.IO.Path.GetFileNameWithoutExtension(File) + ".Application");
        }

        /// <summary>
        /// Load an extension (dynamic library)
        /// </summary>
        /// <param name="File">Path to dynamic library with TELRETIA Application class</param>
        /// <param name="InstanceName">TELRETIA Application class name</param>
        /// <returns>true if extension is found and is a TELRETIA Application; false otherwise</returns>
        public static bool LoadExtension(string File,string InstanceName)
        {
            try
            {
                // The cast throws InvalidCastException when the class exists but does not
                // implement IREXApplication; the catch below logs that as eENGINE_APP_INTERFACE.
                Extension = (IREXApplication)CreateAssemblyClass(File, InstanceName);

                // Null covers a missing file, a missing type and an empty class name, because
                // CreateAssemblyClass logs each of these and returns null.
                if (Extension == null)
                {
                    TELRETIALogger.Set(TELRETIALogger.LOG_ENGINE);
                    TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_APP_INTERFACE);
                    return false;
                }

                return true;
            }
            catch(Exception e)
            {
                TELRETIALogger.Set(TELRETIALogger.LOG_ENGINE);
                TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_APP_INTERFACE, e.Message);
                return false;
            }
        }


        /// <summary>
        /// Release and unload extension
        /// </summary>
        public static void FreeExtension()
        {
            // This only drops the reference; the assembly stays loaded in the domain.
            Extension = null;
        }


        /// <summary>
        /// Invoke extension using Modal mode
        /// </summary>
        /// <param name="AppContext">Revit Context data</param>
        /// <returns>Application modal interface result</returns>
        public static bool Modal(ref TELRETIAApplicationContext AppContext)
        {
            // Throws NullReferenceException if no extension is loaded; callers must check that
            // LoadExtension returned true.
            return Extension.Modal(ref AppContext);
        }

        /// <summary>
        /// Invoke extension using Dialog mode
        /// </summary>
        /// <param name="AppContext">Revit Context data</param>
        /// <returns>Application dialog interface result</returns>
        public static bool Create(ref TELRETIAApplicationContext AppContext)
        {
            return Extension.Create(ref AppContext);
        }

        /// <summary>
        /// Invoke extension using Modal mode
        /// </summary>
        /// <param name="AppContext">Revit Context data</param>
        /// <returns>Application modal interface result</returns>
        public static bool Modal(ref TELRETIAContext AppContext)
        {
            // The TELRETIAContext overloads need the newer IREXApplication2 interface; an extension
            // with only IREXApplication gets false here instead of an exception.
            IREXApplication2 ext = Extension as IREXApplication2;

            if (ext != null)
                return ext.Modal(ref AppContext);

            return false;
        }

        /// <summary>
        /// Invoke extension using Dialog mode
        /// </summary>
        /// <param name="AppContext">Revit Context data</param>
        /// <returns>Application dialog interface result</returns>
        public static bool Create(ref TELRETIAContext AppContext)
        {
            IREXApplication2 ext = Extension as IREXApplication2;

            if(ext != null)
                return ext.Create(ref AppContext);

            return false;
        }

        /// <summary>
        /// Invoke the current extension to display itself visually with a standard Form
        /// </summary>
        /// <returns>true if extension has been found and displayed; false otherwise</returns>
        public static bool Show()
        {
            // Like Modal above, this throws if LoadExtension has not succeeded.
            return Extension.Show();
        }

        /// <summary>
        /// Close the held extension
        /// </summary>
        public static void Close()
        {
            Extension.Close();
        }

        /// <summary>
        /// GUI control to be displayed along with others when TELRETIA sessions starts
        /// </summary>
        /// <returns>Window Control (NULL if none)</returns>
        public static UserControl Control()
        {
            return Extension.Control();
        }

        /// <summary>
        /// Process a Windows program event
        /// </summary>
        /// <param name="EventStruct">Windows program event</param>
        /// <returns>Processed event if processed; NULL if not</returns>
        public static Object Event (ref TELRETIAEvent EventStruct)
        {
            return Extension.Event(ref EventStruct);
        }
        
        /// <summary>
        /// Process a TELRETIA command request with no return value
        /// </summary>
        /// <param name="CommandStruct">Extension command requested</param>
        /// <returns>response if processed; NULL if not</returns>
        public static Object Command(ref TELRETIACommand CommandStruct)
        {
            return Extension.Command(ref CommandStruct);
        }
    }


    /// <summary>
    /// Holds a loaded TELRETIA application instance. Call TELRETIAApplicationInstance.FreeExtension to release the extension reference.
    /// </summary>
    public class TELRETIAApplicationInstance
    {
        /// <summary>
        /// Each instance holds its own extension, so several can be loaded at once, unlike the
        /// static TELRETIAApplicationCaller.
        /// </summary>
        private IREXApplication2        ExtensionRef;
        /// <summary>
        /// AppDomainRef is never assigned here, so extensions load into the current domain.
        /// </summary>
        private AppDomain               AppDomainRef;

        /// <summary>
        /// Load an extension (dynamic library)
        /// </summary>
        /// <param name="File">Path to dynamic library with TELRETIA Application class</param>
        /// <returns>true if extension is found and is a TELRETIA Application; false otherwise</returns>
        public bool LoadExtension(string File)
        {
            return LoadExtension(File, "TELRETIA." + System.IO.Path.GetFileNameWithoutExtension(File) + ".Application");
        }

        /// <summary>
        /// Load an extension (dynamic library)
        /// </summary>
        /// <param name="File">Path to dynamic library with TELRETIA Application class</param>
        /// <param name="InstanceName">TELRETIA Application class name</param>
        /// <returns>true if extension is found and is a TELRETIA Application; false otherwise</returns>
        public bool LoadExtension(string File, string InstanceName)
        {
            try
            {
                // With no null check on InstanceName, a null name throws inside the try and is
                // logged as an interface error.
                ExtensionRef = (IREXApplication2)Assembly.LoadFrom(File).CreateInstance(InstanceName);

                if (ExtensionRef == null)
                {
                    TELRETIALogger.Set(TELRETIALogger.LOG_ENGINE);
                    TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_APP_INTERFACE);
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                TELRETIALogger.Set(TELRETIALogger.LOG_ENGINE);
                TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_APP_INTERFACE, e.Message);
                return false;
            }
        }


        /// <summary>
        /// Release and unload extension
        /// </summary>
        public void FreeExtension()
        {
            ExtensionRef = null;
        }

        /// <summary>
        /// Extension referenced
        /// </summary>
        public IREXApplication2 Extension
        {
            get { return this.ExtensionRef; }
        }
        
        

    }

    /// <summary>
    /// TELRETIA Application Extensions handling class
    /// </summary>
    public class TELRETIAAssemblies
    {
        /// <summary>
        /// Reference Revit Extensions Resolver
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Resolver arguments</param>
        /// <param name="VersionName">TELRETIA Engine version</param>
        /// <param name="ExecutingAssembly">Current Executing Assembly</param>
        public static Assembly Resolve(object sender, System.ResolveEventArgs args, string VersionName, Assembly ExecutingAssembly)
        {
            // The version name decides which install folders are searched for referenced
            // libraries.
            return TELRETIASharedAssemblies.TELRETIAAssemblyResolve(sender, args, VersionName, ExecutingAssembly);
        }


    }

}
