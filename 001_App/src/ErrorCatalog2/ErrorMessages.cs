#region TELRETIA Preferences Utilities
namespace ErrorCatalog2
{
  internal class ErrorMessages
  {
    public struct ErrorEntry
    {
      public ErrorMessages.ElementObject Code;
      public string Message;
      public ErrorEntry(ErrorMessages.ElementObject _code, string _message)
      {
        this.Code = _code;
        this.Message = _message;
      }
    }

    public enum ElementObject
    {
      Unknown = 0,
      TreeAddFailed = 1000,
      ListAddFailed = 1001,
      FileNotFound = 2000,
      ProductInfoMissing = 3000,
    }
    private static ErrorMessages.ErrorEntry[] entries;

    public ErrorMessages()
    {
    }
    static ErrorMessages()
    {
      ErrorMessages.ErrorEntry[] _entries = new ErrorMessages.ErrorEntry[5];
      _entries[0] = new ErrorMessages.ErrorEntry(ErrorMessages.ElementObject.Unknown, "Unknown error");
      _entries[1] = new ErrorMessages.ErrorEntry(ErrorMessages.ElementObject.TreeAddFailed, "Cannot add item to tree");
      _entries[2] = new ErrorMessages.ErrorEntry(ErrorMessages.ElementObject.ListAddFailed, "Cannot add item to list");
      _entries[3] = new ErrorMessages.ErrorEntry(ErrorMessages.ElementObject.FileNotFound, "File has not been found");
      _entries[4] = new ErrorMessages.ErrorEntry(ErrorMessages.ElementObject.ProductInfoMissing, "No TELRETIA product information!");
      ErrorMessages.entries = _entries;
    }

    public static string GetMessage(ErrorMessages.ElementObject _code)
    {
      // This is a linear scan and the first match wins, so if a code were listed twice only the
      // earlier message would be used.
      for (int _i = 0; _i < ErrorMessages.entries.Length; _i = _i + 1)
      {
        if (ErrorMessages.entries[_i].Code == _code)
        {
          return ErrorMessages.FormatEntry(ErrorMessages.entries[_i]);
        }
      }
      // A code missing from the table returns this bare text with no hex prefix, unlike Unknown
      // (0), which gives "0 : Unknown error".
      return "UNKNOWN";
    }

    private static string FormatEntry(ErrorMessages.ErrorEntry _entry)
    {
      // The code is formatted in uppercase hex, so FileNotFound (2000) gives "7D0 : File has not
      // been found".
      return string.Format("{0:X} : ", (int)_entry.Code) + _entry.Message;
    }
  }
}

#endregion
