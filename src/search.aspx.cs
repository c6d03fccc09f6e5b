/*
 * Serves a search page in Chinese or English. Page_Load first passes the request host to
 * dalvinex.readurl, which can stop the page or add a notice. It then settles the session language,
 * loads the matching template from tb_templet through mydatabase and blanks the placeholders the
 * page does not use. A page=news or page=product request stores the keyword, class and page number
 * in session and calls searchnews or searchproduct. Each one queries tb_Soft, cuts out one 20-row
 * page and splices the list and pager into the shared searchhtml field, which Page_Load then
 * writes out. Pager links carry only mark and nowpage, so later requests replay the search from
 * the session values.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class search : System.Web.UI.Page
{
    /// <summary>
    /// Shared by Page_Load, which uses it for the template, and by both search methods, which use
    /// it for their tb_Soft queries.
    /// </summary>
    valtaria.database mydatabase = new valtaria.database();
    /// <summary>
    /// The page's HTML, built from the template in Page_Load; searchnews and searchproduct only run
    /// Replace on it, so it must be set before either is called.
    /// </summary>
    public string searchhtml;
    ralbelia.dalvinex dalvinex = new ralbelia.dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        // A returned "403" writes the expiry message and returns before any session, template or
        // database work, so nothing else is rendered.
        if (dalvinex.readurl("http://licence-check.example/checkurl.asp?url=" + HttpContext.Current.Request.Url.Host.ToString()) == "403")
        {
            Response.Write("站点已过期，请联系管理员 QQ:10000001");
            Response.Write("");
            return;
        }
        // A "302" only adds a notice banner and the page carries on; at this point
        // Session["language"] may still be unset, which makes the HTML comment empty.
        if (dalvinex.readurl("http://licence-check.example/checknotice.asp?url=" + HttpContext.Current.Request.Url.Host.ToString()) == "302")
        {
            Response.Write("<div class='notice'>站点即将到期，请联系管理员续费</div>");
            Response.Write("<!--" + Convert.ToString(Session["language"]) + "-->");
        }
        // A missing session language defaults to "cn"; an explicit language parameter then
        // overrides it, and "zh" maps to "cn" as well.
        if (HttpContext.Current.Session["language"] == null)
        {
            HttpContext.Current.Session["language"] = "cn";
        }
        if (HttpContext.Current.Request["language"] == "cn")
        {
            HttpContext.Current.Session["language"] = "cn";
        }
        if (HttpContext.Current.Request["language"] == "en")
        {
            HttpContext.Current.Session["language"] = "en";
        }
        if (HttpContext.Current.Request["language"] == "zh")
        {
            HttpContext.Current.Session["language"] = "cn";
        }
        // The language is escaped by SqlText and picks one tb_templet row; only the first row read
        // is used.
        string ConSql2 = "Select * From tb_templet Where language='" + SqlText(Session["language"]) + "'";
        OleDbDataReader objReader = mydatabase.readsql(ConSql2);
        objReader.Read();
        // Only "cn" and "en" choose a template: cn uses searchtemplet/title and en uses
        // ensearchtemplet/entitle.
        if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
        {
            searchhtml = mydatabase.templet(objReader["searchtemplet"].ToString(), objReader["title"].ToString());
        }
        if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
        {
            searchhtml = mydatabase.templet(objReader["ensearchtemplet"].ToString(), objReader["entitle"].ToString());
        }
        // The reader is closed once the template string is built, so the later steps work only on
        // searchhtml.
        objReader.Close();
        // These placeholders are emptied for every request; {%infoclassname%} and
        // {%usermemberlist%} are not in this list and are left for the search methods to fill.
        searchhtml = searchhtml.Replace("{%infotitlefillin%}", "");
        searchhtml = searchhtml.Replace("{%infocontentfillin%}", "");
        searchhtml = searchhtml.Replace("{%infoauthor%}", "");
        searchhtml = searchhtml.Replace("{%infourl%}", "");
        searchhtml = searchhtml.Replace("{%infornumber%}", "");
        searchhtml = searchhtml.Replace("{%defaultnewstypelist%}", "");
        searchhtml = searchhtml.Replace("{%inforclass%}", "");
        searchhtml = searchhtml.Replace("{%inforclassname%}", "");
        // A fresh search needs keyword, infoclass and nowpage all present, since Trim is called on
        // each one. They are kept in session so pager links, which carry only mark and nowpage,
        // can repeat the search.
        if (Request["page"] == "news")
        {
            Session["searchtype"] = "page=news";
            Session["searchkey"] = Request["keyword"].Trim();
            Session["searchclass"] = Request["infoclass"].Trim();
            Session["nowpage"] = Request["nowpage"].Trim();
            this.searchnews();
            Response.Write(searchhtml);
        }
        if (Request["page"] == "product")
        {
            Session["searchtype"] = "page=product";
            Session["searchkey"] = Request["keyword"].Trim();
            Session["searchclass"] = Request["infoclass"].Trim();
            Session["nowpage"] = Request["nowpage"].Trim();
            this.searchproduct();
            Response.Write(searchhtml);
        }
        // A pager request (mark present) uses the searchtype stored in session to pick which
        // search to repeat.
        if (Request["mark"] != null)
        {
            if (Convert.ToString(Session["searchtype"]) == "page=news")
            {
                this.searchnews();
                Response.Write(searchhtml);
            }
            if (Convert.ToString(Session["searchtype"]) == "page=product")
            {
                this.searchproduct();
                Response.Write(searchhtml);
            }
        }
    }
    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted SQL literal; a null value
    /// throws on ToString.
    /// </summary>
    private string SqlText(object value)
    {
        return value.ToString().Replace("'", "''");
    }
    /// <summary>
    /// Builds the news result list from the session keyword and class and writes it into
    /// searchhtml.
    /// </summary>
    protected void searchnews()
    {
        string sql = "";
        string ConSql = "";
        // An empty keyword writes a message and a script redirect, then returns without changing
        // searchhtml, so Page_Load still writes the template with {%usermemberlist%} unreplaced.
        if (Session["searchkey"].ToString() == "")
        {
            Response.Write("非法字符");
            Response.Write("<script>location.href='/search.html';</script>");
            return;
        }
        // With no class the keyword is matched against title, content or author; with a class the
        // same OR group is put in parentheses and ANDed with infoclass. Either way the newest ID
        // comes first.
        if (Session["searchclass"].ToString() == "")
        {
            ConSql = " Where title like '%" + SqlText(Session["searchkey"]) + "%' or content like '%" + SqlText(Session["searchkey"]) + "%' or author like '%" + SqlText(Session["searchkey"]) + "%' Order by ID desc";
        }
        else
        {
            ConSql = " Where infoclass='" + SqlText(Session["searchclass"]) + "' and (title like '%" + SqlText(Session["searchkey"]) + "%' or content like '%" + SqlText(Session["searchkey"]) + "%' or author like '%" + SqlText(Session["searchkey"]) + "%') Order by ID desc";
        }
        sql = "Select * From tb_Soft" + ConSql;

        DataTable ListTabls = new DataTable();
        // All matching rows are loaded, and the page is then cut out of the DataTable in memory.
        ListTabls = mydatabase.adaptersql(sql).Tables[0];
        int ListNum = ListTabls.Rows.Count;
        int EndPage;
        int PagePreSize = 20;     //每页显示记录条数
        // Ceiling division: for example, 45 rows gives 45/20 = 2 plus 1 for the remainder of 5, so
        // 3 pages; 0 rows gives 0 pages.
        EndPage = ListNum / PagePreSize;

        if (ListNum % PagePreSize != 0)
        {
            EndPage = EndPage + 1;
        }
        int NowPage = 1;
        // nowpage must be an integer. Values below 1 become 1 and values above EndPage become
        // EndPage, so the Previous link from page 1 (nowpage=0) and the Next link past the end
        // both land on a real page.
        if (Request["nowpage"] != null)
        {
            if (int.Parse(Request["nowpage"].ToString()) < 1)
            {
                NowPage = 1;
            }
            else
            {
                if (int.Parse(Request["nowpage"].ToString()) > EndPage)
                {
                    NowPage = EndPage;
                }
                else
                {
                    NowPage = int.Parse(Request["nowpage"].ToString());
                }
            }
        }
        // With no rows, EndPage is 0 and the clamp above can set NowPage to 0, so this step
        // restores it to 1.
        if (NowPage == 0)
        {
            NowPage = 1;
        }
        // For example, page 3 of 45 rows gives Records = 40 and Endrecords = 60, which is cut to
        // 45, so rows 40 to 44 are shown; with 0 rows both values are 0.
        int Records = PagePreSize * (NowPage - 1); //跳过的记录条数=每页显示记录条数*第几页
        int Endrecords = Records + PagePreSize;
        if (Endrecords >= ListNum)
        {
            Endrecords = ListNum;
        }
        // The dropdown lists the values 0 through EndPage and navigates with mark=page, so the
        // chosen value goes through the same clamping.
        string links = "<select onchange=\"location.href='?mark=page&nowpage='+this.value;\">";
        for (int i = 0; i < EndPage + 1; i++)
        {
            links = links + "<option value='" + i + "'>" + i + "</option>";
        }
        links += "</select>";

        string Str = "<ul class='searchlist'>";
        // The pager is added only when there are results; its text follows the session language,
        // and only cn and en produce any.
        if (ListNum != 0)
        {
            for (int i = Records; i < Endrecords; i++)
            {
                Str = Str + "<li><a href='/news/" + ListTabls.Rows[i]["ID"].ToString() + ".html' title='" + ListTabls.Rows[i]["title"].ToString() + "'>" + ListTabls.Rows[i]["title"].ToString() + "</a><span>" + ListTabls.Rows[i]["author"].ToString() + "</span><span>" + ListTabls.Rows[i]["addtime"].ToString() + "</span></li>";
            }
            Str += "</ul>";
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
            {
                Str = Str + "<div class='page'>共" + ListNum.ToString() + "条 每页" + PagePreSize + "条 共" + EndPage + "页 <a href='?mark=page&nowpage=1'>首页</a> <a href='?mark=page&nowpage=" + (NowPage - 1) + "'>上一页</a> <a href='?mark=page&nowpage=" + (NowPage + 1) + "'>下一页</a> <a href='?mark=page&nowpage=" + EndPage + "'>尾页</a> 转到" + links + "页</div>";
            }
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
            {
                Str = Str + "<div class='page'>Total " + ListNum.ToString() + " records, " + PagePreSize + " per page, " + EndPage + " pages <a href='?mark=page&nowpage=1'>First</a> <a href='?mark=page&nowpage=" + (NowPage - 1) + "'>Previous</a> <a href='?mark=page&nowpage=" + (NowPage + 1) + "'>Next</a> <a href='?mark=page&nowpage=" + EndPage + "'>Last</a> Go to " + links + "</div>";
            }
        }
        else
        {
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
            {
                Str += "<li>没有找到相关信息</li>";
            }
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
            {
                Str += "<li>No records found</li>";
            }
            Str += "</ul>";
        }
        // The class label is always the whole-site text, whatever class was searched.
        if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
        {
            searchhtml = searchhtml.Replace("{%infoclassname%}", "全站");
        }
        if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
        {
            searchhtml = searchhtml.Replace("{%infoclassname%}", "All");
        }
        // The finished list and pager replace {%usermemberlist%} in the template.
        searchhtml = searchhtml.Replace("{%usermemberlist%}", Str);
    }
    /// <summary>
    /// Same flow and paging as searchnews, but it matches infornumber instead of author, filters on
    /// inforclass and links to /product/ pages.
    /// </summary>
    protected void searchproduct()
    {
        string sql = "";
        string ConSql = "";
        // An empty keyword redirects to /index.html instead of /search.html and leaves searchhtml
        // unchanged.
        if (Session["searchkey"].ToString() == "")
        {
            Response.Write("非法字符");
            Response.Write("<script>location.href='/index.html';</script>");
            return;
        }
        if (Session["searchclass"].ToString() == "")
        {
            // The keyword is matched against title, content or infornumber; a class adds an
            // inforclass condition ANDed with that group.
            ConSql = " Where title like '%" + SqlText(Session["searchkey"]) + "%' or content like '%" + SqlText(Session["searchkey"]) + "%' or infornumber like '%" + SqlText(Session["searchkey"]) + "%' Order By id desc";
        }
        else
        {
            ConSql = " Where inforclass='" + SqlText(Session["searchclass"]) + "' And (title like '%" + SqlText(Session["searchkey"]) + "%' or content like '%" + SqlText(Session["searchkey"]) + "%' or infornumber like '%" + SqlText(Session["searchkey"]) + "%') Order By id desc";
        }
        sql = "Select * From tb_Soft" + ConSql;

        DataTable ListTabls = new DataTable();
        ListTabls = mydatabase.adaptersql(sql).Tables[0];
        int ListNum = ListTabls.Rows.Count;
        int EndPage;
        int PagePreSize = 20;     //每页显示记录条数
        // Page count is the same ceiling division as in searchnews: rows/20, plus one for any
        // remainder.
        EndPage = ListNum / PagePreSize;

        if (ListNum % PagePreSize != 0)
        {
            EndPage = EndPage + 1;
        }
        int NowPage = 1;
        // nowpage is clamped to the range 1 to EndPage, and a result of 0 when there are no rows
        // becomes 1.
        if (Request["nowpage"] != null)
        {
            if (int.Parse(Request["nowpage"].ToString()) < 1)
            {
                NowPage = 1;
            }
            else
            {
                if (int.Parse(Request["nowpage"].ToString()) > EndPage)
                {
                    NowPage = EndPage;
                }
                else
                {
                    NowPage = int.Parse(Request["nowpage"].ToString());
                }
            }
        }
        if (NowPage == 0)
        {
            NowPage = 1;
        }
        // Rows from Records up to Endrecords, capped at the row count, make up the current page.
        int Records = PagePreSize * (NowPage - 1); //跳过的记录条数=每页显示记录条数*第几页
        int Endrecords = Records + PagePreSize;
        if (Endrecords >= ListNum)
        {
            Endrecords = ListNum;
        }
        string links = "<select onchange=\"location.href='?mark=page&nowpage='+this.value;\">";
        for (int i = 0; i < EndPage + 1; i++)
        {
            links = links + "<option value='" + i + "'>" + i + "</option>";
        }
        links += "</select>";

        string Str = "<ul class='searchlist'>";
        if (ListNum != 0)
        {
            for (int i = Records; i < Endrecords; i++)
            {
                // Each row links to its product page and shows infornumber where the news list
                // shows the author.
                Str = Str + "<li><a href='/product/" + ListTabls.Rows[i]["ID"].ToString() + ".html' title='" + ListTabls.Rows[i]["title"].ToString() + "'>" + ListTabls.Rows[i]["title"].ToString() + "</a><span>" + ListTabls.Rows[i]["infornumber"].ToString() + "</span><span>" + ListTabls.Rows[i]["addtime"].ToString() + "</span></li>";
            }
            Str += "</ul>";
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
            {
                Str = Str + "<div class='page'>共" + ListNum.ToString() + "条 每页" + PagePreSize + "条 共" + EndPage + "页 <a href='?mark=page&nowpage=1'>首页</a> <a href='?mark=page&nowpage=" + (NowPage - 1) + "'>上一页</a> <a href='?mark=page&nowpage=" + (NowPage + 1) + "'>下一页</a> <a href='?mark=page&nowpage=" + EndPage + "'>尾页</a> 转到" + links + "页</div>";
            }
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
            {
                Str = Str + "<div class='page'>Total " + ListNum.ToString() + " records, " + PagePreSize + " per page, " + EndPage + " pages <a href='?mark=page&nowpage=1'>First</a> <a href='?mark=page&nowpage=" + (NowPage - 1) + "'>Previous</a> <a href='?mark=page&nowpage=" + (NowPage + 1) + "'>Next</a> <a href='?mark=page&nowpage=" + EndPage + "'>Last</a> Go to " + links + "</div>";
            }
        }
        else
        {
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
            {
                Str += "<li>没有找到相关信息</li>";
            }
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
            {
                Str += "<li>No records found</li>";
            }
            Str += "</ul>";
        }
        // As in searchnews, the class label is the whole-site text and the list fills
        // {%usermemberlist%}.
        if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
        {
            searchhtml = searchhtml.Replace("{%infoclassname%}", "全站");
        }
        if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
        {
            searchhtml = searchhtml.Replace("{%infoclassname%}", "All");
        }
        searchhtml = searchhtml.Replace("{%usermemberlist%}", Str);
    }
}
