/*
 * Reads one or more units XML files into shared tables of unit systems, unit groups and
 * categories, then answers conversions and display settings by looking up a category's expression
 * for either the current unit system or a named interface unit set. LoadUnits walks the root's
 * children in document order, so a group must already be in fGroups, from earlier in the file or
 * from a previous file, before any category definition names it. Each category keeps at most one
 * expression per system, and a later definition for that system replaces the earlier one, so
 * repeated loads merge. A lookup that finds nothing returns the input value, an empty name or a
 * default setting. SetCategories lets a host rewrite an interface set's settings through
 * CategoryEventHandler.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using App.Logging;
using Autodesk.TELRETIA.Common;
using Autodesk.TELRETIA.Math;
using ErrorCatalog;
using Expressions;
using UnitSchema;
using Units;
using XmlHelpers;

namespace TELRETIA.AREXPreferences
{
  /// <summary>
  /// The units engine (IREXUnits) read from a units file: systems, unit groups, and categories that
  /// hold one unit expression per unit system and per interface unit set (unitset interface="...").
  /// Base values are in each group's first unit. An unknown category leaves values as they are.
  /// </summary>
  public class TELRETIAUnitEngine : IREXUnits
  {
    /// <summary>
    /// Filled only through GetSystem, so each name maps to one shared UnitSystem instance;
    /// LoadCategories relies on this when it compares systems by reference.
    /// </summary>
    private Dictionary<string, UnitSystem> fSystems = new Dictionary<string, UnitSystem>();
    /// <summary>
    /// Keyed by group name; a later group of the same name replaces the entry, but expressions
    /// built earlier keep their references to the old group object.
    /// </summary>
    private Dictionary<string, UnitGroup> fGroups = new Dictionary<string, UnitGroup>();
    /// <summary>
    /// Keyed by category name; entries are never removed, so categories accumulate across every
    /// LoadUnits call.
    /// </summary>
    private Dictionary<string, UnitCategory> fCategories = new Dictionary<string, UnitCategory>();
    /// <summary>
    /// GetDisplay matches this enum's name in lower case, so with the default the file must define
    /// a system named "metric" for display lookups to succeed.
    /// </summary>
    private TELRETIAUnitsSystemType fUnitsSystem = TELRETIAUnitsSystemType.Metric;
    private TELRETIAUnitsSettings fSettings = new TELRETIAUnitsSettings();

    /// <summary>
    /// Raised by SetCategories once per category of the requested interface set; the handler gets
    /// the args by ref and may change them.
    /// </summary>
    public event TELRETIAUnitsCategorySettingsHandler CategoryEventHandler;

    #region Loading

    /// <summary>
    /// Adds the file's systems, groups, categories and unit sets to the engine; a failure is
    /// logged (UnitsLoadFailed) and gives false.
    /// </summary>
    public bool LoadUnits(string FileName)
    {
      // Any failure lands in the catch: a missing file, malformed XML, an unknown group key or an
      // unknown unit. Tables filled before the failure keep what was added.
      try
      {
        XmlDocument Document = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched while the document loads.
        Document.XmlResolver = null;
        Document.Load(FileName);
        // A child whose name matches none of the four keys is ignored.
        foreach (XmlNode Node in Document.DocumentElement.ChildNodes)
        {
          if (XmlAttributeReader.HasName(Node, UnitSchemaKeys.Systems))
            foreach (XmlNode System in Node.SelectNodes(UnitSchemaKeys.System))
              GetSystem(XmlAttributeReader.GetAttributeValue(System, UnitSchemaKeys.Name));
          if (XmlAttributeReader.HasName(Node, UnitSchemaKeys.UnitGroups))
            foreach (XmlNode Group in Node.SelectNodes(UnitSchemaKeys.UnitGroup))
              LoadGroup(Group);
          if (XmlAttributeReader.HasName(Node, UnitSchemaKeys.Categories))
            LoadCategories(Node, null);
          // Every definition under this node goes to the system named by its interface attribute,
          // whatever system attribute the definition itself carries.
          if (XmlAttributeReader.HasName(Node, UnitSchemaKeys.UnitSet))
            LoadCategories(Node, GetSystem(XmlAttributeReader.GetAttributeValue(Node, UnitSchemaKeys.Interface)));
        }
        return true;
      }
      catch (Exception Ex)
      {
        Logger.ConfigureSource(Logger.EngineName);
        // The message joins the file name and the exception text, so the log shows which file
        // failed and why.
        Logger.LogErrorText(ErrorMessages.ErrorCode.UnitsLoadFailed, FileName + " / " + Ex.Message);
        return false;
      }
    }

    /// <summary>
    /// Get-or-create: the first request for a name adds an empty system, so naming a system in a
    /// definition is enough to create it.
    /// </summary>
    private UnitSystem GetSystem(string Name)
    {
      UnitSystem System;
      if (!fSystems.TryGetValue(Name, out System))
      {
        System = new UnitSystem();
        System.Name = Name;
        fSystems.Add(Name, System);
      }
      return System;
    }

    /// <summary>
    /// Units are added in file order, which makes the first unit listed the group's base unit.
    /// </summary>
    private void LoadGroup(XmlNode Node)
    {
      UnitGroup Group = new UnitGroup();
      Group.Name = XmlAttributeReader.GetAttributeValue(Node, UnitSchemaKeys.Name);
      foreach (XmlNode UnitNode in Node.SelectNodes(UnitSchemaKeys.Unit))
      {
        Unit Unit = new Unit();
        Unit.Name = XmlAttributeReader.GetAttributeValue(UnitNode, UnitSchemaKeys.Name);
        Unit.Symbol = XmlAttributeReader.GetAttributeValue(UnitNode, UnitSchemaKeys.DisplayName);
        Unit.Factor = XmlAttributeReader.GetDoubleAttribute(UnitNode, UnitSchemaKeys.Coefficient);
        Unit.ToBaseExpression = XmlAttributeReader.GetAttributeValue(UnitNode, UnitSchemaKeys.Formula);
        Unit.FromBaseExpression = XmlAttributeReader.GetAttributeValue(UnitNode, UnitSchemaKeys.RevFormula);
        Unit.Group = Group;
        Group.Units.Add(Unit);
      }
      // The indexer rather than Add, so a duplicate group name overwrites instead of throwing.
      fGroups[Group.Name] = Group;
    }

    /// <summary>
    /// Categories of the file (each definition names its system) or of an interface's unit set.
    /// </summary>
    private void LoadCategories(XmlNode Node, UnitSystem UnitSet)
    {
      foreach (XmlNode CategoryNode in Node.SelectNodes(UnitSchemaKeys.Category))
      {
        string Name = XmlAttributeReader.GetAttributeValue(CategoryNode, UnitSchemaKeys.Name);
        UnitCategory Category;
        if (!fCategories.TryGetValue(Name, out Category))
        {
          Category = new UnitCategory();
          Category.Title = Name;
          // Taken before the Add, so indexes run 0, 1, 2 in the order categories are first seen,
          // across all files.
          Category.Index = fCategories.Count;
          fCategories.Add(Name, Category);
        }
        foreach (XmlNode Definition in CategoryNode.SelectNodes(UnitSchemaKeys.Definition))
        {
          // Inside a unit set the set's system wins; otherwise each definition names its own
          // system.
          UnitSystem System = UnitSet != null ? UnitSet : GetSystem(XmlAttributeReader.GetAttributeValue(Definition, UnitSchemaKeys.SystemName));
          // Removes any earlier expression for the same system so the category holds one per
          // system; a later file or unit set overrides the earlier definition.
          Category.Children.RemoveAll(delegate(UnitExpression Expression) { return Expression.UnitSystem == System; });
          Category.Children.Add(LoadDefinition(Definition, System));
        }
      }
    }

    /// <summary>
    /// Units joined by operators, nested to the left: "kN * m / m" is ((kN*m)/m).
    /// </summary>
    private UnitExpression LoadDefinition(XmlNode Node, UnitSystem System)
    {
      UnitExpression Expression = new UnitExpression();
      Expression.UnitSystem = System;
      Expression.Precision = XmlAttributeReader.GetDoubleAttribute(Node, UnitSchemaKeys.Precision);
      Expression.Exponential = XmlAttributeReader.GetBoolAttribute(Node, UnitSchemaKeys.Exponential);
      // Fixed here, not read from the file.
      Expression.Tolerance = 0.001;
      Expression.DisplayType = DisplayTypeOf(XmlAttributeReader.GetAttributeValue(Node, UnitSchemaKeys.Type));

      // Remembers the most recent operator element; it is applied when the next unit joins the
      // expression.
      string Operator = null;
      foreach (XmlNode Child in Node.ChildNodes)
      {
        if (XmlAttributeReader.HasName(Child, UnitSchemaKeys.Operator))
          Operator = XmlAttributeReader.GetAttributeValue(Child, UnitSchemaKeys.Name);
        // Operator elements and any other non-unit children stop here after being read.
        if (!XmlAttributeReader.HasName(Child, UnitSchemaKeys.Unit))
          continue;

        ExpressionPart Part = new ExpressionPart();
        // An unknown group name throws KeyNotFoundException from the indexer, and an unknown unit
        // throws XmlException; either aborts the whole LoadUnits call.
        Part.Group = fGroups[XmlAttributeReader.GetAttributeValue(Child, UnitSchemaKeys.Group)];
        Part.Unit = Part.Group.Find(XmlAttributeReader.GetAttributeValue(Child, UnitSchemaKeys.UnitName));
        if (Part.Unit == null)
          throw new XmlException("Unknown unit " + XmlAttributeReader.GetAttributeValue(Child, UnitSchemaKeys.UnitName));
        int Power = XmlAttributeReader.GetIntAttribute(Child, UnitSchemaKeys.Power);
        // A power read as 0 is treated as 1.
        Part.Power = Power != 0 ? Power : 1;

        Operand Operand = new Operand();
        Operand.Term = Part;
        // Trace for kN, *, m, /, m: after kN, Left=kN; after the first m, Left=kN, Operator=*,
        // Right=m; the second m finds Right set, so (kN*m) is wrapped as the new Left, with
        // Operator=/ and Right=m.
        if (Expression.Left == null)
        {
          Expression.Left = Operand;
          continue;
        }
        if (Expression.Right != null)
        {
          // The current Left-Operator-Right triple moves into a node that becomes a single left
          // operand, keeping evaluation order left to right.
          ExpressionNode Inner = new ExpressionNode();
          Inner.Left = Expression.Left;
          Inner.Operator = Expression.Operator;
          Inner.Right = Expression.Right;
          Expression.Left = new Operand();
          Expression.Left.Expression = Inner;
        }
        Expression.Operator = Operator;
        Expression.Right = Operand;
      }
      return Expression;
    }

    /// <summary>
    /// A null or unmatched type falls to the default, Decimal.
    /// </summary>
    private static TELRETIAUnitsDisplayTypes DisplayTypeOf(string Type)
    {
      switch (Type)
      {
        case UnitSchemaKeys.ImperialFractionalInches:
          return TELRETIAUnitsDisplayTypes.ImperialFractionalInches;
        case UnitSchemaKeys.ImperialFractionalFeetInches:
          return TELRETIAUnitsDisplayTypes.ImperialFractionalFeetInches;
        case UnitSchemaKeys.Text:
          return TELRETIAUnitsDisplayTypes.Text;
        default:
          return TELRETIAUnitsDisplayTypes.Decimal;
      }
    }

    #endregion

    #region Lookup

    /// <summary>
    /// A null category name returns null before TryGetValue, which would otherwise throw on a null
    /// key; among the expressions, the first whose system name equals SetName is returned.
    /// </summary>
    private UnitExpression Find(string CategoryName, string SetName)
    {
      UnitCategory Category;
      if (CategoryName == null || !fCategories.TryGetValue(CategoryName, out Category))
        return null;
      return Category.Children.Find(delegate(UnitExpression Expression) { return Expression.UnitSystem.Name == SetName; });
    }

    /// <summary>
    /// The category's expression in the current unit system.
    /// </summary>
    private UnitExpression GetDisplay(string CategoryName)
    {
      // For example, Metric becomes "metric", which must equal a system name exactly as written in
      // the file.
      return Find(CategoryName, fUnitsSystem.ToString().ToLower());
    }

    /// <summary>
    /// The category's expression in an interface's unit set; a missing one is logged
    /// (InterfaceUnitsLoadFailed).
    /// </summary>
    internal UnitExpression GetEngine(string CategoryName, string InterfaceName)
    {
      // Unlike GetDisplay, a miss here is logged on every call, then null is returned and the
      // callers pass values through unchanged.
      UnitExpression Expression = Find(CategoryName, InterfaceName);
      if (Expression == null)
      {
        Logger.ConfigureSource(Logger.EngineName);
        Logger.LogErrorText(ErrorMessages.ErrorCode.InterfaceUnitsLoadFailed, InterfaceName + " / " + CategoryName);
      }
      return Expression;
    }

    #endregion

    #region IREXUnits

    public TELRETIAUnitsSystemType UnitsSystem
    {
      get { return fUnitsSystem; }
      // Changing the system switches all later display lookups immediately; nothing is reloaded.
      set { fUnitsSystem = value; }
    }

    public TELRETIAUnitsSettings Settings
    {
      get { return fSettings; }
    }

    public string DecimalSeparatorConversion
    {
      get { return TELRETIAConversion.DecimalSeparatorConversion; }
    }

    public string DecimalSeparatorDisplay
    {
      get { return TELRETIAConversion.DecimalSeparatorDisplay; }
    }

    public double Display(double BaseValue, string CategoryName)
    {
      // The overloads without a power pass 1.0.
      return Display(BaseValue, CategoryName, 1.0);
    }

    public double Display(double BaseValue, string CategoryName, double Power)
    {
      UnitExpression Expression = GetDisplay(CategoryName);
      // Display and Interface call RemoveMultiplier on a base value, and the Base overloads call
      // ApplyMultiplier. For an unknown category both return the value unchanged, so a round trip
      // leaves it as it was.
      return Expression != null ? Expression.RemoveMultiplier(BaseValue, Power) : BaseValue;
    }

    public double Base(double DisplayValue, string CategoryName)
    {
      return Base(DisplayValue, CategoryName, 1.0);
    }

    public double Base(double DisplayValue, string CategoryName, double Power)
    {
      UnitExpression Expression = GetDisplay(CategoryName);
      return Expression != null ? Expression.ApplyMultiplier(DisplayValue, Power) : DisplayValue;
    }

    public double Interface(double BaseValue, string CategoryName, TELRETIAInterfaceType InterfaceType)
    {
      // The interface-type overloads use the enum member's name as the unit set name.
      return Interface(BaseValue, CategoryName, 1.0, InterfaceType.ToString());
    }

    public double Interface(double BaseValue, string CategoryName, double Power, TELRETIAInterfaceType InterfaceType)
    {
      return Interface(BaseValue, CategoryName, Power, InterfaceType.ToString());
    }

    public double Interface(double BaseValue, string CategoryName, string InterfaceName)
    {
      return Interface(BaseValue, CategoryName, 1.0, InterfaceName);
    }

    public double Interface(double BaseValue, string CategoryName, double Power, string InterfaceName)
    {
      UnitExpression Expression = GetEngine(CategoryName, InterfaceName);
      return Expression != null ? Expression.RemoveMultiplier(BaseValue, Power) : BaseValue;
    }

    public double Base(double InterfaceValue, string CategoryName, TELRETIAInterfaceType InterfaceType)
    {
      return Base(InterfaceValue, CategoryName, 1.0, InterfaceType.ToString());
    }

    public double Base(double InterfaceValue, string CategoryName, double Power, TELRETIAInterfaceType InterfaceType)
    {
      return Base(InterfaceValue, CategoryName, Power, InterfaceType.ToString());
    }

    public double Base(double InterfaceValue, string CategoryName, string InterfaceName)
    {
      return Base(InterfaceValue, CategoryName, 1.0, InterfaceName);
    }

    public double Base(double InterfaceValue, string CategoryName, double Power, string InterfaceName)
    {
      UnitExpression Expression = GetEngine(CategoryName, InterfaceName);
      return Expression != null ? Expression.ApplyMultiplier(InterfaceValue, Power) : InterfaceValue;
    }

    public string DisplayName(string CategoryName)
    {
      return DisplayName(CategoryName, 1.0);
    }

    public string DisplayName(string CategoryName, double Power)
    {
      UnitExpression Expression = GetDisplay(CategoryName);
      // An unknown category gives "".
      return Expression != null ? Expression.FormatValue(Power) : "";
    }

    public string BaseName(string CategoryName)
    {
      return BaseName(CategoryName, 1.0);
    }

    public string BaseName(string CategoryName, double Power)
    {
      UnitExpression Expression = GetDisplay(CategoryName);
      return Expression != null ? Expression.BaseName(Power) : "";
    }

    public string FormatDisplayValue(string CategoryName, double Value)
    {
      return FormatDisplayValue(CategoryName, Value, 1.0);
    }

    /// <summary>
    /// The base value, displayed in the category's unit and formatted with its precision and type.
    /// </summary>
    public string FormatDisplayValue(string CategoryName, double Value, double Power)
    {
      UnitExpression Expression = GetDisplay(CategoryName);
      if (Expression == null)
        return TELRETIAConversion.ValueToString(Value);
      // Converts the base value to the display unit first, then formats it; an unknown category
      // formats the raw value.
      return Expression.FormatScaled(Expression.RemoveMultiplier(Value, Power), false, Power);
    }

    public double Precision(string CategoryName)
    {
      return Precision(CategoryName, 1.0);
    }

    public double Precision(string CategoryName, double Power)
    {
      UnitExpression Expression = GetDisplay(CategoryName);
      // 0.0 when the category has no expression in the current system.
      return Expression != null ? Expression.Precision : 0.0;
    }

    public bool Exponential(string CategoryName)
    {
      UnitExpression Expression = GetDisplay(CategoryName);
      return Expression != null && Expression.Exponential;
    }

    public TELRETIAUnitsDisplayTypes DisplayType(string CategoryName)
    {
      UnitExpression Expression = GetDisplay(CategoryName);
      return Expression != null ? Expression.DisplayType : TELRETIAUnitsDisplayTypes.Decimal;
    }

    /// <summary>
    /// Changes the category's expression in the current unit system; false for an unknown category.
    /// </summary>
    private bool SetDisplay(string CategoryName, Action<UnitExpression> Change)
    {
      // Only the current system's expression changes; the same category's expressions in other
      // systems and interface sets keep their own settings.
      UnitExpression Expression = GetDisplay(CategoryName);
      if (Expression == null)
        return false;
      Change(Expression);
      return true;
    }

    public bool SetPrecision(string CategoryName, double Precision)
    {
      return SetDisplay(CategoryName, delegate(UnitExpression Expression) { Expression.Precision = Precision; });
    }

    public bool SetExponential(string CategoryName, bool Exponential)
    {
      return SetDisplay(CategoryName, delegate(UnitExpression Expression) { Expression.Exponential = Exponential; });
    }

    public bool SetDisplayName(string CategoryName, string Definition)
    {
      return SetDisplay(CategoryName, delegate(UnitExpression Expression) { Expression.CustomText = Definition; });
    }

    public bool SetDisplayType(string CategoryName, TELRETIAUnitsDisplayTypes DisplayType)
    {
      return SetDisplay(CategoryName, delegate(UnitExpression Expression) { Expression.DisplayType = DisplayType; });
    }

    public bool SetCategories(string PathXML, string InterfaceName)
    {
      // The && short-circuits: if loading fails, no events are raised and false is returned.
      return LoadUnits(PathXML) && SetCategories(InterfaceName);
    }

    public bool SetCategories(TELRETIAInterfaceType InterfaceType)
    {
      return SetCategories(InterfaceType.ToString());
    }

    /// <summary>
    /// Raises CategoryEventHandler for each category of the interface's unit set, so the host can
    /// give its own settings, and keeps what the handler set. False (and logged) when the
    /// interface has no unit set.
    /// </summary>
    public bool SetCategories(string InterfaceName)
    {
      bool Found = false;
      foreach (UnitCategory Category in fCategories.Values)
      {
        UnitExpression Expression = Find(Category.Title, InterfaceName);
        if (Expression == null)
          continue;
        Found = true;
        // Without a handler, matching categories still count, so the result is true while nothing
        // changes.
        if (CategoryEventHandler == null)
          continue;

        TELRETIAUnitsCategorySettingsEventArgs Args = new TELRETIAUnitsCategorySettingsEventArgs();
        Args.Name = Category.Title;
        Args.Precision = Expression.Precision;
        Args.Exponential = Expression.Exponential;
        Args.DisplayType = Expression.DisplayType;
        Args.Definition = Expression.FormatValue(1.0);
        // The handler can change any field; all four are written back afterwards.
        CategoryEventHandler(this, ref Args);
        Expression.Precision = Args.Precision;
        Expression.Exponential = Args.Exponential;
        Expression.DisplayType = Args.DisplayType;
        // CustomText is set only when the handler changed the definition text, so an untouched
        // definition does not override the generated one.
        if (Args.Definition != Expression.FormatValue(1.0))
          Expression.CustomText = Args.Definition;
      }
      if (!Found)
        GetEngine(null, InterfaceName);
      return Found;
    }

    #endregion
  }
}
