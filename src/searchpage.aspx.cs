/*
 * Serves the news and product search pages. It loads the active site template, strips labels that
 * only article pages use, runs a LIKE query on a chosen column and writes the matches as pages of
 * 20 rows with navigation. A request with action=news or action=product copies its criteria into
 * session and records the mode in Session["zt"]. Later requests that carry only a page number
 * reuse those session values to rebuild the same result set. searchnews and searchproduct follow
 * identical steps on different tables, and both write into the searchhtml field that Page_Load
 * sends.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;

public partial class search : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Holds the template shell first, then the shell with the title and the result table filled
    /// in.
    /// </summary>
    public string searchhtml;
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 系统语言
        // This is the same language switch as on the announcement page. Only the language value is
        // read further down this file; the ft flag is set but not consulted here.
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
        // The active template is the row whose state column holds the marker value. Its share/css
        // or enshare/encss columns become the page shell according to language.
        string cmdtempletread = "select * from templet where state='√'";
        OleDbDataReader dr = db.readsql(cmdtempletread);
        dr.Read();
        if (HttpContext.Current.Session["language"] == "cn")
        {
            searchhtml = db.templet(dr["share"].ToString(), dr["css"].ToString());
        }
        if (HttpContext.Current.Session["language"] == "en")
        {
            searchhtml = db.templet(dr["enshare"].ToString(), dr["encss"].ToString());
        }
        dr.Close();
        //删除相关符号及文字
        searchhtml = searchhtml.Replace("更新时间：{$sj}", "");
        searchhtml = searchhtml.Replace("责任编辑：{$admin}", "");
        searchhtml = searchhtml.Replace("阅读次数:{$looknumber}", "");
        searchhtml = searchhtml.Replace("收藏此页", "");
        searchhtml = searchhtml.Replace("Time：{$sj}", "");
        searchhtml = searchhtml.Replace("Editer：{$admin}", "");
        searchhtml = searchhtml.Replace("LookNumber:{$looknumber}", "");
        searchhtml = searchhtml.Replace("AddCollect", "");
        #region 搜索管理

        if (Request["action"] == "news")
        {
            Session["zt"] = "news";
            // newssort, title and newstext must all be present, or Trim throws on null. title
            // names the column to search, not text to find.
            Session["newssort"] = Request["newssort"].Trim();
            Session["title"] = Request["title"].Trim();
            Session["newstext"] = Request["newstext"].Trim();
            searchnews();
            Response.Write(searchhtml);
        }

        if (Request["action"] == "product")
        {
            Session["zt"] = "product";
            Session["productsort"] = Request["productsort"].Trim();
            // For products the column name comes from the name parameter and is kept as
            // productname.
            Session["productname"] = Request["name"].Trim();
            Session["producttext"] = Request["producttext"].Trim();
            searchproduct();
            Response.Write(searchhtml);
        }
        #endregion
        // Paging links carry only a page number, so the criteria come from session. Before any
        // search, zt is null and nothing is written.
        if (Request["page"] != null && Session["zt"] != null)
        {
            #region 分页
            if (Session["zt"].ToString() == "news")
            {
                searchnews();
                Response.Write(searchhtml);
            }

            if (Session["zt"].ToString() == "product")
            {
                searchproduct();
                Response.Write(searchhtml);
            }
            #endregion
        }

    }

    //只保留字段名中的字母、数字和下划线
    protected string safefield(string field)
    {
        // Keeps only letters, digits and underscores, so "title-1" becomes "title1". Input with
        // none of these returns an empty string.
        string result = "";
        foreach (char ch in field)
        {
            if (char.IsLetterOrDigit(ch) || ch == '_')
            {
                result = result + ch;
            }
        }
        return result;
    }

    //搜索新闻
    protected void searchnews()
    {
        #region 检索
        string set = "";
        // Empty search text writes an alert and a redirect script and returns early. searchhtml
        // keeps its {$title} and {$content} placeholders, and Page_Load still writes it.
        if (Session["newstext"].ToString() == "")
        {
            Response.Write("<script>alert('新闻标题或内容不能为空！')</script>");
            Response.Write("<script>location.href='default.aspx'</script>");
            return;
        }
        string field = safefield(Session["title"].ToString());
        // Single quotes are doubled so the text stays inside the quoted literal: it's becomes
        // it''s. The surrounding % signs match the text anywhere in the column.
        string text = Session["newstext"].ToString().Replace("'", "''");
        // "all" searches every category. Any other value is read as a sort id, and a non-numeric
        // one becomes 0.
        if (Session["newssort"].ToString() == "all")
        {
            set = "where " + field + " like '%" + text + "%'";
        }
        else
        {
            int sortid;
            int.TryParse(Session["newssort"].ToString(), out sortid);
            set = "where sortid=" + sortid + " and " + field + " like '%" + text + "%'";
        }
        string cmd = "select * from news " + set + "";
        DataTable dt = new DataTable();
        // The whole match set is loaded into memory and paged here rather than in SQL.
        dt = db.adaptersql(cmd).Tables[0];
        int total = dt.Rows.Count;//总记录数
        int maxcount = 20; //每页显示的条数
        // The page count rounds up. 45 rows give 45/20 = 2 with remainder 5, so 3 pages; 0 rows
        // give 0 pages.
        int pagenum = total / maxcount; //总页数
        if (total % maxcount != 0)
        {
            pagenum = pagenum + 1;
        }
        #region 跳转
        int thispage = 1; //设置当前页数
        if (Request["page"] != null)
        {

            // The requested page is clamped to 1..pagenum: with 3 pages, page=0 gives 1 and page=9
            // gives 3. A non-numeric value makes int.Parse throw.
            if (int.Parse(Request["page"].ToString()) < 1)
            {
                thispage = 1;
            }
            else if (int.Parse(Request["page"].ToString()) > pagenum)
            {
                thispage = pagenum;
            }
            else
            {
                thispage = int.Parse(Request["page"].ToString());
            }
        }
        // With no rows pagenum is 0, so any positive page was clamped to 0. Resetting it to 1
        // keeps startcount at 0.
        if (thispage == 0)
        {
            thispage = 1;
        }
        #endregion
        // Page 3 of 45 rows gives startcount 40 and endcount 60, which is clamped to 45, so rows
        // 40 to 44 are shown.
        int startcount = maxcount * (thispage - 1);   //设置每页的开始值
        int endcount = startcount + maxcount;   //设置每页的结束值
        if (endcount > total)
        {
            endcount = total;
        }
        string sl = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
        // The jump list runs from 0 to pagenum inclusive, and each option links to
        // searchpage-N.aspx.
        for (int i = 0; i < pagenum + 1; i++)
        {
            sl = sl + "<option value='searchpage-" + i + ".aspx'>" + i + "</option>";
        }
        sl = sl + "</select>";
        string html = "<table class='searchlist' cellpadding='2' width='100%' cellspacing='1' border='0'>";
        if (total == 0)
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                html = html + "<tr><td align='center'><a style='fontsize:12px; color:FF0000;'>对不起！没有找到你要查询的内容！</a></td></tr>";
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                html = html + "<tr><td align='center'><a style='fontsize:12px; color:FF0000;'>Sorry！NotFind！</a></td></tr>";
            }

            html = html + "</table>";
        }
        else
        {
            // Each shown row links to news-{id}.aspx and lists titlel, sj, admin and looknumber.
            for (int i = startcount; i < endcount; i++)
            {
                html = html + "<tr><td><a href='news-" + dt.Rows[i]["id"].ToString() + ".aspx'>" + dt.Rows[i]["titlel"].ToString() + "" +
    "</td><td>发布时间：" + dt.Rows[i]["sj"].ToString() + "<td>发布人：" + dt.Rows[i]["admin"].ToString()
    + "<td>浏览次数：" + dt.Rows[i]["looknumber"].ToString() + "</td></tr>";
            }
            html = html + "</table>";
            if (HttpContext.Current.Session["language"] == "cn")
            {
                // Previous and next are plainly thispage-1 and thispage+1. On page 1 the previous
                // link asks for page 0, and on the last page the next link asks past pagenum. The
                // clamping above maps both back into range on the following request.
                html = html + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>查询总数：" + total.ToString() +
             "&nbsp&nbsp</a><a>每页显示：" + maxcount + "&nbsp&nbsp页数：" + pagenum + "&nbsp&nbsp</a><a href='searchpage-1.aspx'>首页&nbsp&nbsp</a>" +
             "<a href='searchpage-" + (thispage - 1) + ".aspx'>上一页&nbsp&nbsp</a><a href='searchpage-" + (thispage + 1) + ".aspx'>下一页&nbsp&nbsp</a><a href='searchpage-" + pagenum + ".aspx'>尾页&nbsp&nbsp</a>" +
             sl + "</td></tr></table>";
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                html = html + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>FindCount：" + total.ToString() +
             "&nbsp&nbsp</a><a>PageShow：" + maxcount + "&nbsp&nbspPageCount：" + pagenum + "&nbsp&nbsp</a><a href='searchpage-1.aspx'>HomePage&nbsp&nbsp</a>" +
             "<a href='searchpage-" + (thispage - 1) + ".aspx'>UpPage&nbsp&nbsp</a><a href='searchpage-" + (thispage + 1) + ".aspx'>NextPage&nbsp&nbsp</a><a href='searchpage-" + pagenum + ".aspx'>EndPage&nbsp&nbsp</a>" +
             sl + "</td></tr></table>";
            }
        }
        #endregion
        #region 改变模板内容

        // The title and content slots are filled only after html is complete. A language value
        // other than cn or en leaves {$title} in place.
        if (HttpContext.Current.Session["language"] == "cn")
        {
            searchhtml = searchhtml.Replace("{$title}", "新闻搜索");
        }
        if (HttpContext.Current.Session["language"] == "en")
        {
            searchhtml = searchhtml.Replace("{$title}", "NewsSearch");
        }
        searchhtml = searchhtml.Replace("{$content}", html);
        #endregion
    }

    /// <summary>
    /// 搜索产品
    /// </summary>
    protected void searchproduct()
    {
        #region 检索
        string set = "";
        // Follows the same flow as searchnews, but on the product table, with product-{id}.aspx
        // links and the name column as the row label.
        if (Session["producttext"].ToString() == "")
        {
            Response.Write("<script>alert('产品名称或简介不能为空！')</script>");
            Response.Write("<script>location.href='default.aspx'</script>");
            return;
        }
        string field = safefield(Session["productname"].ToString());
        string text = Session["producttext"].ToString().Replace("'", "''");
        if (Session["productsort"].ToString() == "all")
        {
            set = "where " + field + " like '%" + text + "%'";
        }
        else
        {
            int sortid;
            int.TryParse(Session["productsort"].ToString(), out sortid);
            set = "where sortid=" + sortid + " and " + field + " like '%" + text + "%'";
        }
        string cmd = "select * from product " + set + "";
        DataTable dt = new DataTable();
        dt = db.adaptersql(cmd).Tables[0];
        int total = dt.Rows.Count;//总记录数
        int maxcount = 20; //每页显示的条数
        int pagenum = total / maxcount; //总页数
        if (total % maxcount != 0)
        {
            pagenum = pagenum + 1;
        }
        #region 跳转
        int thispage = 1; //设置当前页数
        if (Request["page"] != null)
        {

            if (int.Parse(Request["page"].ToString()) < 1)
            {
                thispage = 1;
            }
            else if (int.Parse(Request["page"].ToString()) > pagenum)
            {
                thispage = pagenum;
            }
            else
            {
                thispage = int.Parse(Request["page"].ToString());
            }
        }
        if (thispage == 0)
        {
            thispage = 1;
        }
        #endregion
        int startcount = maxcount * (thispage - 1);   //设置每页的开始值
        int endcount = startcount + maxcount;   //设置每页的结束值
        if (endcount > total)
        {
            endcount = total;
        }
        string sl = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
        for (int i = 0; i < pagenum + 1; i++)
        {
            sl = sl + "<option value='searchpage-" + i + ".aspx'>" + i + "</option>";
        }
        sl = sl + "</select>";
        // The result rows here use the table class, not searchlist, so styling differs from the
        // news results.
        string html = "<table class='table' cellpadding='2' width='100%' cellspacing='1' border='0'>";
        if (total == 0)
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                html = html + "<tr><td align='center'><a style='fontsize:12px; color:FF0000;'>对不起！没有找到你要查询的内容！</a></td></tr>";
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                html = html + "<tr><td align='center'><a style='fontsize:12px; color:FF0000;'>Sorry！NotFind！</a></td></tr>";
            }

            html = html + "</table>";
        }
        else
        {
            for (int i = startcount; i < endcount; i++)
            {
                html = html + "<tr><td><a href='product-" + dt.Rows[i]["id"].ToString() + ".aspx'>" + dt.Rows[i]["name"].ToString() + "" +
    "</td><td>发布时间：" + dt.Rows[i]["sj"].ToString() + "<td>发布人：" + dt.Rows[i]["admin"].ToString()
    + "<td>浏览次数：" + dt.Rows[i]["looknumber"].ToString() + "</td></tr>";
            }
            html = html + "</table>";
            if (HttpContext.Current.Session["language"] == "cn")
            {
                html = html + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>查询总数：" + total.ToString() +
             "&nbsp&nbsp</a><a>每页显示：" + maxcount + "&nbsp&nbsp页数：" + pagenum + "&nbsp&nbsp</a><a href='searchpage-1.aspx'>首页&nbsp&nbsp</a>" +
             "<a href='searchpage-" + (thispage - 1) + ".aspx'>上一页&nbsp&nbsp</a><a href='searchpage-" + (thispage + 1) + ".aspx'>下一页&nbsp&nbsp</a><a href='searchpage-" + pagenum + ".aspx'>尾页&nbsp&nbsp</a>" +
             sl + "</td></tr></table>";
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                html = html + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>FindCount：" + total.ToString() +
             "&nbsp&nbsp</a><a>PageShow：" + maxcount + "&nbsp&nbspPageCount：" + pagenum + "&nbsp&nbsp</a><a href='searchpage-1.aspx'>HomePage&nbsp&nbsp</a>" +
             "<a href='searchpage-" + (thispage - 1) + ".aspx'>UpPage&nbsp&nbsp</a><a href='searchpage-" + (thispage + 1) + ".aspx'>NextPage&nbsp&nbsp</a><a href='searchpage-" + pagenum + ".aspx'>EndPage&nbsp&nbsp</a>" +
             sl + "</td></tr></table>";
            }
        }
        #endregion
        #region
        // The title slot gets the product-search wording in the session language before the result
        // table takes the {$content} slot.
        if (HttpContext.Current.Session["language"] == "cn")
        {
            searchhtml = searchhtml.Replace("{$title}", "产品搜索");
        }
        if (HttpContext.Current.Session["language"] == "en")
        {
            searchhtml = searchhtml.Replace("{$title}", "ProductFind");
        }
        searchhtml = searchhtml.Replace("{$content}", html);
        #endregion
    }

}
