/*
 * Turns warning codes into display text. GetMessage scans the static errMap table for the first
 * entry with the requested code, and format turns that entry into a hex code prefix followed by
 * the entry's message.
 */
using System;

namespace TELRETIA.Common
{
    class TELRETIAWarnings
    {
        public enum WarningCode
        {
            eUNKNOWN = 0x0,

            eTREE_ADD_NODE = 1000,
            eLIST_ADD_NODE = 1001,

            eFILE_NOT_FOUND = 2000,
            eENGINE_PRODUCT_NOINFO = 3000,
        }

        public struct errMapStr
        {
            public WarningCode ecode;
            public string msg;
            public errMapStr(WarningCode e, string m)
            {
                ecode = e;
                msg = m;
            }
        };

        /// <summary>
        /// The search is linear and returns the first matching entry. A code with no entry yields
        /// the bare "UNKNOWN", without any hex prefix.
        /// </summary>
        public static string GetMessage(WarningCode e)
        {
            foreach (errMapStr err in errMap)
            {
                if (err.ecode == e)
                {
                    return format(err);
                }
            }
            return "UNKNOWN";
        }

        static errMapStr[] errMap = new errMapStr[] 
        { 
            //
            //General errors
            //
            new errMapStr(WarningCode.eUNKNOWN, "Unknown error"),

            // tree and list
            new errMapStr(WarningCode.eTREE_ADD_NODE, "Cannot add item to tree"),
            new errMapStr(WarningCode.eLIST_ADD_NODE, "Cannot add item to list"),

            // file and directory
            new errMapStr(WarningCode.eFILE_NOT_FOUND, "File has not been found"),

            // engine install
            new errMapStr(WarningCode.eENGINE_PRODUCT_NOINFO, "No TELRETIA product information!"),
        };

        private static string format(errMapStr err)
        {
            // The code prints in uppercase hex. For example, eTREE_ADD_NODE (1000 = 0x3E8) yields
            // "3E8 : Cannot add item to tree".
            return String.Format(emsgFormat, (int)err.ecode) + err.msg;
        }
        private const string emsgFormat = "{0:X} : ";
    }
}
