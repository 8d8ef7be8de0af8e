/*
 * Resolves engine paths, user and shared data folders, language and culture through a registry
 * helper, and loads the engine and product into a context. LoadEngine creates the preferences and
 * system objects, settles language and culture, wires preferences, units and system together, then
 * calls LoadProduct. LoadProduct resets the product dictionaries, reads Product.xml from the
 * product's configuration folder, and fills resources, URL, data, an optional product object and a
 * version string. LoadSettings parses settings.xml from the configuration folder and then the
 * resources folder into one static settings object. All instances share that object, and
 * LoadEngine discards it when language or culture changes.
 */
using System;
using System.IO;
using System.Xml;
using TELRETIA.Common;
using XML = TELRETIA.Common.XML;

namespace Autodesk.TELRETIA.Common
{
	public class TELRETIAEnvironment
	{
		public enum PathType
		{
			Engine = 0,
			Modules,
			Resources,
			Configuration,
			AssemblyCache,
			Help,
			Graphics,
			eProduct,
			Bin
		};

		public TELRETIAEnvironment()
		{
		}
		
		/// <summary>
		/// The name is stored on this instance's registry helper, which every registry-backed query
		/// of this class goes through.
		/// </summary>
		public TELRETIAEnvironment(string DedicatedVersionName)
		{
			this.Reg.DedicatedVersionName = DedicatedVersionName;
		}
		
		/// <summary>
		/// Each instance owns its own helper; the getters and setters below only forward to it.
		/// </summary>
		global::TELRETIA.Common.TELRETIARegistry Reg = new global::TELRETIA.Common.TELRETIARegistry();
		
		/// <summary>
		/// Static, so all instances share one settings object. It is null until LoadSettings runs,
		/// and LoadEngine sets it back to null when the language or culture differs from the last
		/// applied pair, which makes the next LoadSettings call parse again.
		/// </summary>
		static TELRETIASettings SettingsRef = null;

		/// <summary>
		/// The name fixes both the file and the class, e.g. "Foo" gives Foo.dll and
		/// TELRETIA.Foo.Application. Returns null when the file is absent or the load fails.
		/// </summary>
		public TELRETIAApplicationInstance LoadStandardExtension(string Name)
		{
			// The module path is joined to the file name without a separator, so it must already
			// end with one.
			string FileName = this.GetModulePath(PathType.Engine, Name) + Name + ".dll";
			if (File.Exists(FileName))
			{
				TELRETIAApplicationInstance Instance = new TELRETIAApplicationInstance();
				if (Instance.LoadExtension(FileName, "TELRETIA." + Name + ".Application"))
					return Instance;
					
				return null;
			}
			return null;
		}

		public string GetEngineVersion()
		{
			return Reg.GetEngineVersion();
		}
		
		public string GetUserLocation()
		{
			return GetUserLocation(true, false);
		}

		/// <summary>
		/// Builds AppData\Autodesk\TELRETIA, then the engine version and resources name as asked, and
		/// creates the folder. Returns "" if it still does not exist after creation.
		/// </summary>
		public string GetUserLocation(bool Version, bool Resources)
		{
			string Location = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			Location += @"\Autodesk\TELRETIA";
			if (Version)
				Location += @"\" + GetEngineVersion();
			if (Resources)
				Location += @"\" + GetResourcesName();
			
			// CreateDirectory also creates missing parent folders and leaves an existing folder as
			// it is, so repeated calls return the same path.
			DirectoryInfo Dir = Directory.CreateDirectory(Location);
			if (Dir.Exists)
				return Location;
				
			return "";
		}

		public string GetCommonDataLocation()
		{
			return GetCommonDataLocation(true, false);
		}

		public string GetCommonDataLocation(bool Version, bool Resources)
		{
			// On Win32NT with major version 6 or higher, the folder named by %PUBLIC% replaces the
			// common application data folder as the base; earlier systems keep the latter.
			bool WindowsVista = 
				Environment.OSVersion.Platform == PlatformID.Win32NT && 
				Environment.OSVersion.Version.Major >= 6;

			string Location = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (WindowsVista)
				Location = Environment.ExpandEnvironmentVariables(@"%PUBLIC%");
			Location += @"\Autodesk\TELRETIA";
			// The result is the base, the fixed TELRETIA subpath, then the engine version and the
			// resources name if requested; the parameterless overload adds only the version.
			if (Version)
				Location += @"\" + GetEngineVersion();
			if (Resources)
				Location += @"\" + GetResourcesName();

			DirectoryInfo Dir = Directory.CreateDirectory(Location);
			if (Dir.Exists)
				return Location;
				
			return "";
		}
		
		public int GetLanguage()
		{
			return Reg.GetLanguage();
		}

		public void SetLanguage(int Lang)
		{
			Reg.SetLanguage(Lang);
		}

		public string GetCultureInfo()
		{
			return Reg.GetCultureInfo();
		}
		
		public string GetCultureInfo(bool ForLanguage)
		{
			return Reg.GetCultureInfo(ForLanguage);
		}
		
		public void SetCultureInfo(string CultureInfo)
		{
			Reg.SetCultureInfo(CultureInfo);
		}

		public string GetResourcesName()
		{
			return Reg.GetResourcesName();
		}
		
		public string GetVersionName()
		{
			return Reg.GetVersionName();
		}

		public string GetDocumentsLocation()
		{
			return Reg.GetDocumentsPath();
		}
		
		public void SetDocumentsLocation(string Location)
		{
			Reg.SetDocumentsPath(Location);
		}

		/// <summary>
		/// The cast keeps only the numeric value, so PathType must stay in the same order as
		/// TELRETIARegistry.RegPathType.
		/// </summary>
		public string GetPath(PathType Path)
		{
			return Reg.GetPath((TELRETIARegistry.RegPathType)Path);
		}
		
		public string GetPath(PathType Path, string ContextName)
		{
			return Reg.GetPath((TELRETIARegistry.RegPathType)Path, ContextName);
		}

		public string GetModulePath(PathType Path, string ModuleName)
		{
			return Reg.GetModulePath((TELRETIARegistry.RegPathType)Path, ModuleName);
		}
		
		public string GetUserModulePath(PathType Path, string ModuleName)
		{
			return Reg.GetUserModulePath((TELRETIARegistry.RegPathType)Path, ModuleName);
		}
		
		public string[] GetUserModulesPaths()
		{
			return Reg.GetUserModulesPaths();
		}

		/// <summary>
		/// Copies the flat application context into a full context, runs the context overload, then
		/// copies the outcome back, so the caller receives the loaded preferences, units and system
		/// and the resolved language.
		/// </summary>
		public bool LoadEngine(ref TELRETIAApplicationContext Context)
		{
			TELRETIAContext C = new TELRETIAContext();
			TELRETIAContext.Set(ref C, ref Context);
			bool Result = LoadEngine(ref C);
			TELRETIAContext.Set(ref Context, ref C);
			return Result;
		}

		/// <summary>
		/// Same copy-in, copy-back wrapper as the LoadEngine overload above, this time around
		/// LoadProduct.
		/// </summary>
		public bool LoadProduct(ref TELRETIAApplicationContext Context)
		{
			TELRETIAContext C = new TELRETIAContext();
			TELRETIAContext.Set(ref C, ref Context);
			bool Result = LoadProduct(ref C);
			TELRETIAContext.Set(ref Context, ref C);
			return Result;
		}
		
		public void StartService()
		{
			// Stopping first turns this call into a restart of the service.
			StopService();
			
			// The engine path is used as a directory prefix and must end with a separator.
			string Path = GetPath(PathType.Engine) + @"AREXService.exe";
			
			try
			{
				System.Diagnostics.Process.Start(Path);
			}
			catch(Exception)
			{
				// A failed start is only logged; the caller gets no result.
				TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eSERVICE_START_FAIL, Path);
			}
		}
		
		public void StopService()
		{
			// Every process with the service name is killed. If one Kill throws, the rest of the
			// loop is skipped and a single stop failure is logged.
			System.Diagnostics.Process [] Services = TELRETIARemoting.GetProcessesByName(@"AREXService");
			
			try
			{
				if (Services.Length > 0)
				{
					foreach (System.Diagnostics.Process P in Services)
						P.Kill();
				}
			}
			catch(Exception)
			{
				TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eSERVICE_STOP_FAIL);
			}
		}

		/// <summary>
		/// Returns false when the preferences or system object cannot be created, when the engine
		/// path is empty, or when preferences, units or system end up null. On success it also
		/// loads the product, but the result of that step is not passed on.
		/// </summary>
		public bool LoadEngine(ref TELRETIAContext Context)
		{
			// Holds the name of the current step, so the catch below can report where the failure
			// happened.
			string CommentMsg = "";

			CommentMsg = "Step: EngineVersion";
			// Only a non-empty client version replaces the version the registry helper already
			// holds. It is set before any path in this method is read.
			if ((Context.Control.EngineVersion != "") && (Context.Control.EngineVersion != null))
			{
				Reg.EngineVersion = Context.Control.EngineVersion;
			}

			string EnginePath = GetPath(PathType.Engine);
			// Preferences

			try
			{
				// A null result is turned into an exception, so it is logged with the same
				// preferences error code as a load failure and the method returns false.
				Context.Engine.Preferences = (IREXPreferences)TELRETIAApplicationCaller.CreateAssemblyClass(EnginePath + @"AREXPreferences.dll", @"TELRETIA.AREXPreferences.TELRETIAPreferences");
				if (Context.Engine.Preferences == null)
					throw new System.Exception("Preferences class does not implement correct IREXPreferences interface!");
			}
			catch (Exception Ex)
			{
				TELRETIALogger.Set(@"Engine");
				TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_LOAD_PREFERENCES, Ex.Message);
				return false;
			}

			// System
			try
			{
				// Same pattern for the system object, logged under its own error code.
				Context.Engine.System = (IREXSystem)TELRETIAApplicationCaller.CreateAssemblyClass(EnginePath + @"AREXSystem.dll", @"TELRETIA.AREXSystem.TELRETIASystem");
				if (Context.Engine.System == null)
					throw new System.Exception("System class does not implement correct IREXSystem interface!");
			}
			catch (Exception Ex)
			{
				TELRETIALogger.Set(@"Engine");
				TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_LOAD_SYSTEM, Ex.Message);
				return false;
			}

			try
			{
				// Language & GetCultureInfo
				CommentMsg = "Step: GetLanguage";
				// Resolution first uses the client's language id, then the client's culture name,
				// then the stored environment values. The first two set both halves on the helper
				// by deriving the missing one through the resources manager. For example, Language
				// -1 with culture "fr-FR" stores the culture and derives the id from it.
				if (Context.Control.Language != -1)
				{ // Use from client
					Reg.Language = Context.Control.Language;
					Context.Control.CultureInfoName = Reg.CultureInfo = Autodesk.Common.AResourcesControl.Manager.GetCultureInfoName(Reg.Language);
				}
				else if (Context.Control.CultureInfoName != "")
				{ // Use from client cultureinfo name
					Reg.CultureInfo = Context.Control.CultureInfoName;
					Context.Control.Language = Reg.Language = Autodesk.Common.AResourcesControl.Manager.GetLanguage(Reg.CultureInfo);
				}
				else
				{ // Use from environment - general
					Context.Control.Language = GetLanguage();
					Context.Control.CultureInfoName = GetCultureInfo();
					
					if (Context.Control.Language == -1)
						Context.Control.Language = GetLanguage();
					if (Context.Control.CultureInfoName == "")
						Context.Control.CultureInfoName = GetCultureInfo();
				}

				// If neither value was found, both the helper and the context fall back to id 1
				// paired with en-US.
				if ((Context.Control.Language == -1) && (Context.Control.CultureInfoName == ""))
				{
					Reg.Language = Context.Control.Language = 1;
					Reg.CultureInfo = Context.Control.CultureInfoName = "en-US";
				}

				// Comparing with the last applied pair detects a language or culture change.
				// Clearing the shared settings makes the next LoadSettings call parse the files
				// again.
				if ((Reg.OldCultureInfo != Reg.CultureInfo) || (Reg.OldLanguage != Reg.Language))
				{ 
					Reg.OldCultureInfo = Reg.CultureInfo;
					Reg.OldLanguage = Reg.Language;
					SettingsRef = null;
				}

				// References
				CommentMsg = "Step: EnginePath";
				// An empty engine path ends the load with false and writes no log entry.
				if (EnginePath == "")
					return false;

				CommentMsg = "Step: Preferences";
				if(Context.Engine.Preferences != null)
				{
					CommentMsg = "Step: Preferences.Units";
					// Units are taken from preferences here, before the units system is applied to
					// them below.
					Context.Engine.Units = Context.Engine.Preferences.Units();

					CommentMsg = "Step: Preferences.System";
					Context.Engine.Preferences.System = Context.Engine.System;
				}

				CommentMsg = "Step: Units";
				if (Context.Engine.Units != null)
				{
					CommentMsg = "Step: Units.UnitsSystem";
					Context.Engine.Units.UnitsSystem = Context.Control.UnitsSystem;
				}

				CommentMsg = "Step: System";
				if (Context.Engine.System != null)
				{
					CommentMsg = "Step: System.Context";
					// The system object is given this context object itself, not a copy.
					Context.Engine.System.Context = Context;
				}
				
				CommentMsg = "Step: End";
				
				// The manager is reset to null whatever the caller passed in.
				Context.Engine.Manager = null;

				if ((Context.Engine.Preferences == null) || 
					(Context.Engine.Units == null) ||
					(Context.Engine.System == null))
					return false;
			}
			catch (Exception Ex)
			{
				TELRETIALogger.Set(@"Engine");
				TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_LOAD_ENGINE, CommentMsg + @" / " + EnginePath + @" / " + Ex.Message);
				return false;
			}
			
			LoadProduct(ref Context);

			return true;
		}

		/// <summary>
		/// Rebuilds the product part of the context from Product.xml. Any exception, including one
		/// from a duplicate dictionary key, is logged with the product error code and returns
		/// false.
		/// </summary>
		public bool LoadProduct(ref TELRETIAContext Context)
		{
			try
			{
				// Class and library start empty, so the product object is created only when
				// Product.xml supplies both.
				TELRETIAProductData PD = new TELRETIAProductData();
				PD.Object.Class = "";
				PD.Object.Library = "";
				
				// Cleared first because the Add calls below throw on keys left by an earlier load;
				// a product name that the caller gave is kept.
				string CallerName = TELRETIAContext.GetObject(@"TELRETIA_ProductName", ref Context.Product.Data);
				Context.Product.References.Clear();
				Context.Product.Resources.Clear();
				Context.Product.Data.Clear();
				if (CallerName != "")
					Context.Product.Data.Add(@"TELRETIA_ProductName", CallerName);
					
				// LoadProductData may add a name mapped from the product type, so the name is read
				// again afterwards.
				if (!LoadProductData(ref Context, ref PD))
					return false;

				string ProductName = TELRETIAContext.GetObject(@"TELRETIA_ProductName", ref Context.Product.Data);
				// If the name is still empty, the enum name of the product type is used for the
				// path lookup.
				if (ProductName == "")
					ProductName = Context.Product.Type.ToString();

				if ( (PD.Object.Class != "") && (PD.Object.Library != "") )
				{
					// Load product object
					object Obj = TELRETIAApplicationCaller.CreateAssemblyClass(GetPath(PathType.Engine, ProductName) + PD.Object.Library, PD.Object.Class);
					if (Obj != null)
						Context.Product.References.Add(@"TELRETIA_ProductObject", Obj);
				}

				// A Data element named TELRETIA_URL or TELRETIA_ProductName makes Add throw. The catch below
				// then returns false.
				Context.Product.Resources.Add(@"TELRETIA_Icon", PD.Icon);
				Context.Product.Resources.Add(@"TELRETIA_AboutBitmap", PD.About);
				Context.Product.Data.Add(@"TELRETIA_URL", PD.URL);

				if (PD.Data != null)
				{ // Generic product data
					// Data pairs from Product.xml are added after the fixed URL entry.
					foreach (string S in PD.Data.Keys)
						Context.Product.Data.Add(S, PD.Data[S]);
				}
				
				// Load product information
				if (PD.Information != "")
				{
					try
					{
						System.Reflection.Assembly Asm;
						if (!object.ReferenceEquals((Asm = System.Reflection.Assembly.LoadFrom(GetPath(PathType.Engine, ProductName) + PD.Information)), null))
							Context.Product.Data.Add(@"ProductVersion", Asm.GetName().Version.Major.ToString() + @"." + Asm.GetName().Version.Minor.ToString());
					}
					catch (System.Exception)
					{
					}
				}

				return true;
			}
			catch (Exception Ex)
			{
				TELRETIALogger.Set(@"Engine");
				TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_LOAD_PRODUCT, Ex);
				return false;
			}
		}
		
		/// <summary>
		/// Exposes the shared static settings object and has no setter.
		/// </summary>
		public TELRETIASettings Settings
		{ // Read only
			get
			{
				return SettingsRef;
			}
		}
		
		/// <summary>
		/// Resolves the product name, finds its configuration folder and parses Product.xml into
		/// ProductData. An empty folder or a missing file logs a warning and returns false, and any
		/// exception is logged and returns false.
		/// </summary>
		public bool LoadProductData(ref TELRETIAContext Context, ref TELRETIAProductData ProductData)
		{
			try
			{
				string ProductName = TELRETIAContext.GetObject(@"TELRETIA_ProductName", ref Context.Product.Data);
				if ((ProductName == "") || (ProductName == null))
				{
					ProductName = MapTypeForName(Context.Product.Type);
					// The mapped name is stored so that LoadProduct can read it back under the
					// same key.
					Context.Product.Data.Add(@"TELRETIA_ProductName", ProductName);
				}
				if ((ProductName == "") || (ProductName == null))
					return false;

				string Folder = GetPath(PathType.Configuration, ProductName);
				if (Folder == "")
				{
					TELRETIALogger.Set(@"Engine");
					TELRETIALogger.Log(TELRETIAWarnings.WarningCode.eENGINE_PRODUCT_NOINFO, ProductName);
					return false;
				}

				string FullPath = Folder + @"\Product.xml";
				if (!File.Exists(FullPath))
				{
					TELRETIALogger.Set(@"Engine");
					TELRETIALogger.Log(TELRETIAWarnings.WarningCode.eENGINE_PRODUCT_NOINFO, ProductName + @" / " + FullPath);
					return false;
				}

				return LoadProductXML(FullPath, ref ProductData);
			}
			catch (Exception Ex)
			{
				TELRETIALogger.Set(@"Engine");
				TELRETIALogger.Log(@"Load product xml data exception!", Ex);
				return false;
			}
		}
		
		/// <summary>
		/// Only the five listed interface types have names. Every other value, including None,
		/// yields "", which makes LoadProductData return false.
		/// </summary>
		public static string MapTypeForName(TELRETIAInterfaceType Type)
		{
			switch(Type)
			{
				case TELRETIAInterfaceType.Revit:
					return "Revit";
				case TELRETIAInterfaceType.ESOP:
					return "ESOP";
				case TELRETIAInterfaceType.RCAD:
					return "RCad";
				case TELRETIAInterfaceType.Robot:
					return "Robot";
				case TELRETIAInterfaceType.CBSPro:
					return "CBSPro";
			}
			return "";
		}
		
		/// <summary>
		/// SettingsRef is assigned before parsing because the helpers add entries into it. Once it
		/// is non-null, later calls return true without reading the files. The resources file is
		/// read only if the configuration file succeeded, and both add to the same lists.
		/// </summary>
		public bool LoadSettings()
		{
			if (SettingsRef != null)
				return true; // Already loaded

			SettingsRef = new TELRETIASettings();

			return LoadSettings(GetPath(PathType.Configuration)) && LoadSettings(GetPath(PathType.Resources));
		}

		private bool LoadSettings(string Folder)
		{
			try
			{
				string SuffixName = "";

				string Path = Folder;
				if (Path == "")
				{
					TELRETIALogger.Set(@"Engine");
					TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_BAD_ENV, System.Environment.StackTrace.ToString());
					return false;
				}

				string FullPath = Path + @"\" + "settings" + SuffixName + ".xml";
				// A missing file is logged under the units-preferences error code and returns
				// false.
				if (!File.Exists(FullPath))
				{
					TELRETIALogger.Set(@"Engine");
					TELRETIALogger.Log(TELRETIAErrors.ErrorCode.ePREFS_LOAD_UNITS, FullPath);
					return false;
				}

				return LoadSettingsXML(FullPath);
			}
			catch (Exception Ex)
			{
				TELRETIALogger.Set(@"Engine");
				TELRETIALogger.Log(@"Load settings xml data exception!", Ex);
				return false;
			}
		}

		private bool LoadProductXML(string FileName, ref TELRETIAProductData ProductData)
		{
			try
			{
           			// Setting XmlResolver to null means external references in the file are not
           			// resolved. Only XmlException is caught here; other exceptions reach the
           			// caller's catch.
           			XmlDocument D = new XmlDocument();
				D.XmlResolver = null;
           			D.Load(FileName);
				// Only top-level TELRETIAProduct elements are parsed; everything else is ignored.
				if (D.HasChildNodes)
					for (int i = 0; i < D.ChildNodes.Count; i++)
            				if (D.ChildNodes[i].Name == @"TELRETIAProduct")
							if (!ParseProductXMLNode(D.ChildNodes[i], ref ProductData))
								return false;
			}
			catch (XmlException Ex)
			{
				TELRETIALogger.Set(@"Engine");
				TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eXML_PARSER_FATAL, Ex);
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Walks the element tree depth-first and checks every node against each known name. Icon,
		/// About, URL, Information and the Object attributes take the last occurrence, while Data
		/// elements add up. A duplicate Data name makes Dictionary.Add throw an ArgumentException,
		/// which is not an XmlException, so it reaches LoadProductData's catch.
		/// </summary>
		private bool ParseProductXMLNode(XmlNode Node, ref TELRETIAProductData ProductData)
		{
			try
			{
				if (XML.REXXML.IsNode(Node, @"Object"))
				{
					ProductData.Object.Type = TELRETIAProductObjectType.None;
					XmlAttribute A = Node.Attributes[@"Type"];
					if (A != null)
					{
						// Any Type value other than Assembly or COM leaves None.
						if (A.Value == @"Assembly")
							ProductData.Object.Type = TELRETIAProductObjectType.Assembly;
						if (A.Value == @"COM")
							ProductData.Object.Type = TELRETIAProductObjectType.COM;
					}
					A = Node.Attributes[@"Library"];
					if (A != null)
						ProductData.Object.Library = A.Value;
					A = Node.Attributes[@"Class"];
					if (A != null)
						ProductData.Object.Class = A.Value; 
				}
				if (XML.REXXML.IsNode(Node, @"Icon"))
				{
					XmlAttribute A = Node.Attributes[@"Name"];
					if (A != null)
						ProductData.Icon = A.Value; 
				}
				if (XML.REXXML.IsNode(Node, @"About"))
				{
					XmlAttribute A = Node.Attributes[@"Name"];
					if (A != null)
						ProductData.About = A.Value; 
				}
				if (XML.REXXML.IsNode(Node, @"URL"))
				{
					XmlAttribute A = Node.Attributes[@"Name"];
					if (A != null)
						ProductData.URL = A.Value; 
				}
				if (XML.REXXML.IsNode(Node, @"Information"))
				{
					XmlAttribute A = Node.Attributes[@"Library"];
					if (A != null)
						ProductData.Information = A.Value; 
				}
				if (XML.REXXML.IsNode(Node, @"Data"))
				{
					if (ProductData.Data == null)
						ProductData.Data = new System.Collections.Generic.Dictionary<string, string>();
					
					ProductData.Data.Add(XML.REXXML.GetAttributeAsString(Node, @"Name"), XML.REXXML.GetAttributeAsString(Node, @"Object")); 
				}

				if (Node.HasChildNodes)
				{
					for (int i = 0; i < Node.ChildNodes.Count; i++)
						if (!ParseProductXMLNode(Node.ChildNodes[i], ref ProductData))
							return false;
				}
			}
			catch (XmlException Ex)
			{
				TELRETIALogger.Set(@"Engine");
				TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eXML_PARSER_FATAL, Ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Expects ROXML at the top, settings below it, and languages and regionals inside
		/// settings; other elements are skipped at each level.
		/// </summary>
		private bool LoadSettingsXML(string FullPath)
		{
			try
			{
           			XmlDocument D = new XmlDocument();
				D.XmlResolver = null;
           			D.Load(FullPath);
				if (D.HasChildNodes)
				{
					for (int i = 0; i < D.ChildNodes.Count; i++)
            				if (D.ChildNodes[i].Name == @"ROXML")
							if (!ParseSettingsXMLROXML(D.ChildNodes[i]))
								return false;
				}
			}
			catch (XmlException Ex)
			{
				TELRETIALogger.Set(@"Engine");
				TELRETIALogger.Log(@"Parse settings xml data exception!", Ex);
				return false;
			}
			return true;
		}

		private bool ParseSettingsXMLROXML(XmlNode Node)
		{
			if (Node.HasChildNodes)
			{
				for (int i = 0; i < Node.ChildNodes.Count; i++)
        				if (Node.ChildNodes[i].Name == @"settings")
						if (!ParseSettingsXMLSettings(Node.ChildNodes[i]))
							return false;
			}

			return true;
		}

		private bool ParseSettingsXMLSettings(XmlNode Node)
		{
			if (Node.HasChildNodes)
			{
				for (int i = 0; i < Node.ChildNodes.Count; i++)
				{
        				if (Node.ChildNodes[i].Name == @"languages")
					{
						string Languages = XML.REXXML.GetAttributeAsString(Node.ChildNodes[i], @"list");
						if ((Languages != null) && (Languages != ""))
						{
							// The list is split on semicolons, so "en-US;de-DE" adds two entries.
							// A trailing semicolon adds an empty string, and duplicates are kept.
							foreach (string L in Languages.Split(';'))
								SettingsRef.Languages.Add(L);
				        	}
				    	}
				    
					if (Node.ChildNodes[i].Name == @"regionals")
						if (!ParseSettingsRegionals(Node.ChildNodes[i]))
							return false;
				}
			}

			return true;
		}

		private bool ParseSettingsRegionals(XmlNode Node)
		{
			if (Node.HasChildNodes)
			{
				for (int i = 0; i < Node.ChildNodes.Count; i++)
				{
        				if (Node.ChildNodes[i].Name == @"regional")
					{
						// Each regional element becomes one entry, added in document order.
						TELRETIARegional R = new TELRETIARegional();
						R.Country = XML.REXXML.GetAttributeAsString(Node.ChildNodes[i], @"country");
						R.Language = XML.REXXML.GetAttributeAsString(Node.ChildNodes[i], @"language");
						R.Name = XML.REXXML.GetAttributeAsString(Node.ChildNodes[i], @"name");
						R.CountryCode = XML.REXXML.GetAttributeAsInteger(Node.ChildNodes[i], @"countrycode");
						R.LCID = XML.REXXML.GetAttributeAsInteger(Node.ChildNodes[i], @"LCID");
						R.Supported = XML.REXXML.GetAttributeAsBool(Node.ChildNodes[i], @"supported");
						SettingsRef.Regionals.Add(R);
				    	}
				}
			}

			return true;
		}
		
		/// <summary>
		/// Private forwards to the registry helper's key accessors.
		/// </summary>
		private Microsoft.Win32.RegistryKey GetEngineKey()
		{
			return Reg.GetEngineKey();
		}

		private Microsoft.Win32.RegistryKey GetEngineKey(bool Version)
		{
			return Reg.GetEngineKey(Version);
		}

		private Microsoft.Win32.RegistryKey GetEngineUserKey()
		{
			return Reg.GetEngineUserKey();
		}

		private Microsoft.Win32.RegistryKey GetEngineUserKey(bool Version, bool Create)
		{
			return Reg.GetEngineUserKey(Version, Create);
		}
	}
}
