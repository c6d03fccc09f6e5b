/*
 * Renders one content item from the share table, chosen by the page request value. Page_Load sets
 * the language flags and reads the active template row. It uses the item's own kzmb template when
 * that is non-blank, otherwise the template's share or enshare column. replacetag fills the item
 * placeholders, db.alltag and, for ft, db.ftzz process the result before it is written, and
 * addlooknumber then raises the view count. Each step queries the same share row by url again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class share :  System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState  {
    valtaria.database db = new valtaria.database();
    public string sharehtml;
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
            if (System.Web.HttpContext.Current.Session["language"] == null)
        {
            System.Web.HttpContext.Current.Session["language"] = "cn";
        }
        if (System.Web.HttpContext.Current.Request["action"] == "en")
        {
            System.Web.HttpContext.Current.Session["language"] = "en";
        }
        if (System.Web.HttpContext.Current.Request["action"] == "ft")
        {
            System.Web.HttpContext.Current.Session["ft"] = "ft";
            System.Web.HttpContext.Current.Session["language"] = "cn";
        }
        if (System.Web.HttpContext.Current.Request["action"] == "cn")
        {
            System.Web.HttpContext.Current.Session["language"] = "cn";
            System.Web.HttpContext.Current.Session["ft"] = "cn";
        }
        string sqltext = "select * from templet where state='√'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqltext);
        dr.Read();
        // If the page value is missing, ToString throws here before anything is rendered.
        String sqltext1 = "select * from share where url='" + Request["page"].ToString().Replace("'", "''") + "'";
        System.Data.OleDb.OleDbDataReader drshare = db.readsql(sqltext1);
        drshare.Read();
        // A non-blank kzmb overrides the site template in both languages and is always paired with
        // the Chinese css column.
        if (drshare["kzmb"].ToString().Trim() != "")
        {
        if(System.Web.HttpContext.Current.Session["language"]=="cn")
        {
        	    sharehtml = db.templet(drshare["kzmb"].ToString(), dr["css"].ToString());
        }
         if(System.Web.HttpContext.Current.Session["language"]=="en")
        {
        	    sharehtml = db.templet(drshare["kzmb"].ToString(), dr["css"].ToString());
        }
        }
        else
        {
        if(System.Web.HttpContext.Current.Session["language"]=="cn")
        {
        	 sharehtml = db.templet(dr["share"].ToString(), dr["css"].ToString());
        }
        if(System.Web.HttpContext.Current.Session["language"]=="en")
        {
        	 sharehtml = db.templet(dr["enshare"].ToString(), dr["encss"].ToString());
        }
        }
        drshare.Close();
        // Runs only after sharehtml is set, because it replaces placeholders inside that string.
        replacetag();
        sharehtml = db.alltag(sharehtml);
       if (System.Web.HttpContext.Current.Session["ft"] == "ft")
			        {
				         sharehtml=db.ftzz(sharehtml);
			        }
        Response.Write(sharehtml);
          Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'>");
         Response.Write("<tr><td><a href='http://www.vendor.example' target='blank'>网站程序所属《示例企业网站管理系统》开发商示例软件提供技术支持</a></td></tr></table>");
        dr.Close();
        addlooknumber();
    }
    /// <summary>
    /// Chinese output uses name, keywords, description and content, and English uses their
    /// en-prefixed columns. sj, admin and looknumber are shared by both. The displayed looknumber
    /// is the value before this request's increment.
    /// </summary>
    protected void replacetag()//替换模板标签
    {
        string sqltext = "select * from share where url='" + ("" + Request["page"]).Replace("'", "''") + "'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqltext);
        dr.Read();
        if(System.Web.HttpContext.Current.Session["language"]=="cn")
        {
     sharehtml = sharehtml.Replace("{$title}", dr["name"].ToString());
        sharehtml = sharehtml.Replace("{$sj}", dr["sj"].ToString());
        sharehtml = sharehtml.Replace("{$admin}", dr["admin"].ToString());
        sharehtml = sharehtml.Replace("{$looknumber}", dr["looknumber"].ToString());
        sharehtml = sharehtml.Replace("{$keywords}", dr["keywords"].ToString());
        sharehtml = sharehtml.Replace("{$description}", dr["description"].ToString());
        sharehtml = sharehtml.Replace("{$content}", dr["content"].ToString());
        }
        if(System.Web.HttpContext.Current.Session["language"]=="en")
        {
             sharehtml = sharehtml.Replace("{$title}", dr["enname"].ToString());
             sharehtml = sharehtml.Replace("{$sj}", dr["sj"].ToString());
        sharehtml = sharehtml.Replace("{$admin}", dr["admin"].ToString());
        sharehtml = sharehtml.Replace("{$looknumber}", dr["looknumber"].ToString());
        sharehtml = sharehtml.Replace("{$title}", dr["enname"].ToString());
        sharehtml = sharehtml.Replace("{$keywords}", dr["enkeywords"].ToString());
        sharehtml = sharehtml.Replace("{$description}", dr["endescription"].ToString());
        sharehtml = sharehtml.Replace("{$content}", dr["encontent"].ToString());
        }
        dr.Close();
    }
    /// <summary>
    /// Reads the stored count, parses it and writes back one more as a quoted string. For example,
    /// "41" is stored as '42'. A non-numeric count makes int.Parse throw, and the update is not
    /// made.
    /// </summary>
    protected void addlooknumber()
    {
        string sqltext = "select * from share where url='" + ("" + Request["page"]).Replace("'", "''") + "'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqltext);
        dr.Read();
        db.executesql("update share set [looknumber]='" + (int.Parse(dr["looknumber"].ToString()) + 1) + "' where url='" + ("" + Request["page"]).Replace("'", "''") + "'");
        dr.Close();

    }
}
