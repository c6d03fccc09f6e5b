/*
 * Shows the signed-in member's profile. With no session name, a script sends the browser to
 * /default.aspx. Otherwise the user row for that name is read and its columns are copied into the
 * page's controls, along with the caller's IP address and the current server time. qx is set from
 * the row and then disabled, so it is shown but cannot be changed.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using valtaria;
public partial class user_indexmain : System.Web.UI.Page
{
    private database db = new database();
    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
    /// O'Hara becomes O''Hara, and null is returned unchanged.
    /// </summary>
    private static string safesql(string s)//转义SQL字符串
    {
        return s == null ? s : s.Replace("'", "''");
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        //会员信息
        if (Session["name"] == null)
        {
            Response.Write("<script>location.href='/default.aspx'</script>");
            return;
        }
        string dllmg = "select * from [user] where name='" + safesql(Session["name"].ToString()) + "'";
        OleDbDataReader zzsq = db.readsql(dllmg);
        zzsq.Read();
        name.Text = zzsq["name"].ToString();
        reallyname.Text = zzsq["reallyname"].ToString();
        mail.Text = zzsq["mail"].ToString();
        sex.Text = zzsq["sex"].ToString();
        qq.Text = zzsq["qq"].ToString();
        msn.Text = zzsq["msn"].ToString();
        corporation.Text = zzsq["corporation"].ToString();
        phone.Text = zzsq["phone"].ToString();
        address.Text = zzsq["address"].ToString();
        ip.Text = System.Web.HttpContext.Current.Request.UserHostAddress.ToString();
        sj.Text = DateTime.Now.ToString();
        qx.SelectedValue = zzsq["qx"].ToString();
        qx.Enabled = false;
        zzsq.Close();
    }
}
