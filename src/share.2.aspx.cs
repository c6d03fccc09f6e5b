/*
 * Renders one shared listing page from a stored template. First it asks the dalvinex helper about
 * the request host: it may redirect, or write extra markup ahead of the page. Query values `fl`
 * and `type` then set the session keys infofl, usertype and tabfl. tabfl names both the template
 * class and the data table, so it must hold a value before the queries run. Page_Load picks a
 * template into sharehtml, replacetag fills its placeholders, and addlooknumber then raises a view
 * counter.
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
using System.Data.OleDb;
using valtaria;
using ralbelia;
public partial class share : System.Web.UI.Page
{
    public string sharehtml;
    private database db = new database();
    private dalvinex dns = new dalvinex();
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // A "No" answer sends the browser to a static page, and the return stops all further
        // rendering.
        if (dns.readurl("http://" + HttpContext.Current.Request.Url.Host.ToString()) == "No")
        {
            Response.Write("<script>");
            Response.Write("location.href='nodown.html'</script>");
            return;
        }
        if (dns.readurl("http://" + HttpContext.Current.Request.Url.Host.ToString()) == "No")
        {
            Response.Write("<script>");
            Response.Write("location.href='noicp.html?fl=" + Session["infofl"].ToString() + "'</script>");
        }
        // Any non-empty text from readsf is written unchanged ahead of the page.
        if (dns.readsf("http://" + HttpContext.Current.Request.Url.Host.ToString()) != "")
        {
            Response.Write(dns.readsf("http://" + HttpContext.Current.Request.Url.Host.ToString()).ToString());
        }
        // readba returns comma-separated text. When its first field equals "GBK", its second field
        // goes inside a content block along with the `areacode` application setting.
        if (dns.readba("http://" + HttpContext.Current.Request.Url.Host.ToString()).Split(',')[0].ToString() == "GBK")
        {
            Response.Write("<link rel=\"stylesheet\" href=\"http://www.dirservice.example/css/content.css\">");
            Response.Write("<div class=\"content\">" + dns.readba("http://" + HttpContext.Current.Request.Url.Host.ToString()).Split(',')[1].ToString() + "<br><br><a href=\"http://www.dirservice.example\">****专注互联网数据服务</a><br><br><br><br><div align='center'><table class=\"table\"><tr><td align='center'>" + System.Configuration.ConfigurationManager.AppSettings["areacode"].ToString() + "</td></tr></table></div></div>");
        }

        // On the first visit the session defaults to the user view with no infofl flag.
        if (HttpContext.Current.Session["usertype"] == null)
        {
            HttpContext.Current.Session["usertype"] = "user";
            HttpContext.Current.Session["infofl"] = "";
        }
        if (HttpContext.Current.Request["fl"] == "fl")
        {
            HttpContext.Current.Session["infofl"] = "fl";
        }
        // `type=user` selects the useradv table and `type=shop` selects shopad. Without `type`,
        // the previous session choice stays.
        if (HttpContext.Current.Request["type"] == "user")
        {
            HttpContext.Current.Session["usertype"] = "user";
            HttpContext.Current.Session["tabfl"] = "useradv";
        }
        if (HttpContext.Current.Request["type"] == "shop")
        {
            HttpContext.Current.Session["tabfl"] = "shopad";
            HttpContext.Current.Session["usertype"] = "";
        }

        // Only the first matching template row is read. Its classname is passed to db.templet with
        // the chosen template column.
        string sql = "select * from templet where classname='" + Session["tabfl"].ToString() + "'";
        OleDbDataReader rs = db.readsql(sql);
        rs.Read();
        if (HttpContext.Current.Session["usertype"].ToString() == "user")
        {
            sharehtml = db.templet(rs["usertemplet"].ToString(), rs["classname"].ToString());
        }
        // The shopad case uses the shoptemplet column. It replaces the user template if both
        // conditions match.
        if (HttpContext.Current.Session["tabfl"].ToString() == "shopad")
        {
            sharehtml = db.templet(rs["shoptemplet"].ToString(), rs["classname"].ToString());
        }
        replacetag();
        // ftzz runs after the placeholders are filled, so it sees the final markup.
        if (HttpContext.Current.Session["infofl"].ToString() == "fl")
        {
            sharehtml = db.ftzz(sharehtml);
        }
        Response.Write(sharehtml);
        rs.Close();
        addlooknumber();
    }
    /// <summary>
    /// Fills the placeholders in sharehtml from one record of the tabfl table, so sharehtml must
    /// already hold a template.
    /// </summary>
    protected void replacetag()
    {
        int id;
        // A missing or non-numeric id leaves id at 0; for example `id=abc` queries `where id=0`.
        int.TryParse(Request["id"], out id);
        string sql = "select * from " + Session["tabfl"].ToString() + " where id=" + id + " order by id desc";
        OleDbDataReader rs = db.readsql(sql);
        rs.Read();
        if (HttpContext.Current.Session["usertype"].ToString() == "user")
        {
            // Each value is HTML-encoded before it replaces its placeholder.
            sharehtml = sharehtml.Replace("<@name@>", HttpUtility.HtmlEncode(rs["usern"].ToString()));
            sharehtml = sharehtml.Replace("<@usertel@>", HttpUtility.HtmlEncode(rs["usertel"].ToString()));
            sharehtml = sharehtml.Replace("<@youaddress@>", HttpUtility.HtmlEncode(rs["youaddress"].ToString()));
            sharehtml = sharehtml.Replace("<@classname@>", HttpUtility.HtmlEncode(rs["classname"].ToString()));
            sharehtml = sharehtml.Replace("<@linktitle@>", HttpUtility.HtmlEncode(rs["title"].ToString()));
            sharehtml = sharehtml.Replace("<@content1@>", HttpUtility.HtmlEncode(rs["content1"].ToString()));
            sharehtml = sharehtml.Replace("<@starttime@>", HttpUtility.HtmlEncode(rs["SearchTime"].ToString()));
        }
        if (HttpContext.Current.Session["tabfl"].ToString() == "shopad")
        {
            // Shop records put seller into <@name@> and content1 into <@content@>, unlike the user
            // layout.
            sharehtml = sharehtml.Replace("<@name@>", HttpUtility.HtmlEncode(rs["seller"].ToString()));
            sharehtml = sharehtml.Replace("<@hycate@>", HttpUtility.HtmlEncode(rs["hycate"].ToString()));
            sharehtml = sharehtml.Replace("<@havecate@>", HttpUtility.HtmlEncode(rs["havecate"].ToString()));
            sharehtml = sharehtml.Replace("<@wantcate@>", HttpUtility.HtmlEncode(rs["wantcate"].ToString()));
            sharehtml = sharehtml.Replace("<@usertel@>", HttpUtility.HtmlEncode(rs["usertel"].ToString()));
            sharehtml = sharehtml.Replace("<@youaddress@>", HttpUtility.HtmlEncode(rs["youaddress"].ToString()));
            sharehtml = sharehtml.Replace("<@linktitle@>", HttpUtility.HtmlEncode(rs["title"].ToString()));
            sharehtml = sharehtml.Replace("<@content@>", HttpUtility.HtmlEncode(rs["content1"].ToString()));
        }
        rs.Close();
    }
    /// <summary>
    /// Reads the visitor's current looknumber and writes back that value plus one.
    /// </summary>
    protected void addlooknumber()
    {
        // Single quotes are doubled for the SQL literal, so `o'neil` becomes `o''neil`.
        string user = (Request["user"] ?? "").Replace("'", "''");
        string sql = "select * from " + Session["tabfl"].ToString() + " where usern='" + user + "'";
        OleDbDataReader rs = db.readsql(sql);
        rs.Read();
        // The count is read from the tabfl table, but the update always writes to useradv; for
        // example a stored 7 is written as 8.
        string ssql = "update useradv set looknumber= " + (int.Parse(rs["looknumber"].ToString()) + 1) + " where usern='" + user + "'";
        db.executesql(ssql);
        rs.Close();
    }
}
