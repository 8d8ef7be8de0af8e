/*
 * Holds unit display settings: TELRETIAUnitsSettings starts with decimal, non-exponential display,
 * and TELRETIAUnitsCategorySettingsEventArgs carries one unit category's name, precision,
 * definition, display type and exponential flag through an event.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.TELRETIA.Common
{
    public class TELRETIAUnitsSettings
    {
        public TELRETIAUnitsDisplayTypes DisplayTypes;
        public bool Exponential;

        public TELRETIAUnitsSettings()
        {
            DisplayTypes = TELRETIAUnitsDisplayTypes.Decimal;
            Exponential = false;
        }
    }

    public class TELRETIAUnitsCategorySettingsEventArgs : EventArgs
    {
        public object ExternalUnitId;
        /// <summary>
        /// Created with each instance, so Data starts empty rather than null.
        /// </summary>
        public Dictionary<string, object> Data = new Dictionary<string, object>();
        public string Name;
        public bool Exponential;
        public double Precision;
        public string Definition;
        public TELRETIAUnitsDisplayTypes DisplayType;
        public TELRETIAUnitsCategorySettingsEventArgs()
        {
        }
    }
}
