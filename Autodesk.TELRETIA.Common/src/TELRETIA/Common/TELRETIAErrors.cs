namespace TELRETIA.Common
{
    /// <summary>
    /// Internal TELRETIA Engine error handling
    /// </summary>
	internal class TELRETIAErrors
	{
		/// <summary>
		/// Error codes list
		/// </summary> 
		public enum ErrorCode
		{
			/// <summary>
			/// Codes are grouped by thousands per area; GetMessage prints them in hex, so 2001
			/// shows as 7D1.
			/// </summary>
			eUNKNOWN = 0,
			eIO_EXCEPTION = 1,

			eMANAGER_NOT_FOUND = 1000,
			eMANAGER_EXECUTE_FAIL = 1001,

			eXML_PARSER_FATAL 				= 1500,

			eENGINE_CREATE_ASSEMBLY 		= 2000,
			eENGINE_APP_INTERFACE 		    = 2001,
			eENGINE_LOAD_ENGINE 			= 2002,
			eENGINE_LOAD_PREFERENCES 		= 2003,
			eENGINE_LOAD_SYSTEM 			= 2004,
			eENGINE_REG 					= 2005,
			eENGINE_REG_LANGUAGE 			= 2006,
			eENGINE_LOAD_PRODUCT 			= 2007,
			eENGINE_BAD_ENV 				= 2008,

			ePREFS_LOAD_UNITS 		        = 2020,
			ePREFS_NO_INT_UNITS 	        = 2021,

			eSERVICE_START_FAIL 		= 3000,
			eSERVICE_STOP_FAIL			= 3001
		}

		/// <summary>
		/// Structure of Error and Descriptions
		/// </summary>
		private struct errMapStr
		{
			/// <summary>
			/// Error code
			/// </summary> 
			public ErrorCode ecode;
			/// <summary>
			/// Error code description
			/// </summary> 			
			public string msg;
			/// <summary>
			/// Error category
			/// </summary> 			
			public TELRETIALogger.LogCategory mode;
			/// <summary>
			/// Create error structure by code and messages
			/// </summary>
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
        /// Error message matching string directory
        /// </summary>
		private static errMapStr[] errMap = {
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


        /// <summary>
        /// Translate error code into message string
        /// </summary>
        /// <param name="e">Revit Extensions error code</param>
        /// <returns>Error message string</returns>
		public static string GetMessage(ErrorCode e)
		{
			foreach (errMapStr s in errMap) 
			{
				if (s.ecode == e) 
				{
					return format(s);
				}
			}
			return "UNKNOWN";
		}


        /// <summary>
        /// Gets error's associated category of errors
        /// </summary>
        /// <param name="e">Revit Extensions error code</param>
        /// <returns>Revit Extensions TELRETIALogger.LogCategory error category</returns>
		public static TELRETIALogger.LogCategory GetCategory(ErrorCode e)
		{
			foreach (errMapStr s in errMap) 
			{
				if (s.ecode == e) 
				{
					return s.mode;
				}
			}
			return TELRETIALogger.LogCategory.NORMAL;
		}

        /// <summary>
        /// Formats error code into a string message
        /// </summary>
        /// <param name="err">Revit Extensions error code</param>
        /// <returns>Error message string</returns>
		private static string format(errMapStr err)
		{
			// Example: eENGINE_APP_INTERFACE gives "7D1 : Extension assembly class ...".
			return  string.Format("{0:X} : ", (int)err.ecode) + err.msg;
		}


    }

}
