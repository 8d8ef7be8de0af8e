/*
 * Maps warning codes to fixed messages and formats each as the code in hexadecimal followed by its
 * text.
 */
namespace TELRETIA.Common
{
  class TELRETIAWarnings
  {
    public enum WarningCode
    {
      // Unknown error code
      eUNKNOWN = 0,

      // Cannot add node to tree
      eTREE_ADD_NODE = 1000,

      // Cannot add node to list
      eLIST_ADD_NODE = 1001,

      // File not found
      eFILE_NOT_FOUND = 2000,

      // No engine product information
      eENGINE_PRODUCT_NOINFO = 3000,
    }

    public struct errMapStr
    {
      public WarningCode ecode;
      public string msg;

      public errMapStr(WarningCode e, string m)
      {
        ecode = e; msg = m;
      }
    };

    /// <summary>
    /// Linear search of the table; a code missing from it returns "UNKNOWN" with no code prefix.
    /// </summary>
    public static string GetMessage(WarningCode e)
    {
      foreach(errMapStr errMap1 in errMap)
      {
        if(errMap1.ecode == e)
          return format(errMap1);
      }

      return "UNKNOWN";
    }

    private static string format(errMapStr err)
    {
      // X gives upper-case hexadecimal, so eFILE_NOT_FOUND (2000) becomes "7D0 : File has not been
      // found".
      return string.Format("{0:X} : ", (int)err.ecode) + err.msg;
    }

    /// <summary>
    /// Each code appears once, so the first match in GetMessage is the only one.
    /// </summary>
    private static errMapStr[] errMap = { 
      new errMapStr(WarningCode.eUNKNOWN, "Unknown error"),
      new errMapStr(WarningCode.eTREE_ADD_NODE, "Cannot add item to tree"),
      new errMapStr(WarningCode.eLIST_ADD_NODE, "Cannot add item to list"),
      new errMapStr(WarningCode.eFILE_NOT_FOUND, "File has not been found"),
      new errMapStr(WarningCode.eENGINE_PRODUCT_NOINFO, "No TELRETIA product information!")
    };
  };
}
