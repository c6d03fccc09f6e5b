/*
 * Renders a side panel for sessions that hold a "kaihu" entry. It fills three literals with
 * markup, two of them showing configured amounts. A request with action=quit also clears the
 * session and sends the parent window to the home page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class system_indexleft : System.Web.UI.Page
{
    protected Literal open;
    protected Literal jrzz;
    protected Literal glzz;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without the session entry the visitor is sent to index.html, and the return keeps the
        // literals from being filled.
        if (this.Session["kaihu"] == null)
        {
            Response.Redirect("index.html");
            return;
        }
        open.Text = "<img src=\"../images/open.gif\" width=\"8\" height=\"8\">";
        // A missing "today" key in AppSettings makes ToString throw, and the same holds for
        // "kaihuzong" on the next line.
        jrzz.Text = "<table width=\"90%\" border=\"0\" align=\"right\" cellpadding=\"0\" cellspacing=\"0\"><tr background=\"_parent/images/line_04.gif\"> <td> </td><td width=\"90%\">今日再转:" + System.Configuration.ConfigurationManager.AppSettings["today"].ToString() + "万</td></tr></table>";
        glzz.Text = "<table width=\"90%\" border=\"0\" align=\"right\" cellpadding=\"0\" cellspacing=\"0\"><tr background=\"_parent/images/line_04.gif\"><td></td><td width=\"90%\">开户总金额:" + System.Configuration.ConfigurationManager.AppSettings["kaihuzong"].ToString() + "万</td></tr></table>";
        if (Request["action"] == "quit")
        {
            // This runs after the literals are filled, so the page still renders them. Because the
            // session is cleared, the next load of this page redirects.
            Session.Clear();
            Response.Write("<script language=javascript>alert('您已经成功退出本系统！');window.parent.location.href='/index.html';</script>");
        }
    }
}
