/*
 * A fixed table, built once by the static constructor, maps each WarningCode to its text, and
 * GetMessage finds an entry by scanning that table and prefixes the code in hexadecimal.
 */
#region TELRETIA Preferences Utilities
namespace ErrorCatalog
{
  internal class WarningMessages
  {
    public struct WarningEntry
    {
      public WarningMessages.WarningCode Code;
      public string Message;
      public WarningEntry(WarningMessages.WarningCode _code, string _message)
      {
        this.Code = _code;
        this.Message = _message;
      }
    }

    public enum WarningCode
    {
      Unknown = 0,
      TreeAddFailed = 1000,
      ListAddFailed = 1001,
      FileNotFound = 2000,
      ProductInfoMissing = 3000,
    }
    private static WarningMessages.WarningEntry[] entries;

    public WarningMessages()
    {
    }
    static WarningMessages()
    {
      // The array length must match the number of entries filled in below.
      WarningMessages.WarningEntry[] _entries = new WarningMessages.WarningEntry[5];
      _entries[0] = new WarningMessages.WarningEntry(WarningMessages.WarningCode.Unknown, "Unknown error");
      _entries[1] = new WarningMessages.WarningEntry(WarningMessages.WarningCode.TreeAddFailed, "Cannot add item to tree");
      _entries[2] = new WarningMessages.WarningEntry(WarningMessages.WarningCode.ListAddFailed, "Cannot add item to list");
      _entries[3] = new WarningMessages.WarningEntry(WarningMessages.WarningCode.FileNotFound, "File has not been found");
      _entries[4] = new WarningMessages.WarningEntry(WarningMessages.WarningCode.ProductInfoMissing, "No TELRETIA product information!");
      WarningMessages.entries = _entries;
    }

    public static string GetMessage(WarningMessages.WarningCode _code)
    {
      // A linear scan; with duplicate codes, the first entry wins.
      for (int _i = 0; _i < WarningMessages.entries.Length; _i = _i + 1)
      {
        if (WarningMessages.entries[_i].Code == _code)
        {
          return WarningMessages.FormatEntry(WarningMessages.entries[_i]);
        }
      }
      // A code with no entry gives "UNKNOWN" rather than the Unknown entry's formatted text.
      return "UNKNOWN";
    }

    private static string FormatEntry(WarningMessages.WarningEntry _entry)
    {
      // For example, TreeAddFailed (1000) formats as "3E8 : Cannot add item to tree".
      return string.Format("{0:X} : ", (int)_entry.Code) + _entry.Message;
    }
  }
}

#endregion
