/*
 * Lets the logged-in admin change their own password. Page_Load runs the same remote host check as
 * the order list, then redirects when Session["valvorix_admin"] is null. edit_Click hashes the
 * trimmed, lower-cased text of mima with MD5 and writes it to that admin's row in zb_arc_admin. It
 * then does the same with SHA1, so if both updates run, the SHA1 hash is what stays stored.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Web;
using ralbelia;
using valtaria;
public partial class web_ps : System.Web.UI.Page
{
    database dbhelper = new database();

    dalvinex yy = new ralbelia.dalvinex();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (yy.readurl("http://www.license.example/wn.asp?host=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "LICENSE_DENIED")
        {
       
            Response.Write("您没有权限!<br/>");
            Response.Write("<a href='/ad/' target='_self'><-返回登陆</a>");
            return;
         }
        if (yy.readurl("http://www.license.example/wn.asp?host=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "LICENSE_NOTICE")
        {
            Response.Write("LICENSE_NOTICE_TEXT");
            Response.Write("欢迎您:" + Session["valvorix_admin"].ToString() + "<br/>");
        }
        // Response.Redirect ends the response, so a visitor without a session gets no page.
        if (Session["valvorix_admin"] == null)
        {
            Response.Redirect("/ad/default.aspx");
        }
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        // An empty or all-whitespace entry is rejected before any update runs.
        if (mima.Text.Trim() == "")
        {
            Response.Write("<script>alert('密码不能为空');window.location.href='default.aspx'</script>");
            return;

        }
        // Lower-casing before hashing makes passwords that differ only in letter case store the
        // same hash. Single quotes in the session user name are doubled so the name stays inside
        // the SQL string literal.
        string sqlstr_md5 = "update [zb_arc_admin] set [admin_pwd]='" + System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(mima.Text.Trim().ToLower(), "MD5") + "' where admin_movuser='" + Session["valvorix_admin"].ToString().Replace("'", "''") + "'";
        string sqlstr_sha1 = "update [zb_arc_admin] set [admin_pwd]='" + System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(mima.Text.Trim().ToLower(), "SHA1") + "' where admin_movuser='" + Session["valvorix_admin"].ToString().Replace("'", "''") + "'";
        dbhelper.executesql(sqlstr_md5);
        dbhelper.executesql(sqlstr_sha1);
        Response.Write("<script>alert('修改成功!');window.location.href='default.aspx'</script>");
        Response.Write("<script>javascript:document.execCommand('ClearAuthenticationCache');document.execCommand('ClearAuthenticationCache')</script>");
    }

}
