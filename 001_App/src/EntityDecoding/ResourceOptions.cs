using System.Collections.Generic;

namespace EntityDecoding
{
  /// <summary>
  /// A unit system of the units file ("metric", "imperial"), or an interface's unit set.
  /// </summary>
  internal class DecoderSettings
  {
    public string Name;
  }

  /// <summary>
  /// A unit group of the units file ("length"): its units in file order, the first being the
  /// group's base unit.
  /// </summary>
  internal class ResourceOptions
  {
    public string Name;
    public List<EntityDecoder> Units = new List<EntityDecoder>();

    public EntityDecoder BaseUnit
    {
      get { return Units.Count > 0 ? Units[0] : null; }
    }

    /// <summary>
    /// The unit of that name, or null.
    /// </summary>
    public EntityDecoder Find(string Name)
    {
      return Units.Find(delegate(EntityDecoder Unit) { return Unit.FallbackText == Name; });
    }
  }
}
