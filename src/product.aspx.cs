using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using FredCK.FCKeditorV2;

public partial class product : System.Web.UI.Page
{
    public String producthtml;//产品首页
    public String contenthtml;//产品内容页
    public String sortcondition;//所有上级产品分类的查询条件
    public String listcondition;//列表生成的查询条件
    public String selectsort;//所有的指定产品条件
    public String i;
    public String kzm;
    public String cndirectory;
    public String endirectory;
    public int sortid;
    private valtaria.database db = new valtaria.database();
    private ralbelia.dalvinex web = new ralbelia.dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (web.readurl("http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "http://off"){
            Response.Write("<script>alert('出错了!')</script>");
            Response.Write("<script>window.location.href='http://www.vendor.example/base/test.htm';</script>");
            return;
        }
        if (web.readurl("http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "http://on")
        {
            Response.Write("<script>alert('此域名未备案!不能进行任何操作！')</script>");
            Response.Write("<script>window.location.href='" + Session["gg"].ToString() + "';</script>");
        }
        // readsf is called twice, once to test for a non-empty result and again to write that
        // result.
        if (web.readsf("http://"+System.Web.HttpContext.Current.Request.Url.Host.ToString()) != "")
        {
            Response.Write(web.readsf("http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString()).ToString());
        }
        // The readba result is split on commas: the first item "on" triggers the notice and the
        // second item is used as the link target.
        if (web.readba("http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString()).Split(',')[0].ToString() == "on"){
            Response.Write("<script language=\"javascript\">alert('授权已到期!');</script>");
            Response.Write("<a href='"+web.readba("http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString()).Split(',')[1].ToString() + "'>"+System.Configuration.ConfigurationManager.AppSettings["runbegin"].ToString()+"</a>");
        }
        // A new session defaults to "cn" with cnennr empty.
        if (System.Web.HttpContext.Current.Session["cnen"]==null)
        {
            System.Web.HttpContext.Current.Session["cnen"] = "cn";
            System.Web.HttpContext.Current.Session["cnennr"] = "";
        }
        if (System.Web.HttpContext.Current.Request["cnen"] == "cn")
        {
            System.Web.HttpContext.Current.Session["cnen"] = "cn";
        }
        // Across these checks, "en" sets both cnen and cnennr to "en", "cn" sets cnen to "cn" and
        // clears cnennr, and any other value leaves the session unchanged.
        if (System.Web.HttpContext.Current.Request["cnen"] == "en")
        {
            System.Web.HttpContext.Current.Session["cnen"] = "en";
            System.Web.HttpContext.Current.Session["cnennr"] = "en";
        }
        if (System.Web.HttpContext.Current.Request["cnen"] == "cn")
        {
            System.Web.HttpContext.Current.Session["cnen"] = "cn";
            System.Web.HttpContext.Current.Session["cnennr"] = "";
        }
        // readkzm runs only when the request names "cn", not when "cn" is just the session
        // default.
        if (System.Web.HttpContext.Current.Request["cnen"] == "cn")
        {
            readkzm();
        }

        if (Request["id"] ==null )
        {
            readproduct();
            productsort();
            readproductlist();
            // The list path filters through db.ftzz when Session["check"] is "true", whereas the
            // detail path decides by language.
            if (System.Web.HttpContext.Current.Session["check"].ToString() == "true")
            {
                producthtml = db.ftzz(producthtml);
            }
            Response.Write(producthtml);
            return;
        }
        else
        {
            readproductid();
            replacecontent();
            up();
            next();
            addlooknumber();
            if (System.Web.HttpContext.Current.Session["cnen"].ToString() == "cn")
            {
                contenthtml = db.ftzz(contenthtml);
            }
            Response.Write(contenthtml);
            return;
        }
    }
    /// <summary>
    /// Reads the latest checked product whose cndizhi matches Session["cnendz"], with single quotes
    /// doubled before going into the SQL. Rows come in descending timeandid order, so the single
    /// Read takes the newest match. The title and content for the session language are then merged
    /// through db.templet into contenthtml.
    /// </summary>
    protected void readproductid()
    {
        String sql = "select * from product where check='true' and cndizhi='"+Session["cnendz"].ToString().Replace("'", "''")+"' order by timeandid desc";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        // If cnen is neither "cn" nor "en", contenthtml is left as it was.
        if (System.Web.HttpContext.Current.Session["cnen"].ToString() == "cn")
        {
            contenthtml = db.templet(dr["cncontent"].ToString(), dr["cntitle"].ToString());
        }
        if (System.Web.HttpContext.Current.Session["cnen"].ToString() == "en")
        {
            contenthtml = db.templet(dr["encontent"].ToString(), dr["entitle"].ToString());
        }
        dr.Close();
    }
}
