/*
 * Reads and writes the engine's registry settings: the installed engine version, its directories,
 * the interface language and culture, and the documents folder. Machine keys are tried under the
 * native view first and then the 32-bit view. User keys sit under the current user and, when
 * versioned, under the engine version. Install paths come from the machine keys and fall back to
 * the user keys, while language, culture and documents path read the user key first. Language and
 * culture are cached in static fields and derived from each other through Manager, and keys
 * returned by the Get...Key methods stay open for the caller to close.
 */
using System;
using Microsoft.Win32;
using System.Reflection;
using Autodesk.Common.AResourcesControl;
using System.IO;
using System.Collections.Generic;

namespace TELRETIA.Common
{
    class TELRETIARegistry
    {
        /// <summary>
        /// Cached engine version; an empty string makes GetEngineVersion look it up again.
        /// </summary>
        string EngineVersionVal;
        /// <summary>
        /// Version name that GetEngineVersion matches against each version subkey's VersionName
        /// value, and that GetPath and the module lookups append to paths.
        /// </summary>
        string DedicatedVersionNameVal;
        /// <summary>
        /// Set once GetEngineVersion has searched for the dedicated name, so later calls with a
        /// cached version do not search again.
        /// </summary>
        bool DedicatedVersionNameValSet;
        // Shared by every instance and set once here, so a new instance keeps the language,
        // culture and documents path that an earlier one found or was given.
        static int LanguageVal = -1;

        static string DocumentsPathVal = "";
        static string CultureInfoVal = "";
        static string OldCultureInfoVal;
        static int OldLanguageVal;

        public TELRETIARegistry()
        {
            EngineVersionVal = "";
            DedicatedVersionNameVal = "";
            DedicatedVersionNameValSet = false;
        }

        public string GetEngineVersion()
        {
            // Differentiate between:  Shell, Plugin, Customer, etc...
            if ( EngineVersionVal == "" || (EngineVersionVal != "" && (DedicatedVersionNameVal != "" && !DedicatedVersionNameValSet)) )
            {

                RegistryKey LocalMachine = Registry.LocalMachine;
                if (LocalMachine != null)
                {
                    RegistryKey Key = GetEngineMainKey();
                    if (Key == null)
                    {
                        // Without the main key the result is an empty string, which is not cached,
                        // so the next call looks again.
                        TELRETIALogger.Set("Engine");
                        TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_REG, "GetEngineVersion");
                        return "";
                    }

                    // First choice: the highest version subkey whose VersionName equals the
                    // dedicated name. Example: subkeys 8.2 and 8.13 that both match give 8.13,
                    // since System.Version compares each part as a number.
                    if (DedicatedVersionNameVal != "")
                    {
                        DedicatedVersionNameValSet = true;
                        string Version = "";
                        string[] SubKeys = Key.GetSubKeyNames();
                        foreach (string SubKeyS in SubKeys)
                        {
                            RegistryKey SubKey = Key.OpenSubKey(SubKeyS);
                            object ValueH = SubKey.GetValue("VersionName");
                            if (ValueH != null)
                            {
                                string VersionName = (string)ValueH;
                                if (VersionName == DedicatedVersionNameVal )
                                {
                                    if (Version != "")
                                    {
                                        if (new System.Version(SubKeyS) > new System.Version(Version))
                                            Version = SubKeyS;
                                    }
                                    else
                                        Version = SubKeyS;
                                }
                            }
                            SubKey.Close();
                        }
                        // With no match the search falls through to the Version value and then to
                        // the subkey names.
                        if (Version != "")
                        {
                            EngineVersionVal = Version;
                            Key.Close();
                            return EngineVersionVal;
                        }
                    }

                    // Second choice: an explicit Version value on the main key.
                    object ValueE = Key.GetValue("Version");
                    if (ValueE != null)
                    {
                        EngineVersionVal = (string)ValueE;
                        Key.Close();
                        return EngineVersionVal;
                    }

                    // The latest version key, compared as versions ("8.13" beats "8.2") and kept as
                    // named ("8.10" stays "8.10").
                    System.Version Version2 = null;
                    System.Version Value2;
                    string[] SubKeys2 = Key.GetSubKeyNames();

                    foreach (string SubKey in SubKeys2)
                    {
                        if (System.Version.TryParse(SubKey, out Value2))
                        {
                            if (Version2 == null || Value2 > Version2)
                                Version2 = Value2;
                        }
                    }

                    if (Version2 != null)
                    {
                        EngineVersionVal = Version2.ToString();
                        Key.Close();
                        return EngineVersionVal;
                    }

                    TELRETIALogger.Set("Engine");
                    TELRETIALogger.Log(TELRETIALogger.Level.CRITICAL, "No engine was installed! - version in registry not found!");

                    Key.Close();
                }
                Version Vers = Assembly.GetExecutingAssembly().GetName(false).Version;
                return Vers.Major.ToString() + "." + Vers.Minor.ToString();
            }
            return EngineVersionVal;
        }

        public RegistryKey GetEngineKey()
        {
            return GetEngineKey(true);
        }

        /// <summary>
        /// Opens the machine main key, native view first and Wow6432Node second. The caller owns
        /// and closes the returned key, and a null result is logged as a registry error.
        /// </summary>
        public RegistryKey GetEngineMainKey()
        {
            RegistryKey LocalMachine = Registry.LocalMachine;
            if (LocalMachine != null)
            {
                RegistryKey Key = LocalMachine.OpenSubKey("SOFTWARE\\Autodesk\\TELRETIA");
                if (Key == null)
                    Key = LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Autodesk\\TELRETIA");

                if (Key != null)
                {
                    return Key;
                }
            }

            TELRETIALogger.Set("Engine");
            TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_REG);
            return null;
        }
        
        public RegistryKey GetEngineKey(bool Version)
        {
            // Read before the main key is opened: GetEngineVersion closes the main key, and on Mono
            // that closes every open handle of it.
            string EngineVersion = Version ? GetEngineVersion() : "";
            RegistryKey Key = GetEngineMainKey();
            if (Key != null)
            {
                if (Version)
                {
                    // Null when no subkey exists for that version. The main key is closed in this
                    // branch, whereas with Version false it is returned open.
                    RegistryKey VersionKey = Key.OpenSubKey(EngineVersion);
                    Key.Close();
                    return VersionKey;
                }
                else
                    return Key;
            }


            TELRETIALogger.Set("Engine");
            TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_REG);
            return null;
        }

        public RegistryKey GetEngineUserKey()
        {
            return GetEngineUserKey(true, false);
        }

        /// <summary>
        /// With Create true any missing keys are created, while with Create false the method
        /// returns null as soon as one is missing. With Version true the key is per engine version,
        /// for example TELRETIA\8.1.
        /// </summary>
        public RegistryKey GetEngineUserKey(bool Version, bool Create)
        {
            RegistryKey User = Registry.CurrentUser;
            if (User != null)
            {
                RegistryKey Key = Create ? User.CreateSubKey("SOFTWARE\\Autodesk") : User.OpenSubKey("SOFTWARE\\Autodesk");
                if (Key != null)
                {
                    // Disposes the intermediate key once the returned subkey is open; the subkey
                    // itself stays open for the caller.
                    using (Key)
                    {
                        if(Version)
                            return Create ? Key.CreateSubKey("TELRETIA\\" + GetEngineVersion()) : Key.OpenSubKey("TELRETIA\\" + GetEngineVersion());
                        else
                            return Create ? Key.CreateSubKey("TELRETIA") : Key.OpenSubKey("TELRETIA");
                    }
                }
            }
            return null;
        }

        #region Path Registry

        public enum RegPathType
        {
		    Engine,		    //Path to Engine exe
		    Modules, 			//Path to Modules
		    Resources, 		//Path to Resources
		    Configuration,    //Path to Configuration
		    AssemblyCache, 	//Path to AssemblyCache
		    Help, 			//Path to Help
		    Graphics, 		//Path to Graphics
		    eProduct, 		//Path to a product (the Engine branch with a context name)
		    Bin 			//Path to Engine binaries (the Engine branch)
	    }
        #endregion

        #region Path Registry


        /// <summary>
        /// Reads VersionName from the versioned machine key; an empty string when the key or the
        /// value is missing.
        /// </summary>
        public string GetVersionName()
        {
            string VersionName = "";
            RegistryKey MainKey = GetEngineKey();
            if (MainKey == null)
                return VersionName;
            object valueRaw = MainKey.GetValue("VersionName");
            MainKey.Close();
            if (valueRaw != null)
                VersionName = (string)valueRaw;
            return VersionName;
        }

        public string GetPath(RegPathType Path)
        {
            return GetPath(Path, "Engine");
        }

        /// <summary>
        /// Machine keys win; the current user's keys are read only when the machine lookup gives
        /// null or an empty string.
        /// </summary>
        public string GetPath(RegPathType Path, string ContextName)
        {
            string OutPath = "";
            OutPath = GetPath(Path, ContextName, false);
            
            if(string.IsNullOrEmpty(OutPath))
                OutPath = GetPath(Path, ContextName, true);

            return OutPath;
        }

        /// <summary>
        /// Builds a directory from the Directories subkey. A product context uses the unversioned
        /// root key, and the engine uses the versioned key except for Modules, which sits on the
        /// root key. Engine, eProduct and Bin read the value named by the context, and Modules
        /// reads the Modules value. Resources adds the culture folder, and Configuration, Help and
        /// Graphics add a folder named after the enum member. AssemblyCache matches no branch and
        /// yields an empty string.
        /// </summary>
        public string GetPath(RegPathType Path, string ContextName, bool CurrentUser)
        {
            string OutPath = "";


            RegistryKey MainKey = null;
            if (ContextName != "" && ContextName != null && ContextName != "Engine")
            {
                if (CurrentUser)
                    MainKey = GetEngineUserKey(false, false);
                else
                    MainKey = GetEngineKey(false);
            }
            else
            {
                if (CurrentUser)
                    MainKey = GetEngineUserKey(Path != RegPathType.Modules, false);
                else
                    MainKey = GetEngineKey(Path != RegPathType.Modules);
            }
            if (MainKey != null)
            {
                string DedicatedPath = DedicatedVersionName;
                // Swaps MainKey for its Directories subkey and closes the parent at once; a
                // missing subkey leaves MainKey null and the result empty.
                using (RegistryKey EngineKey = MainKey)
                    MainKey = EngineKey.OpenSubKey("Directories");
                if (MainKey != null)
                {
                    if (Path == RegPathType.Engine || Path == RegPathType.eProduct || Path == RegPathType.Bin)
                    {
                        object valueRaw = MainKey.GetValue(ContextName);
                        if (valueRaw != null)
                        {
                            OutPath = (string)valueRaw;
                            // Example: the value C:\Apps\Tool\ with dedicated name Pro gives
                            // C:\Apps\Tool Pro\ once the trailing backslash is restored. The
                            // Engine context is not suffixed in this branch, but the Modules value
                            // below always is.
                            if (ContextName != "Engine" && DedicatedPath != null && DedicatedPath != "")
                                OutPath = CombineVersionName(OutPath, DedicatedPath);

                            // Results of the Engine and Modules branches end in a backslash; the
                            // Resources and subfolder branches end without one.
                            if (OutPath.Substring(OutPath.Length - 1, 1) != "\\")
                                OutPath += "\\";
                        }
                    }
                    if (Path == RegPathType.Modules)
                    {
                        object valueRaw = MainKey.GetValue("Modules");
                        if (valueRaw != null)
                        {
                            OutPath = (string)valueRaw;
                            if (DedicatedPath != null && DedicatedPath != "")
                                OutPath = CombineVersionName(OutPath, DedicatedPath);

                            if (OutPath.Substring(OutPath.Length - 1, 1) != "\\")
                                OutPath += "\\";
                        }
                    }
                    if (Path == RegPathType.Resources)
                    {
                        object valueRaw = MainKey.GetValue(ContextName);
                        if (valueRaw != null)
                        {
                            OutPath = (string)valueRaw;
                            if (ContextName != "Engine" && DedicatedPath != null && DedicatedPath != "")
                                OutPath = CombineVersionName(OutPath, DedicatedPath);
                            // Example: a language that maps to en-US gives the registry value
                            // followed by \en-US.
                            OutPath = System.IO.Path.Combine(OutPath, GetResourcesName());
                        }
                    }
                    if (Path == RegPathType.Configuration || Path == RegPathType.Help || Path == RegPathType.Graphics)
                    {
                        object valueRaw = MainKey.GetValue(ContextName);
                        if (valueRaw != null)
                        {
                            OutPath = (string)valueRaw;
                            if (ContextName != "Engine" && DedicatedPath != null && DedicatedPath != "")
                                OutPath = CombineVersionName(OutPath, DedicatedPath);
                            OutPath = System.IO.Path.Combine(OutPath, Path.ToString());
                        }
                    }
                    MainKey.Close();
                }
            }
            return OutPath;
        }

        /// <summary>
        /// Drops one trailing backslash, then appends a space and the name: C:\Apps\Tool\ and Pro
        /// give C:\Apps\Tool Pro.
        /// </summary>
        private string CombineVersionName(string Path, string VersionName)
        {
            if (Path.Substring(Path.Length - 1, 1) == "\\")
                Path = Path.Substring(0, Path.Length - 1);
            Path = Path + " " + VersionName;
            return Path;
        }

        /// <summary>
        /// Looks in the modules directory first. When the module folder is missing there, the first
        /// existing folder from GetUserModulePath wins, already carrying its subfolder; if none
        /// exists, the base path is still returned. Example: modules D:\M\, module Beam and Help
        /// give D:\M\Beam\Help. An empty modules path returns an empty string without trying user
        /// folders.
        /// </summary>
        public string GetModulePath(RegPathType Path, string ModuleName)
        {
            string OutPath = "";

            OutPath = GetPath(RegPathType.Modules);
            if (OutPath != "")
            {
                OutPath = System.IO.Path.Combine(OutPath, ModuleName) + "\\";
                if (!Directory.Exists(OutPath))
                {
                    string UserOutPath = GetUserModulePath(Path, ModuleName);
                    if(!string.IsNullOrEmpty(UserOutPath))
                    {
                        return UserOutPath;
                    }
                }
                if (Path == RegPathType.Configuration || Path == RegPathType.Help || Path == RegPathType.Graphics)
                    OutPath = System.IO.Path.Combine(OutPath, Path.ToString());
                if (Path == RegPathType.Resources)
                    OutPath = System.IO.Path.Combine(OutPath, GetResourcesName());
            }

            return OutPath;
        }

        /// <summary>
        /// Candidate roots in search order: first an External folder beside the modules directory,
        /// then each string value under UserModules on the machine root key. Example: modules
        /// D:\App\Modules\ gives D:\App\External\, or D:\App\External Pro\ with dedicated name Pro.
        /// </summary>
        public string[] GetUserModulesPaths()
        {
            List<string> OutPaths = new List<string>();

            string Path = GetPath(RegPathType.Modules);
            if (!string.IsNullOrEmpty(Path))
            {
                if (Path.EndsWith(@"\"))
                {
                    Path = Path.Remove(Path.Length - 1);
                }
                int index = Path.LastIndexOf(@"\");
                // A path with no backslash after its first character yields no External entry.
                if (index > 0)
                {
                    Path = Path.Remove(index, Path.Length - index);
                    if (DedicatedVersionName != "")
                    {
                        OutPaths.Add(Path + @"\External " + DedicatedVersionName + @"\");
                    }
                    else
                    {
                        OutPaths.Add(Path + @"\External\");
                    }
                }
            }

            RegistryKey key = GetEngineKey(false);
            if (key != null)
            {
                RegistryKey keyUserModules = key.OpenSubKey("UserModules");
                if (keyUserModules != null)
                {
                    if (keyUserModules.ValueCount > 0)
                    {
                        string[] keyUserModulesNames = keyUserModules.GetValueNames();
                        for (int i = 0; i < keyUserModulesNames.Length; i++)
                        {
                            object valueRaw = keyUserModules.GetValue(keyUserModulesNames[i]);
                            // Values of other types, such as DWORDs, are skipped.
                            if (valueRaw.GetType().Equals(typeof(string)))
                            {
                                // With a dedicated name, a value that does not already contain it
                                // is also listed with the name appended, ahead of the plain value,
                                // so the suffixed folder is tried first.
                                if (DedicatedVersionName != "")
                                {
                                    string Path2 = (string)valueRaw;
                                    if (Path2.IndexOf(DedicatedVersionName) < 0)
                                        OutPaths.Add(CombineVersionName(Path2, DedicatedVersionName));
                                }
                                OutPaths.Add((string)valueRaw);
                            }
                        }
                    }
                }
            }

            return OutPaths.ToArray();
        }

        /// <summary>
        /// Returns the first candidate root whose module folder exists after the same subfolder
        /// rules as GetModulePath are applied; an empty string when none does.
        /// </summary>
        public string GetUserModulePath(RegPathType Path, string ModuleName)
        {
            string[] Paths = GetUserModulesPaths();
            if (Paths != null)
            {
                if (Paths.Length > 0)
                {
                    for (int i = 0; i < Paths.Length; i++)
                    {
                        string OutPath = Paths[i];
                        if (OutPath != "")
                        {
                            OutPath = System.IO.Path.Combine(OutPath, ModuleName) + "\\";
                            if (Path == RegPathType.Configuration || Path == RegPathType.Help || Path == RegPathType.Graphics)
                                OutPath = System.IO.Path.Combine(OutPath, Path.ToString());
                            if (Path == RegPathType.Resources)
                                OutPath = System.IO.Path.Combine(OutPath, GetResourcesName());
                        }
                        if (System.IO.Directory.Exists(OutPath))
                        {
                            return OutPath;
                        }
                    }
                }
            }
            return "";
        }

        #endregion

        #region Language registry

        /// <summary>
        /// Cached in a static after the first lookup. The Language value comes from the user's
        /// versioned key, or from the machine versioned key when the user key is absent; otherwise
        /// it is derived from the cached culture or from GetCultureInfo. A user key that exists
        /// without a Language value is not backed by the machine key.
        /// </summary>
        public int GetLanguage()
        {
            if (LanguageVal != -1)
            {
                return LanguageVal;
            }

            RegistryKey MainKey = GetEngineUserKey();
            if (MainKey == null)
                MainKey = GetEngineKey();

            if (MainKey != null)
            {
                object valueRaw = MainKey.GetValue("Language");
                MainKey.Close();
                if (valueRaw != null)
                {
                    // The value must be stored as a DWORD for this cast; the culture cache is
                    // filled from it too.
                    LanguageVal = (int)valueRaw;
                    CultureInfoVal = Manager.GetCultureInfoName(LanguageVal);
                    return LanguageVal;
                }
            }
            if (CultureInfoVal != "")
            {
                LanguageVal = Manager.GetLanguage(CultureInfoVal);
            }
            else
            {
                // Passing true keeps GetCultureInfo from calling back into GetLanguage, which
                // would otherwise loop between the two.
                CultureInfoVal = GetCultureInfo(true);
                LanguageVal = Manager.GetLanguage(CultureInfoVal);
            }
            return LanguageVal;
        }

        /// <summary>
        /// Updates both caches, then stores the value in the user's versioned key, creating the
        /// keys when they are missing.
        /// </summary>
        public void SetLanguage(int Lang)
        {
            LanguageVal = Lang;
            CultureInfoVal = Manager.GetCultureInfoName(LanguageVal);

            RegistryKey MainKey = GetEngineUserKey(true, true);
            if (MainKey != null)
            {
                MainKey.SetValue("Language", Lang);
                MainKey.Close();
            }
        }

        #endregion

        #region Document registry


        /// <summary>
        /// Cached in a static. Reads Directories\Documents from the user key, or from the machine
        /// key when the user key is absent, and falls back to the user's personal folder, which is
        /// then cached as well.
        /// </summary>
        public string GetDocumentsPath()
        {
            if (DocumentsPathVal != "")
            {
                return DocumentsPathVal;
            }

            RegistryKey MainKey = GetEngineUserKey();
            if (MainKey == null)
                MainKey = GetEngineKey();

            if (MainKey != null)
            {
                using (RegistryKey EngineKey = MainKey)
                    MainKey = EngineKey.OpenSubKey("Directories");
                if (MainKey != null)
                {
                    object valueRaw = MainKey.GetValue("Documents");
                    MainKey.Close();
                    if (valueRaw != null)
                    {
                        DocumentsPathVal = (string)valueRaw;
                        return DocumentsPathVal;
                    }
                }
            }
            if (DocumentsPathVal == "")
            {
                DocumentsPathVal = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            return DocumentsPathVal;
        }

        /// <summary>
        /// The cache changes only when the Directories key could be created, so a failed registry
        /// write leaves the old path in use.
        /// </summary>
        public void SetDocumentsPath(string DocPath)
        {
            RegistryKey MainKey = GetEngineUserKey(true, true);
            if (MainKey != null)
            {
                RegistryKey Key = MainKey.CreateSubKey("Directories");
                MainKey.Close();
                if (Key != null)
                {
                    DocumentsPathVal = DocPath;
                    Key.SetValue("Documents", DocumentsPathVal);
                    Key.Close();
                }
            }
        }

        #endregion

        #region 

        public string GetCultureInfo()
        {
            return GetCultureInfo(false);
        }

        /// <summary>
        /// Cached in a static. Reads CultureInfo from the user key, or from the machine key when
        /// the user key is absent, and logs when the key exists without the value. Otherwise it
        /// maps a known language, and asks GetLanguage only when ForLanguage is false. With
        /// ForLanguage true and no known language the result is an empty string.
        /// </summary>
        public string GetCultureInfo(bool ForLanguage)
        {
            if (CultureInfoVal != "")
            {
                return CultureInfoVal;
            }

            RegistryKey MainKey = GetEngineUserKey();
            if (MainKey == null)
                MainKey = GetEngineKey();

            if (MainKey != null)
            {
                object valueRaw = MainKey.GetValue("CultureInfo");
                MainKey.Close();
                if (valueRaw != null)
                {
                    CultureInfoVal = (string)valueRaw;
                    LanguageVal = Manager.GetLanguage(CultureInfoVal);
                    return CultureInfoVal;
                }

                TELRETIALogger.Set("Engine");
                TELRETIALogger.Log(TELRETIALogger.Level.LOG, TELRETIAErrors.GetMessage(TELRETIAErrors.ErrorCode.eENGINE_REG_LANGUAGE));
            }

            if (LanguageVal != -1)
            {
                CultureInfoVal = Manager.GetCultureInfoName(LanguageVal);
            }
            else if(!ForLanguage)
            {
                LanguageVal = GetLanguage();
                CultureInfoVal = Manager.GetCultureInfoName(LanguageVal);
            }
            return CultureInfoVal;
        }

        /// <summary>
        /// Mirrors SetLanguage: both caches change, then the user's versioned key stores the name.
        /// </summary>
        public void SetCultureInfo(string CultureInfo)
        {
            CultureInfoVal = CultureInfo;
            LanguageVal = Manager.GetLanguage(CultureInfo);

            RegistryKey MainKey = GetEngineUserKey(true, true);
            if (MainKey != null)
            {
                MainKey.SetValue("CultureInfo", CultureInfo);
                MainKey.Close();
            }
        }

        /// <summary>
        /// Culture folder name for resources, normally the language's culture name. When
        /// GetLanguage gives -1, it falls back to the cached or registry culture, and to en-US when
        /// that is empty.
        /// </summary>
        public string GetResourcesName()
        {
            long Lang = GetLanguage();
            if (Lang == -1L)
            {
                if (GetCultureInfo() != "")
                {
                    return GetCultureInfo();
                }
                return "en-US";
            }

            return Manager.GetCultureInfoName(this.GetLanguage());

        }

        #endregion

        #region Accessors

        public string EngineVersion
        {
            get { return EngineVersionVal; }
            set
            {
                // A value containing a dot is taken as a version number and cached, which skips
                // the lookup; any other value becomes the dedicated name, for example 8.1 as
                // against Pro.
                if (value.Contains("."))
                    EngineVersionVal = value;
                else
                    DedicatedVersionNameVal = value;
            }
        }
        
        public string DedicatedVersionName
        {
            get { return DedicatedVersionNameVal; }
            set { DedicatedVersionNameVal = value; }
        }
        
        /// <summary>
        /// These setters change only their own static cache, without updating the paired value or
        /// writing the registry as SetLanguage and SetCultureInfo do.
        /// </summary>
        public int Language
        {
            get { return LanguageVal; }
            set { LanguageVal = value; }
        }

        public string CultureInfo
        {
            get { return CultureInfoVal; }
            set { CultureInfoVal = value; }
        }
        
        public int OldLanguage
        {
            get { return OldLanguageVal; }
            set { OldLanguageVal = value; }
        }
        
        public string OldCultureInfo
        {
            get { return OldCultureInfoVal; }
            set { OldCultureInfoVal = value; }
        }
        #endregion
        
    }
}
