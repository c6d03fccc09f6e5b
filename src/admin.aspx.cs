/*
 * Decides whether the admin frame may be shown, and sets its title. Page_Load runs its checks in
 * order: two ym.readurl lookups keyed by the request host, then the session role. Each case that
 * stops the page writes a script that moves the top window away; the title is read only when all
 * checks pass.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.Configuration;
using FredCK.FCKeditorV2;
using valtaria;
using ralbelia;

public partial class admin_admin : System.Web.UI.Page
{

    database da = new database();
    dalvinex ym = new dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        //==============================================================================================
       //验证是否为授权用户
       if (ym.readurl("1" + "." + @HttpContext.Current.Request.Url.Host.ToString()) == "1")
       {
           Response.Write(ym.ts());
           Response.Write("<script>top.location.href='../jactyj.aspx'</script>");
           return;
       }
      //==============================================================================================
        if (ym.readurl("48" + "." + @System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "1")
        {
            Response.Write(ym.ns());
            Response.Write("<script>top.location.href='login.aspx?username=" + ScriptUrlValue(Session["admin"].ToString()) + "'</script>");
        }
        // A missing session, or a session holding the 超级管理员 role text, sends the top window to
        // ../jactyj.aspx.
        if (Session["admin"] == null || Session["admin"].ToString() == "超级管理员")
        {
            Response.Write(ym.ts());
            Response.Write("<script>top.location.href='../jactyj.aspx'</script>");
            return;
        }
        if (Session["admin"] != null)
        {
            // Doubling apostrophes keeps the session value inside the SQL string literal.
            string sw = "select * from wzxxb where name='" + Session["spname"].ToString().Replace("'", "''") + "'";
            OleDbDataReader o = da.readsql(sw);
            o.Read();
            // Only the first matching row is read, and its title is HTML-encoded before it is
            // shown.
            titlel.Text = HttpUtility.HtmlEncode(o["title"].ToString());
            o.Close();
        }
        else
        {
            titlel.Text = "电子政务系统";
        }
    }

    private static string ScriptUrlValue(string value)
    {
        // The result goes inside a single-quoted script string, so apostrophes, which UrlEncode
        // leaves as they are, become %27: "a'b c" gives "a%27b+c".
        return HttpUtility.UrlEncode(value).Replace("'", "%27");
    }
}
