/*
 * Renders a small login box whose content depends on session state. Page_Load first settles the
 * session language: it defaults to cn and is switched by action=en, ft or cn, where ft also sets a
 * separate ft flag. It then writes either the login form (nameno) or a welcome panel (nameyes).
 * When action=dl, it also runs userdl to check the posted name and password. A successful login
 * stores name, sortname and qx in both cookies and the session, writes a script that reloads the
 * parent page, and calls addnumb to save the incremented login count held in djs.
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
public partial class user_login : System.Web.UI.Page
{
    private database db = new database();
    /// <summary>
    /// Login count that userdl computes and addnumb writes back; it only carries a value between
    /// those two calls within one request.
    /// </summary>
    private int djs;
    /// <summary>
    /// Doubles single quotes for use inside a quoted SQL literal, e.g. O'Hara becomes O''Hara; null
    /// is returned as null.
    /// </summary>
    private static string safesql(string s)//转义SQL字符串
    {
        return s == null ? s : s.Replace("'", "''");
    }
    protected void Page_Load(object sender, EventArgs e)
    {        
        //判断用户语言选项
        if (HttpContext.Current.Session["language"] == null)
        {
            // Gives a first visit a language, so the cn and en branches in nameno and nameyes have
            // a value to match.
            HttpContext.Current.Session["language"] = "cn";
        }
        //根据用户语言选项进入相应操作
        if (HttpContext.Current.Request["action"] == "en")
        {
            HttpContext.Current.Session["language"] = "en";
        }
        if (HttpContext.Current.Request["action"] == "ft")
        {
            // ft keeps the Chinese text but marks the session so nameno passes its markup through
            // db.ftzz; action=cn sets the flag back to cn.
            HttpContext.Current.Session["ft"] = "ft";
            HttpContext.Current.Session["language"] = "cn";
        }
        if (HttpContext.Current.Request["action"] == "cn")
        {
            HttpContext.Current.Session["language"] = "cn";
            HttpContext.Current.Session["ft"] = "cn";
        }
        //验证是否登陆操作
        if (Session["name"] == null)
        {
            nameno();
        }
        else
        {
            nameyes();
        }
        //点击登陆操作
        if (Request["action"] == "dl")
        {
            userdl();
        }
    }
    protected void nameno()
    {
        string zht = "";
// The form posts back to this page with action=dl, which Page_Load routes to userdl.
zht += "<form name=\"form1\" method=\"post\" action=\"/user/login.aspx?action=dl&name&password\">";
zht+="<table class=\"logintb\"  style=\"font-size:12px; color:#000000;\" width=\"100%\" border=\"0\" cellpadding=\"3\" cellspacing=\"1\">";
zht+="<tr>";
if (Session["language"] == "cn")
{
    zht += "<td align=\"right\">用户名：</td>";
}
if (Session["language"] == "en")
{
    zht += "<td align=\"right\">UserName：</td>";
}
zht += "<td><input name=\"name\" type=\"text\" id=\"name\" size=\"10\"></td>";
zht+=" </tr>";
zht+="<tr>";
if (Session["language"] == "cn")
{
    zht += " <td align=\"right\">密码：</td>";
}
if (Session["language"] == "en")
{
    zht += " <td align=\"right\">Password：</td>";
}
zht += " <td><input name=\"password\" type=\"password\" id=\"password\" size=\"11\"></td>";
zht+="</tr>";
zht+="<tr>";
zht += " ";
if (Session["language"] == "cn")
{
    zht += " <td align='center' colspan='2'><input type=\"submit\" name=\"Submit\" value=\"登陆\"> <a href=\"/user/user.aspx?action=reg\" target=\"_blank\">注册</a> <a href=\"/user/user.aspx?action=zh\" target=\"_blank\">找回密码？</a></td>";
}
if (Session["language"] == "en")
{
    zht += " <td align='center' colspan='2'><input type=\"submit\" name=\"Submit\" value=\"Login\"> <a href=\"/user/user.aspx?action=reg\" target=\"_blank\">Register</a> <a href=\"/user/user.aspx?action=zh\" target=\"_blank\">ForgetPassword？</a></td>";
}
zht += " </tr>";
zht+="</table>";
zht+="</form>";
        if (Session["ft"] == "ft")
        {
            zht = db.ftzz(zht);
        }
            Response.Write(zht);
    }

    protected void nameyes()
    {
        if (Session["language"] == "cn")
        {
            // The login count shown here comes from the djs cookie written by userdl, not from the
            // database.
            Response.Write("<table  class=\"logintb\" style='font-size:12px; color:#000000;' cellpadding='3' cellspacing='1' width='100%' height='100%'><tr><td>欢迎您：" + Session["name"].ToString() + "</td></tr><tr><td>已经登陆：" + Request.Cookies["djs"].Value.ToString() + "次</td></tr><tr><td>管理平台：<a href='/user/index.aspx' target=\"_blank\">点击进入</a></td></tr></table>");
        }
        if (Session["language"] == "en")
        {
            Response.Write("<table  class=\"logintb\" style='font-size:12px; color:#000000;' cellpadding='3' cellspacing='1' width='100%' height='100%'><tr><td>Welcome：" + Session["name"].ToString() + "</td></tr><tr><td>LoginNumber：" + Request.Cookies["djs"].Value.ToString() + "次</td></tr><tr><td>Management：<a href='/user/index.aspx' target=\"_blank\">Go Enter</a></td></tr></table>");
        }
    }
    protected void userdl()//登陆操作
    {
        //查询相应用户
        string yzh = "select * from [user] where name='" + safesql(HttpContext.Current.Request["name"].Trim()) + "' and password='" + FormsAuthentication.HashPasswordForStoringInConfigFile(HttpContext.Current.Request["password"].Trim().ToLower(), "MD5") + "'";
        OleDbDataReader sq = db.readsql(yzh);
        if (!sq.Read())
        {
            Response.Write("<script>alert('用户名或密码错误！')</script>");
        }
        else
        {
            //进入行操作
            djs = int.Parse(sq["number"].ToString()) + 1;
            // The name is URL-encoded as UTF-8 for the cookie; addnumb decodes this same response
            // cookie to find the row, so it has to be set before addnumb runs.
            Response.Cookies["name"].Value = HttpUtility.UrlEncode(sq["name"].ToString(), System.Text.Encoding.GetEncoding("UTF-8"));
            Response.Cookies["sf"].Value = sq["sortname"].ToString();
            Response.Cookies["djs"].Value = djs.ToString();
            Response.Cookies["qx"].Value = sq["qx"].ToString();
            Session["name"] = sq["name"].ToString();
            Session["sf"] = sq["sortname"].ToString();
            Session["qx"] = sq["qx"].ToString();
            Response.Write("<script>parent.location.href='/default.aspx';</script>");
            addnumb();
        }
        sq.Close();
    }
    protected void addnumb()//添加登陆次数
    {
        // Takes the name from the outgoing cookie set in userdl rather than from the reader, so it
        // depends on userdl having set Response.Cookies["name"] first.
        string zengj = "update [user] set [number]=" + djs + " where name='" + safesql(HttpUtility.UrlDecode(Response.Cookies["name"].Value.ToString(), System.Text.Encoding.GetEncoding("UTF-8"))) + "'";
        db.executesql(zengj);
    }
}
