using System;
using System.GAC;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;


namespace TELRETIA.Common
{
    /// <summary>
    /// Main class for storage intalled TELRETIA versions.
    /// </summary>
    internal class REXGAC
    {
        string REXGACPath;

        /// <summary>
        /// The only one constructor of single instance.
        /// </summary>
        public REXGAC(String Path)
        {
            // Assemblies are looked up directly in this folder, not in subfolders.
            REXGACPath = Path;

            //  Add the event handler for handling assembly
            //  resolution.
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Subscribes for the life of the AppDomain; every instance adds another handler.
            currentDomain.AssemblyResolve +=
              new ResolveEventHandler(TELRETIAResolveEventHandler);
        }

        /// <summary>
        /// Find the assembly for script evaluation.
        /// </summary>
        /// <param name="sender">The object that is trying to resolve the assembly</param>
        /// <param name="args">The event arguments.</param>
        /// <returns>The assembly that either was found in the TELRETIA GAC, or null</returns>
        private Assembly TELRETIAResolveEventHandler(object sender, ResolveEventArgs args)
        {
            string[] s;
            //  Load the referenced assembly          
            string fileName = "";
            bool cont;

            Assembly MyAssembly, objExecutingAssembly;
            objExecutingAssembly = Assembly.GetExecutingAssembly();

            AssemblyName[] referenced = objExecutingAssembly.GetReferencedAssemblies();

            // Only names this assembly references are redirected; any other request falls through
            // and returns null.
            foreach (System.Reflection.AssemblyName onerf in referenced)
            {
                cont = false;

                s = onerf.FullName.Split(',');


                // Matches on the simple name alone, so a different version or key with the same
                // name still maps to the same file.
                if (s[0] == args.Name.Split(',')[0])
                {      
                    cont = true;
                }


                if (cont)
                {
                    // File name is the simple name plus ".dll"; an .exe dependency is never found
                    // here.
                    fileName = Path.Combine(REXGACPath, args.Name.Split(',')[0]) + ".dll";
                    break;
                }
            }

            // fileName stays empty when nothing matched, and File.Exists returns false for an
            // empty path.
            if (System.IO.File.Exists(fileName))
            {
                MyAssembly = Assembly.LoadFrom(fileName);
                return MyAssembly;
            }

            return null;
        }
    }

    /// <summary>
    /// Check the external dependencies of the TELRETIA.
    /// </summary>
    internal class TELRETIADependency
    {
        #region TELRETIA Cache

        /// <summary>
        /// Check the whole TELRETIA 
        /// </summary>
        /// <param name="CacheFolder"></param>
        /// <returns></returns>
        static public bool CheckSystem(string CacheFolder)
        {
            bool ret = true;

            if (Directory.Exists(CacheFolder))
            {
                string[] files = Directory.GetFiles(CacheFolder);

                foreach (string f in files)
                {
                    string ext = Path.GetExtension(f).ToLower();
                    if (ext == ".dll" || ext == ".exe")
                    {
                        // Files containing "interop." anywhere in their path are skipped; a folder
                        // name containing it skips every file.
                        if (f.ToLower().IndexOf("interop.") < 0)
                        {
                            // Checks all files even after a failure; the result is false if any
                            // single check failed.
                            ret &= CheckAssembly(Path.GetFileNameWithoutExtension(f), Path.GetFileName(f), CacheFolder);
                        }
                    }
                }
            }

            return ret;
        }


        static public Assembly LoadGACAssembly(string AssemblyName)
        {
            try
            {
                IAssemblyEnum AsmEnum = AssemblyCache.CreateGACEnum();
                IAssemblyName AsmName;
                string asmName;

                // Walks the whole GAC and returns the first entry whose simple name matches
                // case-insensitively, whatever its version.
                while (AssemblyCache.GetNextAssembly(AsmEnum, out AsmName) == 0)
                {
                    asmName = AssemblyCache.GetName(AsmName);

                    if (asmName.ToLower() == AssemblyName.ToLower())
                    {
                        string asmFullName = AssemblyCache.GetDisplayName(AsmName, ASM_DISPLAY_FLAGS.ALL);
                        // Loads by full display name so the exact GAC version found is bound.
                        return Assembly.Load(asmFullName);
                    }

                }
            }
            catch
            {
            }
            return null;
        }

        static public string GetAssemblyLocation(string AssemblyName, string AssemblyFile, out string AssemblyFullName)
        {
            try
            {
                IAssemblyEnum AsmEnum = AssemblyCache.CreateGACEnum();
                IAssemblyName AsmName;
                string asmName;

                while (AssemblyCache.GetNextAssembly(AsmEnum, out AsmName) == 0)
                {
                    asmName = AssemblyCache.GetName(AsmName);

                    if (asmName.ToLower() == AssemblyName.ToLower())
                    {
                        string codebase = AssemblyCache.GetCodeBaseURL(AsmName);

                        AssemblyFullName = AssemblyCache.GetDisplayName(AsmName, ASM_DISPLAY_FLAGS.ALL);
                        string token = "";
                        byte[] tokenArr = AssemblyCache.GetPublicKeyToken(AsmName);
                        foreach (byte one in tokenArr)
                        {
                            // Lowercase hex, two digits per byte, matching GAC folder naming.
                            token += one.ToString("x2");
                        }

                        string processorArchitecture = AssemblyCache.GetDisplayName(AsmName, ASM_DISPLAY_FLAGS.PROCESSORARCHITECTURE);
                        // Keeps only the text after "=", e.g. "processorArchitecture=MSIL" gives
                        // "MSIL".
                        processorArchitecture = processorArchitecture.Substring(processorArchitecture.IndexOf("=") + 1);

                        string version = AssemblyCache.GetVersion(AsmName).ToString();

                        // Builds the GAC folder for the architecture, e.g. root + "_MSIL",
                        // replacing the code base read above.
                        codebase = AssemblyCache.GetGACPath() + "_" + processorArchitecture;

                        codebase = Path.Combine(codebase, Path.Combine(AssemblyName, Path.Combine(version + "__" + token, AssemblyFile)));

                        return codebase;
                    }

                }
            }
            catch
            {
            }
            AssemblyFullName = "";
            return "";
        }

        static public bool CheckAssembly(string AssemblyName, string AssemblyFile, string CacheFolder)
        {
            try
            {
                string asmFullName = "";
                string codebase = GetAssemblyLocation(AssemblyName, AssemblyFile, out asmFullName);

                // Takes just the file name from the GAC path and looks for it in the cache folder.
                string assemblyLocation = Path.Combine(CacheFolder, Path.GetFileName(codebase));

                if (codebase != "")
                {
                    if (File.Exists(codebase))
                    {
                        FileVersionInfo fviInst = FileVersionInfo.GetVersionInfo(codebase);
                        FileVersionInfo fviCache = FileVersionInfo.GetVersionInfo(assemblyLocation);

                        Version vInst = new Version(fviInst.FileVersion);
                        Version vCache = new Version(fviCache.FileVersion);

                        // Replaces the GAC copy only when the cache file version is newer; equal
                        // or older versions are left alone.
                        if (vInst < vCache)
                        {
                            AssemblyCache.UnInstallAssembly(asmFullName);

                            if (!AssemblyCache.InstallAssembly(assemblyLocation))
                                return false;
                        }
                    }
                    else
                    {
                        if (!AssemblyCache.InstallAssembly(assemblyLocation))
                            return false;
                    }
                }
                else
                {
                    // No GAC entry: codebase is empty so assemblyLocation is the cache folder
                    // itself, and the file name is appended here.
                    if (!AssemblyCache.InstallAssembly(System.IO.Path.Combine(assemblyLocation, AssemblyFile)))
                        return false;
                }
            }
            catch
            {
                // Any failure, including a missing cache file or an unparsable file version,
                // counts as a failed check.
                return false;
            }
        
            return true;
        }
        #endregion

        static public string GetAssemblyInfo(string name)
        {
            return GetAssemblyInfo(name, false);
        }

        static public string GetAssemblyInfo(string name, bool gac)
        {
            try
            {
                Assembly assm;
                if (!gac)
                {
                    assm = Assembly.Load(name);
                }
                else
                {
                    assm = LoadGACAssembly(name);
                }

                if (assm != null)
                {
                    FileVersionInfo fi = FileVersionInfo.GetVersionInfo(assm.Location);

                    return assm.FullName + " (file version: " + fi.FileVersion + ")";
                }    
            }
            catch
            {
            }

            // Returned both when loading throws and when the GAC lookup finds nothing.
            return name + " - assembly does not exists!";
        }

        /// <summary>
        /// Get everything about the TELRETIA framework (dependency and libraries).
        /// </summary>
        /// <returns>Assembly information</returns>
        static public string GetTELRETIAInformation()
        {
            string info = "";
            // The first three come from the GAC, the rest by normal probing; parts are joined with
            // " | ".
            info += GetAssemblyInfo("Autodesk.TELRETIA.Common", true);
            info += " | " + GetAssemblyInfo("Autodesk.TELRETIA.Controls", true);
            info += " | " + GetAssemblyInfo("Autodesk.TELRETIA.Math", true);
            info += " | " + GetAssemblyInfo("AREXPreferences");
            info += " | " + GetAssemblyInfo("AREXSystem");
            info += " | " + GetAssemblyInfo("AREXService");

            return info;
        }
    }
}
