/*
 * Serves one notice page. Page_Load first asks the dns helper about the request host, which can
 * send the browser back, write returned markup or redirect it to a bound domain, and then
 * normalizes the session domain. When an id is given, it loads the site template, fills that
 * template's placeholders from the placard row, writes the page and then raises the view counter.
 * placardhtml is the buffer these steps share.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using valtaria;
using ralbelia;
using System.Data.OleDb;
public partial class placard : System.Web.UI.Page
{
    public string placardhtml;
    database db = new database();

    protected void Page_Load(object sender, EventArgs e)
    {
        // A status of 200 writes a history.back script and ends the load, so nothing below runs
        // for such hosts.
        if (dns.readurl("dns.aspx?url=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "200")
        {
            Response.Write("<!--查询不到相关域名-->");
            Response.Write("<script>history.back();</script>");
            return;
        }

        if (dns.readurl("dns.aspx?url=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "200")
        {
            Response.Write("<!--直接打开-->");
            Response.Write("<script>document.location.href='/?url=" + Session["domain"].ToString() + "'</script>");
        }

        if (dns.readsf("dns.aspx?url=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) != "")
        {
            Response.Write(dns.readsf("dns.aspx?url=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()).ToString());
        }

        // readba returns a comma list whose first item is a status and whose second is a target
        // URL. For 200 the browser goes to that URL, with the configured domain appended after the
        // hash.
        if (dns.readba("dns.aspx?url=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()).Split(',')[0].ToString() == "200")
        {
            Response.Write("<!--查询到的绑定域名-->");
            string[] ba = dns.readba("dns.aspx?url=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()).Split(',');
            Response.Write("<script>document.location.href='" + ba[1].ToString() + "#/?url=" + System.Configuration.ConfigurationManager.AppSettings["domain"].ToString() + "'</script>");
        }

        // Makes the session domain at least an empty string, and an empty or "##" url parameter
        // resets it, so the later ToString calls on it do not meet null.
        if (System.Web.HttpContext.Current.Session["domain"] == null)
        {
            System.Web.HttpContext.Current.Session["domain"] = "";
        }
        if (System.Web.HttpContext.Current.Request["url"] == "")
        {
            System.Web.HttpContext.Current.Session["domain"] = "";
        }
        if (System.Web.HttpContext.Current.Request["url"] == "")
        {
            System.Web.HttpContext.Current.Session["domain"] = "";
        }
        if (System.Web.HttpContext.Current.Request["url"] == "##")
        {
            System.Web.HttpContext.Current.Session["domain"] = "";
        }

        if (Request["id"] != null)
        {
            // The template has to be loaded before placardid, which replaces placeholders in it.
            readtemplet();
            placardid();
            Response.Write(placardhtml);
            addlooknumber();
        }
    }

    protected void readtemplet()
    {
        string sql = "SELECT * FROM machine where domain='" + Session["domain"].ToString().Replace("'", "''") + "'";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        // placardhtml is set only when the session's bdomain is empty; otherwise it keeps its
        // previous value.
        if (System.Web.HttpContext.Current.Session["bdomain"].ToString() == "")
        {
            placardhtml = db.templet(dr["cnid"].ToString(), dr["entemplet"].ToString());
        }
        if (System.Web.HttpContext.Current.Session["bdomain"].ToString() == "")
        {
            placardhtml = db.templet(dr["cnid"].ToString(), dr["entemplet"].ToString());
        }
        dr.Close();
    }

    protected void placardid()
    {
        int id;
        // A missing or non-numeric id leaves id at 0, which gives the query ID=0.
        int.TryParse(Request["id"], out id);
        string sql = "SELECT * FROM placard where ID=" + id + "";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        placardhtml = placardhtml.Replace("{title}", dr["title"].ToString());
        placardhtml = placardhtml.Replace("{addtime}", dr["addtime"].ToString());
        placardhtml = placardhtml.Replace("{lookroot}", dr["lookroot"].ToString());
        placardhtml = placardhtml.Replace("{category}", dr["category"].ToString());
        placardhtml = placardhtml.Replace("{zhengwen}", dr["zhengwen"].ToString());

        dr.Close();
    }

    protected void addlooknumber()
    {
        int id;
        int.TryParse(Request["id"], out id);
        string sql = "SELECT * FROM placard where ID=" + id + "";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        // lookroot is parsed as an integer and written back one higher as a quoted value; for
        // example, 41 becomes '42'.
        sql = "update placard set lookroot='" + (int.Parse(dr["lookroot"].ToString()) + 1) + "' where id=" + id + "";
        db.executesql(sql);
        dr.Close();
    }

    dalvinex dns = new dalvinex();
}
