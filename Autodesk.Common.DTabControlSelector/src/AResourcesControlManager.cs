/*
 * Caches resource managers for the executing assembly in static fields and tracks user culture
 * settings. AResourcesControlManager builds one Manager on its first Get call and returns that
 * same instance afterwards, retrying with language 1 if the requested one fails to load.
 * AResourcesControlCultureManager keeps one CultureManager shared by its language-code and
 * culture-name paths, rebuilds it when the requested value changes, and falls back to language 1
 * or "en-US" when loading fails. It also swaps the current thread's cultures in a Set/Restore pair
 * and lazily caches a culture built from the system default locale.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.Common.AResourcesControl;

namespace Autodesk.Common
{
    [ComVisible(false)]
    internal class AResourcesControlManager
    {
        /// <summary>
        /// Shared by every overload and never replaced once set, so the arguments of later calls
        /// are ignored.
        /// </summary>
        private static Manager m_ResControl = null;

        public static Manager Get()
        {
            return Get("res", 1L);
        }

        public static Manager Get(long Lang)
        {
            return Get("res", Lang);
        }

        /// <summary>
        /// Lang and SubPath matter only on the first call. For example, a first Get(3) builds
        /// Manager(assembly, 3, "res"); if Loaded() is false it sets Language to 1 and calls Load
        /// again, and a later Get(5) returns that same object.
        /// </summary>
        public static Manager Get(string SubPath, long Lang)
        {
            if (ReferenceEquals(m_ResControl, null))
            {
                m_ResControl = new Manager(Assembly.GetExecutingAssembly(), Lang, SubPath);
                if (!m_ResControl.Loaded())
                {
                    m_ResControl.Language = 1L;
                    m_ResControl.Load();
                }
            }

            return m_ResControl;
        }
    }

    ///<summary>
    /// This is a class for AResourcesControl managers created with language as CultureInfo 
    ///</summary>
    internal class AResourcesControlCultureManager
    {
        /// <summary>
        /// Written by both the language-code and culture-name paths, so it holds whichever manager
        /// was built last.
        /// </summary>
        private static CultureManager m_ResControl = null;
        private static long m_Language = -1;
        private static string m_CultureInfo = "";
        private static System.Globalization.CultureInfo CurrentUICultureRef = null;
        private static System.Globalization.CultureInfo CurrentCultureRef = null;
        private static System.Globalization.CultureInfo TempUICultureRef = null;
        private static System.Globalization.CultureInfo TempCultureRef = null;

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetSystemDefaultLCID();

        /// <summary>
        /// Builds nothing: returns null until Get(long), Get(string) or a ReGet overload has run.
        /// </summary>
        public static CultureManager Get()
        {

          return m_ResControl;

        }
        
        /// <summary>
        /// A code different from the last one recorded, such as 7 after 5, is stored and a fresh
        /// manager is built through ReGet. The same code reuses the cached manager, which a
        /// culture-name call may have replaced in the meantime.
        /// </summary>
        public static CultureManager Get(long Lang)
        {
          if (Lang != m_Language)
          {
            //Get if current resource language is different than requested
             m_Language = Lang;
            
            return ReGet(Lang);
          }
          else
          {
              if (ReferenceEquals(m_ResControl, null))
              {
                 m_ResControl = new CultureManager(Assembly.GetExecutingAssembly(), Lang);
                 //if the resource manager is not loaded, load default
                 if (!m_ResControl.Loaded())
                    m_ResControl = new CultureManager(Assembly.GetExecutingAssembly(), 1L);
              }
            
           return m_ResControl; 
          }

        }

     /// <summary>
     /// Always builds a new manager and replaces the cached one; if that manager is not loaded, a
     /// second one for language 1 is used instead. It leaves m_Language unchanged.
     /// </summary>
     public static CultureManager ReGet(long Lang)
     {
          //Get in any condition
          
          m_ResControl = new CultureManager(Assembly.GetExecutingAssembly(), Lang);
          //if the resource manager is not loaded, load default
          if (!m_ResControl.Loaded())
              m_ResControl = new CultureManager(Assembly.GetExecutingAssembly(), 1L);
            
          return m_ResControl; 
      }
      
     /// <summary>
     /// Same scheme as Get(long), keyed on the last culture name held in m_CultureInfo, with
     /// "en-US" as the fallback.
     /// </summary>
     public static CultureManager Get(string CultureInfoName)
        {

          if (CultureInfoName != m_CultureInfo)
          {
            //Get if current resource language is different than requested
             m_CultureInfo = CultureInfoName;
            
            return ReGet(CultureInfoName);
          }
          else
          {
              if (ReferenceEquals(m_ResControl, null))
              {
                 m_ResControl = new CultureManager(Assembly.GetExecutingAssembly(), CultureInfoName);
                 //if the resource manager is not loaded, load default
                 if (!m_ResControl.Loaded())
                    m_ResControl = new CultureManager(Assembly.GetExecutingAssembly(), "en-US");
        }
        
           return m_ResControl; 
          }

        }

     public static CultureManager ReGet(string CultureInfoName)
     {
          //Get in any condition

          m_ResControl = new CultureManager(Assembly.GetExecutingAssembly(), CultureInfoName);
          //if the resource manager is not loaded, load default
          if (!m_ResControl.Loaded())
              m_ResControl = new CultureManager(Assembly.GetExecutingAssembly(), "en-US");
        
      return m_ResControl; 
      }
      
      /// <summary>
      /// Saves the thread's cultures before setting both to CultureName; an unknown name makes the
      /// CultureInfo constructor throw after the save. Pair each call with
      /// CurrentThreadCultureRestore on the same thread, because a second Set before Restore
      /// overwrites the saved cultures with the already changed ones.
      /// </summary>
      public static void CurrentThreadCultureSet(string CultureName)
      {
         
        TempUICultureRef = System.Threading.Thread.CurrentThread.CurrentUICulture;
        TempCultureRef = System.Threading.Thread.CurrentThread.CurrentCulture;

        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(CultureName);
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(CultureName);

      }
      
      public static void CurrentThreadCultureRestore()
      {
        // Get Back the Original Cultures
        System.Threading.Thread.CurrentThread.CurrentUICulture = TempUICultureRef;
        System.Threading.Thread.CurrentThread.CurrentCulture = TempCultureRef;      
      }
      
       /// <summary>
       /// Computed once and cached. It tries the system default locale ID, and if building a
       /// CultureInfo from it throws, it takes the calling thread's culture at that moment; later
       /// thread culture changes do not affect the cached value.
       /// </summary>
       public static System.Globalization.CultureInfo UserCurrentCulture
        {
            get
            {
                if (ReferenceEquals(CurrentCultureRef,null))
                {
                        try
                        {
                            CurrentCultureRef = new System.Globalization.CultureInfo((int)GetSystemDefaultLCID());
                        }
                        catch (Exception)
                        {
                            CurrentCultureRef = System.Threading.Thread.CurrentThread.CurrentCulture;
                        }
                }
                
                return CurrentCultureRef;
            }
        }

         /// <summary>
         /// Same lookup as UserCurrentCulture, starting from the system default locale ID, but it
         /// falls back to the thread's UI culture and is cached separately.
         /// </summary>
         public static System.Globalization.CultureInfo UserCurrentUICulture
        {
            get
            {
                if (ReferenceEquals(CurrentUICultureRef,null))
                {
                    try
                    {
                        CurrentUICultureRef = new System.Globalization.CultureInfo((int)GetSystemDefaultLCID());
        }
                    catch (Exception)
        {
                        CurrentUICultureRef = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    }
                }
                
                return CurrentUICultureRef;
            }
        }
    }
}
