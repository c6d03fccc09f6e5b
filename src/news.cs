using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Data.OleDb;

public partial class news : System.Web.UI.Page, IRequiresSessionState
{
}
