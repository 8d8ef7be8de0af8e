using System;
using System.Runtime.InteropServices;

namespace Autodesk.Common.DTabControlSelector
{
    [ClassInterface(ClassInterfaceType.None), Guid("01C3D707-028E-4767-AC18-B2FA495AF3E0")]
    public class TabControlSelectorDummy: ITabControlSelectorDummy
    {

        /// <summary>Initialize the resource manager to correct language.</summary>
        /// <param name="langCode">The language code translates to using a specific resource supported language.</param>
        public void InitLang(int langCode)
        {
          
            // The returned manager is discarded. The call is made only to fill the shared cache
            // for langCode.
            AResourcesControlCultureManager.Get(langCode);
        
        }
    }
}
