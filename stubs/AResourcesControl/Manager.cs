// Stand-in for the maker's resource library Autodesk.Common.AResourcesControl, which cannot be had:
// written from its callers only (Manager, CultureManager). Language numbers are Windows language ids
// mapped through CultureInfo, except the engine's own numbers: 1 is "en-US", 0x30 is "pl-PL" and -1
// is unset (""). Resources count as loaded for "en-US" (the neutral resources embedded in every
// assembly) and for a culture whose satellite assembly lies beside the assembly or in its sub-path.
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Autodesk.Common.AResourcesControl
{
    public class Manager
    {
        private readonly Assembly assembly;
        private readonly string subPath;
        private bool loaded;

        public Manager(Assembly assembly, long language, string subPath)
        {
            this.assembly = assembly;
            this.subPath = subPath;
            Language = language;
            Load();
        }

        public long Language { get; set; }

        public void Load()
        {
            loaded = HasResources(assembly, GetCultureInfoName((int)Language), subPath);
        }

        public bool Loaded()
        {
            return loaded;
        }

        public static string GetCultureInfoName(int language)
        {
            switch (language)
            {
                case -1: return "";
                case 1: return "en-US";
                case 0x30: return "pl-PL";
            }
            try
            {
                return new CultureInfo(language).Name;
            }
            catch (CultureNotFoundException)
            {
                return "";
            }
        }

        public static int GetLanguage(string cultureName)
        {
            switch (cultureName)
            {
                case null:
                case "": return -1;
                case "en-US": return 1;
                case "pl-PL": return 0x30;
            }
            try
            {
                return new CultureInfo(cultureName).LCID;
            }
            catch (CultureNotFoundException)
            {
                return -1;
            }
        }

        internal static bool HasResources(Assembly assembly, string cultureName, string subPath)
        {
            if (cultureName == "en-US")
                return true;
            if (cultureName == "")
                return false;
            string folder = Path.GetDirectoryName(assembly.Location);
            string file = assembly.GetName().Name + ".resources.dll";
            return File.Exists(Path.Combine(Path.Combine(folder, cultureName), file)) ||
                   (!string.IsNullOrEmpty(subPath) && File.Exists(Path.Combine(Path.Combine(folder, subPath), Path.Combine(cultureName, file))));
        }
    }

    public class CultureManager
    {
        private readonly bool loaded;

        public CultureManager(Assembly assembly, long language) : this(assembly, Manager.GetCultureInfoName((int)language))
        {
        }

        public CultureManager(Assembly assembly, string cultureName)
        {
            loaded = Manager.HasResources(assembly, cultureName, null);
        }

        public bool Loaded()
        {
            return loaded;
        }
    }
}
