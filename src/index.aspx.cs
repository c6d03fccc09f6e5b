/*
 * Reads the row with id 1 from a per-user table named from the session value, and shows that row's
 * name plus a fixed suffix as the page title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
public partial class user_index : System.Web.UI.Page
{
    valtaria.database data = new valtaria.database();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Each ] is doubled so the user value stays inside the bracketed table name.
        string strsql = "select * from [aos_u_" + Session["user"].ToString().Replace("]", "]]") + "] where id=1";
        OleDbDataReader sqldr_all = data.readsql(strsql);
        sqldr_all.Read();
        this.titlel.Text = sqldr_all["name"].ToString() + "管理中心";
        sqldr_all.Close();
        
    }
}
