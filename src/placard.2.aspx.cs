/*
 * Renders one announcement page, chosen by the numeric id in the request, in Chinese or English
 * according to a session language that the action parameter can switch. Page_Load first settles
 * the language. Then readtemplet picks the page markup and placardid fills its placeholders from
 * the placard row. An optional ftzz pass follows, the result and a fixed footer are written out,
 * and only then is the view count raised. Every step finds the row through readid, and the
 * placardhtml field carries the markup between them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using valtaria;

public partial class placard : System.Web.UI.Page
{
    database db = new database();
    public string placardhtml; //定义字符串placardhtml
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 系统语言
        // The language defaults to cn once per session. Action values en, ft or cn then override
        // it. ft also sets a separate ft flag that later sends the output through ftzz, and cn
        // clears that flag.
        if (HttpContext.Current.Session["language"] == null)
        {
            HttpContext.Current.Session["language"] = "cn";

        }
        if (HttpContext.Current.Request["action"] == "en")
        {
            HttpContext.Current.Session["language"] = "en";

        }
        if (HttpContext.Current.Request["action"] == "ft")
        {
            HttpContext.Current.Session["ft"] = "ft";
            HttpContext.Current.Session["language"] = "cn";
            
        }
        if (Context.Request["action"] == "cn")
        {
            HttpContext.Current.Session["language"] = "cn";
            HttpContext.Current.Session["ft"] = "cn";
            
        }
        #endregion
        // A request without an id writes nothing at all.
        if (Request["id"] != null)
        {
            readtemplet();
            placardid();
            if (HttpContext.Current.Session["ft"] == "ft")
            {
                placardhtml = db.ftzz(placardhtml);
            }
            Response.Write(placardhtml); //输出公告页
            Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'><tr><td><a href='http://www.sitevendor.example' target='blank'>网站程序所属《蓝帆企业网站管理系统》开发商蓝帆软件提供技术支持</a></td></tr></table>");
            addlooknumber(); //调用增加次数子函数
        }

    }

    //读取公告ID
    protected int readid()
    {
        int id;
        // A missing or non-numeric id parses to 0, and that 0 is used as-is in every query below.
        int.TryParse(Request["id"], out id);
        return id;
    }

    //读取公告模板
    protected void readtemplet()
    {
        string cmdtempletread = "select * from templet where state='√'";
        OleDbDataReader dr = db.readsql(cmdtempletread);
        dr.Read();

        string placardcmdread;//SQL语句字符
        placardcmdread = "select * from placard where id=" + readid() + "";
        OleDbDataReader placardid = db.readsql(placardcmdread);
        placardid.Read();
        // A non-empty kzmb value on the placard row replaces the shared template for both
        // languages, though it is always paired with the Chinese css column. Otherwise cn uses
        // share with css, and en uses enshare with encss.
        if (placardid["kzmb"].ToString().Trim() != "")
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                placardhtml = db.templet(placardid["kzmb"].ToString(), dr["css"].ToString());
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                placardhtml = db.templet(placardid["kzmb"].ToString(), dr["css"].ToString());
            }
            placardid.Close();
        }
        else
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                placardhtml = db.templet(dr["share"].ToString(), dr["css"].ToString());
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                placardhtml = db.templet(dr["enshare"].ToString(), dr["encss"].ToString());
            }
            placardid.Close();
        }
        dr.Close();
    }

    /// <summary>
    /// 替换占位符为ID所对应公告
    /// </summary>
    protected void placardid()
    {
        string placardcmdread;//SQL语句字符
        placardcmdread = "select * from placard where id=" + readid() + "";
        OleDbDataReader dr = db.readsql(placardcmdread);
        dr.Read();
        #region 常规替换
        string title;
        title = dr["titlel"].ToString();
        // Each placeholder is replaced everywhere it occurs, so this method must run after
        // readtemplet has set placardhtml, or Replace is called on null.
        placardhtml = placardhtml.Replace("{$title}", title);
        string sj;
        sj = dr["sj"].ToString();
        placardhtml = placardhtml.Replace("{$sj}", sj);
        string admin;
        admin = dr["admin"].ToString();
        placardhtml = placardhtml.Replace("{$admin}", admin);
        string looknumber;
        looknumber = dr["looknumber"].ToString();
        placardhtml = placardhtml.Replace("{$looknumber}", looknumber);
        string content;
        content = dr["content"].ToString();
        placardhtml = placardhtml.Replace("{$content}", content);
        #endregion
        dr.Close();
    }



    /// <summary>
    /// 统计浏览次数
    /// </summary>
    protected void addlooknumber()
    {

        string placardcmdread;//SQL语句字符
        placardcmdread = "select * from placard where id=" + readid() + "";
        OleDbDataReader dr = db.readsql(placardcmdread);
        dr.Read();
        string cmdtext;//定义字符串
        // looknumber is parsed, incremented and written back as quoted text. Because this runs
        // after the page has been written, a stored 7 is displayed as 7 and then becomes 8. A
        // non-numeric stored value makes int.Parse throw.
        cmdtext = "update placard set [looknumber]='" + (int.Parse(dr["looknumber"].ToString()) + 1) + "' where id=" + readid() + "";
        db.executesql(cmdtext);//执行以上SQL语句
        dr.Close();
    }
}
