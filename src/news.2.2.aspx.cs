/*
 * Renders a two-language news section from database templates and writes the HTML straight to the
 * response. Page_Load picks one of four paths from query values: the comment form (action=pl),
 * comment submission (action=xrpl), a single article (id given), or a paged article list. Each
 * page path first loads a template into the shared field contenthtml or newshtml. It then passes
 * that field through a chain of methods that each replace {$...} placeholders, so the template
 * loader must run before the fillers. Language, the ft flag, the logged-in name, the category id
 * and the return URL are kept in session state. List and comment settings come from positional
 * fields in comma-separated "values" strings of the data table.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class news :System.Web.UI.Page//页面类必须继承System.Web.UI.Page
{
    /// <summary>
    /// List-page HTML. readnews sets it from a template, then newssort, readnewslist and sort fill
    /// it before Page_Load writes it out.
    /// </summary>
    public string newshtml;
    /// <summary>
    /// Article-page HTML. readnewsid sets it from a template, then pinglun, replacecontent, up and
    /// next fill it before db.alltag, the optional ft conversion and output.
    /// </summary>
    public string contenthtml;
    /// <summary>
    /// WHERE clause newssort uses to choose which categories appear in its menus: the top level
    /// (attributeid=0) or the direct children of the requested sortid.
    /// </summary>
    public string sortcondition;
    /// <summary>
    /// WHERE plus ORDER BY for the article query in readnewslist. chilsort appends one "or sortid="
    /// term per descendant category before the ordering is added.
    /// </summary>
    public string listcondition;
    public string selectsort;
    public string i;
    /// <summary>
    /// Appended to the article title in replacecontent; it starts as an empty string.
    /// </summary>
    public string yzm = "";
    public string table = "";
    /// <summary>
    /// Suffix appended to generated static page names, read by readkzm. It is set only when
    /// html=yes, which is also the only case in which the link builders read it.
    /// </summary>
    public string kzm;
    /// <summary>
    /// Root directory for Chinese static links. readkzm takes field 4 of the html settings when the
    /// session ft flag is set and field 2 otherwise.
    /// </summary>
    public string cndirectory;
    /// <summary>
    /// Root directory for English static links, taken from field 3 of the html settings.
    /// </summary>
    public string endirectory;
    /// <summary>
    /// Comment display switch, field 15 of the news settings. pinglun lists comments only when it
    /// equals "yes".
    /// </summary>
    public string plzt;
    /// <summary>
    /// Comment posting rule, field 16 of the news settings. When it is "no", Page_Load refuses
    /// posts from visitors without a session name.
    /// </summary>
    public string plsz;
    /// <summary>
    /// Category whose children chilsort queries next. readnewslist seeds it with the requested
    /// sortid, and chilsort overwrites it while descending the tree.
    /// </summary>
    public int sortid;
    /// <summary>
    /// Shared data helper for every query, update and template call on this page. ASP.NET creates
    /// one page instance per request, so each request gets its own.
    /// </summary>
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Runs the language switches first so every later method sees the final Session["language"].
    /// It then runs readkzm (only for html=yes) and readping, because the branches below read their
    /// fields, and only after that dispatches on the action.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A new session defaults to Chinese. The value persists, so later requests without an
        // action keep whichever language was last chosen.
        if (System.Web.HttpContext.Current.Session["language"] == null)//语言的标识
        {
            System.Web.HttpContext.Current.Session["language"] = "cn";
        }
        if (System.Web.HttpContext.Current.Request["action"] == "en")//语言的标识
        {
            System.Web.HttpContext.Current.Session["language"] = "en";
        }
        // ft keeps Chinese as the language but sets the ft flag. That flag routes the finished
        // page through db.ftzz and makes readkzm pick a separate static directory.
        if (System.Web.HttpContext.Current.Request["action"] == "ft")//语言的标识
        {
            System.Web.HttpContext.Current.Session["ft"] = "ft";
            System.Web.HttpContext.Current.Session["language"] = "cn";
        }
        // Choosing cn also overwrites the ft flag, so output stops going through db.ftzz. Choosing
        // en leaves the flag as it was.
        if (System.Web.HttpContext.Current.Request["action"] == "cn")//语言的标识
        {
            System.Web.HttpContext.Current.Session["language"] = "cn";
            System.Web.HttpContext.Current.Session["ft"] = "cn";
        }
        // Must run before any builder. Without it kzm, cndirectory and endirectory stay null, and
        // static links would lose their directory and suffix.
        if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
        {
            readkzm();
        }
        // Read on every request, because the xrpl branch needs plsz and the article branch needs
        // plzt.
        readping();//读取评论状态
        //单页的时候
        if (Request["action"] == "pl" && Request["wzid"] != null)
        {
            // Comment-form mode, which pinglun loads inside an iframe on the article page; it
            // writes only the form. The current URL is saved JavaScript-string-encoded because
            // xrpl places it inside a script, so later alerts can send the visitor back to this
            // form.
            pingluntable();
            Session["url"] = System.Web.HttpUtility.JavaScriptStringEncode(System.Web.HttpContext.Current.Request.Url.ToString());////用于留言成功以后返回
        }
        else if (Request["action"] == "xrpl")
        {
            // With plsz "no", a visitor without Session["name"] gets an alert and is sent back to
            // Session["url"]. That value exists only after the form branch above ran earlier in
            // the same session. Any other plsz value lets xrpl accept a typed name.
            if (plsz.ToString() == "no")
            {
                if (Session["name"] == null)
                {
                    Response.Write("<script>alert('对不起！系统禁止匿名留言！')</script>");
                    Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
                }
                else
                {
                    xrpl();
                }
            }
            else
            {
                xrpl();
            }
        }
        else
        {//内容页面处理
            // Article mode. qx runs first because it may end the response, and readnewsid must
            // precede the placeholder fillers. addlooknumber runs after replacecontent, so the
            // shown count excludes the current view: a stored 41 displays as 41 and is then saved
            // as 42.
            if (Request["id"] != null)
            {

                qx();//权限判断
                readnewsid();//读取新闻
                pinglun();//评论
                replacecontent();
                up();
                next();
                addlooknumber();
                // db.alltag runs only after every placeholder is filled. db.ftzz runs last on the
                // finished text, and only when the ft flag is set.
                contenthtml = db.alltag(contenthtml);
                if (System.Web.HttpContext.Current.Session["ft"] == "ft")
                {
                    contenthtml = db.ftzz(contenthtml);
                }
                Response.Write(contenthtml);
                // A fixed footer table follows the page in every article response.
                Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'><tr><td><a href='http://www.cyveria.example' target='blank'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("网站程序所属《示例企业网站管理系统》开发商示例软件提供技术支持")) + "</a></td></tr></table>");
            }
            else
            {//新闻页面
                // List mode. readnews must come first, since newssort and readnewslist only
                // replace placeholders in newshtml. The same footer table is appended as in
                // article mode.
                readnews();
                newssort();
                readnewslist();
                if (System.Web.HttpContext.Current.Session["ft"] == "ft")
                {
                    newshtml = db.ftzz(newshtml);
                }
                Response.Write(newshtml);
                Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'><tr><td><a href='http://www.cyveria.example' target='blank'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("网站程序所属《示例企业网站管理系统》开发商示例软件提供技术支持")) + "</a></td></tr></table>");

            }
        }
    }
    /// <summary>
    /// Picks the article template in three tiers: the article's own kzmb, else its category's kzmb,
    /// else the site template row's ncontent or enncontent. The site row is the templet row whose
    /// state equals the check-mark character, and only the first such row is read.
    /// </summary>
    protected void readnewsid()
    {
        string sqlstr = "select * from templet where state='" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("√")) + "'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        // int.Parse rejects a non-numeric id with a FormatException before any SQL runs, so only a
        // number reaches the query.
        sqlstr = "select * from news where id=" + int.Parse(Request["id"].ToString()) + "";
        System.Data.OleDb.OleDbDataReader drnews = db.readsql(sqlstr);
        drnews.Read();
        // The article's kzmb is trimmed, so a whitespace-only value counts as no template. The
        // category test below does not trim.
        if (drnews["kzmb"].ToString().Trim() != "")
        {
            //模板用户自定义内容页
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                // Both language branches use the article's kzmb together with the css column
                // rather than encss.
                contenthtml = db.templet(drnews["kzmb"].ToString(), dr["css"].ToString());
            }

            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                contenthtml = db.templet(drnews["kzmb"].ToString(), dr["css"].ToString());
            }
        }
        else
        {
            sqlstr = "select * from newssort where id=" + drnews["sortid"] + "";
            System.Data.OleDb.OleDbDataReader drnewssort = db.readsql(sqlstr);
            drnewssort.Read();
            if (drnewssort["kzmb"].ToString() != "")
            {
                //模板内容页
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    // In the category tier only Chinese uses the category template. English falls
                    // back to the site-wide enncontent template and encss.
                    contenthtml = db.templet(drnewssort["kzmb"].ToString(), dr["css"].ToString());
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    contenthtml = db.templet(dr["enncontent"].ToString(), dr["encss"].ToString());
                }
            }
            else
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    contenthtml = db.templet(dr["ncontent"].ToString(), dr["css"].ToString());
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    contenthtml = db.templet(dr["enncontent"].ToString(), dr["encss"].ToString());
                }
            }
            // The category reader is closed inside this branch. The article and template readers
            // close last, after every column they feed has been read.
            drnewssort.Close();
        }
        drnews.Close();
        dr.Close();

    }
    /// <summary>
    /// Fills the article's own placeholders from a fresh query on the same id. Chinese uses titlel,
    /// content, keywords, description and sortname; English uses the en-prefixed columns. sj,
    /// admin, looknumber and sortid are shared by both languages.
    /// </summary>
    protected void replacecontent()
    {
        string sqlstr = "select * from news where id=" + int.Parse(Request["id"]) + "";
        System.Data.OleDb.OleDbDataReader drnews = db.readsql(sqlstr);
        drnews.Read();
        if (System.Web.HttpContext.Current.Session["language"] == "cn")
        {
            contenthtml = contenthtml.Replace("{$keywords}", drnews["keywords"].ToString());
            contenthtml = contenthtml.Replace("{$description}", drnews["description"].ToString());


            contenthtml = contenthtml.Replace("{$title}", drnews["titlel"].ToString() + yzm);
            contenthtml = contenthtml.Replace("{$sj}", drnews["sj"].ToString());
            contenthtml = contenthtml.Replace("{$admin}", drnews["admin"].ToString());
            contenthtml = contenthtml.Replace("{$looknumber}", drnews["looknumber"].ToString());
            contenthtml = contenthtml.Replace("{$content}", drnews["content"].ToString());
            // Both branches build the same breadcrumb of home, category and content label. The
            // category is linked as /newssort-{sortid}.aspx even in static mode.
            if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
            {
                this.contenthtml = contenthtml.Replace("{$dh}", "<a href='/default.aspx'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("首页")) + "</a> > <a href='/newssort-" + drnews["sortid"].ToString() + ".aspx'　> " + drnews["sortname"].ToString() + "</a> > " + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("正文")) + "");

            }
            else
            {
                this.contenthtml = contenthtml.Replace("{$dh}", "<a href='/default.aspx'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("首页")) + "</a> > <a href='/newssort-" + drnews["sortid"].ToString() + ".aspx'　> " + drnews["sortname"].ToString() + "</a> > " + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("正文")) + "");
            }

        }
        if (System.Web.HttpContext.Current.Session["language"] == "en")
        {
            contenthtml = contenthtml.Replace("{$keywords}", drnews["enkeywords"].ToString());
            contenthtml = contenthtml.Replace("{$description}", drnews["endescription"].ToString());
            contenthtml = contenthtml.Replace("{$title}", drnews["entitlel"].ToString() + yzm);
            contenthtml = contenthtml.Replace("{$sj}", drnews["sj"].ToString());
            contenthtml = contenthtml.Replace("{$admin}", drnews["admin"].ToString());
            contenthtml = contenthtml.Replace("{$looknumber}", drnews["looknumber"].ToString());
            contenthtml = contenthtml.Replace("{$content}", drnews["encontent"].ToString());
            // English builds its breadcrumb once, with no separate static-mode variant, using
            // ensortname for the category text.
            this.contenthtml = contenthtml.Replace("{$dh}", "<a href='/default.aspx'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("Index")) + "</a> > <a href='/newssort-" + drnews["sortid"].ToString() + ".aspx'　> " + drnews["ensortname"].ToString() + "</a> > " + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("content")) + "");
        }
        drnews.Close();
    }

    /// <summary>
    /// Loads the list template into newshtml and sets its {$dh} breadcrumb. With a sortid whose
    /// category has sortmb, Chinese uses that category template. Otherwise, and always for English,
    /// the site row's news or ennews template is used.
    /// </summary>
    protected void readnews()
    {

        string sqlstr = "select * from templet where state='" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("√")) + "'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        if (Request["sortid"] != null)
        {
            // The category row is read here only for its template and breadcrumb. Title, keywords
            // and description come later from sort.
            sqlstr = "select * from newssort where id=" + int.Parse(Request["sortid"]) + "";
            System.Data.OleDb.OleDbDataReader drsort = db.readsql(sqlstr);
            drsort.Read();
            if (drsort["sortmb"].ToString() != "")
            {
                //栏目模板
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    newshtml = db.templet(drsort["sortmb"].ToString(), dr["css"].ToString());
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    newshtml = db.templet(dr["ennews"].ToString(), dr["encss"].ToString());
                }

                // Both category branches link the breadcrumb to the category's own page; only the
                // source of the template differs.
                this.newshtml = newshtml.Replace("{$dh}", "<a href='/default.aspx'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("首页")) + "</a> > <a href='/newssort-" + drsort["id"].ToString() + ".aspx'　> " + drsort["name"].ToString() + "</a> > " + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("正文")) + "");

            }
            else
            {
                //总模板
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    newshtml = db.templet(dr["news"].ToString(), dr["css"].ToString());
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    newshtml = db.templet(dr["ennews"].ToString(), dr["encss"].ToString());
                }

                this.newshtml = newshtml.Replace("{$dh}", "<a href='/default.aspx'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("首页")) + "</a> > <a href='/newssort-" + drsort["id"].ToString() + ".aspx'　> " + drsort["name"].ToString() + "</a> > " + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("正文")) + "");

            }
            drsort.Close();
        }
        else
        {
            //总模板
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                newshtml = db.templet(dr["news"].ToString(), dr["css"].ToString());
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                newshtml = db.templet(dr["ennews"].ToString(), dr["encss"].ToString());
            }
            // Without a sortid the breadcrumb is a fixed Chinese label with no links, in either
            // language.
            newshtml = newshtml.Replace("{$dh}", System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("新闻列表")));
        }
        dr.Close();
    }
    /// <summary>
    /// Builds two menus of the categories one level below the current one: a single-row table for
    /// {$sortmenu} and a one-entry-per-row table for {$sort}. Static mode links to generated pages
    /// under the language directory, ending in kzm. Dynamic mode links to newssort-{id}.aspx.
    /// </summary>
    protected void newssort()
    {
        if (Request["sortid"] == null)
        {
            sortcondition = "where  attributeid=0  ";
        }
        else
        {
            // Only direct children are listed; deeper levels appear once the visitor opens a child
            // category.
            sortcondition = "where  attributeid=" + int.Parse(Request["sortid"]) + "";//只读取子类
        }
        string sqlstr = "select * from newssort " + sortcondition + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        //外面菜单
        string table = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr>";
        //侧边菜单
        string tablesort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'>";
        // Each category row adds one cell to each menu. Chinese labels use name and English labels
        // use enname.
        while (dr.Read())
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    //菜单生成
                    table = table + "" + "<td>|" + "<a href='" + "/" + cndirectory + "/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["name"].ToString() + "</a>" + "|" + "</td>" + "";
                    // Static side-menu links take the form /{cndirectory}/news/{id}/newssort-{id},
                    // followed by kzm.
                    tablesort = tablesort + "<tr>" + "<td>" + "<a href='" + "/" + cndirectory + "/news/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["name"].ToString() + "</a>" + "</td>" + "</tr>";
                }
                else
                {
                    //菜单生成
                    table = table + "" + "<td>|" + "<a href='newssort-" + dr["id"].ToString() + ".aspx" + "'>" + dr["name"].ToString() + "</a>" + "|" + "</td>" + "";
                    tablesort = tablesort + "<tr>" + "<td>" + "<a href='newssort-" + dr["id"].ToString() + ".aspx" + "'>" + dr["name"].ToString() + "</a>" + "</td>" + "</tr>";

                }
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    //菜单生成
                    table = table + "" + "<td>|" + "<a href='" + "/" + endirectory + "/news/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["enname"].ToString() + "</a>" + "|" + "</td>" + "";
                    tablesort = tablesort + "<tr>" + "<td>" + "<a href='" + "/" + endirectory + "/news/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["enname"].ToString() + "</a>" + "</td>" + "</tr>";
                }
                else
                {
                    //菜单生成
                    table = table + "" + "<td>|" + "<a href='newssort-" + dr["id"].ToString() + ".aspx" + "'>" + dr["enname"].ToString() + "</a>" + "|" + "</td>" + "";
                    tablesort = tablesort + "<tr>" + "<td>" + "<a href='newssort-" + dr["id"].ToString() + ".aspx" + "'>" + dr["enname"].ToString() + "</a>" + "</td>" + "</tr>";

                }
            }
        }
        tablesort = tablesort + "</table>";
        table = table + "</tr></table>";
        // With no child category the side menu would be an empty table, so it is replaced by a
        // single link back to the full news list. The horizontal menu stays an empty row.
        if(tablesort== "<table class='sort' cellpadding='3' cellsapcing='1' border='0'></table>")
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    tablesort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='" + "/" + cndirectory + "/news/news" + kzm + "'>"+System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("分类结束"))+"</a></td></tr></table>";
                }
                else
                {
                    tablesort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/news.aspx'>"+System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("分类结束"))+"</a></td></tr></table>";
                }
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    tablesort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='" + "/" + endirectory + "/news/news" + kzm + "'>Sort End!</a></td></tr></table>";
                }
                else
                {
                    tablesort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='news.aspx'>Sort End!</a></td></tr></table>";
                }
            }
        }
        newshtml = newshtml.Replace("{$sortmenu}", table);
        newshtml = newshtml.Replace("{$sort}", tablesort);
        dr.Close();
    }
    /// <summary>
    /// Fills {$list} with one page of articles plus a pager. Display settings come from the news
    /// row of data, the query from listcondition, and the page number from the page parameter.
    /// </summary>
    protected void readnewslist()
    {
        // Without a sortid every article is listed and only {$title} is set. {$keywords} and
        // {$description} are left unreplaced.
        if (Request["sortid"] == null)
        {
            listcondition = "";//读取全部分类
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                newshtml = newshtml.Replace("{$title}", "新闻中心");
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                newshtml = newshtml.Replace("{$title}", "newsList");
            }


        }
        if (Request["sortid"] != null)
        {
            // Example: sortid=5 with child categories 7 and 9 ends as "where sortid=5 or sortid=7
            // or sortid=9" once chilsort has run. Session["tj"] keeps only the base clause.
            listcondition = "where sortid=" + int.Parse(Request["sortid"]) + "";//读取该目录下
            Session["tj"] = "where sortid=" + int.Parse(Request["sortid"]) + "";//用于搜索提交
            //读取子目录
            sortid = int.Parse(Request["sortid"]);
            // sort reads the id back from the session, and the pager's tip string reuses it, so it
            // must be stored before both run.
            Session["sortid"] = Request["sortid"];
            chilsort();
            sort();

        }
        // Fields of this values string by position: 0 sort order, 1 display mode, 2 and 3 image
        // width and height, 4 page size, 5 images per grid row, 6 title length, 7 icon name, 8 to
        // 12 column switches, 14 extra image attributes. readping reads 15 and 16. The string
        // needs at least 15 fields here, or indexing throws.
        string sqlstr = "select * from data where name='news'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        // Order codes 0 to 5 sort by id, sj or looknumber. Codes 6 to 11 repeat those but put yx
        // descending first, and any other code appends no ORDER BY. Example: code 8 with sortid=5
        // gives "where sortid=5 order by yx desc , sj desc".
        string time = dr["values"].ToString().Split(Convert.ToChar(","))[0];//排序方式
        string keyi = dr["values"].ToString().Split(Convert.ToChar(","))[1];//显示方式
        string shwidth = "width='" + dr["values"].ToString().Split(Convert.ToChar(","))[2] + "'";
        string shheight = "height='" + dr["values"].ToString().Split(Convert.ToChar(","))[3] + "'";
        string conper = dr["values"].ToString().Split(Convert.ToChar(","))[4];//每页显示
        string per_picnr = dr["values"].ToString().Split(Convert.ToChar(","))[5];//图片预览每行数量
        string per_shtitlename = dr["values"].ToString().Split(Convert.ToChar(","))[6];//标题显示长度
        string per_shtitleicon = dr["values"].ToString().Split(Convert.ToChar(","))[7];//标题前的状态图标
        string per_sort = dr["values"].ToString().Split(Convert.ToChar(","))[8];//分类
        string per_author = dr["values"].ToString().Split(Convert.ToChar(","))[9];//发布人
        string per_looknumber = dr["values"].ToString().Split(Convert.ToChar(","))[10];//浏览次数
        string per_time = dr["values"].ToString().Split(Convert.ToChar(","))[11];//时间
        string per_windows = dr["values"].ToString().Split(Convert.ToChar(","))[12];//新窗口打开
        string per_per = dr["values"].ToString().Split(Convert.ToChar(","))[14];//图片属性
        dr.Close();
        //排序方式
        if (time == "0")//id降序
        {
            listcondition = listcondition + " order by id desc";
        }
        if (time == "1")//id升序
        {
            listcondition = listcondition + " order by id asc";
        }
        if (time == "2")//时间降序
        {
            listcondition = listcondition + " order by sj desc";
        }
        if (time == "3")//时间升序
        {
            listcondition = listcondition + " order by sj asc";
        }
        if (time == "4")//look降序
        {
            listcondition = listcondition + " order by looknumber desc";
        }
        if (time == "5")//look升序
        {
            listcondition = listcondition + " order by looknumber asc";
        }
        if (time == "6")//ID降序
        {
            listcondition = listcondition + " order by yx desc , id desc";
        }
        if (time == "7")//ID升序
        {
            listcondition = listcondition + " order by yx desc , id asc";
        }
        if (time == "8")//时间降序
        {
            listcondition = listcondition + " order by yx desc , sj desc";
        }
        if (time == "9")//时间升序
        {
            listcondition = listcondition + " order by yx desc , sj asc";
        }
        if (time == "10")//look降序
        {
            listcondition = listcondition + " order by yx desc , looknumber desc";
        }
        if (time == "11")//look升序
        {
            listcondition = listcondition + " order by yx desc , looknumber asc";
        }

        string sqlnews = "select * from news " + listcondition + "";
        DataTable dtnews = new DataTable();
        // The whole result is loaded into a DataTable and paged in memory, so count is every
        // matching row, not just this page.
        dtnews = db.adaptersql(sqlnews).Tables[0];
        //取得所有行数
        int count = dtnews.Rows.Count;
        //取得页数
        int pagenumber = count / int.Parse(conper);
        //是否存在小数点
        if ((count % int.Parse(conper)) != 0)
        {
            // Rounds the page count up: 23 rows at 10 per page give 23/10 = 2, plus 1 for the
            // remainder of 3, so 3 pages. A page size of 0 makes the division above throw.
            pagenumber++;
        }
        //设置默认显示首页
        int index = 1;
        // A requested page is clamped to the range 1 to pagenumber: page=0 gives 1, and page=9
        // with 3 pages gives 3. A non-numeric page value throws.
        if (Request["page"] != null)
        {
            //判断索引是否出界
            if (int.Parse(Request["page"].ToString()) < 1)
            {
                index = 1;
            }
            else if (int.Parse(Request["page"].ToString()) > pagenumber)
            {
                index = pagenumber;
            }
            else
            {
                //没有出界
                index = int.Parse(Request["page"].ToString());
            }
        }
        //如果总数量小于每页数量
        if(index == 0)
        {
            // With no rows pagenumber is 0, so any requested page clamps to 0. This resets it to
            // 1, and the row loops below then run zero times.
            index = 1;
        }
        //分页
        int startcount = (int.Parse(conper) * (index - 1));//从第几条开始
        // The rows shown are startcount up to but not including endcount. Page 3 at 10 per page
        // gives 20 to 30, cut to 23 when only 23 rows exist.
        int endcount = startcount + (int.Parse(conper));//到某条结束
        if (endcount > count)
        {
            endcount = count;
        }
        //循环读取指定范围内的内容
        string tzshuxing = "";
        // These cell strings live outside the loop and are rebuilt per row only when their switch
        // is on. A switch that is off leaves its cell empty for every row, and tztarget stays set
        // once set.
        string tzuser = "";
        string tztime = "";
        string tzlooknumber = "";
        string tztarget ="";
        string tabledata = "<table class='list' cellpadding='2' cellspacing='1' border='0'>";
        for (int i = startcount; i < endcount; i++)
        {
            // Date cell modes: 0 shows nothing, 1 the text before the first space, 2 the text
            // between the first '-' and the last space (dropping year and time from a
            // year-month-day time value), 3 the whole value. Modes 1 and 2 expect sj to contain a
            // space, or Substring throws.
            if (per_time == "0")
            {
                //不显示
                tztime = "";
            }
            if (per_time == "1")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    tztime = "<td class='datetime'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("发布时间")) + "&nbsp;" + dtnews.Rows[i]["sj"].ToString().Substring(0, dtnews.Rows[i]["sj"].ToString().IndexOf(' ')) + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    tztime = "<td class='datetime'>" +"post" + "&nbsp;" + dtnews.Rows[i]["sj"].ToString().Substring(0, dtnews.Rows[i]["sj"].ToString().IndexOf(' ')) + "</td>";
                }
            }
            if (per_time == "2")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    tztime = "<td class='datetime'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("发布时间")) + "&nbsp;" + dtnews.Rows[i]["sj"].ToString().Substring(dtnews.Rows[i]["sj"].ToString().IndexOf("-") + 1, (dtnews.Rows[i]["sj"].ToString().LastIndexOf(' ') - dtnews.Rows[i]["sj"].ToString().IndexOf("-") - 1)) + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    tztime = "<td class='datetime'>" + "post" + "&nbsp;" + dtnews.Rows[i]["sj"].ToString().Substring(dtnews.Rows[i]["sj"].ToString().IndexOf("-") + 1, (dtnews.Rows[i]["sj"].ToString().LastIndexOf(' ') - dtnews.Rows[i]["sj"].ToString().IndexOf("-") - 1)) + "</td>";
                }
            }
            if (per_time == "3")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    tztime = "<td class='datetime'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("发布时间")) + "&nbsp;" + dtnews.Rows[i]["sj"].ToString() + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    tztime = "<td class='datetime'>" + "Post" + "&nbsp;" + dtnews.Rows[i]["sj"].ToString() + "</td>";
                }

            }
            // The author, view-count and category switches compare against the text "True", so
            // they are stored as Boolean strings. The new-window switch compares against "1".
            if (per_author == "True")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    tzuser = "<td class='edit'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("发布人")) + "&nbsp;" + dtnews.Rows[i]["admin"].ToString() + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    tzuser = "<td class='edit'>" + "Post" + "&nbsp;" + dtnews.Rows[i]["admin"].ToString() + "</td>";
                }

            }
            if (per_looknumber == "True")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    tzlooknumber = "<td class='looknumber'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("浏览次数")) + "&nbsp;" + dtnews.Rows[i]["looknumber"].ToString() + "</td>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    tzlooknumber = "<td class='looknumber'>" + "LookNumber" + "&nbsp;" + dtnews.Rows[i]["looknumber"].ToString() + "</td>";
                }

            }
            if (per_windows == "1")
            {
                tztarget = "target='_blank'";

            }
            // Builds the category prefix shown before titles: a bracketed link to the article's
            // category page, carrying the same target as the title link.
            if (per_sort == "True")
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        tzshuxing = "[<a href='" + "/" + cndirectory + "/news/" + dtnews.Rows[i]["sortid"].ToString() + "/newssort-" + dtnews.Rows[i]["sortid"].ToString() + "" + kzm + "'" + tztarget + ">" + dtnews.Rows[i]["sortname"].ToString() + "</a>]";

                    }
                    else
                    {
                        tzshuxing = "[<a href='newssort-" + dtnews.Rows[i]["sortid"] + ".aspx'" + tztarget + ">" + dtnews.Rows[i]["sortname"].ToString() + "</a>]";

                    }
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        tzshuxing = "[<a href='" + "/" + endirectory + "/news/" + dtnews.Rows[i]["sortid"].ToString() + "/newssort-" + dtnews.Rows[i]["sortid"].ToString() + "" + kzm + "'" + tztarget + ">" + dtnews.Rows[i]["ensortname"].ToString() + "</a>]";

                    }
                    else
                    {
                        tzshuxing = "[<a href='newssort-" + dtnews.Rows[i]["sortid"] + ".aspx'" + tztarget + ">" + dtnews.Rows[i]["ensortname"].ToString() + "</a>]";

                    }
                }
            }
            // Mode 1 is a title list: one row per article with icon, category link and title,
            // followed by the author, view and date cells.
            if (keyi == "1")//链接标题列表显示
            {
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        // Link text is the HTML-encoded title padded to 200 characters and cut at
                        // per_shtitlename. With a limit of 20, a 30-character title keeps its
                        // first 20 and an 8-character one gains 12 spaces. The title attribute
                        // holds the full title. A limit above the padded length throws.
                        tabledata = tabledata + "<tr>" + "<td>" + "<img style='border:0px;' src='/image/" + per_shtitleicon + ".gif'/>" + "&nbsp;" + tzshuxing + "<a href='" + "/" + cndirectory + "/news/news-" + dtnews.Rows[i]["id"].ToString() + "" + kzm + "'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + tzuser + "" + tzlooknumber + "" + tztime + "</tr>";

                    }
                    else
                    {
                        tabledata = tabledata + "<tr>" + "<td>" + "<img style='border:0px;' src='/image/" + per_shtitleicon + ".gif'/>" + "&nbsp;" + tzshuxing + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + ".aspx'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + tzuser + "" + tzlooknumber + "" + tztime + "</tr>";

                    }
                    
                }
                // English rows are emitted only when both the English title and the English
                // category name are non-blank. Skipped rows still count in count and in the page
                // range, so a page can show fewer rows than the page size.
                if (System.Web.HttpContext.Current.Session["language"] == "en" && dtnews.Rows[i]["ensortname"].ToString().Trim() != "" && dtnews.Rows[i]["entitlel"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        tabledata = tabledata + "<tr>" + "<td>" + "<img style='border:0px;' src='/image/" + per_shtitleicon + ".gif'/>" + "&nbsp;" + tzshuxing + "<a href='" + "/" + endirectory + "/news/news-" + dtnews.Rows[i]["id"].ToString() + "" + kzm + "'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["entitlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + tzuser + "" + tzlooknumber + "" + tztime + "</tr>";

                    }
                    else
                    {
                        tabledata = tabledata + "<tr>" + "<td>" + "<img style='border:0px;' src='/image/" + per_shtitleicon + ".gif'/>" + "&nbsp;" + tzshuxing + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + ".aspx'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["entitlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + tzuser + "" + tzlooknumber + "" + tztime + "</tr>";

                    }
                }

            }
            // Mode 2 is an image list. Each article takes five table rows: a picture cell spanning
            // all five, next to the title, the category without brackets, author, views and date.
            if (keyi == "2")//顶部新闻图片
            {
                //如果图片为空的时候
                string newspic;
                // An article without spic shows the shared nopic.gif image.
                if (dtnews.Rows[i]["spic"].ToString() == "")
                {
                    newspic = "/image/nopic.gif";
                }
                else
                {
                    newspic = dtnews.Rows[i]["spic"].ToString();
                }
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        // Static links in this mode are relative news-{id} plus kzm, with no
                        // language directory. Titles are padded to 100 here, so for short titles
                        // the title-length setting must stay at or below 100.
                        tabledata = tabledata + "<tr>" + "<td rowspan='" + "5" + "'>" + "<a href='news-" + dtnews.Rows[i]["id"] + "" + kzm + "' title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString()) + "\">" + "<img " + "" + shwidth + " " + per_per + " " + shheight + " src='" + newspic + "'/>" + "</a>" + "</td>" + "<td>" + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + "" + kzm + "'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(100).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + "</tr>" + "<tr>" + "<td>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("所属分类：")) + "" + tzshuxing.Replace("[", "").Replace("]", "") + "</td>" + "</tr>" + "<tr>" + "" + tzuser + "</tr>" + "<tr>" + "" + tzlooknumber + "</tr>" + "<tr>" + "" + tztime + "</tr>";

                    }
                    else
                    {
                        tabledata = tabledata + "<tr>" + "<td rowspan='" + "5" + "'>" + "<a href='news-" + dtnews.Rows[i]["id"] + ".aspx" + "' title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString()) + "\">" + "<img " + "" + shwidth + " " + per_per + " " + shheight + " src='" + newspic + "'/>" + "</a>" + "</td>" + "<td>" + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + ".aspx'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(100).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + "</tr>" + "<tr>" + "<td>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("所属分类：")) + "" + tzshuxing.Replace("[", "").Replace("]", "") + "</td>" + "</tr>" + "<tr>" + "" + tzuser + "</tr>" + "<tr>" + "" + tzlooknumber + "</tr>" + "<tr>" + "" + tztime + "</tr>";

                    }

                }
                if (System.Web.HttpContext.Current.Session["language"] == "en" && dtnews.Rows[i]["ensortname"].ToString().Trim() != "" && dtnews.Rows[i]["entitlel"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        tabledata = tabledata + "<tr>" + "<td rowspan='" + "5" + "'>" + "<a href='news-" + dtnews.Rows[i]["id"] + "" + kzm + "' title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "\">" + "<img " + "" + shwidth + " " + per_per + " " + shheight + " src='" + newspic + "'/>" + "</a>" + "</td>" + "<td>" + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + "" + kzm + "'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["entitlel"].ToString().PadRight(100).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + "</tr>" + "<tr>" + "<td>" + "sort：" + "" + tzshuxing.Replace("[", "").Replace("]", "") + "</td>" + "</tr>" + "<tr>" + "" + tzuser + "</tr>" + "<tr>" + "" + tzlooknumber + "</tr>" + "<tr>" + "" + tztime + "</tr>";

                    }
                    else
                    {
                        tabledata = tabledata + "<tr>" + "<td rowspan='" + "5" + "'>" + "<a href='news-" + dtnews.Rows[i]["id"] + ".aspx" + "' title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "\">" + "<img " + "" + shwidth + " " + per_per + " " + shheight + " src='" + newspic + "'/>" + "</a>" + "</td>" + "<td>" + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + ".aspx'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["entitlel"].ToString().PadRight(100).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + "</tr>" + "<tr>" + "<td>" + "sort：" + "" + tzshuxing.Replace("[", "").Replace("]", "") + "</td>" + "</tr>" + "<tr>" + "" + tzuser + "</tr>" + "<tr>" + "" + tzlooknumber + "</tr>" + "<tr>" + "" + tztime + "</tr>";

                    }
                }
            }
        }
        // Mode 3, the image grid, is a second pass over the same row range after the first loop.
        // That first loop still computes the cell strings in this mode but adds no rows.
        if (keyi == "3")//图片预览模式
        {
            //每行数量
            tabledata = tabledata + "<tr>";
            for (int i = startcount; i < endcount; i++)
            {
                if (per_time == "0")
                {
                    //不显示
                    tztime = "";
                }
                if (per_time == "1")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        tztime = "<td class='datetime'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("发布时间")) + "&nbsp;" + dtnews.Rows[i]["sj"].ToString().Substring(0, dtnews.Rows[i]["sj"].ToString().IndexOf(' ')) + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        tztime = "<td class='datetime'>" + "post" + "&nbsp;" + dtnews.Rows[i]["sj"].ToString().Substring(0, dtnews.Rows[i]["sj"].ToString().IndexOf(' ')) + "</td>";
                    }
                }
                if (per_time == "2")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        tztime = "<td class='datetime'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("发布时间")) + "&nbsp;" + dtnews.Rows[i]["sj"].ToString().Substring(dtnews.Rows[i]["sj"].ToString().IndexOf("-") + 1, (dtnews.Rows[i]["sj"].ToString().LastIndexOf(' ') - dtnews.Rows[i]["sj"].ToString().IndexOf("-") - 1)) + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        tztime = "<td class='datetime'>" + "post" + "&nbsp;" + dtnews.Rows[i]["sj"].ToString().Substring(dtnews.Rows[i]["sj"].ToString().IndexOf("-") + 1, (dtnews.Rows[i]["sj"].ToString().LastIndexOf(' ') - dtnews.Rows[i]["sj"].ToString().IndexOf("-") - 1)) + "</td>";
                    }
                }
                if (per_time == "3")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        tztime = "<td class='datetime'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("发布时间")) + "&nbsp;" + dtnews.Rows[i]["sj"].ToString() + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        tztime = "<td class='datetime'>" + "Post" + "&nbsp;" + dtnews.Rows[i]["sj"].ToString() + "</td>";
                    }

                }
                if (per_author == "True")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        tzuser = "<td class='edit'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("发布人")) + "&nbsp;" + dtnews.Rows[i]["admin"].ToString() + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        tzuser = "<td class='edit'>" + "Post" + "&nbsp;" + dtnews.Rows[i]["admin"].ToString() + "</td>";
                    }

                }
                if (per_looknumber == "True")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        tzlooknumber = "<td class='looknumber'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("浏览次数")) + "&nbsp;" + dtnews.Rows[i]["looknumber"].ToString() + "</td>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        tzlooknumber = "<td class='looknumber'>" + "LookNumber" + "&nbsp;" + dtnews.Rows[i]["looknumber"].ToString() + "</td>";
                    }

                }
                if (per_windows == "1")
                {
                    tztarget = "target='_blank'";

                }
                if (per_sort == "True")
                {
                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                    {
                        if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                        {
                            tzshuxing = "[<a href='" + "/" + cndirectory + "/news/" + dtnews.Rows[i]["sortid"].ToString() + "/newssort-" + dtnews.Rows[i]["sortid"].ToString() + "" + kzm + "'" + tztarget + ">" + dtnews.Rows[i]["sortname"].ToString() + "</a>]";

                        }
                        else
                        {
                            tzshuxing = "[<a href='newssort-" + dtnews.Rows[i]["sortid"].ToString() + ".aspx'" + tztarget + ">" + dtnews.Rows[i]["sortname"].ToString() + "</a>]";

                        }
                    }
                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                    {
                        if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                        {
                            tzshuxing = "[<a href='" + "/" + endirectory + "/news/" + dtnews.Rows[i]["sortid"].ToString() + "/newssort-" + dtnews.Rows[i]["sortid"].ToString() + "" + kzm + "'" + tztarget + ">" + dtnews.Rows[i]["ensortname"].ToString() + "</a>]";

                        }
                        else
                        {
                            tzshuxing = "[<a href='newssort-" + dtnews.Rows[i]["sortid"].ToString() + ".aspx'" + tztarget + ">" + dtnews.Rows[i]["ensortname"].ToString() + "</a>]";

                        }
                    }

                }
                string newspic;
                if (dtnews.Rows[i]["spic"].ToString() == "")
                {
                    newspic = "/image/nopic.gif";
                }
                else
                {
                    newspic = dtnews.Rows[i]["spic"].ToString();
                }
                // The row-break test uses the absolute row index, not the position on the page.
                // With 4 per row and 10 per page, page 2 starts at index 10 and breaks before 12
                // and 16, so its first group holds only two items.
                if (i % int.Parse(per_picnr) == 0)//控制行数
                {
                    tabledata = tabledata + "<tr></tr>";
                }
                if (System.Web.HttpContext.Current.Session["language"] == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        tabledata = tabledata + "<td>" + "<table border='0'>" + "<tr>" + "<td>" + "<a href='" + "/" + cndirectory + "/news/news-" + dtnews.Rows[i]["id"].ToString() + "" + kzm + "'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "\">" + "<img " + "" + shwidth + " " + per_per + " " + shheight + " src='" + newspic + "'/>" + "</a>" + "</td>" + "</tr>" + "<tr>" + "<td align='center'>" + "<a href='" + "/" + cndirectory + "/news/news-" + dtnews.Rows[i]["id"].ToString() + "" + kzm + "'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(100).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + "</tr>" + "</table>" + "<td>";

                    }
                    else
                    {
                        tabledata = tabledata + "<td>" + "<table border='0'>" + "<tr>" + "<td>" + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + ".aspx'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "\">" + "<img " + "" + shwidth + " " + per_per + " " + shheight + " src='" + newspic + "'/>" + "</a>" + "</td>" + "</tr>" + "<tr>" + "<td align='center'>" + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + ".aspx'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(200).Remove(int.Parse(per_shtitlename))) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["titlel"].ToString().PadRight(100).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + "</tr>" + "</table>" + "<td>";

                    }
                }
                if (System.Web.HttpContext.Current.Session["language"] == "en" && dtnews.Rows[i]["ensortname"].ToString().Trim() != "" && dtnews.Rows[i]["entitlel"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        tabledata = tabledata + "<td>" + "<table border='0'>" + "<tr>" + "<td>" + "<a href='" + "/" + endirectory + "/news/news-" + dtnews.Rows[i]["id"].ToString() + "" + kzm + "'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString()) + "\">" + "<img " + "" + shwidth + " " + per_per + " " + shheight + " src='" + newspic + "'/>" + "</a>" + "</td>" + "</tr>" + "<tr>" + "<td align='center'>" + "<a href='" + "/" + endirectory + "/news/news-" + dtnews.Rows[i]["id"].ToString() + "" + kzm + "'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["entitlel"].ToString().PadRight(100).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + "</tr>" + "</table>" + "<td>";

                    }
                    else
                    {
                        tabledata = tabledata + "<td>" + "<table border='0'>" + "<tr>" + "<td>" + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + ".aspx'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString()) + "\">" + "<img " + "" + shwidth + " " + per_per + " " + shheight + " src='" + newspic + "'/>" + "</a>" + "</td>" + "</tr>" + "<tr>" + "<td align='center'>" + "<a href='" + "news-" + dtnews.Rows[i]["id"].ToString() + ".aspx'" + tztarget + " title=\"" + HttpUtility.HtmlAttributeEncode(dtnews.Rows[i]["entitlel"].ToString()) + "\">" + HttpUtility.HtmlEncode(dtnews.Rows[i]["entitlel"].ToString().PadRight(100).Remove(int.Parse(per_shtitlename))) + "</a>" + "</td>" + "</tr>" + "</table>" + "<td>";

                    }
                }

            }
            tabledata = tabledata + "</tr>";
        }
        tabledata = tabledata + "</table>";


        // The previous-page target is index - 1 but never below 1, and the next-page target is
        // index + 1 but never above pagenumber. Page 3 of 3 gives 2 and 3; page 1 of 1 gives 1 and
        // 1.
        int i_up;
        if ((index - 1) == 0)
        {
            i_up = 1;
        }
        else
        {
            i_up = index - 1;
        }
        int i_next;
        if (index+1>pagenumber)
        {
            i_next = pagenumber;
        }
        else
        {
            i_next = index + 1;
        } 
        // Dynamic pager links carry the current sortid so paging stays inside the category tree.
        // Static newspage names carry no category.
        string tip ;
        if(Request["sortid"] == null)
        {
            tip="";
        }
        else
        {
            tip="&sortid="+Session["sortid"].ToString()+"";
        }
        // The drop-down has one option per page from 1 to pagenumber and navigates as soon as the
        // choice changes. With no rows it has no options.
        string selectsortid = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
        for (int j = 1; j < pagenumber + 1; j++)
        {

            if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
            {
                selectsortid = selectsortid + "<option value='newspage-" + j + "" + kzm + "'>" + j + "</option>";
            }
            else
            {
                selectsortid = selectsortid + "<option value='news.aspx?page=" + j + tip + "'>" + j + "</option>";
            }
        }
        selectsortid = selectsortid + "</select>";
        // When every row fits on one page, the pager shows the counts and inert labels without
        // links. Otherwise first, previous, next and last become links to 1, i_up, i_next and
        // pagenumber.
        if ((count < int.Parse(conper)) || (count == int.Parse(conper)))
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    tabledata = tabledata + "<table class='page' cellpadding='2' cellsapcing='1' border='0'>" + "<tr>" + "<td>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("新闻总数：")) + "" + count.ToString() + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("每页显示：")) + "" + conper + "&nbsp;&nbsp;" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("页数：")) + "" + pagenumber + "&nbsp&nbsp" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("首页")) + "&nbsp&nbsp" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("上一页")) + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("下一页")) + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("尾页")) + "&nbsp&nbsp" + "</a>" + "" + selectsortid + "" + "</td>" + "</tr>" + "</table>";

                }
                else
                {
                    tabledata = tabledata + "<table class='page' cellpadding='2' cellsapcing='1' border='0'>" + "<tr>" + "<td>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("新闻总数：")) + "" + count.ToString() + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("每页显示：")) + "" + conper + "&nbsp;&nbsp;" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("页数：")) + "" + pagenumber + "&nbsp&nbsp" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("首页")) + "&nbsp&nbsp" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("上一页")) + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("下一页")) + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("尾页")) + "&nbsp&nbsp" + "</a>" + "" + selectsortid + "" + "</td>" + "</tr>" + "</table>";

                }
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    tabledata = tabledata + "<table class='page' cellpadding='2' cellsapcing='1' border='0'>" + "<tr>" + "<td>" + "<a>" + "" + "NewCount：" + "" + count.ToString() + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + "PageShow：" + "" + conper + "&nbsp;&nbsp;" + "" + "PageNumber：" + "" + pagenumber + "&nbsp&nbsp" + "</a>" + "<a>" + "" + "HomePage" + "&nbsp&nbsp" + "</a>" + "<a>" + "" + "PageUp" + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + "NextPage" + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + "EndPage" + "&nbsp;&nbsp;" + "</a>" + "" + selectsortid + "" + "</td>" + "</tr>" + "</table>";

                }
                else
                {
                    tabledata = tabledata + "<table class='page' cellpadding='2' cellsapcing='1' border='0'>" + "<tr>" + "<td>" + "<a>" + "" + "NewCount：" + "" + count.ToString() + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + "PageShow：" + "" + conper + "&nbsp;&nbsp;" + "" + "PageNumber：" + "" + pagenumber + "&nbsp&nbsp" + "</a>" + "<a>" + "" + "HomePage" + "&nbsp&nbsp" + "</a>" + "<a>" + "" + "PageUp" + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + "NextPage" + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + "EndPage" + "&nbsp;&nbsp;" + "</a>" + "" + selectsortid + "" + "</td>" + "</tr>" + "</table>";

                }
            }


        }
        else
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    //增加分页
                    tabledata = tabledata + "<table class='page' cellpadding='2' cellsapcing='1' border='0'>" + "<tr>" + "<td>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("新闻总数：")) + "" + count.ToString() + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("每页显示：")) + "" + conper + "&nbsp;&nbsp;" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("页数：")) + "" + pagenumber + "&nbsp&nbsp" + "</a>" + "<a href='" + "newspage-1" + kzm + "'" + ">" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("首页")) + "&nbsp&nbsp" + "</a>" + "<a href='" + "newspage-" + i_up + "" + kzm + "'" + ">" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("上一页")) + "&nbsp;&nbsp;" + "</a>" + "<a href='" + "newspage-" + i_next + "" + kzm + "'" + ">" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("下一页")) + "&nbsp;&nbsp;" + "</a>" + "<a href='" + "newspage-" + pagenumber + "" + kzm + "'" + ">" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("尾页")) + "&nbsp&nbsp" + "</a>" + "" + selectsortid + "" + "</td>" + "</tr>" + "</table>";

                }
                else
                {
                    //增加分页
                    tabledata = tabledata + "<table class='page' cellpadding='2' cellsapcing='1' border='0'>" + "<tr>" + "<td>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("新闻总数：")) + "" + count.ToString() + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("每页显示：")) + "" + conper + "&nbsp;&nbsp;" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("页数：")) + "" + pagenumber + "&nbsp&nbsp" + "</a>" + "<a href='" + "news.aspx?page=1" + tip + "'" + ">" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("首页")) + "&nbsp&nbsp" + "</a>" + "<a href='" + "news.aspx?page=" + i_up + tip + "'" + ">" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("上一页")) + "&nbsp;&nbsp;" + "</a>" + "<a href='" + "news.aspx?page=" + i_next + tip + "'" + ">" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("下一页")) + "&nbsp;&nbsp;" + "</a>" + "<a href='" + "news.aspx?page=" + pagenumber + tip + "'" + ">" + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("尾页")) + "&nbsp&nbsp" + "</a>" + "" + selectsortid + "" + "</td>" + "</tr>" + "</table>";

                }
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    //增加分页
                    tabledata = tabledata + "<table class='page' cellpadding='2' cellsapcing='1' border='0'>" + "<tr>" + "<td>" + "<a>" + "" + "NewCount：" + "" + count.ToString() + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + "PageShow：" + "" + conper + "&nbsp;&nbsp;" + "" + "PageNumber：" + "" + pagenumber + "&nbsp&nbsp" + "</a>" + "<a href='" + "newspage-1" + kzm + "'" + ">" + "" + "HomePage" + "&nbsp&nbsp" + "</a>" + "<a href='" + "newspage-" + i_up + "" + kzm + "'" + ">" + "" + "PageUp" + "&nbsp;&nbsp;" + "</a>" + "<a href='" + "newspage-" + i_next + "" + kzm + "'" + ">" + "" + "NextPage" + "&nbsp;&nbsp;" + "</a>" + "<a href='" + "newspage-" + pagenumber + "" + kzm + "'" + ">" + "" + "EndPage" + "&nbsp;&nbsp;" + "</a>" + "" + selectsortid + "" + "</td>" + "</tr>" + "</table>";

                }
                else
                {
                    //增加分页
                    tabledata = tabledata + "<table class='page' cellpadding='2' cellsapcing='1' border='0'>" + "<tr>" + "<td>" + "<a>" + "" + "NewCount：" + "" + count.ToString() + "&nbsp;&nbsp;" + "</a>" + "<a>" + "" + "PageShow：" + "" + conper + "&nbsp;&nbsp;" + "" + "PageNumber：" + "" + pagenumber + "&nbsp&nbsp" + "</a>" + "<a href='" + "news.aspx?page=1" + tip + "'" + ">" + "" + "HomePage" + "&nbsp&nbsp" + "</a>" + "<a href='" + "news.aspx?page=" + i_up + tip + "'" + ">" + "" + "PageUp" + "&nbsp;&nbsp;" + "</a>" + "<a href='" + "news.aspx?page=" + i_next + tip + "'" + ">" + "" + "NextPage" + "&nbsp;&nbsp;" + "</a>" + "<a href='" + "news.aspx?page=" + pagenumber + tip + "'" + ">" + "" + "EndPage" + "&nbsp;&nbsp;" + "</a>" + "" + selectsortid + "" + "</td>" + "</tr>" + "</table>";

                }
            }

        }

        // Replaces {$list} with the rows and the pager; this is the last write into newshtml in
        // this method.
        this.newshtml = newshtml.Replace("{$list}", tabledata);
    }
    //读取子目录
    protected void chilsort()
    {
        // Walks the category tree depth-first by attributeid, appending " or sortid=" for every
        // descendant of the category in sortid. Example: 5 has children 7 and 8, and 7 has child
        // 9, so the terms are added in the order 7, 9, 8. Each level keeps its reader open while
        // recursing.
        string sqlstr = "select * from newssort where  attributeid=" + sortid + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            this.listcondition = this.listcondition + " or sortid=" + dr["id"].ToString() + "";
            // Overwriting sortid does not disturb this level's loop, because its query already ran
            // with the old value. The field ends up holding the last id visited.
            this.sortid = int.Parse(dr["id"].ToString());
            chilsort();
        }
        dr.Close();
    }
    /// <summary>
    /// Reads the current count and writes it back plus one, quoted as text. A non-numeric
    /// looknumber makes int.Parse throw before the update.
    /// </summary>
    protected void addlooknumber()
    {
        string sqlstr = "select * from news where id=" + int.Parse(Request["id"]) + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        sqlstr = "update news set [looknumber]='" + (int.Parse(dr["looknumber"].ToString()) + 1) + "' where id=" + int.Parse(Request["id"]) + "";
        db.executesql(sqlstr);
        dr.Close();
    }
    /// <summary>
    /// The previous article is looked up as exactly id - 1. A gap in ids therefore shows the
    /// not-found text even when a lower id exists: viewing 10 after 9 was deleted shows nothing,
    /// though 8 exists.
    /// </summary>
    protected void up()
    {
        string sqlstr = "select * from news where id=" + (int.Parse(Request["id"]) - 1) + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        if (!dr.Read())
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                contenthtml = contenthtml.Replace("{$up}", System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("没有了！")));
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                contenthtml = contenthtml.Replace("{$up}", System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("NotFound！")));
            }
        }
        else
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    this.contenthtml = contenthtml.Replace("{$up}", "<a href='" + "/" + cndirectory + "/news/news-" + dr["id"] + "" + kzm + "'>" + dr["titlel"].ToString() + "</a>");
                }
                else
                {
                    this.contenthtml = contenthtml.Replace("{$up}", "<a href='" + "news-" + dr["id"].ToString() + ".aspx'>" + dr["titlel"].ToString() + "</a>");
                }
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                // In English a neighbour gets a link only if it has a non-blank English title;
                // otherwise the not-found text is shown.
                if (dr["entitlel"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        this.contenthtml = contenthtml.Replace("{$up}", "<a href='" + "/" + endirectory + "/news/news-" + dr["id"] + "" + kzm + "'>" + dr["entitlel"].ToString() + "</a>");
                    }
                    else
                    {
                        this.contenthtml = contenthtml.Replace("{$up}", "<a href='" + "news-" + dr["id"] + ".aspx'>" + dr["entitlel"].ToString() + "</a>");
                    }
                }
                else
                {
                    contenthtml = contenthtml.Replace("{$up}", System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("NotFound！")));
                }
            }
        }
        dr.Close();
    }
    /// <summary>
    /// Works like up but for id + 1. Static links here are relative news-{id} plus kzm, without the
    /// language directory that up puts in front.
    /// </summary>
    protected void next()
    {
        string sqlstr = "select * from news where id=" + (int.Parse(Request["id"]) + 1) + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        if (!dr.Read())
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                contenthtml = contenthtml.Replace("{$next}", System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("没有了！")));
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                contenthtml = contenthtml.Replace("{$next}", System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("not found！")));
            }
        }
        else
        {
            if (System.Web.HttpContext.Current.Session["language"] == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                {
                    this.contenthtml = contenthtml.Replace("{$next}", "<a href='" + "news-" + dr["id"].ToString() + "" + kzm + "'>" + dr["titlel"].ToString() + "</a>");
                }
                else
                {
                    this.contenthtml = contenthtml.Replace("{$next}", "<a href='news-" + dr["id"].ToString() + ".aspx'>" + dr["titlel"].ToString() + "</a>");
                }
            }
            if (System.Web.HttpContext.Current.Session["language"] == "en")
            {
                if (dr["entitlel"].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "yes")//判断是否生成静态页面
                    {
                        this.contenthtml = contenthtml.Replace("{$next}", "<a href='" + "news-" + dr["id"].ToString() + "" + kzm + "'>" + dr["entitlel"].ToString() + "</a>");
                    }
                    else
                    {
                        this.contenthtml = contenthtml.Replace("{$next}", "<a href='news-" + dr["id"].ToString() + ".aspx'>" + dr["entitlel"].ToString() + "</a>");
                    }
                }
                else
                {
                    contenthtml = contenthtml.Replace("{$next}", System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("NotFound！")));
                }
            }

        }
        dr.Close();
    }
    /// <summary>
    /// Fills the list page's title, keywords and description from the category in
    /// Session["sortid"], which readnewslist stores just before calling this. Replace changes every
    /// occurrence of each placeholder.
    /// </summary>
    protected void sort()
    {
        string sqlstr = "select * from newssort where id=" + int.Parse(Session["sortid"].ToString()) + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        if (System.Web.HttpContext.Current.Session["language"] == "cn")
        {
            this.newshtml = newshtml.Replace("{$title}", dr["name"].ToString());
            this.newshtml = newshtml.Replace("{$keywords}", dr["keywords"].ToString());
            this.newshtml = newshtml.Replace("{$description}", dr["description"].ToString());
        }
        if (System.Web.HttpContext.Current.Session["language"] == "en")
        {
            this.newshtml = newshtml.Replace("{$title}", dr["enname"].ToString());
            this.newshtml = newshtml.Replace("{$keywords}", dr["enkeywords"].ToString());
            this.newshtml = newshtml.Replace("{$description}", dr["endescription"].ToString());
        }
        dr.Close();
    }
    //读取生成静态页面
    protected void readkzm()
    {
        //读取扩展名和目录
        string sqlstr = "select * from data where name='html'";
        // Reads the html row of data: field 1 is the static page suffix, fields 2 and 4 the
        // Chinese directories (4 when ft is set), and field 3 the English one. The ft test sees
        // the flag as Page_Load already updated it for this request.
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        kzm = dr["values"].ToString().Split(Convert.ToChar(","))[1];
        if (System.Web.HttpContext.Current.Session["ft"] == "ft")
        {
            cndirectory = dr["values"].ToString().Split(Convert.ToChar(","))[4];
        }
        else
        {
            cndirectory = dr["values"].ToString().Split(Convert.ToChar(","))[2];
        }
        endirectory = dr["values"].ToString().Split(Convert.ToChar(","))[3];
        dr.Close();
    }
    //评论表格
    protected void pingluntable()
    {
        // Writes only the comment form, which posts back to news.aspx?action=xrpl with the article
        // id taken from wzid and attribute-encoded. A logged-in visitor sees the session name as
        // plain text instead of a name box, so xrpl falls back to Session["name"].
        string table = "";
        table = table + "<form id=\"form1\" name=\"form1\" method=\"post\" action=\"/news.aspx?action=xrpl&name&content&id=" + HttpUtility.HtmlAttributeEncode(Request["wzid"].ToString()) + "\">";
        string yoname = "";
        if (Session["name"] != null)
        {
            yoname = Session["name"].ToString();
        }
        else
        {
            yoname = "<input name=\"name\" type=\"text\" id=\"name\" size=\"15\" />&nbsp;&nbsp;&nbsp;<a href='/default.aspx' target='_blank'>会员点击这里登陆</a>";
        }
        table = table + "<table  border=\"0\" style='font-size:12px;' cellpadding=\"3\" cellspacing=\"1\" ><tr><td colspan='2' style='font-weight:bold;'>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("评论:请自觉遵守互联网相关政策法规")) + "</td></tr><tr><td colspan='2'><textarea name=\"content\" cols=\"50\" rows=\"5\" id=\"content\"></textarea></td></tr><tr><td>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("用户名：")) + "" + yoname + "</td><td><input type=\"submit\" name=\"Submit\" value=\"" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("提交")) + "\" /></td></tr></table>";

        table = table + "</form>";
        Response.Write(table);
    }
    //显示评论
    protected void pinglun()
    {
        //读取评论状态
        if (plzt.ToString() == "yes")
        {
            // With plzt "yes", lists comments whose sf is news and whose bh is this article's id.
            // They are numbered from 1 in reader order, since the query has no ORDER BY. An iframe
            // loading this page in action=pl mode follows to show the form. Names and text are
            // HTML-encoded.
            string sqlstr = "select * from pinglun where sf='news' and bh='" + Request["id"].ToString().Replace("'", "''") + "' ";
            System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
            //评论表格
            string table = "<table class='pinglun' cellpading='3' cellspcing='1' border='0' width='100%'>";
            //循环读取
            int i = 0;
            while (dr.Read())
            {
                i++;
                table = table + "<tr bgcolor='#F7F7F7'><td>" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("用户名：")) + "" + HttpUtility.HtmlEncode(dr["user"].ToString()) + "&nbsp;&nbsp;&nbsp;" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("发表于：")) + "" + dr["sj"].ToString() + "</td><td  style='text-align:right;'>" + i + "" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("楼")) + "</td></tr><tr><td style='text-align:left;'>" + HttpUtility.HtmlEncode(dr["content"].ToString()) + "</td></tr>";
            }
            table = table + "</table>";
            table = table + " <iframe src='/news.aspx?action=pl&wzid=" + Request["id"].ToString() + "' frameborder='0' width=100%' scrolling='no' height='170'></iframe>";
            dr.Close();
            contenthtml = contenthtml.Replace("{$pinglun}", table);
        }
        else
        {
            //不显示
            contenthtml = contenthtml.Replace("{$pinglun}", "");
        }

    }
    //发表评论
    protected void xrpl()
    {
        // A visitor without Session["name"] must send a non-blank name, and the content must be
        // non-blank. Each failure alerts and returns to Session["url"]. The && skips reading
        // Request["name"] when a session name exists.
        if(Session["name"] == null && Request["name"].ToString().Trim() == "")
        {
            Response.Write("<script>alert('用户名不能为空！')</script>");
            Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
            return;
        }
        if(Request["content"].ToString().Trim() == "")
        {
            Response.Write("<script>alert('评论内容不能为空！')</script>");
            Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
            return;
        }
        
        // A session name takes precedence over a typed one, so a logged-in visitor always posts
        // under the session name.
        string user = "";
        if(Session["name"] == null)
        {
            user = Request["name"].ToString();
        }
        else
        {
            user = Session["name"].ToString();
        }
               //发表
        string sqlstr = "insert into pinglun([bh],[content],[user],[sf],[sj])" + "values('" + Request["id"].ToString().Replace("'", "''") + "','" + Request["content"].ToString().Replace("'", "''") + "','" + user.Replace("'", "''") + "','news','" + System.DateTime.Now.ToString() + "')";
        // Stores bh as the id text, sf as "news" and sj as DateTime.Now in the server's format,
        // doubling single quotes in the text values. The parent window is then reloaded on the
        // article, because the form runs inside an iframe.
        db.executesql(sqlstr);
        Response.Write("<script>alert('评论成功！')</script>");
        Response.Write("<script>parent.location.href='news.aspx?id=" + int.Parse(Request["id"]) + "'</script>");

    }
    //读取评论
    protected void readping()
    {
        // Reads fields 15 and 16 of the same news settings row that readnewslist uses. The row
        // needs at least 17 fields or indexing throws.
        string sqlstr = "select * from data where name='news'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        plzt = dr["values"].ToString().Split(Convert.ToChar(","))[15];//评论状态
        plsz = dr["values"].ToString().Split(Convert.ToChar(","))[16];//评论设置
        dr.Close();
    }
    //权限判断
    protected void qx()
    {
        // Compares the article category's level with the visitor's. Anonymous visitors count as 1,
        // and logged-in ones use their qx column. Example: category qx 3 blocks an anonymous
        // visitor and a user with 2, but admits users with 3 or more.
        int nwsqx = 1;//新闻权限
        int userqx=1;//用户权限
        //判断用户权限
        if (Session["name"] != null)
        {
            System.Data.OleDb.OleDbDataReader dr = db.readsql("select * from [user] where name='" + Session["name"].ToString().Replace("'", "''") + "'");
            dr.Read();
            userqx = int.Parse(dr["qx"].ToString());//权限
            // The visitor's level is also sent back in a qx response cookie.
            Response.Cookies["qx"].Value = dr["qx"].ToString();
            dr.Close();
        }
        System.Data.OleDb.OleDbDataReader dr1 = db.readsql("select * from news where id=" + int.Parse(Request["id"]) + "");
        dr1.Read();
        // The category id comes from the article row, so the category's level decides access, not
        // a value on the article itself.
        System.Data.OleDb.OleDbDataReader dr2 = db.readsql("select * from newssort where id=" + dr1["sortid"].ToString() + "");
        dr2.Read();
        nwsqx =  int.Parse(dr2["qx"].ToString());//分类的权限
        dr2.Close();
        dr1.Close();
        if (nwsqx > userqx)
        {
            Response.Write("<script>alert('" + System.Text.Encoding.GetEncoding("utf-8").GetString(System.Text.Encoding.GetEncoding("utf-8").GetBytes("对不起，你没有浏览该页面的权限！")) + "')</script>");
            Response.Write("<script>location.href='http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "'</script>");
            // On a block the browser is sent to the site root over http, and Response.End stops
            // the request so the article is never built or counted.
            Response.End();
        }
    }
}
