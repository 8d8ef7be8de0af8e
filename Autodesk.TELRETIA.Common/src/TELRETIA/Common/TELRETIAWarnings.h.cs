/*
 * Maps warning codes to fixed English messages; GetMessage searches the table and prefixes each
 * message with its code in hexadecimal.
 */
using System.Collections.Generic;


namespace TELRETIA.Common
{
    internal class TELRETIAWarnings
    {
        public enum WarningCode
        {
            eUNKNOWN,
            eTREE_ADD_NODE = 1000,   //Tree
            eLIST_ADD_NODE = 1001,   //List

            eFILE_NOT_FOUND = 2000,

            eENGINE_PRODUCT_NOINFO = 3000

        }
        public struct errMapStr
        {
            public TELRETIAWarnings.WarningCode ecode;
            public string msg;

            public errMapStr(WarningCode e, string m)
            {
                ecode = e;
                msg = m;
            }
        }


        /// <summary>
        /// Each code appears once here; GetMessage returns the first entry whose code matches.
        /// </summary>
        static TELRETIAWarnings.errMapStr[] errMap = new TELRETIAWarnings.errMapStr[] {
		 	new TELRETIAWarnings.errMapStr(WarningCode.eUNKNOWN, "Unknown error" ),
		 	new TELRETIAWarnings.errMapStr(WarningCode.eTREE_ADD_NODE, "Cannot add item to tree" ),
		 	new TELRETIAWarnings.errMapStr(WarningCode.eLIST_ADD_NODE, "Cannot add item to list" ),
		 	new TELRETIAWarnings.errMapStr(WarningCode.eFILE_NOT_FOUND, "File has not been found" ),
		 	new TELRETIAWarnings.errMapStr(WarningCode.eENGINE_PRODUCT_NOINFO, "No TELRETIA product information!" )
        };

        public static string GetMessage(WarningCode e)
        {
            foreach (errMapStr err in TELRETIAWarnings.errMap)
            {
                if (err.ecode == e)
                {
                    return format(err);
                }
            }

            // A value outside the table, such as an integer cast to WarningCode, gives UNKNOWN.
            return "UNKNOWN";
        }

        private static string format(errMapStr err)
        {
            // Example: eFILE_NOT_FOUND, 2000, formats as "7D0 : File has not been found", and
            // eUNKNOWN as "0 : Unknown error".
            return string.Format("{0:X} : ", (int)err.ecode) + err.msg;
        }
    }
}
