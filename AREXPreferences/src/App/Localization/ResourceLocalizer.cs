/*
 * Keeps one shared CultureManager for the executing assembly, chosen by locale id or culture name,
 * and falls back to locale id 1 or "en-US" when the requested resources do not load. The Get
 * methods reload only when the key differs from the last one requested, while the Load methods
 * always rebuild. ApplyCulture saves the thread's two cultures before switching them, and
 * RestoreCulture puts that saved pair back. The system culture lookups ask Windows for its default
 * locale id once and cache the result.
 */
namespace App.Localization
{
    using Autodesk.Common.AResourcesControl;
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    
    
    internal class ResourceLocalizer
    {
        
        /// <summary>
        /// Shared by both lookup paths, so it holds whichever manager was loaded last. It stays
        /// null until a Get or Load call.
        /// </summary>
        private static CultureManager currentManager;
        
        /// <summary>
        /// Starts at -1 so the first GetManagerByLocaleId call with any other id loads. For
        /// example, a call with 1033 differs from -1, so it is stored and then loaded.
        /// </summary>
        private static long currentLocaleId;
        
        private static string currentCultureName;
        
        private static System.Globalization.CultureInfo systemUiCulture;
        
        private static System.Globalization.CultureInfo systemCulture;
        
        /// <summary>
        /// These are single slots, so a second ApplyCulture before RestoreCulture overwrites the
        /// first saved pair.
        /// </summary>
        private static System.Globalization.CultureInfo savedUiCulture;
        
        private static System.Globalization.CultureInfo savedCulture;
        
        static ResourceLocalizer()
        {
            currentLocaleId = -1;
            currentCultureName = "";
            systemUiCulture = null;
            systemCulture = null;
            savedUiCulture = null;
            savedCulture = null;
        }
        
        /// <summary>
        /// Declared as returning IntPtr and cast to int before it is passed to CultureInfo.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetSystemDefaultLCID")]
        private static extern IntPtr GetSystemDefaultLcid();
        
        public static CultureManager GetCurrentManager()
        {
            return currentManager;
        }
        
        public static CultureManager GetManagerByLocaleId(long localeId)
        {
            // The new id is recorded before loading, so repeated calls with the same id reuse the
            // cached manager.
            if ((localeId != currentLocaleId))
            {
                currentLocaleId = localeId;
                return LoadManagerByLocaleId(localeId);
            }
            // This branch is reached only when the id matches the last one, and it builds a
            // manager if none exists yet.
            if ((object.ReferenceEquals(currentManager, null) == true))
            {
                currentManager = new CultureManager(Assembly.GetExecutingAssembly(), localeId);
                if ((currentManager.Loaded() == false))
                {
                    // The fallback manager's Loaded result is not checked.
                    currentManager = new CultureManager(Assembly.GetExecutingAssembly(), 1L);
                }
            }
            return currentManager;
        }
        
        public static CultureManager LoadManagerByLocaleId(long localeId)
        {
            // This does not update currentLocaleId.
            currentManager = new CultureManager(Assembly.GetExecutingAssembly(), localeId);
            if ((currentManager.Loaded() == false))
            {
                currentManager = new CultureManager(Assembly.GetExecutingAssembly(), 1L);
            }
            return currentManager;
        }
        
        public static CultureManager GetManagerByCultureName(string cultureName)
        {
            // The != comparison is ordinal and case-sensitive, so "en-us" after "en-US" counts as
            // a change and reloads.
            if ((cultureName != currentCultureName))
            {
                currentCultureName = cultureName;
                return LoadManagerByCultureName(cultureName);
            }
            if ((object.ReferenceEquals(currentManager, null) == true))
            {
                currentManager = new CultureManager(Assembly.GetExecutingAssembly(), cultureName);
                if ((currentManager.Loaded() == false))
                {
                    currentManager = new CultureManager(Assembly.GetExecutingAssembly(), "en-US");
                }
            }
            return currentManager;
        }
        
        public static CultureManager LoadManagerByCultureName(string cultureName)
        {
            currentManager = new CultureManager(Assembly.GetExecutingAssembly(), cultureName);
            if ((currentManager.Loaded() == false))
            {
                currentManager = new CultureManager(Assembly.GetExecutingAssembly(), "en-US");
            }
            return currentManager;
        }
        
        public static void ApplyCulture(string cultureName)
        {
            // If cultureName is invalid, the constructor below throws after saving, and the thread
            // cultures stay unchanged.
            savedUiCulture = Thread.CurrentThread.CurrentUICulture;
            savedCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureName);
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cultureName);
        }
        
        public static void RestoreCulture()
        {
            // Must follow ApplyCulture, since the saved fields start null and setting a thread
            // culture to null throws.
            Thread.CurrentThread.CurrentUICulture = savedUiCulture;
            Thread.CurrentThread.CurrentCulture = savedCulture;
        }
        
        public static System.Globalization.CultureInfo GetSystemCulture()
        {
            if ((systemCulture == null))
            {
                try
                {
                    // If the constructor rejects the id, the catch uses the thread's culture
                    // instead, and either result is cached.
                    systemCulture = new System.Globalization.CultureInfo(((int)(GetSystemDefaultLcid())));
                }
                catch (System.Exception)
                {
                    systemCulture = Thread.CurrentThread.CurrentCulture;
                }
            }
            return systemCulture;
        }
        
        public static System.Globalization.CultureInfo GetSystemUiCulture()
        {
            if ((systemUiCulture == null))
            {
                try
                {
                    // Uses the same system default locale id as GetSystemCulture, but is cached in
                    // its own field.
                    systemUiCulture = new System.Globalization.CultureInfo(((int)(GetSystemDefaultLcid())));
                }
                catch (System.Exception)
                {
                    systemUiCulture = Thread.CurrentThread.CurrentUICulture;
                }
            }
            return systemUiCulture;
        }
    }
}
