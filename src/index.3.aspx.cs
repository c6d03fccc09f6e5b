/*
 * Sets the page title label by reading the first row of the configure table, appending a fixed
 * suffix to its titlel column, and then closing the reader.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using valtaria;
using System.Data.OleDb;
public partial class user_index : System.Web.UI.Page
{
    private database db = new database();
    protected void Page_Load(object sender, EventArgs e)
    {
        //网站标题
        string bt = "select * from configure";
        OleDbDataReader btsq = db.readsql(bt);
        btsq.Read();
        titlel.Text = btsq["titlel"].ToString() + "用户管理系统";
        btsq.Close();
    }
}
