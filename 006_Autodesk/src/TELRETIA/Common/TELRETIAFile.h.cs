using System.Windows.Forms;

namespace TELRETIA.Common
{
}
