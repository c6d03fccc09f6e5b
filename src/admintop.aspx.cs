/*
 * Renders the admin header banner and top navigation menu by writing raw HTML straight to the
 * response, with no server controls involved. Page_Load calls top, which writes the banner, a
 * current-user area with home and logout links, and a form holding a hidden submit button and a
 * menu of links to four centre pages. It also clears two session entries. Because the output is
 * written during Load, it lands ahead of whatever markup the page renders later.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;   
using System.Drawing.Imaging;
public partial class admintop : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Returns the request's profile typed as DefaultProfile; the cast throws if the configured
    /// profile is of another type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // The "huoqu" entry is set to an empty string, not removed, so later reads see "" rather
        // than null.
        top(); Session["huoqu"] = "";
    }
    protected void top()
    {
        Response.Write("<DIV class=header_area><!--页面头部-->");
        // The CSS expression is evaluated only by old Internet Explorer: a client width above 1373
        // px gives 100%, anything else a fixed 1265 px (for example, 1280 px yields 1265px).
        Response.Write("<DIV style=\"BACKGROUND: no-repeat url(../images/header.gif) left bottom;MARGIN:0px 0px ; POSITION: relative; HEIGHT: 113px;width:expression((document.documentElement.clientWidth>1373)? '100%' : '1265px')\">");
        Response.Write("<H1 style=\"POSITION: absolute\"><A href=\"index.html\"></A></H1>");
        Response.Write("<DIV style=\"BACKGROUND: #046ab4;LEFT:0px;WIDTH: 100%; POSITION: absolute\">");
        Response.Write("<DIV style=\"PADDING-RIGHT: 5px;PADDING-LEFT: 5px;PADDING-BOTTOM: 5px; PADDING-TOP: 10px; vertical-align:middle\">");
        Response.Write("<DIV style=\"FLOAT: right;margin-right:5px\">");
        Response.Write("<div class=\"header_login\"> ");               
        Response.Write("当前用户：");
        Response.Write("<span class=\"blue\">");
        Response.Write("<a href=\"welcome.aspx\" target=\"_parent\">");
        // The user label and groups are fixed text, not read from session or profile; the _parent
        // target makes both links replace the enclosing frameset.
        Response.Write("李华（系统管理员组、IT管理员组）</a></span> &nbsp;&nbsp;&nbsp;&nbsp;<a href=\"welcome.aspx\" target=\"_parent\" class=\"blue\"><img src=\"images/ico_logout.gif\" width=\"16\" height=\"16\" title=\"主页\" style=\"vertical-align:middle\"></a> <a href=\"index.aspx\" class=\"logout\" target=\"_parent\"  style=\"vertical-align:middle\"><img src=\"images/ico_logout.gif\" width=\"16\" height=\"16\" title=\"安全退出\"></a>");
        Response.Write("</div>");
        Response.Write("<div class=\"header_card\"> ");
        Response.Write("</div>");
        Response.Write("</DIV>");
        Response.Write("<DIV");
        Response.Write("</FORM></DIV>");
        Response.Write("</DIV>");
        // Cleared in the middle of output, again to an empty string rather than removed.
        Session["mengshu"] = "";
        Response.Write("<FORM ");
        // Enter (keyCode 13) is swallowed unless focus is on cmdSubmit, so only that button can
        // submit by keyboard.
        Response.Write("name=Form2 onkeypress=\"if (event.keyCode==13 && document.activeElement.id!='cmdSubmit') return false;\">");
        Response.Write("");
        Response.Write("<DIV style=\"FLOAT: left; PADDING-LEFT: 5px\">");
        Response.Write("<INPUT id=cmdSubmit clickOnce=\"true\" type=submit value=查询 style=\"DISPLAY:none\" name=underl />");
        Response.Write("");
        Response.Write("");
        // Same width rule as the banner, with a 1040 px fallback.
        Response.Write("<DIV id=top-menu class=\"css-menu-version-b css-submenu-version-b\" style=\"float:left; padding-right: 5px;width:expression((document.documentElement.clientWidth>1373)? '100%' : '1040px')\">");
        Response.Write("<UL>");
        // Each menu entry carries an empty nested list, so no submenu items are shown.
        Response.Write("<li><a class='a' href='main.aspx' >系统</a><ul>");
        Response.Write("</ul></a>");
        Response.Write("</li>");
        Response.Write("");
        Response.Write("<li class=\"submenufix\"> ");
        Response.Write("<a href=\"BusinessCenter.aspx\" >业务中心</a><ul>");
        Response.Write("</ul></li>");
        Response.Write("<li class=\"submenufix\"> ");
        Response.Write("<a href=\"AdministrationCenter.aspx\" >系统管理</a><ul>");
        Response.Write("</ul></li>");
        Response.Write("");
        Response.Write("<li class=\"submenufix\"> ");
        Response.Write("<a href=\"HRCenter.aspx\" >人事中心</a><ul>");
        Response.Write("</ul></li>");
        Response.Write("");
        Response.Write("<li class=\"submenufix\"> ");
        Response.Write("<a href=\"AuditingCenter.aspx\" >审计中心</a><ul>");
        Response.Write("</ul></li>");
        Response.Write("");
        Response.Write("</UL>");
        Response.Write("");
        Response.Write("");
        Response.Write("</DIV></DIV></FORM></DIV>");     

  
    }
}
