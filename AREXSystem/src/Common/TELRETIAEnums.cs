/*
 * Declares process architecture kinds: x86 as 0, x64 as 1, and others as 2.
 */
namespace TELRETIA.Common
{
  public static class TELRETIAEnums
  {
    public enum ProcessArchitecture
    {
      x86 = 0,
      x64 = 1,
      Other = 2
    }
  }
}
