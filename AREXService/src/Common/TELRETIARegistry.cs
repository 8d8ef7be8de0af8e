using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Collections.Generic;

namespace TELRETIA.Common
{
    /// <summary>
    /// The registry class that all TELRETIA modules are using for defining engine specific paths.
    /// </summary>
    class TELRETIARegistry
    {
        public enum RegPathType
        {
            Engine = 0,
            Modules,
            Resources,
            Configuration,
            AssemblyCache,
        }

        private string EngineVersionVal;
        private string DedicatedVersionNameVal;
        private bool DedicatedVersionNameValSet;
        /// <summary>
        /// These fields are static, so every TELRETIARegistry instance shares the language, documents
        /// path and culture values.
        /// </summary>
        private static int LanguageVal;
        private static string DocumentsPathVal;
        private static string CultureInfoVal;
        private static string OldCultureInfoVal;
        private static int OldLanguageVal;

        /// <summary>
        /// The constructor.
        /// </summary>
        public TELRETIARegistry()
        {
            EngineVersionVal = "";
            DedicatedVersionNameVal = "";
            DedicatedVersionNameValSet = false;
            // Creating any instance resets the shared static language, culture and documents path.
            // A cached culture or documents path is then re-read from the registry on the next
            // call.
            LanguageVal = -1;
            CultureInfoVal = "";
            DocumentsPathVal = "";
        }

        /// <summary>
        /// Gets or sets the engine version that this class is going to use for returning path locations etc. This value is dynamic 
        /// and if not assigned it will be assigned with the last engine version installed on the computer. The value is based on what
        /// the registry key names are in the TELRETIA REgistry.
        /// </summary>
        public string EngineVersion
        {
            get { return EngineVersionVal; }
            // A value containing a dot is stored as a numeric version such as "8.13". Any other
            // value becomes the dedicated version name, which GetEngineVersion later resolves to a
            // version key. A null value throws.
            set
            {
                // if the string has a "." then set a example like "8.13"
                if (value.Contains("."))
                    EngineVersionVal = value;
                else
                    DedicatedVersionNameVal = value;
            }
        }

        /// <summary>
        /// Gets or sets the dedicated version name that this class is going to use for returning path locations etc.. 
        /// The version name also has to be present in the registry for instance if a custom engine is intalled with a special
        /// version name like "K" or "Your TELRETIA Suppoert" etc.
        /// </summary>
        public string DedicatedVersionName
        {
            get { return DedicatedVersionNameVal; }
            set { DedicatedVersionNameVal = value; }
        }

        /// <summary>
        /// Gets or sets the language value. The language value is the WIN32 API LANGID value. For instance 1033 is english an 1049 is russian etc.
        /// </summary>
        public int Language
        {
            get { return LanguageVal; }
            set { LanguageVal = value; }
        }


        /// <summary>
        /// Gets or sets the CultureInfo value. The CultureInfo value will be in the form "en-US" etc.
        /// </summary>
        public string CultureInfo
        {
            get { return CultureInfoVal; }
            set { CultureInfoVal = value; }
        }

        /// <summary>
        /// Gets or sets the old language value. The OldLanguage value is assigned and used automatically by the TELRETIA engine when changing the
        /// language on the fly. Do not use it or set it.
        /// </summary>
        public int OldLanguage
        {
            get { return OldLanguageVal; }
            set { OldLanguageVal = value; }
        }

        /// <summary>
        /// Gets or sets the old CultureInfo value. The OldCultureInfo value is assigned and used automatically by the TELRETIA engine when changing the
        /// language on the fly. Do not use it or set it.
        /// </summary>
        public string OldCultureInfo
        {
            get { return OldCultureInfoVal; }
            set { OldCultureInfoVal = value; }
        }


        /// <summary>
        /// Find the path in the registry if the registry contains a path for Networked Models.
        /// This path is used when storing new Networked Models or finding existing Network Models for import etc.
        /// </summary>
        /// <returns></returns>
        public string GetDocumentsPath()
        {
            // An empty string means the path has not been looked up yet. After the first lookup
            // the value is cached for all instances.
            if (DocumentsPathVal != "")
            {
                return DocumentsPathVal;
            }

            // The per-user key takes precedence. The machine key is consulted only when no user
            // key exists for this version.
            RegistryKey RegKey = GetEngineUserKey();
            if (RegKey == null)
            {
                RegKey = GetEngineKey();
            }
            if (RegKey != null)
            {
                RegistryKey RegKey2 = RegKey.OpenSubKey("Directories");
                RegKey.Close();
                if (RegKey2 != null)
                {
                    object val = RegKey2.GetValue("Documents");
                    RegKey2.Close();
                    if (val != null)
                    {
                        DocumentsPathVal = (string)val;
                        return DocumentsPathVal;
                    }
                }
            }

            if (DocumentsPathVal == "")
            {
                // Without a registry value, the user's Personal (My Documents) folder is used and
                // cached.
                DocumentsPathVal = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            return DocumentsPathVal;
        }

        /// <summary>
        /// Set the path in the registry directly for the path to Networked Models.
        /// This path is used when storing new Networked Models or finding existing Network Models for import etc.
        /// </summary>
        public void SetDocumentsPath(string DocPath)
        {
            // The HKCU version key and its Directories subkey are created if absent, so the write
            // does not depend on a prior install.
            RegistryKey RegKey = GetEngineUserKey(true, true);
            if (RegKey != null)
            {
                RegistryKey RegKey2 = RegKey.CreateSubKey("Directories");
                RegKey.Close();
                if (RegKey2 != null)
                {
                    DocumentsPathVal = DocPath;
                    RegKey2.SetValue("Documents", DocumentsPathVal);
                    RegKey2.Close();
                }
            }
        }

        /// <summary>
        /// Get the engine version that is either installed or returns the engine version already set with EngineVersion.
        /// </summary>
        /// <returns>The engine version or name e.g 8.13 or K</returns>
        public string GetEngineVersion()
        {
            // A lookup is needed when no version is known yet, or when a dedicated name was given
            // but has not been resolved. The flag makes that resolution run only once.
            if (EngineVersionVal == "" ||
                (EngineVersionVal != "" && DedicatedVersionNameVal != "" && DedicatedVersionNameValSet==false))
            {
                // Open the TELRETIA key in the registry.
                RegistryKey LocalMachine = Registry.LocalMachine;
                if (LocalMachine != null)
                {
                    RegistryKey RegKey = GetEngineMainKey();
                    if (RegKey == null)
                    {
                        TELRETIALogger.Set("Engine");
                        TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_REG, "GetEngineVersion");
                        return "";
                    }
                    if (DedicatedVersionNameVal != "")
                    {
                        // The flag is set before searching, so a name that matches no key is not
                        // searched again on later calls.
                        DedicatedVersionNameValSet = true;
                        string Supported = "";
                        string[] MainKeys = RegKey.GetSubKeyNames();

                        foreach (string MainKey in MainKeys)
                        {
                            RegistryKey SubKey = RegKey.OpenSubKey(MainKey);
                            object value = SubKey.GetValue("VersionName");

                            if (value != null)
                            {
                                if ((string)value == DedicatedVersionNameVal)
                                {
                                    if (Supported != "")
                                    {
                                        // Key names whose VersionName matches must parse as
                                        // System.Version. The comparison goes component by
                                        // component, so "8.13" beats "8.2".
                                        if (new Version(MainKey) > new Version(Supported))
                                            Supported = MainKey;
                                    }
                                    else
                                    {
                                        Supported = MainKey;
                                    }
                                }
                            }
                            SubKey.Close();
                        }

                        if (Supported != "")
                        {
                            EngineVersionVal = Supported;
                            RegKey.Close();
                            return EngineVersionVal;
                        }
                    }

                    // return specified in registry
                    object val = RegKey.GetValue("Version");
                    if (val != null)
                    {
                        EngineVersionVal = (string)val;
                        RegKey.Close();
                        return EngineVersionVal;
                    }

                    // Find the latest version of TELRETIA
                    Version MaxVersion = null;
                    Version KeyVersion;
                    string[] SubKeyNames = RegKey.GetSubKeyNames();
                    foreach (string MainKey in SubKeyNames)
                    {
                        // Subkey names are read as versions, and names that do not parse are
                        // skipped. The comparison goes component by component, so "8.13" beats
                        // "8.2".
                        if (Version.TryParse(MainKey, out KeyVersion))
                        {
                            if (MaxVersion == null || KeyVersion > MaxVersion)
                            {
                                MaxVersion = KeyVersion;
                            }
                        }
                    }

                    // A null MaxVersion means no subkey name parsed as a version. The version
                    // prints as the key is named, so "8.10" stays "8.10".
                    if (MaxVersion != null)
                    {
                        EngineVersionVal = MaxVersion.ToString();
                        RegKey.Close();
                        return EngineVersionVal;
                    }
                    TELRETIALogger.Set("Engine");
                    TELRETIALogger.Log(TELRETIALogger.Level.CRITICAL, "No engine was installed! - version in registry not found!");
                    RegKey.Close();
                }

                // finally if no version was found in the registry return TELRETIA version as version number
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                return version.Major + "." + version.Minor;
            }
            else
            {
                return EngineVersionVal;
            }
        }

        /// <summary>
        /// Gets the engine key based on the engine version installed.
        /// E.g. "HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\TELRETIA\[VERSION]"
        /// </summary>
        public RegistryKey GetEngineKey()
        {
            return GetEngineKey(true);
        }

        /// <summary>
        /// The native registry view is tried first, then the Wow6432Node view used by 32-bit
        /// installs on 64-bit Windows. The caller owns the returned key.
        /// </summary>
        public RegistryKey GetEngineMainKey()
        {
            // Open the TELRETIA key in the registry.
            RegistryKey LocalMachine = Registry.LocalMachine;
            if (LocalMachine != null)
            {
                RegistryKey RegKey = LocalMachine.OpenSubKey("SOFTWARE\\Autodesk\\TELRETIA");
                if (RegKey == null)
                {
                    RegKey = LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Autodesk\\TELRETIA");
                }
                if (RegKey != null)
                {
                    return RegKey;
                }
            }

            TELRETIALogger.Set("Engine");
            TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_REG);
            return null;
        }

        /// <summary>
        /// Gets the engine key based on the engine version installed.
        /// E.g. "HKEY_LOCAL_MACHINE\SOFTWARE\Autodesk\TELRETIA\[VERSION]"
        /// </summary>
        public RegistryKey GetEngineKey(bool Version)
        {
            RegistryKey RegKey = GetEngineMainKey();

            if (RegKey != null)
            {
                // The versioned subkey is named by GetEngineVersion. It is null when no key of
                // that name exists.
                if (Version)
                {
                    RegistryKey VersionKey = RegKey.OpenSubKey(GetEngineVersion());
                    RegKey.Close();
                    return VersionKey;
                }
                else
                    return RegKey;
            }
            TELRETIALogger.Set("Engine");
            TELRETIALogger.Log(TELRETIAErrors.ErrorCode.eENGINE_REG);
            return null;
        }

        /// <summary>
        /// Gets the engine user key based on the engine version installed and a locally created key.
        /// E.g. "HKEY_CURRENT_USER\Software\Autodesk\TELRETIA\[VERSION]"
        /// </summary>
        public RegistryKey GetEngineUserKey()
        {
            return GetEngineUserKey(true, false);
        }

        /// <summary>
        /// Gets the engine user key based on the engine version installed and a locally created key.
        /// E.g. "HKEY_CURRENT_USER\Software\Autodesk\TELRETIA\[VERSION]"
        /// This key can is optionally created if it does not excist - or just returned as NULL.
        /// </summary>
        public RegistryKey GetEngineUserKey(bool Version, bool Create)
        {
            RegistryKey CurrentUser = Registry.CurrentUser;
            if (CurrentUser != null)
            {
                // With Create set, the missing HKCU keys are created. Otherwise a missing key
                // gives null.
                RegistryKey RegKey = Create ? CurrentUser.CreateSubKey("SOFTWARE\\Autodesk") : CurrentUser.OpenSubKey("SOFTWARE\\Autodesk");
                if (RegKey != null)
                {
                    using (RegKey)
                    {
                        if (Version)
                        {
                            if (!Create)
                                return RegKey.OpenSubKey("TELRETIA\\" + GetEngineVersion());
                            else
                                return RegKey.CreateSubKey("TELRETIA\\" + GetEngineVersion());
                        }
                        else
                        {
                            if (!Create)
                                return RegKey.OpenSubKey("TELRETIA");
                            else
                                return RegKey.CreateSubKey("TELRETIA");
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the version name as registered in the registry. Normally a letter but it could be any version name
        /// as set in the registry for custom engines.
        /// Normally the version name is "K", "K2" for Krakatau updates.
        /// </summary>
        /// <returns>The dedicated version name.</returns>
        public string GetVersionName()
        {
            string VersionName = "";

            // Reads VersionName from the versioned machine key. The result is empty when that key
            // or value is absent.
            RegistryKey RegKey = GetEngineKey(true);
            if (RegKey != null)
            {
                object value = RegKey.GetValue("VersionName");
                if (value != null)
                {
                    VersionName = (string)value;
                }
            }
            return VersionName;
        }

        /// <summary>
        /// Gets a specified path location used by TELRETIA.
        /// </summary>
        /// <param name="Path">The path you want to get</param>
        /// <returns>The path as string</returns>
        public string GetPath(RegPathType Path)
        {
            return GetPath(Path, "Engine");
        }

        /// <summary>
        /// Gets a specified path location used by TELRETIA.
        /// </summary>
        /// <param name="Path">The path you want to get</param>
        /// <param name="ContextName">The name of the path reference - normally "Engine", "ROBOT" or "RLInk", but could also be the name of a module like "GeomTessellator".</param>
        /// <returns>The path as string</returns>
        public string GetPath(RegPathType Path, string ContextName)
        {
            string PathString="";

            // Machine paths come first. The per-user key is consulted only when the machine value
            // is missing or empty.
            PathString = GetPath(Path, ContextName, false);
            if (String.IsNullOrEmpty(PathString))
                PathString = GetPath(Path, ContextName, true);

            return PathString;
        }

        public string GetPath(RegPathType Path, string ContextName, bool CurrentUser)
        {
            string PathString = "";

            // Open the TELRETIA key in the registry.
            RegistryKey RegKey;
            // Module or product contexts read Directories under the unversioned root key. The
            // engine context uses the versioned key, except for Modules, which always lives on the
            // root key.
            if (ContextName != "" && ContextName != null && ContextName!="Engine")
            {
                if (CurrentUser)
                    RegKey = GetEngineUserKey(false, false);
                else
                    RegKey = GetEngineKey(false);
            }
            else
            {
                if (CurrentUser)
                    RegKey = GetEngineUserKey(!(Path==RegPathType.Modules), false);
                else
                    RegKey = GetEngineKey(!(Path==RegPathType.Modules));
            }
            if (RegKey != null)
            {
                // A dedicated version name is appended to the folder, so "C:\R\Modules\" with "K"
                // becomes "C:\R\Modules K\".
                string VersionName = DedicatedVersionName;

                using (RegistryKey EngineKey = RegKey)
                    RegKey = EngineKey.OpenSubKey("Directories");

                if (RegKey != null)
                {
                    if (Path==RegPathType.Engine)
                    {
                        object val = RegKey.GetValue(ContextName);
                        if (val != null)
                        {
                            PathString = (string)val;
                            if (ContextName!="Engine" && VersionName != null && VersionName!="")
                                PathString = CombineVersionName(PathString, VersionName);
                            // The registry value must not be empty, since Substring on an empty
                            // string throws. Engine and Modules paths always end with a backslash.
                            if (PathString.Substring(PathString.Length-1, 1)!="\\") PathString += "\\";
                        }
                    }
                    if (Path==RegPathType.Modules)
                    {
                        object val = RegKey.GetValue("Modules");
                        if (val != null)
                        {
                            PathString = (string)val;
                            if (VersionName != null && VersionName!="")
                                PathString = CombineVersionName(PathString, VersionName);
                            if (PathString.Substring(PathString.Length-1, 1)!="\\") PathString += "\\";
                        }
                    }
                    if (Path==RegPathType.Resources)
                    {
                        object val = RegKey.GetValue(ContextName);
                        if (val != null)
                        {
                            PathString = (string)val;
                            if (ContextName != "Engine" && VersionName != null && VersionName!="")
                                PathString = CombineVersionName(PathString, VersionName);
                            // Resources and Configuration paths come back without a trailing
                            // backslash, for example "...\en-US".
                            PathString = System.IO.Path.Combine(PathString, GetResourcesName());
                        }
                    }
                    if (Path==RegPathType.Configuration)
                    {
                        object val = RegKey.GetValue(ContextName);
                        if (val != null)
                        {
                            PathString = (string)val;
                            if (ContextName != "Engine" && VersionName != null && VersionName!="")
                                PathString = CombineVersionName(PathString, VersionName);
                            PathString = System.IO.Path.Combine(PathString, "Configuration");
                        }
                    }
                    RegKey.Close();
                }
            }
            return PathString;
        }

        private string CombineVersionName(string Path, string VersionName)
        {
            // One trailing backslash is dropped before the name is appended, so "C:\R\Mods\" and
            // "C:\R\Mods" both become "C:\R\Mods K". Path must not be empty.
            if (Path.Substring(Path.Length-1, 1) == "\\")
                Path = Path.Substring(0, Path.Length-1);
            Path = Path + " " + VersionName;

            return Path;
        }

        /// <summary>
        /// Gets a specified path location used by a module of TELRETIA.
        /// </summary>
        /// <param name="Path">The path you want to get</param>
        /// <param name="ModuleName">The name of the module as string</param>
        /// <returns>The path as string</returns>
        public string GetModulePath(RegPathType Path, string ModuleName)
        {
            string PathString = GetPath(RegPathType.Modules);

            if (PathString != "")
            {
                PathString = System.IO.Path.Combine(PathString, ModuleName) + "\\";
                // When the module is not under the main Modules folder, the user module folders
                // are searched. If none of them holds the module, the main path is still returned
                // even though it does not exist.
                if (!Directory.Exists(PathString))
                {
                    string ShortPath = GetUserModulePath(Path, ModuleName);
                    if (!string.IsNullOrEmpty(ShortPath))
                        return ShortPath;
                }
                // Only Configuration and Resources add a subfolder. Engine, Modules and
                // AssemblyCache return the module folder itself.
                if (Path == RegPathType.Configuration)
                {
                    PathString = System.IO.Path.Combine(PathString, "Configuration");
                }
                if (Path == RegPathType.Resources)
                {
                    PathString = System.IO.Path.Combine(PathString, GetResourcesName());
                }
            }
            return PathString;
        }

        public string[] GetUserModulesPaths()
        {
            List<string> Paths = new List<string>();

            string PathString = GetPath(RegPathType.Modules);
            if (!string.IsNullOrEmpty(PathString))
            {
                if (PathString.EndsWith("\\"))
                    PathString = PathString.Remove(PathString.Length - 1);

                // The sibling "External" folder is derived from the Modules folder, for example
                // "C:\R\Modules\" gives "C:\R\External\", or "C:\R\External K\" with a dedicated
                // name. A path with no backslash after its first character adds nothing.
                int i = PathString.LastIndexOf("\\");
                if (i > 0)
                {
                    PathString = PathString.Remove(i, PathString.Length - i);
                    if (DedicatedVersionName != "")
                    {
                        Paths.Add(PathString + "\\External " + DedicatedVersionName + "\\");
                    }
                    else
                    {
                        Paths.Add(PathString + "\\External\\");
                    }
                }
            }

            // Registered user module folders are read from the unversioned machine root key, never
            // from HKCU.
            RegistryKey RegKey = GetEngineKey(false);
            if (RegKey != null)
            {
                RegistryKey RegKeyUser = RegKey.OpenSubKey("UserModules");
                if (RegKeyUser != null && RegKeyUser.ValueCount > 0)
                {
                    string[] names = RegKeyUser.GetValueNames();
                    for (int i = 0; i < names.Length; i++)
                    {
                        object val = RegKeyUser.GetValue(names[i]);
                        if (val.GetType().Equals(typeof(string)))
                        {
                            if (DedicatedVersionName != "")
                            {
                                string str = (string)val;
                                // With a dedicated name, a path that does not already contain it
                                // gets a suffixed variant added before the plain path, so the
                                // suffixed folder is probed first.
                                if (str.IndexOf(DedicatedVersionName) < 0)
                                {
                                    Paths.Add(CombineVersionName(str, DedicatedVersionName));
                                }
                            }
                            Paths.Add((string)val);
                        }
                    }
                }
            }

            return Paths.ToArray();
        }

        public string GetUserModulePath(RegPathType Path, string ModuleName)
        {
            string[] Paths = GetUserModulesPaths();
            if (Paths!=null && Paths.Length>0)
            {
                for (int i=0; i<Paths.Length; i++)
                {
                    string PathString = Paths[i];
                    if (PathString != "")
                    {
                        PathString = System.IO.Path.Combine(PathString, ModuleName) + "\\";
                        if (Path == RegPathType.Configuration)
                        {
                            PathString = System.IO.Path.Combine(PathString, "Configuration");
                        }
                        if (Path == RegPathType.Resources)
                        {
                            PathString = System.IO.Path.Combine(PathString, GetResourcesName());
                        }
                    }
                    // The first existing folder wins, and the External folder is checked before
                    // the registered entries. Empty entries fail Directory.Exists.
                    if (Directory.Exists(PathString))
                    {
                        return PathString;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Gets the setting the UI language that TELRETIA will use.
        /// E.g. the returned value "en-US" would refer to the UI language English (United States).
        /// </summary>
        /// <returns>en-US (English)</returns>
        public string GetCultureInfo()
        {
            return GetCultureInfo(false);
        }

        /// <summary>
        /// Gets the setting the UI language that TELRETIA will use.
        /// E.g. the returned value "en-US" would refer to the UI language English (United States).
        /// </summary>
        /// <returns>en-US (English)</returns>
        public string GetCultureInfo(bool ForLanguage)
        {
            // A found culture is cached. An empty result is not, so each call re-reads the
            // registry until a value appears.
            if (CultureInfoVal!="")
            {
                return CultureInfoVal;
            }

            // If a user key exists but lacks CultureInfo, the machine key is not consulted and the
            // result stays empty.
            RegistryKey RegKey = GetEngineUserKey();
            if (RegKey  == null)
            {
                RegKey = GetEngineKey();
            }
            if (RegKey != null)
            {
                // attempt a direct hit in the registry
                object val = RegKey.GetValue("CultureInfo");
                if (val != null)
                {
                    CultureInfoVal = (string)val;
                    return CultureInfoVal;
                }
                TELRETIALogger.Set("Engine");
                TELRETIALogger.Log(TELRETIALogger.Level.LOG, TELRETIAErrors.GetMessage(TELRETIAErrors.ErrorCode.eENGINE_REG_LANGUAGE));
            }

            return CultureInfoVal;
		}

        /// <summary>
        /// Gets the name of the resources folder for the UI language that TELRETIA will use.
        /// Otherwise returns the English (United States) name!
        /// </summary>
        /// <returns>en-US</returns>
        public string GetResourcesName()
        {
            // When no culture is configured, the resource folder falls back to "en-US".
            if (GetCultureInfo()!="")
            {
                return GetCultureInfo();
            }
            else
            {
                return "en-US";
            }
        }
    }
}
