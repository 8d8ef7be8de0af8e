using System.Collections.Generic;

namespace Units
{
  /// <summary>
  /// A unit system of the units file ("metric", "imperial"), or an interface's unit set.
  /// </summary>
  internal class UnitSystem
  {
    public string Name;
  }

  /// <summary>
  /// A unit group of the units file ("length"): its units in file order, the first being the
  /// group's base unit.
  /// </summary>
  internal class UnitGroup
  {
    public string Name;
    public List<Unit> Units = new List<Unit>();

    public Unit BaseUnit
    {
      get { return Units.Count > 0 ? Units[0] : null; }
    }

    /// <summary>
    /// The unit of that name, or null.
    /// </summary>
    public Unit Find(string Name)
    {
      return Units.Find(delegate(Unit Unit) { return Unit.Name == Name; });
    }
  }
}
