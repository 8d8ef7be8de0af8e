namespace DataModels
{
  /// <summary>
  /// Plain holder for a value, its description and its label, with no checks.
  /// </summary>
  internal class TextDecoderBase
  {
    public double Value;
    public string Description;
    public string Label;

    public TextDecoderBase()
    {
    }
  }
}
