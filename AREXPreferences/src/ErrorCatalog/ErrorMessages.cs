namespace ErrorCatalog
{
	using App.Logging;

	/// <summary>
	/// ErrorMessages contains the error codes with their texts and the mode of their presentation to the user.
	/// </summary>
	internal class ErrorMessages
	{
		/// <summary>
		/// Error code constants.
		/// </summary>
		public enum ErrorCode { Unknown = 0, InputOutputError = 0x1, ManagerBinaryMissing = 0x3E8, ExtensionExecutionFailed = 0x3E9, XmlParseFatal = 0x5DC, AssemblyClassCreateFailed = 0x7D0/*ER_ASSEMBLY_CLASS*/, ExtensionNotApplication = 0x7D1/*ER_IREXAPP_EXPECTED*/, EngineLoadFailed = 0x7D2/*ER_APPLICATION_START*/, PreferencesLoadFailed = 0x7D3/*ER_LOAD_ENGINE*/, SystemComponentLoadFailed = 0x7D4/*ER_LOAD_SYSTEM*/, EngineKeyMissing = 0x7D5/*ER_GET_ENGINE*/, LanguageValueMissing = 0x7D6/*ER_GET_LANGUAGE*/, ProductLoadFailed = 0x7D7/*ER_LOAD_PRODUCT*/, RegistryAccessDenied = 0x7D8/*ER_MODULE_MANAGER*/, UnitsLoadFailed = 0x7E4/*ER_LOAD_UNITS*/, InterfaceUnitsLoadFailed = 0x7E5/*ER_GETTING_UNITS*/, ServiceStartFailed = 0xBB8/*ER_LAUNCH_TELRETIA_SERVICE*/, ServiceStopFailed = 0xBB9/*ER_STOP_TELRETIA_SERVICE*/
		}

		/// <summary>
		/// Error code text and user level structure.
		/// </summary>
		private struct ErrorEntry
		{
			/// <summary>
			/// Error code.
			/// </summary>
			public ErrorCode Code;
			/// <summary>
			/// Error text.
			/// </summary>
			public string Text;
			/// <summary>
			/// Mode of error message presentation to the user.
			/// </summary>
			public Logger.EventCategory Mode;
			
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="code">Error code.</param>
			/// <param name="text">Error text.</param>
			public ErrorEntry(ErrorCode code, string text)
			{
				// This constructor gives the entry the Normal presentation mode; only entries
				// built with the three-argument constructor are Critical.
				Code = code;
				Text = text;
				Mode = Logger.EventCategory.Normal;
			}
			
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="code">Error code.</param>
			/// <param name="text">Error text.</param>
			/// <param name="_mode">Mode of error message presentation to the user.</param>
			public ErrorEntry(ErrorCode code, string text, Logger.EventCategory _mode)
			{
				Code = code;
				Text = text;
				Mode = _mode;
			}
		}

		/// <summary>
		/// Every named ErrorCode value has one entry. Lookups scan the table in order and stop
		/// at the first match, so if a code were listed twice only its first entry would ever be
		/// used.
		/// </summary>
		private static ErrorEntry[] Entries = new ErrorEntry[]
		{
			new ErrorEntry(ErrorCode.Unknown, "Unknown error")
			, new ErrorEntry(ErrorCode.InputOutputError, "Input/Output error")
			, new ErrorEntry(ErrorCode.ManagerBinaryMissing, "Revit Extensions manager binary has not been found")
			, new ErrorEntry(ErrorCode.ExtensionExecutionFailed, "Manager could not execute extension")
			, new ErrorEntry(ErrorCode.XmlParseFatal, "XML Parser fatal error")

			, new ErrorEntry(ErrorCode.AssemblyClassCreateFailed, "Error create extension assembly class! (TELRETIAApplicationCaller.CreateAssemblyClass)", Logger.EventCategory.Critical)
			, new ErrorEntry(ErrorCode.ExtensionNotApplication, "Extension assembly class does not implement IREXApplication! (TELRETIAApplicationCaller.LoadExtension)", Logger.EventCategory.Critical)

			, new ErrorEntry(ErrorCode.EngineLoadFailed, "Error load engine! (TELRETIAEnvironment.LoadEngine)", Logger.EventCategory.Critical)
			, new ErrorEntry(ErrorCode.PreferencesLoadFailed, "Error load preferences component! (TELRETIAEnvironment.LoadEngine)", Logger.EventCategory.Critical)
			, new ErrorEntry(ErrorCode.SystemComponentLoadFailed, "Error load system component! (TELRETIAEnvironment.LoadEngine)", Logger.EventCategory.Critical)

			, new ErrorEntry(ErrorCode.ProductLoadFailed, "Error load product component! (TELRETIAEnvironment.LoadProduct)")
			, new ErrorEntry(ErrorCode.EngineKeyMissing, "No engine registry key! (TELRETIAEnvironment.GetEngineKey)", Logger.EventCategory.Critical)
			, new ErrorEntry(ErrorCode.LanguageValueMissing, "No language registry value! (TELRETIAEnvironment.GetLanguage)")
			, new ErrorEntry(ErrorCode.RegistryAccessDenied, "Access error on TELRETIAEnvironment!", Logger.EventCategory.Critical)

			, new ErrorEntry(ErrorCode.UnitsLoadFailed, "Error loading units! (TELRETIAUnitEngine.LoadUnits)", Logger.EventCategory.Critical)
			, new ErrorEntry(ErrorCode.InterfaceUnitsLoadFailed, "Error loading interface units! TELRETIAUnitEngine.GetEngine", Logger.EventCategory.Critical)

			, new ErrorEntry(ErrorCode.ServiceStartFailed, "Could not launch TELRETIA Service")
			, new ErrorEntry(ErrorCode.ServiceStopFailed, "Could not stop TELRETIA Service")
		};

		/// <summary>
		/// Gets the title of error message by code.
		/// </summary>
		/// <param name="code">The code of error message.</param>
		/// <returns>The title of error message.</returns>
		public static string GetMessage(ErrorCode code)
		{
			// A linear scan is used. The result is the formatted text, so an entry that is found
			// always starts with its hex code.
			foreach (ErrorEntry m in Entries)
			{
				if (m.Code == code)
					return FormatEntry(m);
			}

			// This is reached only for a value with no entry, such as an integer cast to
			// ErrorCode. ErrorCode.Unknown itself has an entry and yields "0 : Unknown
			// error".
			return "UNKNOWN";
		}

		/// <summary>
		/// Gets the mode of error message presentation to the user.
		/// </summary>
		/// <param name="code">The code of error message.</param>
		/// <returns>The mode of error message presentation to the user.</returns>
		public static Logger.EventCategory GetMode(ErrorCode code)
		{
			foreach (ErrorEntry m in Entries)
			{
				if (m.Code == code)
					return m.Mode;
			}

			// Codes with no entry are presented as Normal, never Critical.
			return Logger.EventCategory.Normal;
		}

		/// <summary>
		/// Simple get local error text by code.
		/// </summary>
		/// <param name="code">The code of error message.</param>
		/// <returns>The local error text.</returns>
		private static string FormatEntry(ErrorEntry entry)
		{
			// The code is printed as uppercase hex with no prefix or padding. For example,
			// ServiceStartFailed (0xBB8) gives "BB8 : Could not launch TELRETIA Service", and
			// InputOutputError gives "1 : Input/Output error".
			return string.Format("{0:X} : ", (int) entry.Code) + entry.Text;
		}
	}
}
