/*
 * Declares a process architecture enum nested in a static class.
 */
using System.Xml.Serialization;

namespace TELRETIA.Common
{
  public static class TELRETIAEnums
  {
    public enum ProcessArchitecture
    {
      x86,
      x64,
      Other
    };

  };
}
