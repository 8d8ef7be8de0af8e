/*
 * Declares an internal class whose only constructor takes a message string.
 */
using System.Windows.Forms;

namespace TELRETIA.Common
{
  class TELRETIAAssert
  {
    public TELRETIAAssert(string Message)
    {
    }
  }
}
