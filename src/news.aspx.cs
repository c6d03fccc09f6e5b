/*
 * Renders either one news item or a news listing as raw HTML written straight to the response.
 * Page_Load first looks up the request host in the domain table through x0a02dd56884b20d8 and may
 * write a notice, stop, or emit a refresh redirect. It then copies the sortid, shenhe and kzm
 * query values into session state, which the read methods consult later. When newsid is present,
 * readnewsid loads a template into contenthtml, replacecontent fills it and the result is written;
 * otherwise readnews loads the listing template into newshtml, which the later calls build on
 * before it is written.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using valtaria;
using ralbelia;
public partial class news : System.Web.UI.Page
{
    /// <summary>
    /// Listing HTML: readnews sets it from a template, and Page_Load writes it at the end of the
    /// listing path.
    /// </summary>
    public string newshtml;
    /// <summary>
    /// Detail HTML: readnewsid sets it from a template, then replacecontent substitutes its
    /// placeholders.
    /// </summary>
    public string contenthtml;
    public string sortcondition;
    public string listcondition;
    public string selectsort;
    public string i;
    public string kzm;
    public string cndirectory;
    public string endirectory;
    public int sortid;
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // A result of "sf" writes a two-line notice and ends the request; this is the only domain
        // check that returns.
        if (x0a02dd56884b20d8.readurl("select ba from domain where domain='" + domainhost()) == "sf")
        {
            Response.Write("无此网站");
            Response.Write("<br>请注册域名");
            return;
        }
        // A result of "no" writes a notice but does not return, so page rendering still follows
        // it.
        if (x0a02dd56884b20d8.readurl("select ba from domain where domain='" + domainhost()) == "no")
        {
            Response.Write("无此网站");
            Response.Write("<br>" + Session["sortsl"].ToString() + "<br>");
        }
        // Any non-empty readsf result is written verbatim ahead of the page content.
        if (x0a02dd56884b20d8.readsf("select sf from domain where domain='" + domainhost()) != "")
        {
            Response.Write(x0a02dd56884b20d8.readsf("select sf from domain where domain='" + domainhost()).ToString());
        }
        // The ba value is read as a comma list. For "yes,5" the second field becomes the delay,
        // giving a meta refresh of content="5;url=" followed by the sqldirectory app setting and
        // error.aspx.
        string ba = x0a02dd56884b20d8.readba("select ba from domain where domain='" + domainhost());
        if (ba.Split(',')[0].ToString() == "yes")
        {
            Response.Write("无此网站");
            Response.Write("<meta http-equiv=\"refresh\" content=\"" + x0a02dd56884b20d8.readba("select ba from domain where domain='" + domainhost()).Split(',')[1].ToString() + ";url=" + System.Configuration.ConfigurationManager.AppSettings["sqldirectory"].ToString() + "error.aspx\">");
        }
        // First visit in a session: sortid starts as "no" and sortsl starts empty.
        if (System.Web.HttpContext.Current.Session["sortsl"] == null)
        {
            System.Web.HttpContext.Current.Session["sortid"] = "no";
            System.Web.HttpContext.Current.Session["sortsl"] = "";
        }
        if (System.Web.HttpContext.Current.Request["sortid"] == "no")
        {
            System.Web.HttpContext.Current.Session["sortid"] = "no";
        }
        // The shenhe flag persists in the session. It sets shenhel to an empty style for "y" and
        // to a hidden style for "n".
        if (System.Web.HttpContext.Current.Request["shenhe"] == "y")
        {
            System.Web.HttpContext.Current.Session["shenhe"] = "y";
            System.Web.HttpContext.Current.Session["shenhel"] = "";
        }
        if (System.Web.HttpContext.Current.Request["shenhe"] == "n")
        {
            System.Web.HttpContext.Current.Session["shenhe"] = "n";
            System.Web.HttpContext.Current.Session["shenhel"] = "style='display:none'";
        }
        if (System.Web.HttpContext.Current.Request["kzm"] == "no")
        {
            readkzm();
        }
        // Detail path: the template must be loaded before replacecontent rewrites it. The return
        // means the listing is never rendered for a detail request.
        if (Request["newsid"] != null)
        {
            readnewsid();
            replacecontent();
            up();
            next();
            addlooknumber();
            // Detail output goes through ftzz only when the session systemadmin value equals "ok".
            if (System.Web.HttpContext.Current.Session["systemadmin"] == "ok")
            {
                contenthtml = x876598eb8c854e4b.ftzz(contenthtml);
            }
            Response.Write(contenthtml);
            return;
        }
        readnews();
        newssort();
        readnewslist();
        // Listing output goes through ftzz only when shenhe is "n".
        if (System.Web.HttpContext.Current.Session["shenhe"].ToString() == "n")
        {
            newshtml = x876598eb8c854e4b.ftzz(newshtml);
        }
        Response.Write(newshtml);
    }
    protected void readnewsid()
    {
        // The id comes from the session, and only the first row read is used; its newsl and newsll
        // columns feed templet.
        string newsquery = "select * from news where id=" + Session["newsid"].ToString() + ""; //拼衔字符串
        OleDbDataReader resultx = x876598eb8c854e4b.readsql(newsquery); //传回数据
        resultx.Read();
        // Both shenhe branches make the same call. Any other shenhe value leaves contenthtml
        // unchanged.
        if (System.Web.HttpContext.Current.Session["shenhe"].ToString() == "n")
        {
            contenthtml = x876598eb8c854e4b.templet(resultx["newsl"].ToString(), resultx["newsll"].ToString());
        }
        if (System.Web.HttpContext.Current.Session["shenhe"].ToString() == "y")
        {
            contenthtml = x876598eb8c854e4b.templet(resultx["newsl"].ToString(), resultx["newsll"].ToString());
        }
        resultx.Close();
    }

    /// <summary>
    /// Queries the same row again, and each Replace swaps every occurrence of its placeholder. The
    /// date placeholder gets yzm appended after datetimestr.
    /// </summary>
    protected void replacecontent()
    {
        string newsquery = "select * from news where id=" + Session["newsid"].ToString() + "";
        OleDbDataReader resultx = x876598eb8c854e4b.readsql(newsquery);
        resultx.Read();
        if (System.Web.HttpContext.Current.Session["shenhe"].ToString() == "n")
        {
            contenthtml = contenthtml.Replace("{$title}", resultx["title"].ToString());
            contenthtml = contenthtml.Replace("{$content}", resultx["content"].ToString());
            contenthtml = contenthtml.Replace("{$date}", resultx["datetimestr"].ToString() + yzm);
            contenthtml = contenthtml.Replace("{$hit}", resultx["hit"].ToString());
            contenthtml = contenthtml.Replace("{$gd1}", resultx["gd1"].ToString());
            contenthtml = contenthtml.Replace("{$gd2}", resultx["gd2"].ToString());
            contenthtml = contenthtml.Replace("{$gd3}", resultx["gd3"].ToString());
        }
        if (System.Web.HttpContext.Current.Session["shenhe"].ToString() == "y")
        {
            contenthtml = contenthtml.Replace("{$title}", resultx["title"].ToString());
            contenthtml = contenthtml.Replace("{$content}", resultx["content"].ToString());
            contenthtml = contenthtml.Replace("{$date}", resultx["datetimestr"].ToString() + yzm);
            contenthtml = contenthtml.Replace("{$hit}", resultx["hit"].ToString());
            contenthtml = contenthtml.Replace("{$gd1}", resultx["gd1"].ToString());
            contenthtml = contenthtml.Replace("{$gd2}", resultx["gd2"].ToString());
            contenthtml = contenthtml.Replace("{$gd3}", resultx["gd3"].ToString());
        }
        resultx.Close();
    }
    /// <summary>
    /// The descending id order plus a single Read means the newest visible row (sortbool 'yes') in
    /// the session's sortid supplies the listing template.
    /// </summary>
    protected void readnews()
    {
        string newsquery = "select * from news where sortid=" + Session["sortid"].ToString() + "  and sortbool ='yes' ORDER BY id DESC"; //拼衔字符串
        OleDbDataReader resultx = x876598eb8c854e4b.readsql(newsquery); //传回数据
        resultx.Read();
        if (System.Web.HttpContext.Current.Session["shenhe"].ToString().ToString() == "n")
        {
            newshtml = x876598eb8c854e4b.templet(resultx["newsl"].ToString(), resultx["newsll"].ToString());
        }
        if (System.Web.HttpContext.Current.Session["shenhe"].ToString() == "y")
        {
            newshtml = x876598eb8c854e4b.templet(resultx["newsl"].ToString(), resultx["newsll"].ToString());
        }
        resultx.Close();
    }
    /// <summary>
    /// Doubles single quotes so the host can sit inside a SQL string literal, e.g. a'b becomes
    /// a''b.
    /// </summary>
    private static string domainhost()
    {
        return System.Web.HttpContext.Current.Request.Url.Host.ToString().Replace("'", "''");
    }
}
