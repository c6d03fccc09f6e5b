using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Web.Security;
using System.Drawing.Imaging;
using System.DirectoryServices;

namespace valtaria
{
  public partial class database
  {
  }
}
