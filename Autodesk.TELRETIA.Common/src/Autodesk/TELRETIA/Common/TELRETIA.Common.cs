using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.TELRETIA.Common
{
    #region TELRETIA Engine Interfaces

    /// <summary>
    /// Interface for the tools of the system of engine for Robot Office.
    /// </summary>
    public interface IREXSystemTools
    {
        /// <summary>
        /// Progress and Prograss are both exposed with the same type, so callers written against
        /// either spelling keep compiling; removing one breaks those callers.
        /// </summary>
        IREXProgress Progress { get; }
        IREXProgress Prograss { get; }
        IREXProgress ProgressTask { get; }
        /// <summary>
        /// PrograssThread and ProgressThread mirror the Progress pair above and must be kept
        /// together for the same reason.
        /// </summary>
        IREXProgressThread PrograssThread { get; }
        IREXProgressThread ProgressThread { get; }
    }

    /// <summary>
    /// Interface of the extension manager; the engine hands it on in its context.
    /// </summary>
    public interface IREXManager
    {
    }

    /// <summary>
    /// Interface of the unit system.
    /// </summary>
    public interface IREXUnits
    {
        TELRETIAUnitsSystemType UnitsSystem { get; set; }
        TELRETIAUnitsSettings Settings { get; }
        string DecimalSeparatorConversion { get; }
        string DecimalSeparatorDisplay { get; }

        /// <summary>
        /// Display and Base are inverse conversions for one category; a value passed through
        /// Display and then Base with the same category and power should come back to the base
        /// value.
        /// </summary>
        double Display(double BaseValue, string CategoryName);
        /// <summary>
        /// The Power overloads convert a unit raised to that power, so the conversion factor
        /// applies Power times rather than once.
        /// </summary>
        double Display(double BaseValue, string CategoryName, double Power);
        double Base(double DisplayValue, string CategoryName);
        double Base(double DisplayValue, string CategoryName, double Power);
        /// <summary>
        /// Interface converts between the engine's base units and the units used by a given host,
        /// picked either by enum or by interface name.
        /// </summary>
        double Interface(double BaseValue, string CategoryName, TELRETIAInterfaceType InterfaceType);
        double Interface(double BaseValue, string CategoryName, double Power, TELRETIAInterfaceType InterfaceType);
        double Interface(double BaseValue, string CategoryName, string InterfaceName);
        double Interface(double BaseValue, string CategoryName, double Power, string InterfaceName);
        /// <summary>
        /// These Base overloads have the same parameter types as the matching Interface overloads
        /// and only reverse the direction, so swapping the two names silently inverts the
        /// conversion.
        /// </summary>
        double Base(double InterfaceValue, string CategoryName, TELRETIAInterfaceType InterfaceType);
        double Base(double InterfaceValue, string CategoryName, double Power, TELRETIAInterfaceType InterfaceType);
        double Base(double InterfaceValue, string CategoryName, string InterfaceName);
        double Base(double InterfaceValue, string CategoryName, double Power, string InterfaceName);
        string DisplayName(string CategoryName);
        string BaseName(string CategoryName);
        string FormatDisplayValue(string CategoryName, double Value);
        string FormatDisplayValue(string CategoryName, double Value, double Power);
        double Precision(string CategoryName);
        double Precision(string CategoryName, double Power);
        bool Exponential(string CategoryName);
        TELRETIAUnitsDisplayTypes DisplayType(string CategoryName);
        string DisplayName(string CategoryName, double Power);
        string BaseName(string CategoryName, double Power);
        /// <summary>
        /// The Set methods return bool instead of throwing, so callers have to check the result to
        /// know whether the category was changed.
        /// </summary>
        bool SetPrecision(string CategoryName, double Precision);
        bool SetExponential(string CategoryName, bool Exponential);
        bool SetDisplayName(string CategoryName, string Definition);
        bool SetDisplayType(string CategoryName, TELRETIAUnitsDisplayTypes DisplayType);
        /// <summary>
        /// SetCategories has three overloads: an XML file path plus an interface name, an interface
        /// type, or an interface name alone.
        /// </summary>
        bool SetCategories(string PathXML, string InterfaceName);
        bool SetCategories(TELRETIAInterfaceType InterfaceType);
        bool SetCategories(string InterfaceName);

        /// <summary>
        /// The handler receives its arguments by ref, so a subscriber can replace the settings
        /// object the raiser then reads.
        /// </summary>
        event TELRETIAUnitsCategorySettingsHandler CategoryEventHandler;
    }
    #endregion
    #region TELRETIA Engine Conctants

    /// <summary>
    /// Defines mode of opening library.
    /// </summary>
    public enum TELRETIAMode 
    {
        /// <summary>
        /// Parent window is an element of the user interface.
        /// </summary>
        Application = 1,
        /// <summary>
        /// Parent window is new window.
        /// </summary>
        Dialog = 2
    }

    /// <summary>
    /// Defines mode of opening library for Mechanical Solver.
    /// </summary>
    public enum TELRETIAControlMode
    {
        /// <summary>
        /// Data control window.
        /// </summary>
        Dialog = 1,
        /// <summary>
        /// Modal window.
        /// </summary>
        ModalDialog = 2,
        /// <summary>
        /// Control window.
        /// </summary>
        Control = 3,
    }

    /// <summary>
    /// Specifies the type of the object.
    /// </summary>
    public enum TELRETIAInterfaceType
    {
        /// <summary>
        /// None is zero, so a default TELRETIAContextProduct or TELRETIAProduct carries None until a host
        /// type is assigned.
        /// </summary>
        None = 0,
        Revit = 1,
        ESOP = 2,
        RCAD = 3,
        Robot = 4,
        CBSPro = 5,
        /// <summary>
        /// The names RCAD, Robot, ESOP, CBSPro and Revit mirror the TELRETIA_*Name and RunContext
        /// strings in TELRETIAConst; renaming one side does not update the other.
        /// </summary>
        Common = 6,
    }

    /// <summary>
    /// Criterion of dividing real expressing in linguistical variable for automatic set 
    /// of parameters.
    /// </summary>
    public enum TELRETIALevel 
    {
        /// <summary>
        /// Throws out the impossible combinations of automation and manual settings.
        /// </summary>
        LevelLow = 100,
        /// <summary>
        /// Combinations, that can be successfull.
        /// </summary>
        LevelMiddle = 200,
        /// <summary>
        /// High recommendation when it is concerned of combinations of automatical and 
        /// manual settings.
        /// </summary>
        LevelHi = 300,
        /// <summary>
        /// The module can be used with a warning.
        /// </summary>
        Warning = 400,
        /// <summary>
        /// The module cannot be used.
        /// </summary>
        Error = 500
    }

    /// <summary>
    /// Types of the events that can be created by the engine system.
    /// </summary>
    public enum TELRETIAEventType
    {
        /// <summary>
        /// Code is 200, well apart from PreferencesChanged, so the two event kinds cannot be
        /// confused by numeric value.
        /// </summary>
        PreferencesChanged = 1,
        Code = 200
    }

    /// <summary>
    /// Versions for returning information about
    /// </summary>
    public enum TELRETIAVersionType
    {
        /// <summary>
        /// Engine.
        /// </summary>
        Engine = 0,
        /// <summary>
        /// Engine common.
        /// </summary>
        Common = 1,
        /// <summary>
        /// Controls.
        /// </summary>
        Controls = 2,
        /// <summary>
        /// Math.
        /// </summary>
        Math = 3,
        /// <summary>
        /// Engine commercial.
        /// </summary>
        CommercialEngine = 4
    }

    #endregion
    #region TELRETIA Engine IREXContext

    /// <summary>
    /// Context structure for engine control mechanism.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TELRETIAContextEngine
    {
        /// <summary>
        /// Interface to TELRETIA preferences system
        /// </summary>
        public IREXPreferences Preferences;
        /// <summary>
        /// Interface to TELRETIA unit system
        /// </summary>
        public IREXUnits Units;
        /// <summary>
        /// Interface to TELRETIA interface system
        /// </summary>
        public IREXSystem System;
        /// <summary>
        /// Interface to TELRETIA manager system
        /// </summary>
        public IREXManager Manager;
        /// <summary>
        /// References to additional objects
        /// </summary>
        public Dictionary<string, object> References;
    }

    /// <summary>
    /// Context structure for Mechanical Solver's program. It describes control parameters 
    /// for working with particular Solvers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TELRETIAContextControl 
    {
        /// <summary>
        /// Version of the engine information.
        /// </summary>
        public string EngineVersion;
        /// <summary>
        /// Reference for getting caption of the next window.
        /// </summary>
        public IWin32Window Parent;
        /// <summary>
        /// Code of the language.
        /// </summary>
        public int Language;
        /// <summary>
        /// The culture is held by name next to the numeric Language code; both travel in the
        /// context, and nothing here forces them to agree.
        /// </summary>
        public string CultureInfoName;
        /// <summary>
        /// Non-categorized unit system interface with particular soft.
        /// </summary>
        public TELRETIAUnitsSystemType UnitsSystem;
        /// <summary>
        /// Gets or sets the mode of adding to window parent. New window or additional 
        /// panel.
        /// </summary>
        public TELRETIAMode Mode;
        /// <summary>
        /// ControlMode uses TELRETIAControlMode, which is distinct from the TELRETIAMode in Mode above; the
        /// two enums share the name Dialog but with different values, 1 and 2.
        /// </summary>
        public TELRETIAControlMode ControlMode;
        /// <summary>
        /// Reference to selected objects
        /// </summary>
        public Dictionary<string, object> References;
    }

    /// <summary>
    /// Context structure event arguments.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TELRETIAContextExtension 
    {
        /// <summary>
        /// Name of the extension
        /// </summary>
        public string Name;
        /// <summary>
        /// Description of the extension
        /// </summary>
        public string Description;

        /// <summary>
        /// Result of the extension
        /// </summary>
        public TELRETIAResultType Result;
        /// <summary>
        /// References to additional objects
        /// </summary>
        public Dictionary<string, object> References;
    }

    /// <summary>
    /// Context structure for particular solvers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TELRETIAContextProduct 
    {
        /// <summary>
        /// Type uses TELRETIAInterfaceType, so one context structure can describe the product of any
        /// host.
        /// </summary>
        public TELRETIAInterfaceType Type;
        public Dictionary<string, object> Objects;
        public Dictionary<string, string> Data;
        public Dictionary<string, object> Resources;
        public Dictionary<string, object> References;
        /// <summary>
        /// Version holds a System.Version object, while VersionName holds free text.
        /// </summary>
        public Version Version;
        public string VersionName;
    }

    #endregion
    #region TELRETIA Engine Event Classes

    /// <summary>
    /// Is invoked when returned an result when validating the data. 
    /// </summary>
    /// <param name="sender">Generator of event.</param>
    /// <param name="e">Descriptor of arguments.</param>
    public delegate void TELRETIAErrorsEventHandler(Object sender, TELRETIAErrorsEventArgs e);

    /// <summary>
    /// Event invoked when the engine Items destroyed.
    /// </summary>
    public delegate void RemotingServerObjectClose();

    #endregion
    #region TELRETIA Engine Result Classes

    /// <summary>
    /// Describes the object information.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TELRETIAProduct
    {
        /// <summary>
        /// TELRETIAProduct keeps Objects, Data and Resources as arrays, while TELRETIAContextProduct keeps
        /// them as keyed dictionaries.
        /// </summary>
        public TELRETIAInterfaceType Type;
        public string Name;
        /// <summary>
        /// Objects of TELRETIA.
        /// </summary>
        public object[] Objects;
        public string[] Data;
        public string[] Resources;
        public object Product;
    }
    /// <summary>
    /// The fields of TELRETIAProductData line up with the tags in ProductTags (About, Icon, URL, Object,
    /// Data, Information).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TELRETIAProductData
    {
        public string About;
        public string Icon;
        public string URL;
        public TELRETIAProductObject Object;
        public Dictionary<string, string> Data;
        public string Information;
    }
    /// <summary>
    /// Library and Class name what to load; Type says whether they refer to an assembly or a COM
    /// class.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TELRETIAProductObject
    {
        /// <summary>
        /// The values Assembly and COM correspond to the ProductTags.ASSEMBLY and ProductTags.COM
        /// strings used in the product XML.
        /// </summary>
        public TELRETIAProductObjectType Type;
        public string Library;
        public string Class;
    }

    #endregion

    #region Robot Office Program Enums

    /// <summary>
    /// Return of running a process.
    /// </summary>
    public enum TELRETIAResultType
    {
        /// <summary>
        /// Empty parameter value.
        /// </summary>
        None = 0,
        /// <summary>
        /// Process was canceled.
        /// </summary>
        Cancelled = 1,
        /// <summary>
        /// A process has finished unsuccessfully.
        /// </summary>
        Failed = 2,
        /// <summary>
        /// Process was successfully completed.
        /// </summary>
        Succeeded = 3
    }

    /// <summary>
    /// The library status.
    /// </summary>
    public enum TELRETIAStatusType
    {
        /// <summary>
        /// Null value.
        /// </summary>
        None = 0,
        /// <summary>
        /// Visible.
        /// </summary>
        Visible = 1,
        /// <summary>
        /// Hidden.
        /// </summary>
        Hidden = 2,
        /// <summary>
        /// Closed.
        /// </summary>
        Closed = 3,
        /// <summary>
        /// It is busy with a particular task.
        /// </summary>
        Busy = 4
    }

    /// <summary>
    /// Break is the only button, so a progress display either offers stopping or shows no buttons.
    /// </summary>
    public enum TELRETIAProgressButtons
    {
        /// <summary>
        /// Hidden.
        /// </summary>
        None = 0,
        /// <summary>
        /// Stop.
        /// </summary>
        Break = 1
    }

    /// <summary>
    /// Status is 20, set apart from the contiguous commands 1 to 8.
    /// </summary>
    public enum TELRETIACommandType
    {
        /// <summary>
        /// The command that runs the non-modal window before confirming the entered value.
        /// </summary>
        Apply = 1,
        /// <summary>
        /// The command that runs the non-modal window after confirming the entered value.
        /// </summary>
        OK = 2,
        /// <summary>
        /// The command that runs the task.
        /// </summary>
        Run = 3,
        /// <summary>
        /// Close a window.
        /// </summary>
        Close = 4,
        /// <summary>
        /// Command that runs help.
        /// </summary>
        Help = 5,
        /// <summary>
        /// Run the description of the module.
        /// </summary>
        About = 6,
        /// <summary>
        /// The command has made.
        /// </summary>
        Command = 7,
        /// <summary>
        /// Command us made with access.
        /// </summary>
        Query = 8,
        /// <summary>
        /// Window.
        /// </summary>
        Status = 20
    }

    /// <summary>
    /// The contexts are numbered in the order the steps happen: create, run, results.
    /// </summary>
    public enum TELRETIAErrorContext
    {
        /// <summary>
        /// Create step.
        /// </summary>
        Create = 1,
        /// <summary>
        /// Run step.
        /// </summary>
        Run = 2,
        /// <summary>
        /// Results step.
        /// </summary>
        Results = 3
    }

    /// <summary>
    /// The levels rise with severity from 1 to 4, so they can be compared numerically as
    /// thresholds.
    /// </summary>
    public enum TELRETIAErrorLevel
    {
        Info = 1,
        Warning = 2,
        Error = 3,
        Critical = 4
    } 
    #endregion

    #region TELRETIA Engine Program Enums

    /// <summary>
    /// The object type of Robot Office.
    /// </summary>
    public enum TELRETIAProductObjectType
    {
        None = 0,
        Assembly = 1,
        COM = 2
    }

    #endregion

    #region Units Product

    /// <summary>
    /// Defines unit system.
    /// </summary>
    public enum TELRETIAUnitsSystemType
    {
        /// <summary>
        /// Imperial unit system.
        /// </summary>
        Imperial = 1,
        /// <summary>
        /// Metric unit system.
        /// </summary>
        Metric = 2
    }

    /// <summary>
    /// Uses for change setting units of category and optimaze modification performance
    /// </summary>
    public delegate void TELRETIAUnitsCategorySettingsHandler(object sender, ref TELRETIAUnitsCategorySettingsEventArgs e);

    /// <summary>
    /// Defines unit display type.
    /// </summary>
    public enum TELRETIAUnitsDisplayTypes
    {
        /// <summary>
        /// Text type. 
        /// </summary>
        Text = 0,
        /// <summary>
        /// Decimal type.
        /// </summary>
        Decimal = 1,
        /// <summary>
        /// Imperial fractional inches type.
        /// </summary>
        ImperialFractionalInches = 2,
        /// <summary>
        /// Imperial fractional feet and inches.
        /// </summary>
        ImperialFractionalFeetInches = 3
    }

    #endregion
}
