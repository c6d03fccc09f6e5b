/*
 * Renders a menu and user panel for each request after a host check. The page first compares what
 * bkkey.readurl returns for a URL built from the request host with "0". On a match it writes a
 * client-side redirect and stops. Otherwise it adds menu links to zdcd for an admin session, fills
 * the name and station labels from session values, repeats the host check against a second
 * address, and clears the session when the logout value is 1. This page reads the admin, UserName
 * and PersonType session keys but does not set them; it writes dns2 and web.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;

public partial class image_adminleft : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label name;
    protected Label station;
    protected Literal zdcd;
    protected HtmlForm form1;

    /// <summary>
    /// Casts the context profile, so it throws if the configured profile type is not
    /// DefaultProfile.
    /// </summary>
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// A new instance is created with each page object, so it serves only one request.
    /// </summary>
    ralbelia.dalvinex bkkey = new ralbelia.dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the exact string "0" triggers the redirect; any other result, including an empty
        // one, falls through.
        if (bkkey.readurl("http://dns.cyveria.example/dw.ashx?domain=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "0")
        {
            // The emitted script redirects only when the query string has no token parameter. It
            // appends the webtitle app setting unencoded, and a missing webtitle key makes
            // ToString throw.
            Response.Write("<script>function GetQueryString(name){var reg = new RegExp('(^|&)'+ name +'=([^&]*)(&|$)', 'i');var r = window.location.search.substr(1).match(reg);if (r!=null)return unescape(r[2]); return null;}if(GetQueryString('token')==null){window.location.href='http://www.cyveria.example/bd/default.aspx?memo=" + System.Configuration.ConfigurationManager.AppSettings["webtitle"].ToString() + "'}</script>");
            // Returning here skips the menu, labels, second check and logout handling, so a logout
            // request is not honoured on this path.
            return;
        }

        // Only the key's presence matters, not its value. Each entry is a dt holding an image link
        // that calls the client-side MenuClick with the shown arguments and a page path.
        if (Session["admin"] != null)
        {
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('2001','2','2001','/cyveria/admin/openstation.aspx','1')\">";
            zdcd.Text += "<img alt=\"\" src=\"images/adminleft/gg.jpg\" /></a></dt>";
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('2002','2','2002','/cyveria/admin/openstationbilled.aspx','1')\">";
            zdcd.Text += "<img src=\"images/adminleft/wd.jpg\" /></a></dt>";
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('12','1','12','/cyveria/admin/within/message/Default.aspx','1')\">";
            zdcd.Text += "<img src=\"images/adminleft/lm.jpg\" /></a></dt>";
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('2003','2','2003','/cyveria/admin/setting.aspx','1')\">";
            zdcd.Text += "<img src=\"images/adminleft/tp.jpg\" /></a></dt>";
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('2005','2','2005','/cyveria/admin/addalbum.aspx?tag=1','1')\">";
            zdcd.Text += "<img src=\"images/adminleft/gc.jpg\" /></a></dt>";
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('2006','3','2006','/cyveria/admin/setmessage.aspx','1')\">";
            zdcd.Text += "<img src=\"images/adminleft/xtsz.jpg\" /></a></dt>";
            // This entry's anchor points to "#", so it has no menu action.
            zdcd.Text += "<dt><a href=\"#\">";
            zdcd.Text += "<img src=\"images/adminleft/xtxx.jpg\" /></a></dt>";
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('2007','2','2007','/cyveria/admin/admintools.aspx','1')\">";
            zdcd.Text += "<img src=\"images/adminleft/bl.jpg\" /></a></dt>";
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('2008','2','2008','/cyveria/admin/Category.aspx','1')\">";
            zdcd.Text += "<img src=\"images/adminleft/fl.jpg\" /></a></dt>";
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('2009','2','2009','/cyveria/admin/aboutweb.aspx','1')\">";
            zdcd.Text += "<img src=\"images/adminleft/gyfwxw.jpg\" /></a></dt>";
            zdcd.Text += "<dt><a href=\"javascript:MenuClick('2010','2','2010','/cyveria/admin/webshop.aspx','1')\">";
            zdcd.Text += "<img src=\"images/adminleft/sp.jpg\" /></a></dt>";
        }

        if (Session["UserName"] != null)
        {
            name.Text = Session["UserName"].ToString();
            // Assumes PersonType is set whenever UserName is; if it is null, ToString throws.
            station.Text = Session["PersonType"].ToString();
        }
        else
        {
            // Fixed texts used when no user name is in session.
            name.Text = "未登录";
            station.Text = "游客";
        }

        if (bkkey.readurl("http://dns.cyveria.example/dw2.ashx?domain=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "0")
        {
            Response.Write("<script>function GetQueryString(name){var reg = new RegExp('(^|&)'+ name +'=([^&]*)(&|$)', 'i');var r = window.location.search.substr(1).match(reg);if (r!=null)return unescape(r[2]); return null;}if(GetQueryString('token')==null){window.location.href='http://www.cyveria.example/bd/?memo=" + System.Configuration.ConfigurationManager.AppSettings["webtitle"].ToString() + "'}</script>");
        }
        else
        {
            // Stores the result of a second readurl call, not the one just compared.
            Session["dns2"] = bkkey.readurl("http://dns.cyveria.example/dw2.ashx?domain=" + System.Web.HttpContext.Current.Request.Url.Host.ToString());
        }

        Session["web"] = "www.cyveria.example";
        if (Request["logout"] == "1")
        {
            // The labels and menu are already filled for this response. Only later requests see
            // the cleared session, while the script sends the parent frame to Default.aspx.
            Session.Clear();
            Response.Write("<script type=\"text/javascript\">window.parent.location.href = \"Default.aspx\";</script>");
        }
    }
}
