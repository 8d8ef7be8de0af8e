/*
 * Finds and reads the files of an installed module, each method building a TELRETIAEnvironment for
 * "2009" and asking it for the module's Configuration, Engine, Resources or Modules path.
 * Localized strings come from a satellite resources library, while icons, bitmaps and the library
 * version come from the module's own folders. LoadStandardExtension adds the module folder to
 * TELRETIASharedAssemblies.AdditionalDllPaths before loading, so the assembly resolver can also
 * search it for dependencies. Most missing files give an empty string or null.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Diagnostics;

namespace TELRETIA.Common
{
    /// <summary>
    /// Internal TELRETIA Engine handle of file accessibility
    /// </summary>
    internal static class TELRETIAAccessibility
    {
        /// <summary>
        /// Expects the library at the module's Resources path plus
        /// "\&lt;ModuleName&gt;.Resources.dll", and returns "" when that library cannot be loaded
        /// or GetString throws.
        /// </summary>
        public static string GetModuleString(string ModuleName, string ResourceNamespace, string StringName)
        {
            Autodesk.TELRETIA.Common.TELRETIAEnvironment version = new Autodesk.TELRETIA.Common.TELRETIAEnvironment("2009");
            string sFilename = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Resources, ModuleName) + "\\" + ModuleName + ".Resources.dll";

            Assembly MyAssembly = null;

            try
            {
                MyAssembly = System.Reflection.Assembly.LoadFile(sFilename);
            }
            catch { }

            if (MyAssembly != null)
            {
                // The base name ends with the culture, e.g.
                // TELRETIA.Frame.Resources.Strings.Texts.<culture>.
                ResourceManager Strings = new ResourceManager("TELRETIA." + ModuleName + "." + ResourceNamespace + "." + version.GetCultureInfo(), MyAssembly);
                try
                {
                    return Strings.GetString(StringName);
                }
                catch { }
            }
            return "";
        }


        public static string GetModuleDescription(string ModuleName)
        {
            // Reads TELRETIA_ModuleDescription from the
            // TELRETIA.<ModuleName>.Resources.Strings.Texts.<culture> resource set.
            return GetModuleString(ModuleName, "Resources.Strings.Texts", "TELRETIA_ModuleDescription");
        }

        /// <summary>
        /// True only when both the Modules root and the module's Engine path are known and the
        /// Engine path does not contain the root, compared case-insensitively; a module under the
        /// root, or any empty path, gives false.
        /// </summary>
        public static bool IsExternalModule(string ModuleName)
        {
            Autodesk.TELRETIA.Common.TELRETIAEnvironment version = new Autodesk.TELRETIA.Common.TELRETIAEnvironment("2009");

            string GenDir = version.GetPath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Modules);
            string ModDir = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Engine, ModuleName);
            if (!string.IsNullOrEmpty(GenDir) && !string.IsNullOrEmpty(ModDir) && ModDir.ToLower().IndexOf(GenDir.ToLower()) < 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Icons are tried first: Configuration path plus "\Extension.ico", then Engine path plus
        /// "Extension.ico", and the first that exists is returned unchanged. Configuration paths
        /// get "\" appended while Engine paths are joined directly, as in GetModuleVersion and
        /// LoadStandardExtension.
        /// </summary>
        public static Icon GetModuleIcon(string ModuleName)
        {
            Autodesk.TELRETIA.Common.TELRETIAEnvironment version = new Autodesk.TELRETIA.Common.TELRETIAEnvironment("2009");

            string FileName;

            FileName = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Configuration, ModuleName) + "\\" + "Extension.ico";

            if (File.Exists(FileName))
                return new Icon(FileName);

            FileName = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Engine, ModuleName) + "Extension.ico";

            if  (File.Exists(FileName))
                return new Icon(FileName);

            // Icons are tried before bitmaps; bitmap order is Configuration TELRETIA.bmp, Engine
            // TELRETIA.bmp, then ModuleName.bmp in each.
            FileName = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Configuration, ModuleName) + "\\" + "TELRETIA.bmp";

            if (!File.Exists(FileName))
            {
                FileName = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Engine, ModuleName) + "TELRETIA.bmp";
            }

            if (!File.Exists(FileName))
            { 
                FileName = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Configuration, ModuleName) + "\\" + ModuleName + ".bmp";            
            }

            if (!File.Exists(FileName))
            {
                FileName = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Engine, ModuleName) + ModuleName + ".bmp";
            }

            // FileName holds the first bitmap found, or the fourth candidate when none exists, in
            // which case null is returned.
            if (File.Exists(FileName))
            {
                using (Bitmap bmp = new Bitmap(FileName))
                if(bmp != null)
                {
                    for (int h = 0; h < bmp.Size.Height; h++)
		            {
                        for (int w = 0; w < bmp.Size.Width; w++)
		                {
			                // Pixels with equal alpha and within 5 of gray (212,208,200) on each
			                // channel are repainted in the system window color; (210,207,203)
			                // matches, (218,208,200) does not.
			                if( equalColors(bmp.GetPixel(w,h),Color.FromArgb(212,208,200))) 
			                {
				                bmp.SetPixel(w,h,SystemColors.Window);
			                }
		                }
	                }

                    // The icon is made from the recolored bitmap's handle before the using block
                    // disposes the bitmap.
                    IntPtr hIcon = bmp.GetHicon();
                    return Icon.FromHandle(hIcon);
                }
            }
            
            return null;
        }


        public static Version GetModuleVersion(string ModuleName)
        {
            Autodesk.TELRETIA.Common.TELRETIAEnvironment version = new Autodesk.TELRETIA.Common.TELRETIAEnvironment("2009");

            string FileName;

            FileName = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Engine, ModuleName) + ModuleName + ".dll";
            Version Ver = null;
            if (File.Exists(FileName))
            {
                System.Diagnostics.FileVersionInfo VersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(FileName);
                Ver = new Version(VersionInfo.ProductVersion);
            }
            return Ver;
        }


        /// <summary>
        /// Returns null when the Engine path plus "&lt;Name&gt;.dll" is absent or LoadExtension
        /// fails. The folder is added to AdditionalDllPaths only once and stays there even when
        /// loading fails, so TELRETIAAssemblyResolve keeps searching it.
        /// </summary>
        public static Autodesk.TELRETIA.Common.TELRETIAApplicationInstance LoadStandardExtension(string Name)
        {
            Autodesk.TELRETIA.Common.TELRETIAEnvironment version = new Autodesk.TELRETIA.Common.TELRETIAEnvironment("2009");
            string ModuleDir = version.GetModulePath(Autodesk.TELRETIA.Common.TELRETIAEnvironment.PathType.Engine, Name);
            string FileName = ModuleDir + Name + ".dll";
            if (File.Exists(FileName))
            {
                if (!TELRETIASharedAssemblies.AdditionalDllPaths.Contains(ModuleDir))
                {
                    TELRETIASharedAssemblies.AdditionalDllPaths.Add(ModuleDir);
                }

                Autodesk.TELRETIA.Common.TELRETIAApplicationInstance _telretiaApplication = new Autodesk.TELRETIA.Common.TELRETIAApplicationInstance();

                // The class name is fixed by convention: module "Frame" must provide
                // TELRETIA.Frame.Application.
                if (_telretiaApplication.LoadExtension(FileName, "TELRETIA." + Name + ".Application"))
                {
                    return _telretiaApplication;
                }
            }
            return null;
        }

        /// <summary>
        /// Alpha must match exactly and each of R, G and B may differ by at most eps; with eps 5
        /// and s.R 212, f.R passes from 207 to 217.
        /// </summary>
        private static bool equalColors(Color f, Color s)
        {
            int eps = 5;

            if (   f.A == s.A
                && f.R >= s.R-eps && f.R <= s.R+eps
                && f.G >= s.G-eps && f.G <= s.G+eps
                && f.B >= s.B-eps && f.B <= s.B+eps)
            {
                return true;
            }
            return false;
        }

    }
}
