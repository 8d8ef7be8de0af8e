using System;

namespace TELRETIA.Common
{
	/// <summary>
	/// Member names prefix the area they serve: ENG_ for the engine, SRV_ for the service, TELRETIA_ for
	/// products and hosts.
	/// </summary>
	internal static class TELRETIAConst 
	{
		#region Variables - ENG_DedicatedCompatibileVersionName

		/// <summary>
		/// Compatibile version name.
		/// </summary>
		public const string ENG_DedicatedCompatibileVersionName = "";

		#endregion 
		#region Variables - ENG_DedicatedVersionName

		/// <summary>
		/// Version.
		/// </summary>
		public const string ENG_DedicatedVersionName = "2009";

		#endregion 

		#region Variables - ENG_ResDefaultLanguage

		/// <summary>
		/// Language.
		/// </summary>
		public const long ENG_ResDefaultLanguage = 0 + 0x030 + 0000;

		#endregion 
		#region Variables - ENG_ResDefaultCulture

		/// <summary>
		/// Culture.
		/// </summary>
		public const string ENG_ResDefaultCulture = "pl-PL";

		#endregion 

		#region Files - TELRETIAFileExtensionName

		/// <summary>
		/// Saved data uses the rxd extension, and temporary files use rxt.
		/// </summary>
		public const string TELRETIAFileExtensionName = "rxd";

		public const string TELRETIAFileExtensionNameTemp = "rxt";

		#endregion 
		#region Service - Constants - SRV_ChannelPort

		/// <summary>
		/// The port is kept as a string, so it must be parsed before it is used as a number.
		/// </summary>
		public const string SRV_ChannelPort = "9191";

		#endregion 

		#region Service - Constants - SRV_MutexName

		/// <summary>
		/// A verbatim string is used here, but this name has no backslashes, so the @ changes
		/// nothing.
		/// </summary>
		public const string SRV_MutexName = @"AREXService";

		#endregion 

		#region Registry - Constants - ENG_RegKey
		/// <summary>
		/// The base key is used as is on 32-bit systems; ENG_RegKey64 gives the same path under
		/// Wow6432Node.
		/// </summary>
		public const string ENG_RegKey = @"SOFTWARE\Autodesk";
        /// <summary>
		/// 32-bit application settings are stored for 64-bit systems in the Wow6432Node subdirectory.
		/// </summary>
		public const string ENG_RegKey64 = @"SOFTWARE\Wow6432Node\Autodesk";
        /// <summary>
		/// This subkey works with different environment on 32-bit and 64-bit systems.
		/// </summary>
		public const string ENG_RegKeyTELRETIA = @"TELRETIA";

		#endregion 
		#region Registry - Constants - Values

		/// <summary>
		/// These are value names read under the engine registry key.
		/// </summary>
		public const string ENG_RegKeyValLang = "Language";

		public const string ENG_RegKeyCultureInfo = "CultureInfo";

		public const string ENG_RegKeyVersionName = "VersionName";

		public const string ENG_RegKeyVal = @"Engine";

		public const string ENG_RegKeyVersion = @"Version";

		public const string ENG_RegKeyValDir = "Directories";

		public const string ENG_RegKeyValUserMod = "UserModules";

		public const string ENG_RegKeyValMod = "Modules";

		public const string ENG_RegKeyValDoc = "Documents";

		#endregion 

		#region Locations - Constants

		/// <summary>
		/// These folder names are combined with the user location base below to form paths.
		/// </summary>
		public const string ENG_LocConfiguration = "Configuration";

		public const string ENG_LocAssemblyCache = "AssemblyCache";


		public const string ENG_LocAssemblies = "Assemblies";

		public const string ENG_LocModulesShared = "Shared";

		/// <summary>
		/// The escaped backslash makes this a relative path with two parts, meant to sit under a
		/// user folder.
		/// </summary>
		public const string ENG_UserLocationBase = "Autodesk\\TELRETIA";

		/// <summary>
		/// The units file name begins with ENG_FileUnitsPrefix; settings.xml is a fixed name.
		/// </summary>
		public const string ENG_FileSettings = "settings.xml";

		public const string ENG_FileUnitsPrefix = "units";
			
		#endregion 

		#region Object type - AREX

		/// <summary>
		/// This is a programmatic identifier of the form Library.Class.
		/// </summary>
		public const string AREX_Application = @"AREX.Application";

		#endregion 

		#region TELRETIA - Constants

		/// <summary>
		/// The Revit sub names add the variant on top of TELRETIA_RevitName.
		/// </summary>
		public const string TELRETIA_RevitName = "Revit";

		public const string TELRETIA_RevitSubNameStructure = "Structure";

		public const string TELRETIA_RevitSubNameArchitecture = "Architecture";

		public const string TELRETIA_RevitSubNameMEP = "MEP";


		public const string TELRETIA_ESOPName = "ESOP";

		public const string TELRETIA_RCadName = "RCad";

		public const string TELRETIA_RobotName = "Robot";

		public const string TELRETIA_CBSProName = "CBSPro";

		#endregion 
		#region TELRETIA Products - Constants

		/// <summary>
		/// Product.xml is read using the element names in ProductTags.
		/// </summary>
		public const string ENG_ProductXML = "Product.xml";

		/// <summary>
		/// The TELRETIA_ keys name resources and data entries in the product, such as the icon, the
		/// about bitmap and the URL.
		/// </summary>
		public const string TELRETIA_ProductResIcon = "TELRETIA_Icon";

		public const string TELRETIA_ProductDataSubscriptionIcon = "SubscriptionIcon";

		public const string TELRETIA_ProductResAbout = "TELRETIA_AboutBitmap";

		public const string TELRETIA_ProductDataName = "TELRETIA_ProductName";

		public const string TELRETIA_ProductDataURL = "TELRETIA_URL";

		public const string TELRETIA_ProductDataURLDesc = "TELRETIA_URLDescription";

		public const string TELRETIA_ProductRefObject = "TELRETIA_ProductObject";

		#endregion 
		#region Level - Constants

		public const string TELRETIA_LevelsRefresh = "REFRESH";

		#endregion 

		#region References for Context - Constants

		/// <summary>
		/// These strings are keys into the References dictionaries of the context structures.
		/// </summary>
		public const string ENG_SystemRefParent = "TELRETIA_Parent";

		public const string ENG_SystemRefRunContext = "TELRETIA_RunContext";

		public const string ENG_SystemRefVerifySelection = "TELRETIA_VerifySelection";

		public const string ENG_SystemRefNoUI = "TELRETIA_NoUI";

		public const string ENG_SystemRefTemplatePath = "TELRETIA_TemplatePath";

		public const string ENG_SystemNoMessageForOverwrite = "TELRETIA_NoMessageForOverwrite";

		#endregion 

		#region Revit Constants

		/// <summary>
		/// These are key names for the Objects and Data dictionaries of the Revit product context.
		/// </summary>
		public const string TELRETIA_ProductVersion = "ProductVersion";

		public const string TELRETIA_RevitObjectElements = "Elements";

		public const string TELRETIA_RevitObjectExternalCommandData = "ExternalCommandData";

		public const string TELRETIA_RevitDataMessage = "Message";



		#endregion 

		#region RCadInterface - Constants

		/// <summary>
		/// The value is taken from TELRETIAVersionControl, so it changes together with that class;
		/// currently "RCad0".
		/// </summary>
		public const string TELRETIA_RCadConnection = TELRETIAVersionControl.TELRETIA_RCadConnection;

		public const string TELRETIA_RCadObject = "RCad";

		public const string TELRETIA_RCadACadObject = "RCadACad";

		public const string TELRETIA_RCadRootObject = "RCadRoot";

		/// <summary>
		/// This is a file name only; the folder it is found in is decided elsewhere.
		/// </summary>
		public const string TELRETIA_RCadDataBaseBar = "bar_telretia.mdb";

		#endregion 
		#region Robot Interface - Constants


		/// <summary>
		/// Key for the Robot application object in the product Objects dictionary.
		/// </summary>
		public const string TELRETIA_RobotApplicationObject = "RobotApplication";

		#endregion 

		#region TELRETIA Engine Resources Description

		public const string ENG_ResModuleDescription = "TELRETIA_ModuleDescription";

		public const string ENG_ResVersionInfo = "TELRETIA_VersionInfo";
		#endregion 

		#region Units - Constants

		/// <summary>
		/// These name the unit id and suffix data entries and the units sections.
		/// </summary>
		public const string ENG_UnitDataId = "Id";

		public const string ENG_UnitDataSuffix = "Suffix";

		public const string ENG_Units = "Units";

		public const string ENG_InterfaceUnits = "InterfaceUnits";

		#endregion

        /// <summary>
        /// RunContext holds values for the TELRETIA_RunContext reference. The host names repeat the
        /// TELRETIA_*Name constants, but CBS is "CBSPro".
        /// </summary>
        public struct RunContext
        {
            public const string RCad = "RCad";
            public const string Robot = "Robot";
            public const string Revit = "Revit";
            public const string ESOP = "ESOP";
            public const string CBS = "CBSPro";

            /// <summary>
            /// The operation values are shared by every host, while the RCad values below apply
            /// only to RCad runs.
            /// </summary>
            public const string OperationClear = "OperationClear";
            public const string OperationEditTemplate = "OperationEditTemplate";

            public const string RCadCreate = "RCadCreate";
            public const string RCadModify = "RCadModify";
            public const string RCadMcopy = "RCadMcopy";
            public const string RCadUpdate = "RCadUpdate";
            public const string RCadGenerate = "RCadGenerate";

            /// <summary>
            /// The query values tell whether the caller drives the module through the user
            /// interface or through the API.
            /// </summary>
            public const string QueryUserInterface = "UserInterface";
            public const string QueryAPIInterface = "APIInterface";
        }
	}

	/// <summary>
	/// The version names here repeat those in TELRETIAConst and have to be changed in both places.
	/// </summary>
	internal static class TELRETIAVersionControl
	{
		#region Variables - ENG_DedicatedCompatibileVersionName

			/// <summary>
			/// Compatibile version name.
			/// </summary>
			public const string ENG_DedicatedCompatibileVersionName = "";

			#endregion 
		#region Variables - ENG_DedicatedVersionName

			/// <summary>
			/// Version.
			/// </summary>
			public const string ENG_DedicatedVersionName = "2009";

			#endregion

		#region Version - RCadInterface - Constants

		/// <summary>
		/// TELRETIAConst.TELRETIA_RCadConnection is bound to this value as a compile-time constant, so code
		/// built against the old value keeps it until rebuilt.
		/// </summary>
		public const string TELRETIA_RCadConnection = "RCad0";

		#endregion 
	}
}
