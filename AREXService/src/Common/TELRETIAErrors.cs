using System;

namespace TELRETIA.Common
{
	/// <summary>
	/// Container of errors used by TELRETIA
	/// </summary>
	internal class TELRETIAErrors
	{
		public enum ErrorCode
		{
            eUNKNOWN = 0x000,
			eIO_EXCEPTION = 0x001,

			//////////////////////////////////////////
			// MANAGER's errors
			eMANAGER_NOT_FOUND = 0x3e8,
			eMANAGER_EXECUTE_FAIL = 0x3e9,

			//////////////////////////////////////////
			// XML PARSER errors
			eXML_PARSER_FATAL = 0x5dc,

			//////////////////////////////////////////
			// ENGINE errors
			eENGINE_CREATE_ASSEMBLY = 0x7d0,
			eENGINE_APP_INTERFACE = 0x7d1,
			eENGINE_LOAD_ENGINE = 0x7d2,
			eENGINE_LOAD_PREFERENCES = 0x7d3,
			eENGINE_LOAD_SYSTEM = 0x7d4,
			eENGINE_REG = 0x7d5,
			eENGINE_REG_LANGUAGE = 0x7d6,
            eENGINE_LOAD_PRODUCT = 0x7d7,
            eENGINE_BAD_ENV = 0x7d8,

			//////////////////////////////////////////
			// PREFERENCES 
			ePREFS_LOAD_UNITS = 0x7e4,
            ePREFS_NO_INT_UNITS = 0x7e5,

            //////////////////////////////////////////
            // Service
            eSERVICE_START_FAIL = 0xBB8,
            eSERVICE_STOP_FAIL = 0xBB9
		}

        /// <summary>
        /// Pairs a code with its text and the event log category used when logging it.
        /// </summary>
        struct errMapStr
        {
            public ErrorCode ecode;
            public string msg;
            public TELRETIALogger.LogCategory mode;

            public errMapStr(ErrorCode e, string m)
            {
                ecode = e;
                msg = m;
                mode = TELRETIALogger.LogCategory.NORMAL;
            }

            public errMapStr(ErrorCode e, string m, TELRETIALogger.LogCategory _mode)
            {
                ecode = e;
                msg = m;
                mode = _mode;
            }
        }

        /// <summary>
        /// Lookup is a linear scan that returns the first match, so each code should appear once.
        /// </summary>
        static errMapStr[] errMap = new errMapStr[] {
            new errMapStr(ErrorCode.eUNKNOWN, "Unknown error"),
            new errMapStr(ErrorCode.eIO_EXCEPTION, "Input/Output error"),
            new errMapStr(ErrorCode.eMANAGER_NOT_FOUND, "Revit Extensions manager binary has not been found"),
            new errMapStr(ErrorCode.eMANAGER_EXECUTE_FAIL, "Manager could not execute extension"),
            new errMapStr(ErrorCode.eXML_PARSER_FATAL, "XML Parser fatal error"),
            new errMapStr(ErrorCode.eENGINE_CREATE_ASSEMBLY, "Error create extension assembly class! (TELRETIAApplicationCaller.CreateAssemblyClass)", TELRETIALogger.LogCategory.CRITICAL),
            new errMapStr(ErrorCode.eENGINE_APP_INTERFACE, "Extension assembly class does not implement IREXApplication! (TELRETIAApplicationCaller.LoadExtension)", TELRETIALogger.LogCategory.CRITICAL),
            new errMapStr(ErrorCode.eENGINE_LOAD_ENGINE, "Error load engine! (TELRETIAEnvironment.LoadEngine)", TELRETIALogger.LogCategory.CRITICAL),
            new errMapStr(ErrorCode.eENGINE_LOAD_PREFERENCES, "Error load preferences component! (TELRETIAEnvironment.LoadEngine)", TELRETIALogger.LogCategory.CRITICAL),
            new errMapStr(ErrorCode.eENGINE_LOAD_SYSTEM, "Error load system component! (TELRETIAEnvironment.LoadEngine)", TELRETIALogger.LogCategory.CRITICAL),
            new errMapStr(ErrorCode.eENGINE_LOAD_PRODUCT, "Error load product component! (TELRETIAEnvironment.LoadProduct)"),
            new errMapStr(ErrorCode.eENGINE_REG, "No engine registry key! (TELRETIAEnvironment.GetEngineKey)", TELRETIALogger.LogCategory.CRITICAL),
            new errMapStr(ErrorCode.eENGINE_REG_LANGUAGE, "No language registry value! (TELRETIAEnvironment.GetLanguage)"),
            new errMapStr(ErrorCode.eENGINE_BAD_ENV, "Access error on TELRETIAEnvironment!", TELRETIALogger.LogCategory.CRITICAL),
            new errMapStr(ErrorCode.ePREFS_LOAD_UNITS, "Error loading units! (TELRETIAUnitEngine.LoadUnits)", TELRETIALogger.LogCategory.CRITICAL),
            new errMapStr(ErrorCode.ePREFS_NO_INT_UNITS, "Error loading interface units! TELRETIAUnitEngine.GetEngine", TELRETIALogger.LogCategory.CRITICAL),
            new errMapStr(ErrorCode.eSERVICE_START_FAIL, "Could not launch TELRETIA Service"),
            new errMapStr(ErrorCode.eSERVICE_STOP_FAIL, "Could not stop TELRETIA Service")
        };

        static private string format(errMapStr err)
        {
            // Code is printed as uppercase hex without padding, e.g. eMANAGER_NOT_FOUND gives "3E8
            // : Revit Extensions manager binary has not been found".
            return String.Format("{0:X} : ", (int)err.ecode) + err.msg;
        }

        public static string GetMessage(ErrorCode e){
            foreach (errMapStr err in errMap)
                if (err.ecode == e)
                    return format(err);

            // A code missing from errMap yields "UNKNOWN", not the eUNKNOWN text.
            return "UNKNOWN";
        }

        public static TELRETIALogger.LogCategory GetCategory(ErrorCode e){
            foreach (errMapStr err in errMap)
                if (err.ecode == e)
                    return err.mode;

            // Codes missing from errMap never raise the critical dialog.
            return TELRETIALogger.LogCategory.NORMAL;
        }
	}
}
