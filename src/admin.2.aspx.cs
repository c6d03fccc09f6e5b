/*
 * Sets the admin frame title: without a Session["admin"] value it shows a not-logged-in notice and
 * stops; otherwise it builds the title from the configure table.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class admin_admin : System.Web.UI.Page
{
    protected Literal titlel;

    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["admin"] == null)
        {
            titlel.Text = "您还没有登陆系统";
            return;
        }
        string sqlstr = "select * from configure";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        // Only the first configure row is used, and a fixed edition suffix is appended to its
        // titlel column.
        dr.Read();
        titlel.Text = dr["titlel"].ToString() + "-->您使用的是示例企业网站管理系统终身免费版";
        dr.Close();
    }
    
}
