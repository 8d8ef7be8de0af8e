namespace Units
{
  /// <summary>
  /// A unit's conversion to its group's base unit: a factor, or an expression in %x each way (the
  /// base value from a value, and back).
  /// </summary>
  internal class UnitConversion
  {
    public double Factor;
    public string ToBaseExpression;
    public string FromBaseExpression;

    public UnitConversion()
    {
    }
  }
}
