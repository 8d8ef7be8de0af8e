/*
 * Groups constants shared by the common code: registry key paths and value names, location and
 * file names, product name strings, resource and runtime property keys, unit attribute names, and
 * the RunContext identifiers for hosts and operations.
 */
using System;

namespace TELRETIA.Common
{
  /// <summary>
  /// A static class cannot be instantiated; its const values are compiled into every caller, so
  /// changing one requires rebuilding the code that uses it.
  /// </summary>
  static class TELRETIAConst
  {
    // Dedicated version compatibility names
    public const string ENG_DedicatedCompatibileVersionName = "";

    // Dedicated version name
    public const string ENG_DedicatedVersionName = "2009";

    // default language
    public const long ENG_ResDefaultLanguage = 0x30;

    // default culture
    public const string ENG_ResDefaultCulture = "pl-PL";

    /// <summary>
    /// Both extensions are stored without a leading dot.
    /// </summary>
    public const string TELRETIAFileExtensionName = "rxd";
    public const string TELRETIAFileExtensionNameTemp = "rxt";

    // server access port
    public const string SRV_ChannelPort = "9191";

    // Mutex name
    public const string SRV_MutexName = "AREXService";

    // application registry keys
    public const string ENG_RegKey = @"SOFTWARE\Autodesk";
    /// <summary>
    /// Wow6432Node is where 64-bit Windows shows the 32-bit registry view of SOFTWARE.
    /// </summary>
    public const string ENG_RegKey64 = @"SOFTWARE\Wow6432Node\Autodesk";
    /// <summary>
    /// These value and key names are bare names with no path separators.
    /// </summary>
    public const string ENG_RegKeyTELRETIA = @"TELRETIA";
    public const string ENG_RegKeyValLang = @"Language";
    public const string ENG_RegKeyCultureInfo = @"CultureInfo";
    public const string ENG_RegKeyVersionName = @"VersionName";
    public const string ENG_RegKeyVal = @"Engine";
    public const string ENG_RegKeyVersion = @"Version";
    public const string ENG_RegKeyValDir = @"Directories";
    public const string ENG_RegKeyValUserMod = @"UserModules";
    public const string ENG_RegKeyValMod = @"Modules";
    public const string ENG_RegKeyValDoc = @"Documents";

    // location names
    public const string ENG_LocConfiguration = @"Configuration";
    /// <summary>
    /// Location names are bare folder names.
    /// </summary>
    public const string ENG_LocAssemblyCache = @"AssemblyCache";
    public const string ENG_LocAssemblies = @"Assemblies";
    public const string ENG_LocModulesShared = @"Shared";

    // user settings location base
    public const string ENG_UserLocationBase = @"Autodesk\TELRETIA";

    // application setup file name
    public const string ENG_FileSettings = "settings.xml";

    // application units setup file name (Revit)
    public const string ENG_FileUnitsPrefix = "units";

    // product special names
    public const string AREX_Application = @"AREX.Application";
    /// <summary>
    /// Product and sub-product name strings compared or stored as plain text.
    /// </summary>
    public const string TELRETIA_RevitName = @"Revit";
    public const string TELRETIA_RevitSubNameStructure = @"Structure";
    public const string TELRETIA_RevitSubNameArchitecture = @"Architecture";
    public const string TELRETIA_RevitSubNameMEP = @"MEP";
    public const string TELRETIA_ESOPName = @"ESOP";
    public const string TELRETIA_RCadName = @"RCad";
    public const string TELRETIA_RobotName = @"Robot";
    public const string TELRETIA_CBSProName = @"CBSPro";

    // product information file name
    public const string ENG_ProductXML = "Product.xml";

    // product resources reference names
    public const string TELRETIA_ProductResIcon = "TELRETIA_Icon";
    /// <summary>
    /// Resource and data key names; each value is a plain identifier.
    /// </summary>
    public const string TELRETIA_ProductDataSubscriptionIcon = "SubscriptionIcon";
    public const string TELRETIA_ProductResAbout = "TELRETIA_AboutBitmap";
    public const string TELRETIA_ProductDataName = "TELRETIA_ProductName";
    public const string TELRETIA_ProductDataURL = "TELRETIA_URL";
    public const string TELRETIA_ProductDataURLDesc = "TELRETIA_URLDescription";
    public const string TELRETIA_ProductRefObject = "TELRETIA_ProductObject";

    // define refresh level keyword
    public const string TELRETIA_LevelsRefresh = "REFRESH";

    // runtime properties
    public const string ENG_SystemRefParent = "TELRETIA_Parent";
    /// <summary>
    /// Runtime property keys, each prefixed with "TELRETIA_".
    /// </summary>
    public const string ENG_SystemRefRunContext = "TELRETIA_RunContext";
    public const string ENG_SystemRefVerifySelection = "TELRETIA_VerifySelection";
    public const string ENG_SystemRefNoUI = "TELRETIA_NoUI";
    public const string ENG_SystemRefTemplatePath = "TELRETIA_TemplatePath";
    public const string ENG_SystemNoMessageForOverwrite = "TELRETIA_NoMessageForOverwrite";

    // TELRETIA product references names
    public const string TELRETIA_ProductVersion = "ProductVersion";
    /// <summary>
    /// Object and data key names for the host products; the database entry is a file name, not a
    /// key.
    /// </summary>
    public const string TELRETIA_RevitObjectElements = "Elements";
    public const string TELRETIA_RevitObjectExternalCommandData = "ExternalCommandData";
    public const string TELRETIA_RevitDataMessage = "Message";
    public const string TELRETIA_RCadConnection = "RCad0";
    public const string TELRETIA_RCadObject = "RCad";
    public const string TELRETIA_RCadACadObject = "RCadACad";
    public const string TELRETIA_RCadRootObject = "RCadRoot";
    public const string TELRETIA_RCadDataBaseBar = "bar_telretia.mdb";
    public const string TELRETIA_RobotApplicationObject = "RobotApplication";

    // TELRETIA resources
    public const string ENG_ResModuleDescription = "TELRETIA_ModuleDescription";
    /// <summary>
    /// Resource names for the module description and version info.
    /// </summary>
    public const string ENG_ResVersionInfo = "TELRETIA_VersionInfo";

    // unit attribute names
    public const string ENG_UnitDataId = "Id";
    /// <summary>
    /// Attribute names used for unit data.
    /// </summary>
    public const string ENG_UnitDataSuffix = "Suffix";
    public const string ENG_Units = "Units";
    public const string ENG_InterfaceUnits = "InterfaceUnits";

    // RunContext - RunContext identity
    public struct RunContext
    {
      /// <summary>
      /// Host identifiers; CBS holds "CBSPro", the same text as TELRETIA_CBSProName.
      /// </summary>
      public const string RCad = "RCad";
      public const string Robot = "Robot";
      public const string Revit = "Revit";
      public const string ESOP = "ESOP";
      public const string CBS = "CBSPro";

      /// <summary>
      /// Operation and query names; the two Query values drop the "Query" prefix.
      /// </summary>
      public const string OperationClear = "OperationClear";
      public const string OperationEditTemplate = "OperationEditTemplate";
      public const string RCadCreate = "RCadCreate";
      public const string RCadModify = "RCadModify";
      public const string RCadMcopy = "RCadMcopy";
      public const string RCadUpdate = "RCadUpdate";
      public const string RCadGenerate = "RCadGenerate";
      public const string QueryUserInterface = "UserInterface";
      public const string QueryAPIInterface = "APIInterface";
    };
  };
};
