/*
 * Gathers the fixed strings and the one number the program uses as registry paths and names, file
 * names and extensions, resource names, parameter keys and module or command names. Nothing here
 * is computed: callers read or compare these values, so changing one alters every lookup that uses
 * it. The nested struct keeps module, operation and command names apart from the rest.
 */
using System;

namespace App.Constants
{
    internal static class ProductConstants
    {
        public const string DedicatedCompatibleVersionName = "";
        public const string DedicatedVersionName = "2009";
        public const long DefaultResourceLanguage = 48L;
        /// <summary>
        /// A culture name in the standard language-region form, here Polish as used in Poland.
        /// </summary>
        public const string DefaultResourceCulture = "pl-PL";
        /// <summary>
        /// Both extensions are stored without a leading dot, so a caller building a file name must
        /// add the dot itself, as in "model." + RxdExtension.
        /// </summary>
        public const string RxdExtension = "rxd";
        public const string RxtExtension = "rxt";
        /// <summary>
        /// The port is kept as a string; code that needs a number must parse it, giving 9191.
        /// </summary>
        public const string ServiceChannelPort = "9191";
        public const string ServiceName = "AREXService";
        public const string AutodeskRegistryKey = "SOFTWARE\\Autodesk";
        /// <summary>
        /// The doubled backslashes are C# escapes, so the value is SOFTWARE\Wow6432Node\Autodesk,
        /// the branch where 64-bit Windows shows the registry keys of 32-bit programs.
        /// </summary>
        public const string AutodeskRegistryKey32 = "SOFTWARE\\Wow6432Node\\Autodesk";
        public const string TelretiaKey = "TELRETIA";
        public const string LanguageValueName = "Language";
        public const string CultureInfoValueName = "CultureInfo";
        public const string VersionNameValue = "VersionName";
        public const string EngineKey = "Engine";
        public const string VersionKey = "Version";
        public const string DirectoriesKey = "Directories";
        public const string UserModulesKey = "UserModules";
        public const string ModulesKey = "Modules";
        public const string DocumentsKey = "Documents";
        public const string ConfigurationKey = "Configuration";
        public const string AssemblyCacheKey = "AssemblyCache";
        public const string AssembliesKey = "Assemblies";
        public const string SharedKey = "Shared";
        /// <summary>
        /// A relative path with no leading separator, so it can be joined under a base folder.
        /// </summary>
        public const String AutodeskTelretiaPath = "Autodesk\\TELRETIA";
        public const string SettingsFileName = "settings.xml";
        /// <summary>
        /// Only the start of a file name; a full name needs the rest and an extension added.
        /// </summary>
        public const string UnitsFilePrefix = "units";
        public const string ApplicationServerName = "AREX.Application";
        public const string RevitName = "Revit";
        public const string StructureName = "Structure";
        public const string ArchitectureName = "Architecture";
        public const string MepName = "MEP";
        public const string EsopName = "ESOP";
        public const string RCadName = "RCad";
        public const string RobotName = "Robot";
        public const string CbsProName = "CBSPro";
        public const string ProductFileName = "Product.xml";
        public const string IconResourceName = "TELRETIA_Icon";
        public const string SubscriptionIconName = "SubscriptionIcon";
        public const string AboutBitmapName = "TELRETIA_AboutBitmap";
        /// <summary>
        /// Keys whose names start with TELRETIA_ are used as parameter names. Callers must match them
        /// exactly, since string comparison is case-sensitive by default.
        /// </summary>
        public const string ProductNameParameter = "TELRETIA_ProductName";
        public const string UrlParameter = "TELRETIA_URL";
        public const string UrlDescriptionParameter = "TELRETIA_URLDescription";
        public const string ProductObjectParameter = "TELRETIA_ProductObject";
        /// <summary>
        /// Unlike its neighbours this key has no TELRETIA_ prefix, so code that picks parameters by
        /// that prefix will not find it.
        /// </summary>
        public const string RefreshParameter = "REFRESH";
        public const string ParentParameter = "TELRETIA_Parent";
        public const string RunContextParameter = "TELRETIA_RunContext";
        public const string VerifySelectionParameter = "TELRETIA_VerifySelection";
        public const string NoUiParameter = "TELRETIA_NoUI";
        public const string TemplatePathParameter = "TELRETIA_TemplatePath";
        public const string NoOverwriteMessageParameter = "TELRETIA_NoMessageForOverwrite";
        public const string ProductVersionName = "ProductVersion";
        public const string ElementsName = "Elements";
        public const string ExternalCommandDataName = "ExternalCommandData";
        public const string MessageName = "Message";
        /// <summary>
        /// RCadObjectName has the same value as RCadName, so the two can be swapped without a change
        /// in behaviour.
        /// </summary>
        public const string RCadConnectionName = "RCad0";
        public const string RCadObjectName = "RCad";
        public const string RCadACadObjectName = "RCadACad";
        public const string RCadRootObjectName = "RCadRoot";
        /// <summary>
        /// The .mdb extension marks a Microsoft Access database file.
        /// </summary>
        public const string BarTelretiaDatabaseFile = "bar_telretia.mdb";
        public const string RobotApplicationName = "RobotApplication";
        public const string ModuleDescriptionParameter = "TELRETIA_ModuleDescription";
        public const string VersionInfoParameter = "TELRETIA_VersionInfo";
        public const string IdName = "Id";
        public const string SuffixName = "Suffix";
        public const string UnitsName = "Units";
        public const string InterfaceUnitsName = "InterfaceUnits";

        /// <summary>
        /// Holds only constants, so its members are read through the type name and the struct never
        /// needs an instance.
        /// </summary>
        public struct ModuleNames
        {
            /// <summary>
            /// These five values equal RCadName, RobotName, RevitName, EsopName and CbsProName in
            /// the outer class, so a module can be matched with either constant.
            /// </summary>
            public const string RCadModule = "RCad";
            public const string RobotModule = "Robot";
            public const string RevitModule = "Revit";
            public const string EsopModule = "ESOP";
            public const string CbsProModule = "CBSPro";
            public const string ClearOperation = "OperationClear";
            public const string EditTemplateOperation = "OperationEditTemplate";
            public const string RCadCreateCommand = "RCadCreate";
            public const string RCadModifyCommand = "RCadModify";
            public const string RCadMcopyCommand = "RCadMcopy";
            public const string RCadUpdateCommand = "RCadUpdate";
            public const string RCadGenerateCommand = "RCadGenerate";

            public const string UserInterfaceName = "UserInterface";
            public const string ApiInterfaceName = "APIInterface";
        }
    }
}
