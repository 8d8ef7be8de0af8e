/*
 * Holds one piece of module text in a public, mutable field.
 */
namespace TextModels
{
  internal class ModuleInfo
  {
    #region Members
    public string Text;
    #endregion /* Members */
    #region Constructor
    public ModuleInfo()
    {
    }
    #endregion /* Constructor */
  }
}
