/*
 * Serves the public download section of the site as one page that has four modes, chosen by query
 * parameters: a list of download items, a detail page for one item, an embedded comment form, and
 * the handling of a posted comment. Page_Load first settles the display language and the
 * simplified/traditional flag in session. It loads link settings when html=yes and comment
 * settings always, then dispatches to one mode. The list and detail modes each load an HTML
 * template from the database into a shared string field (downhtml or contenthtml). A fixed
 * sequence of methods then replaces {$...} placeholders in that string, and the result is written
 * to the response. Every database read goes through the shared db helper, and most settings come
 * from comma-separated "values" rows in the data table, read by position.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.SessionState;

public partial class down : System.Web.UI.Page
{
    /// <summary>
    /// Template for the list mode, filled by readdown and then rewritten by downsort, readdownlist
    /// and sort before it is written out.
    /// </summary>
    public string downhtml;
    /// <summary>
    /// Template for the detail mode, created by readdownid and then rewritten by pinglun,
    /// replacecontent, up and next.
    /// </summary>
    public string contenthtml;
    /// <summary>
    /// WHERE clause for the category query in downsort: top-level categories when no sortid is
    /// given, otherwise the children of that sortid.
    /// </summary>
    public string sortcondition;
    /// <summary>
    /// WHERE and ORDER BY text for the item query in readdownlist. chilsort extends it with one "
    /// or sortid=" term per descendant category.
    /// </summary>
    public string listcondition;
    public string selectsort;
    public string i;
    /// <summary>
    /// Suffix taken from position 1 of the 'html' data row by readkzm and appended to links in
    /// static mode (html=yes). It stays null unless readkzm ran.
    /// </summary>
    public string kzm;
    /// <summary>
    /// Directory prefix for static Chinese links: position 4 of the 'html' row when the traditional
    /// flag is set, otherwise position 2.
    /// </summary>
    public string cndirectory;
    /// <summary>
    /// Directory prefix for static English links, from position 3 of the 'html' row.
    /// </summary>
    public string endirectory;
    /// <summary>
    /// Comment display switch from position 15 of the 'down' data row. Only the value "yes" shows
    /// comments on the detail page.
    /// </summary>
    public string plzt;
    /// <summary>
    /// Comment posting switch from position 16 of the 'down' data row. The value "no" makes posting
    /// require a logged-in session name.
    /// </summary>
    public string plsz;
    /// <summary>
    /// Appended to the item name in {$title}. It is empty here, so the title equals the name.
    /// </summary>
    public string yzm = "";
    public string table = "";
    /// <summary>
    /// Category id used by chilsort as the parent to search under. The recursion overwrites it, so
    /// after chilsort it holds the last category visited, not the requested one.
    /// </summary>
    public int sortid;
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {

        // A new session defaults to Chinese. The checks below can then change it from the action
        // parameter, and the session keeps the choice for later requests.
        if (HttpContext.Current.Session["language"] == null)
        {
            HttpContext.Current.Session["language"] = "cn";
        }

        if (HttpContext.Current.Request["action"] == "en")
        {
            HttpContext.Current.Session["language"] = "en";
        }
        // action=ft picks Chinese text but sets the traditional flag, which switches the output
        // through db.ftzz and makes readkzm pick the other Chinese directory.
        if (HttpContext.Current.Request["action"] == "ft")
        {
            HttpContext.Current.Session["ft"] = "ft";
            HttpContext.Current.Session["language"] = "cn";
        }
        // action=cn resets both the language and the traditional flag, so it is the only action
        // here that turns the traditional flag off.
        if (HttpContext.Current.Request["action"] == "cn")
        {
            HttpContext.Current.Session["language"] = "cn";
            HttpContext.Current.Session["ft"] = "cn";
        }
        // readkzm must run before any method that builds static links, because those links read
        // kzm, cndirectory and endirectory.
        if (HttpContext.Current.Request["html"] == "yes")
        {
            readkzm();
        }
        // Comment settings are needed in every mode: plsz by the posting branch and plzt by the
        // detail branch. That is why they load before dispatch.
        readping();
        // Comment-form mode, used inside the iframe that pinglun adds to a detail page. wzid
        // carries the item id.
        if (Request["action"] == "pl" && Request["wzid"] != null)
        {
            pingluntable();
            // The form's own URL is kept in session, escaped for a JavaScript string. xrpl then
            // uses it as the location to return to after a validation alert.
            Session["url"] = HttpUtility.JavaScriptStringEncode(HttpContext.Current.Request.Url.ToString());
        }
        else
            if (Request["action"] == "xrpl")
            {
                // When plsz is "no", anonymous visitors (no session name) get an alert and are
                // sent back to the stored form URL instead of reaching xrpl.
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
                if (Request["id"] != null)
                {
                    // qx runs first because it may end the response for users below the category's
                    // permission level. In that case nothing after it runs. readdownid must come
                    // before the other steps here, since they all call Replace on the contenthtml
                    // it creates.
                    qx();
                    readdownid();
                    pinglun();
                    replacecontent();
                    up();
                    next();
                    // The view count goes up once per full render of the detail page, after the
                    // page text is built. The count already substituted into {$looknumber} is
                    // therefore the value before this visit.
                    addlooknumber();
                    // db.alltag is applied after all item-specific placeholders are filled, so
                    // only tags those steps left in the text reach it.
                    contenthtml = db.alltag(contenthtml);
                    // Traditional output is produced by passing the finished page through db.ftzz.
                    // This happens only when the session flag is "ft".
                    if (HttpContext.Current.Session["ft"] == "ft")
                    {
                        contenthtml = db.ftzz(contenthtml);
                    }
                    Response.Write(contenthtml);
                    // A fixed footer table with an external link is written after the page body in
                    // both the detail and list modes.
                    Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'><tr><td><a href='http://www.vendor.example' target='blank'>网站程序所属《星河企业网站管理系统》开发商星河软件提供技术支持</a></td></tr></table>");
                }
                else
                {

                    // The list mode runs in this order: readdown loads the template, downsort
                    // fills {$sortmenu} and {$sort}, and readdownlist fills {$list} and the title.
                    // Each step rewrites downhtml, so the order cannot change.
                    readdown();
                    downsort();
                    readdownlist();
                    if (HttpContext.Current.Session["ft"] == "ft")
                    {
                        downhtml = db.ftzz(downhtml);
                    }
                    Response.Write(downhtml);
                    Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'><tr><td><a href='http://www.vendor.example' target='blank'>网站程序所属《星河企业网站管理系统》开发商星河软件提供技术支持</a></td></tr></table>");
                }
    }
    //详细页
    protected void readdownid()
    {
        // Reads the template row whose state column equals the check mark. Only the first row read
        // is used, and it supplies both the default templates and the CSS.
        string selecttemplatesql = "select * from templet where state='√'";
        OleDbDataReader dr = db.readsql(selecttemplatesql);
        dr.Read();

        // The id is parsed as an integer before it goes into the SQL, so a non-numeric id throws
        // here instead of reaching the query.
        string selectarticleid = "select * from down where id=" + int.Parse(Request["id"].ToString()) + "";
        OleDbDataReader rsarticleid = db.readsql(selectarticleid);
        rsarticleid.Read();

        // Template priority: first the item's own kzmb template, used for both languages with the
        // Chinese css. Next comes the category's kzmb (Chinese only), and last the default
        // dcontent or endcontent.
        if (rsarticleid["kzmb"].ToString().Trim() != "")
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                contenthtml = db.templet(rsarticleid["kzmb"].ToString(), dr["css"].ToString());
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                contenthtml = db.templet(rsarticleid["kzmb"].ToString(), dr["css"].ToString());
            }
        }
        else
        {
            // The category is looked up only when the item has no template of its own.
            string selectsortid = "select * from downsort where id=" + rsarticleid["sortid"].ToString() + "";

            OleDbDataReader rssortid = db.readsql(selectsortid);
            rssortid.Read();

            if (rssortid["kzmb"].ToString() != "")
            {
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    contenthtml = db.templet(rssortid["kzmb"].ToString(), dr["css"].ToString());
                }
                // English pages ignore a category template and use the default English detail
                // template with encss.
                if (HttpContext.Current.Session["language"] == "en")
                {
                    contenthtml = db.templet(dr["endcontent"].ToString(), dr["encss"].ToString());
                }
            }
            else
            {
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    contenthtml = db.templet(dr["dcontent"].ToString(), dr["css"].ToString());
                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    contenthtml = db.templet(dr["endcontent"].ToString(), dr["encss"].ToString());
                }
            }

            dr.Close();

        }
    }
    //替换详细页N标签
    protected void replacecontent()
    {
        // Loads the same item again and fills the detail placeholders. English pages use the
        // en-prefixed columns where they exist, while sj, admin, looknumber, filename and spic are
        // shared by both languages.
        string selectarticleid = "select * from down where id=" + int.Parse(Request["id"]) + "";
        OleDbDataReader rsarticleid = db.readsql(selectarticleid);
        rsarticleid.Read();

        if (HttpContext.Current.Session["language"] == "cn")
        {
            contenthtml = contenthtml.Replace("{$keywords}", rsarticleid["keywords"].ToString());
            contenthtml = contenthtml.Replace("{$description}", rsarticleid["description"].ToString());
            // {$title} gets the name plus yzm, which is empty, while {$name} gets the plain name.
            // Templates can use either placeholder.
            contenthtml = contenthtml.Replace("{$title}", rsarticleid["name"].ToString() + yzm);
            contenthtml = contenthtml.Replace("{$sj}", rsarticleid["sj"].ToString());
            contenthtml = contenthtml.Replace("{$admin}", rsarticleid["admin"].ToString());
            contenthtml = contenthtml.Replace("{$looknumber}", rsarticleid["looknumber"].ToString());
            contenthtml = contenthtml.Replace("{$name}", rsarticleid["name"].ToString());
            contenthtml = contenthtml.Replace("{$banben}", rsarticleid["banben"].ToString());
            contenthtml = contenthtml.Replace("{$daxiao}", rsarticleid["daxiao"].ToString());
            contenthtml = contenthtml.Replace("{$pingtai}", rsarticleid["pingtai"].ToString());
            contenthtml = contenthtml.Replace("{$language}", rsarticleid["language"].ToString());
            contenthtml = contenthtml.Replace("{$content}", rsarticleid["content"].ToString());
            contenthtml = contenthtml.Replace("{$address}", rsarticleid["filename"].ToString());
            string img;
            // An empty spic falls back to a built-in placeholder image. Chinese and English use
            // different fallback files.
            if (rsarticleid["spic"].ToString() == "")
            {
                img = "/image/nopic.gif";
            }
            else
            {
                img = rsarticleid["spic"].ToString();
            }
            contenthtml = contenthtml.Replace("{$img}", img);
            // Builds the breadcrumb: home link, then a link to the item's category list page built
            // from sortid, then fixed trailing text. The category name comes from the sortname
            // column stored on the item row.
            contenthtml = contenthtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/downsort-" + rsarticleid["sortid"].ToString() + ".aspx'　> " + rsarticleid["sortname"].ToString() + "</a> > 正文");
        }
        if (HttpContext.Current.Session["language"] == "en")
        {
            contenthtml = contenthtml.Replace("{$keywords}", rsarticleid["enkeywords"].ToString());
            contenthtml = contenthtml.Replace("{$description}", rsarticleid["endescription"].ToString());
            contenthtml = contenthtml.Replace("{$title}", rsarticleid["enname"].ToString() + yzm);
            contenthtml = contenthtml.Replace("{$sj}", rsarticleid["sj"].ToString());
            contenthtml = contenthtml.Replace("{$admin}", rsarticleid["admin"].ToString());
            contenthtml = contenthtml.Replace("{$looknumber}", rsarticleid["looknumber"].ToString());
            contenthtml = contenthtml.Replace("{$name}", rsarticleid["enname"].ToString());
            contenthtml = contenthtml.Replace("{$banben}", rsarticleid["enbanben"].ToString());
            contenthtml = contenthtml.Replace("{$daxiao}", rsarticleid["endaxiao"].ToString());
            contenthtml = contenthtml.Replace("{$pingtai}", rsarticleid["enpingtai"].ToString());
            contenthtml = contenthtml.Replace("{$language}", rsarticleid["enlanguage"].ToString());
            contenthtml = contenthtml.Replace("{$content}", rsarticleid["encontent"].ToString());
            contenthtml = contenthtml.Replace("{$address}", rsarticleid["filename"].ToString());
            string img;
            if (rsarticleid["spic"].ToString() == "")
            {
                img = "/image/ennopic.gif";
            }
            else
            {
                img = rsarticleid["spic"].ToString();
            }
            contenthtml = contenthtml.Replace("{$img}", img);
            contenthtml = contenthtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/downsort-" + rsarticleid["sortid"].ToString() + ".aspx'　> " + rsarticleid["sortname"].ToString() + "</a> > 正文");
        }
        rsarticleid.Close();

    }
    //读下载列表页
    protected void readdown()
    {
        // Chooses the list template. With a sortid, a category's non-empty sortmb replaces the
        // Chinese default. English always uses the default endown template with encss.
        string selecttemplatesql = "select * from templet where state='√'";
        OleDbDataReader dr = db.readsql(selecttemplatesql);
        dr.Read();


        if (Request["sortid"] != null)
        {
            // The category row is read without checking that it exists. The breadcrumb below reads
            // its id and name in both branches.
            string selectdownsort = "select * from downsort where id=" + int.Parse(Request["sortid"]) + "";
            OleDbDataReader rsdowmsort = db.readsql(selectdownsort);
            rsdowmsort.Read();

            if (rsdowmsort["sortmb"].ToString() != "")
            {

                if (HttpContext.Current.Session["language"] == "cn")
                {
                    downhtml = db.templet(rsdowmsort["sortmb"].ToString(), dr["css"].ToString());
                }
                if (HttpContext.Current.Session["language"] == "en")
                {

                    downhtml = db.templet(dr["endown"].ToString(), dr["encss"].ToString());
                }
                downhtml = downhtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/downsort-" + rsdowmsort["id"].ToString() + ".aspx'　> " + rsdowmsort["name"].ToString() + "</a> > 正文");
            }
            else
            {

                if (HttpContext.Current.Session["language"] == "cn")
                {
                    downhtml = db.templet(dr["down"].ToString(), dr["css"].ToString());
                }
                if (HttpContext.Current.Session["language"] == "en")
                {

                    downhtml = db.templet(dr["endown"].ToString(), dr["encss"].ToString());
                }
                downhtml = downhtml.Replace("{$dh}", "<a href='/default.aspx'>首页</a> > <a href='/downsort-" + rsdowmsort["id"].ToString() + ".aspx'　> " + rsdowmsort["name"].ToString() + "</a> > 正文");
            }
        }
        else
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                downhtml = db.templet(dr["down"].ToString(), dr["css"].ToString());
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                downhtml = db.templet(dr["endown"].ToString(), dr["encss"].ToString());
            }
            // Without a category the breadcrumb is fixed text, with no links.
            downhtml = downhtml.Replace("{$dh}", "下载列表");
        }
        dr.Close();



    }
    //下载分类
    protected void downsort()
    {
        // attributeid holds a category's parent id. The top level is stored as 0, so with no
        // sortid this lists the root categories, and with sortid=N it lists the direct children of
        // N.
        if (Request["sortid"] == null)
        {
            sortcondition = "where  attributeid=0  ";
        }
        else
        {
            sortcondition = "where  attributeid=" + int.Parse(Request["sortid"]) + "";

        }

        string selectdownsort = "select * from downsort " + sortcondition + "";
        OleDbDataReader rsdownsort = db.readsql(selectdownsort);

        // Two renderings of the same categories are built together: sortmenu as one horizontal row
        // of cells and sort as a vertical list of rows. They fill {$sortmenu} and {$sort}.
        string sortmenu = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr>";//导航栏分类

        string sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'>";//分类列表
        while (rsdownsort.Read())
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                // Static mode builds directory-style links from the language directory, the
                // category id and kzm. Dynamic mode uses relative downsort-{id}.aspx links.
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    sortmenu = sortmenu + "<td>|<a href='/" + cndirectory + "/" + rsdownsort["id"].ToString() + "/downsort-" + rsdownsort["id"].ToString() + "" + kzm + "'>" + rsdownsort["name"].ToString() + "</a>|</td>";
                    sort = sort + "<tr><td><a href='/" + cndirectory + "/down/" + rsdownsort["id"].ToString() + "/downsort-" + rsdownsort["id"].ToString() + "" + kzm + "'>" + rsdownsort["name"].ToString() + "</a></td></tr>";

                }

                else
                {
                    sortmenu = sortmenu + "<td>|<a href='downsort-" + rsdownsort["id"].ToString() + ".aspx'>" + rsdownsort["name"].ToString() + "</a>|</td>";
                    sort = sort + "<tr><td><a href='downsort-" + rsdownsort["id"].ToString() + ".aspx'>" + rsdownsort["name"].ToString() + "</a></td></tr>";
                }
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    sortmenu = sortmenu + "<td>|<a href='/" + endirectory + "/down/" + rsdownsort["id"].ToString() + "/downsort-" + rsdownsort["id"].ToString() + "" + kzm + "'>" + rsdownsort["enname"].ToString() + "</a>|</td>";
                    sort = sort + "<tr><td><a href='/" + endirectory + "/down/" + rsdownsort["id"].ToString() + "/downsort-" + rsdownsort["id"].ToString() + "" + kzm + "'>" + rsdownsort["enname"].ToString() + "</a></td></tr>";
                }

                else
                {
                    sortmenu = sortmenu + "<td>|<a href='downsort-" + rsdownsort["id"].ToString() + ".aspx'>" + rsdownsort["enname"].ToString() + "</a>|</td>";
                    sort = sort + "<tr><td><a href='downsort-" + rsdownsort["id"].ToString() + ".aspx'>" + rsdownsort["enname"].ToString() + "</a></td></tr>";
                }
            }
        }

        sort = sort + "</table>";
        sortmenu = sortmenu + "</tr></table>";
        // If no category row was added, sort still equals its opening tag plus the closing tag. In
        // that case it is replaced by a single link back to the list root, labelled as the end of
        // the categories.
        if (sort == "<table class='sort' cellpadding='3' cellsapcing='1' border='0'></table>")
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/" + cndirectory + "/down/down" + kzm + "'>分类结束</a></td></tr></table>";
                }
                else
                {
                    sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/down.aspx'>分类结束</a></td></tr></table>";
                }
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='/" + endirectory + "/down/down" + kzm + "'>Sort End!</a></td></tr></table>";
                }
                else
                {
                    sort = "<table class='sort' cellpadding='3' cellsapcing='1' border='0'><tr><td><a href='down.aspx'>Sort End!</a></td></tr></table>";
                }
            }
        }
        // These placeholders are replaced after the loop, so both tables are complete. sortmenu
        // gets no fallback text when there are no categories.
        downhtml = downhtml.Replace("{$sortmenu}", sortmenu);
        downhtml = downhtml.Replace("{$sort}", sort);
        rsdownsort.Close();

    }
    //下载列表
    protected void readdownlist()
    {
        // Without a category the list covers all items and the title is fixed text. With one,
        // sort() fills the title, keywords and description from the category row.
        if (Request["sortid"] == null)
        {
            listcondition = "";
            if (HttpContext.Current.Session["language"] == "cn")
            {
                downhtml = downhtml.Replace("{$title}", "下载中心");
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                downhtml = downhtml.Replace("{$title}", "downList");
            }
        }
        if (Request["sortid"] != null)
        {

            // The filter starts with the requested category. chilsort, called below, appends every
            // descendant category so the list also shows items filed in subcategories.
            listcondition = "where sortid=" + int.Parse(Request["sortid"]) + "";
            Session["tj"] = "where sortid=" + Request["sortid"] + "";
            sortid = int.Parse(Request["sortid"]);
            // The raw sortid is also kept in session. sort() and the pager's newsort read it back
            // from there after chilsort has changed the sortid field.
            Session["sortid"] = Request["sortid"];
            chilsort();

            sort();
        }

        // Reads the list settings as one comma-separated string split by position: 0 order, 1
        // layout, 2 and 3 image width and height, 4 items per page, 5 grid columns, 6 name length,
        // 7 list icon, 8 to 10 the show flags, 11 date format, 12 link target, 14 extra image
        // attribute. The string must have at least 15 parts.
        string selectdata = "select * from data where name='down'";
        OleDbDataReader rsdata = db.readsql(selectdata);
        rsdata.Read();

        string yxpx = rsdata["values"].ToString().Split(',')[0];
        string ccpx = rsdata["values"].ToString().Split(',')[1];
        string widthla = "width='" + rsdata["values"].ToString().Split(',')[2] + "'";
        string heightlb = "height='" + rsdata["values"].ToString().Split(',')[3] + "'";
        string showmun = rsdata["values"].ToString().Split(',')[4];
        string showpage = rsdata["values"].ToString().Split(',')[6];
        string listicon = rsdata["values"].ToString().Split(',')[7];
        string showtime = rsdata["values"].ToString().Split(',')[11];
        string showbookbianji = rsdata["values"].ToString().Split(',')[9];
        string showprint = rsdata["values"].ToString().Split(',')[10];
        string snumber1 = rsdata["values"].ToString().Split(',')[5];
        string openway = rsdata["values"].ToString().Split(',')[12];
        string showsortname = rsdata["values"].ToString().Split(',')[8];
        string username = rsdata["values"].ToString().Split(',')[13];
        string imagexw = rsdata["values"].ToString().Split(',')[14];
        rsdata.Close();


        // Order codes: 0/1 sort by id, 2/3 by sj, 4/5 by looknumber, each descending then
        // ascending. Codes 6 to 11 repeat that pattern after sorting by yx descending first. Any
        // other value adds no ORDER BY.
        if (yxpx == "0")
        {
            listcondition = listcondition + " order by id desc";
        }
        if (yxpx == "1")
        {
            listcondition = listcondition + " order by id asc";
        }
        if (yxpx == "2")
        {
            listcondition = listcondition + " order by sj desc";
        }
        if (yxpx == "3")
        {
            listcondition = listcondition + " order by sj asc";
        }
        if (yxpx == "4")
        {
            listcondition = listcondition + " order by looknumber desc";
        }
        if (yxpx == "5")
        {
            listcondition = listcondition + " order by looknumber asc";
        }
        if (yxpx == "6")
        {
            listcondition = listcondition + " order by yx desc , id desc";
        }
        if (yxpx == "7")
        {
            listcondition = listcondition + " order by yx desc , id asc";
        }
        if (yxpx == "8")
        {
            listcondition = listcondition + " order by yx desc , sj desc";
        }
        if (yxpx == "9")
        {
            listcondition = listcondition + " order by yx desc , sj asc";
        }
        if (yxpx == "10")
        {
            listcondition = listcondition + " order by yx desc , looknumber desc";
        }
        if (yxpx == "11")
        {
            listcondition = listcondition + " order by yx desc , looknumber asc";
        }

        // All matching rows are loaded into memory, and paging happens by index over this table
        // rather than in SQL.
        string selectdownall = "select * from down " + listcondition + "";
        DataTable dtdown = new DataTable();
        dtdown = db.adaptersql(selectdownall).Tables[0];
        int i = dtdown.Rows.Count;
        // Page count is the ceiling of rows divided by page size. With 23 rows and 10 per page,
        // 23/10 gives 2, and the remainder 3 raises it to 3 pages.
        int y = i / int.Parse(showmun);
        if (i % int.Parse(showmun) != 0)
        {
            y++;
        }
        int z = 1;
        // The requested page is clamped to the range 1..y. With y=3, page=5 becomes 3 and page=-2
        // becomes 1.
        if (Request["page"] != null)
        {
            if (int.Parse(Request["page"].ToString()) < 1)
            {
                z = 1;
            }
            else if (int.Parse(Request["page"].ToString()) > y)
            {
                z = y;
            }
            else
            {
                z = int.Parse(Request["page"].ToString());
            }

        }
        // With no rows, y is 0 and the clamp can give page 0. This resets it to 1, so the start
        // index below never goes negative.
        if (z == 0)
        {
            z = 1;
        }
        // s and e bound the rows for this page, with e capped at the row count. With 23 rows, 10
        // per page and page 3: s=20, e=30 capped to 23. With no rows, e is capped to 0 and the
        // loops add nothing.
        int s = int.Parse(showmun) * (z - 1);
        int e = s + int.Parse(showmun);
        if (e > i)
        {
            e = i;
        }

        // These cell strings start empty and are reassigned only when their setting is on, so a
        // disabled column stays empty for every row. For the grid layout (code 3), this first loop
        // only computes them and appends nothing.
        string dateinf = "";
        string sortstr = "";
        string admin = "";
        string looknumber = "";
        string targetway = "";
        string downlist = "<table class='list' cellpadding='2' cellspacing='1' border='0'>";

        for (int j = s; j < e; j++)
        {
            // Date display codes: 0 hides it, 1 keeps the text before the first space, 2 keeps the
            // text between the first hyphen and the last space, 3 shows the full stored value.
            // Codes 1 and 2 assume the stored text contains a space.
            if (showtime == "0")
            {
                dateinf = "";
            }
            if (showtime == "1")
            {
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    dateinf = "<td class='datetime'>发布时间&nbsp;" + dtdown.Rows[j]["sj"].ToString().Substring(0, dtdown.Rows[j]["sj"].ToString().IndexOf(" ")) + "</td>";
                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    dateinf = "<td class='datetime'>post&nbsp;" + dtdown.Rows[j]["sj"].ToString().Substring(0, dtdown.Rows[j]["sj"].ToString().IndexOf(" ")) + "</td>";
                }
            }
            if (showtime == "2")
            {
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    dateinf = "<td class='datetime'>发布时间&nbsp;" + dtdown.Rows[j]["sj"].ToString().Substring(dtdown.Rows[j]["sj"].ToString().IndexOf("-") + 1, dtdown.Rows[j]["sj"].ToString().LastIndexOf(" ") - dtdown.Rows[j]["sj"].ToString().IndexOf("-") - 1) + "</td>";
                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    dateinf = "<td class='datetime'>post&nbsp;" + dtdown.Rows[j]["sj"].ToString().Substring(dtdown.Rows[j]["sj"].ToString().IndexOf("-") + 1, dtdown.Rows[j]["sj"].ToString().LastIndexOf(" ") - dtdown.Rows[j]["sj"].ToString().IndexOf("-") - 1) + "</td>";
                }
            }
            if (showtime == "3")
            {
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    dateinf = "<td class='datetime'>发布时间&nbsp;" + dtdown.Rows[j]["sj"].ToString() + "</td>";
                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    dateinf = "<td class='datetime'>Post&nbsp;" + dtdown.Rows[j]["sj"].ToString() + "</td>";
                }
            }



            // The publisher, view-count and category-name cells are controlled by settings that
            // must equal the text "True" exactly. Any other value leaves the cell empty.
            if (showbookbianji == "True")
            {
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    admin = "<td class='edit'>发布人&nbsp;" + dtdown.Rows[j]["admin"].ToString() + "</td>";

                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    admin = "<td class='edit'>Post&nbsp;" + dtdown.Rows[j]["admin"].ToString() + "</td>";
                }
            }
            if (showprint == "True")
            {
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    looknumber = "<td class='looknumber'>浏览次数&nbsp;" + dtdown.Rows[j]["looknumber"].ToString() + "</td>";
                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    looknumber = "<td class='looknumber'>LookNumber&nbsp;" + dtdown.Rows[j]["looknumber"].ToString() + "</td>";
                }
            }

            if (openway == "1")
            {
                targetway = "target='_blank'";
            }

            // In the category tag, static mode links to the directory path and dynamic mode to
            // downsort-{id}.aspx. The tag also opens in a new window when openway is "1".
            if (showsortname == "True")
            {
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    if (HttpContext.Current.Request["html"] == "yes")
                    {

                        sortstr = "[<a href='/" + cndirectory + "/down/" + dtdown.Rows[j]["sortid"].ToString() + "/downsort-" + dtdown.Rows[j]["sortid"].ToString() + "" + kzm + "'" + targetway + ">" + dtdown.Rows[j]["sortname"].ToString() + "</a>]";

                    }

                    else
                    {
                        sortstr = "[<a href='downsort-" + dtdown.Rows[j]["sortid"].ToString() + ".aspx'" + targetway + ">" + dtdown.Rows[j]["sortname"].ToString() + "</a>]";

                    }
                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    if (HttpContext.Current.Request["html"] == "yes")
                    {

                        sortstr = "[<a href='/" + endirectory + "/down/" + dtdown.Rows[j]["sortid"].ToString() + "/downsort-" + dtdown.Rows[j]["sortid"].ToString() + "" + kzm + "'" + targetway + ">" + dtdown.Rows[j]["ensortname"].ToString() + "</a>]";

                    }

                    else
                    {
                        sortstr = "[<a href='downsort-" + dtdown.Rows[j]["sortid"].ToString() + ".aspx'" + targetway + ">" + dtdown.Rows[j]["ensortname"].ToString() + "</a>]";

                    }
                }
            }
            // Layout 1 is a text list: one table row per item with the icon, optional category
            // tag, linked name and the optional publisher, view-count and date cells.
            if (ccpx == "1")//文字列表
            {
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    if (HttpContext.Current.Request["html"] == "yes")
                    {
                        downlist = downlist + "<tr><td><img style='border:0px;' src='/image/" + listicon + ".gif'/>&nbsp;" + sortstr + "<a href='/" + cndirectory + "/down/down-" + dtdown.Rows[j]["id"].ToString() + "" + kzm + "'" + targetway + " title=" + dtdown.Rows[j]["name"].ToString() + ">" + dtdown.Rows[j]["name"].ToString() + "</a></td>" + admin + "" + looknumber + "" + dateinf + "</tr>";
                    }

                    else
                    {
                        downlist = downlist + "<tr><td><img style='border:0px;' src='/image/" + listicon + ".gif'/>&nbsp;" + sortstr + "<a href='down-" + dtdown.Rows[j]["id"].ToString() + ".aspx'" + targetway + " title=" + dtdown.Rows[j]["name"].ToString() + ">" + dtdown.Rows[j]["name"].ToString() + "</a></td>" + admin + "" + looknumber + "" + dateinf + "</tr>";
                    }
                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    // English rows are skipped entirely when the item lacks an English name or
                    // English category name. That can leave a page with fewer rows than the page
                    // size.
                    if (dtdown.Rows[j]["ensortname"].ToString().Trim() != "" && dtdown.Rows[j]["enname"].ToString().Trim() != "")
                    {
                        if (HttpContext.Current.Request["html"] == "yes")
                        {
                            downlist = downlist + "<tr><td><img style='border:0px;' src='/image/" + listicon + ".gif'/>&nbsp;" + sortstr + "<a href='/" + endirectory + "/down/down-" + dtdown.Rows[j]["id"].ToString() + "" + kzm + "'" + targetway + " title=" + dtdown.Rows[j]["enname"].ToString() + ">" + dtdown.Rows[j]["enname"].ToString() + "</a></td>" + admin + "" + looknumber + "" + dateinf + "</tr>";
                        }

                        else
                        {
                            downlist = downlist + "<tr><td><img style='border:0px;' src='/image/" + listicon + ".gif'/>&nbsp;" + sortstr + "<a href='down-" + dtdown.Rows[j]["id"].ToString() + ".aspx'" + targetway + " title=" + dtdown.Rows[j]["enname"].ToString() + ">" + dtdown.Rows[j]["enname"].ToString() + "</a></td>" + admin + "" + looknumber + "" + dateinf + "</tr>";

                        }
                    }
                }


            }
            // Layout 2 places each item's image in a cell spanning five rows, next to the name,
            // category and optional detail rows. Brackets are stripped from the category tag here.
            if (ccpx == "2")
            {
                string img;
                if (dtdown.Rows[j]["spic"].ToString() == "")
                {
                    img = "/image/nopic.gif";
                }
                else
                {
                    img = dtdown.Rows[j]["spic"].ToString();
                }
                if (HttpContext.Current.Session["language"] == "cn")
                {
                    if (HttpContext.Current.Request["html"] == "yes")
                    {
                        // The name is padded to 100 characters and then cut at showpage
                        // characters, so each name comes out exactly showpage long. With showpage
                        // 12, "Setup" gets 7 trailing spaces and a 20-character name is cut to its
                        // first 12.
                        downlist = downlist + "<tr><td rowspan='5'><a href='down-" + dtdown.Rows[j]["id"] + "" + kzm + "' title=" + dtdown.Rows[j]["name"].ToString() + "><img " + widthla + " " + imagexw + " " + heightlb + " src='" + img + "'/></a></td><td><a href='down-" + dtdown.Rows[j]["id"].ToString() + "" + kzm + "'" + targetway + " title=" + dtdown.Rows[j]["name"].ToString() + ">" + dtdown.Rows[j]["name"].ToString().PadRight(100).Remove(int.Parse(showpage)) + "</a></td></tr><tr><td>所属分类：" + sortstr.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + admin + "</tr><tr>" + looknumber + "</tr><tr>" + dateinf + "</tr>";
                    }

                    else
                    {
                        downlist = downlist + "<tr><td rowspan='5'><a href='down-" + dtdown.Rows[j]["id"] + ".aspx' title=" + dtdown.Rows[j]["name"].ToString() + "><img " + widthla + " " + imagexw + " " + heightlb + " src='" + img + "'/></a></td><td><a href='down-" + dtdown.Rows[j]["id"].ToString() + ".aspx'" + targetway + " title=" + dtdown.Rows[j]["name"].ToString() + ">" + dtdown.Rows[j]["name"].ToString().PadRight(100).Remove(int.Parse(showpage)) + "</a></td></tr><tr><td>所属分类：" + sortstr.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + admin + "</tr><tr>" + looknumber + "</tr><tr>" + dateinf + "</tr>";

                    }
                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    if (dtdown.Rows[j]["ensortname"].ToString().Trim() != "" && dtdown.Rows[j]["enname"].ToString().Trim() != "")
                    {
                        if (HttpContext.Current.Request["html"] == "yes")
                        {
                            downlist = downlist + "<tr><td rowspan='5'><a href='down-" + dtdown.Rows[j]["id"] + "" + kzm + "' title=" + dtdown.Rows[j]["enname"].ToString() + "><img " + widthla + " " + imagexw + " " + heightlb + " src='" + img + "'/></a></td><td><a href='down-" + dtdown.Rows[j]["id"].ToString() + "" + kzm + "'" + targetway + " title=" + dtdown.Rows[j]["enname"].ToString() + ">" + dtdown.Rows[j]["enname"].ToString().PadRight(100).Remove(int.Parse(showpage)) + "</a></td></tr><tr><td>sort：" + sortstr.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + admin + "</tr><tr>" + looknumber + "</tr><tr>" + dateinf + "</tr>";
                        }


                        else
                        {
                            downlist = downlist + "<tr><td rowspan='5'><a href='down-" + dtdown.Rows[j]["id"] + ".aspx' title=" + dtdown.Rows[j]["enname"].ToString() + "><img " + widthla + " " + imagexw + " " + heightlb + " src='" + img + "'/></a></td><td><a href='down-" + dtdown.Rows[j]["id"].ToString() + ".aspx'" + targetway + " title=" + dtdown.Rows[j]["enname"].ToString() + ">" + dtdown.Rows[j]["enname"].ToString().PadRight(100).Remove(int.Parse(showpage)) + "</a></td></tr><tr><td>sort：" + sortstr.Replace("[", "").Replace("]", "") + "</td></tr><tr>" + admin + "</tr><tr>" + looknumber + "</tr><tr>" + dateinf + "</tr>";

                        }
                    }
                }
            }

        }

        // Layout 3 is an image grid built in a second pass over the same s..e range. Each item
        // becomes a small table of image and truncated name.
        if (ccpx == "3")
        {
            downlist = downlist + "<tr>";
            for (int j = s; j < e; j++)
            {
                if (showtime == "0")
                {
                    dateinf = "";
                }
                if (showtime == "1")
                {
                    if (HttpContext.Current.Session["language"] == "cn")
                    {
                        dateinf = "<td class='datetime'>发布时间&nbsp;" + dtdown.Rows[j]["sj"].ToString().Substring(0, dtdown.Rows[j]["sj"].ToString().IndexOf(" ")) + "</td>";
                    }
                    if (HttpContext.Current.Session["language"] == "en")
                    {
                        dateinf = "<td class='datetime'>post&nbsp;" + dtdown.Rows[j]["sj"].ToString().Substring(0, dtdown.Rows[j]["sj"].ToString().IndexOf(" ")) + "</td>";
                    }
                }
                if (showtime == "2")
                {
                    if (HttpContext.Current.Session["language"] == "cn")
                    {
                        dateinf = "<td class='datetime'>发布时间&nbsp;" + dtdown.Rows[j]["sj"].ToString().Substring(dtdown.Rows[j]["sj"].ToString().IndexOf("-") + 1, dtdown.Rows[j]["sj"].ToString().LastIndexOf(" ") - dtdown.Rows[j]["sj"].ToString().IndexOf("-") - 1) + "</td>";
                    }
                    if (HttpContext.Current.Session["language"] == "en")
                    {
                        dateinf = "<td class='datetime'>post&nbsp;" + dtdown.Rows[j]["sj"].ToString().Substring(dtdown.Rows[j]["sj"].ToString().IndexOf("-") + 1, dtdown.Rows[j]["sj"].ToString().LastIndexOf(" ") - dtdown.Rows[j]["sj"].ToString().IndexOf("-") - 1) + "</td>";
                    }
                }
                if (showtime == "3")
                {
                    if (HttpContext.Current.Session["language"] == "cn")
                    {
                        dateinf = "<td class='datetime'>发布时间&nbsp;" + dtdown.Rows[j]["sj"].ToString() + "</td>";
                    }
                    if (HttpContext.Current.Session["language"] == "en")
                    {
                        dateinf = "<td class='datetime'>Post&nbsp;" + dtdown.Rows[j]["sj"].ToString() + "</td>";
                    }
                }

                if (showbookbianji == "True")
                {
                    if (HttpContext.Current.Session["language"] == "cn")
                    {
                        admin = "<td class='edit'>发布人&nbsp;" + dtdown.Rows[j]["admin"].ToString() + "</td>";

                    }
                    if (HttpContext.Current.Session["language"] == "en")
                    {
                        admin = "<td class='edit'>Post&nbsp;" + dtdown.Rows[j]["admin"].ToString() + "</td>";
                    }
                }
                if (showprint == "True")
                {
                    if (HttpContext.Current.Session["language"] == "cn")
                    {
                        looknumber = "<td class='looknumber'>浏览次数&nbsp;" + dtdown.Rows[j]["looknumber"].ToString() + "</td>";
                    }
                    if (HttpContext.Current.Session["language"] == "en")
                    {
                        looknumber = "<td class='looknumber'>LookNumber&nbsp;" + dtdown.Rows[j]["looknumber"].ToString() + "</td>";
                    }
                }

                if (openway == "1")
                {
                    targetway = "target='_blank'";
                }

                if (showsortname == "True")
                {
                    if (HttpContext.Current.Session["language"] == "cn")
                    {
                        if (HttpContext.Current.Request["html"] == "yes")
                        {
                            sortstr = "[<a href='/" + cndirectory + "/down/" + dtdown.Rows[j]["sortid"].ToString() + "/downsort-" + dtdown.Rows[j]["sortid"].ToString() + "" + kzm + "'" + targetway + ">" + dtdown.Rows[j]["sortname"].ToString() + "</a>]";

                        }

                        else
                        {
                            sortstr = "[<a href='downsort-" + dtdown.Rows[j]["sortid"].ToString() + ".aspx'" + targetway + ">" + dtdown.Rows[j]["sortname"].ToString() + "</a>]";

                        }
                    }
                    if (HttpContext.Current.Session["language"] == "en")
                    {
                        if (HttpContext.Current.Request["html"] == "yes")
                        {
                            sortstr = "[<a href='/" + endirectory + "/down/" + dtdown.Rows[j]["sortid"].ToString() + "/downsort-" + dtdown.Rows[j]["sortid"].ToString() + "" + kzm + "'" + targetway + ">" + dtdown.Rows[j]["ensortname"].ToString() + "</a>]";

                        }

                        else
                        {
                            sortstr = "[<a href='downsort-" + dtdown.Rows[j]["sortid"].ToString() + ".aspx'" + targetway + ">" + dtdown.Rows[j]["ensortname"].ToString() + "</a>]";

                        }
                    }
                }
                string img;
                if (dtdown.Rows[j]["spic"].ToString() == "")
                {
                    img = "/image/nopic.gif";
                }
                else
                {
                    img = dtdown.Rows[j]["spic"].ToString();
                }
                // The row marker depends on the absolute row index j, not the position on the
                // page. With 4 columns and s=8, markers come before j=8 and j=12. With s=10 the
                // first marker only comes at j=12.
                if (j % int.Parse(snumber1) == 0)//图片列数
                {
                    downlist = downlist + "<tr></tr>";
                }

                if (HttpContext.Current.Session["language"] == "cn")
                {
                    if (HttpContext.Current.Request["html"] == "yes")
                    {
                        downlist = downlist + "<td><table border='0'><tr><td><a href='/" + cndirectory + "/down/down-" + dtdown.Rows[j]["id"].ToString() + "" + kzm + "'" + targetway + " title=" + dtdown.Rows[j]["name"].ToString() + "><img " + widthla + " " + imagexw + " " + heightlb + " src='" + img + "'/></a></td></tr><tr><td align='center'><a href='/" + cndirectory + "/down/down-" + dtdown.Rows[j]["id"].ToString() + "" + kzm + "'" + targetway + " title=" + dtdown.Rows[j]["name"].ToString() + ">" + dtdown.Rows[j]["name"].ToString().PadRight(100).Remove(int.Parse(showpage)) + "</a></td></tr></table><td>";
                    }
                    else
                    {
                        downlist = downlist + "<td><table border='0'><tr><td><a href='down-" + dtdown.Rows[j]["id"].ToString() + ".aspx'" + targetway + " title=" + dtdown.Rows[j]["name"].ToString() + "><img " + widthla + " " + imagexw + " " + heightlb + " src='" + img + "'/></a></td></tr><tr><td align='center'><a href='down-" + dtdown.Rows[j]["id"].ToString() + ".aspx'" + targetway + " title=" + dtdown.Rows[j]["name"].ToString() + ">" + dtdown.Rows[j]["name"].ToString().PadRight(100).Remove(int.Parse(showpage)) + "</a></td></tr></table><td>";

                    }
                }
                if (HttpContext.Current.Session["language"] == "en")
                {
                    if (dtdown.Rows[j]["ensortname"].ToString().Trim() != "" && dtdown.Rows[j]["enname"].ToString().Trim() != "")
                    {
                        if (HttpContext.Current.Request["html"] == "yes")
                        {
                            downlist = downlist + "<td><table border='0'><tr><td><a href='/" + endirectory + "/down/down-" + dtdown.Rows[j]["id"].ToString() + "" + kzm + "'" + targetway + " title=" + dtdown.Rows[j]["enname"].ToString() + "><img " + widthla + " " + imagexw + " " + heightlb + " src='" + img + "'/></a></td></tr><tr><td align='center'><a href='/" + endirectory + "/down/down-" + dtdown.Rows[j]["id"].ToString() + "" + kzm + "'" + targetway + " title=" + dtdown.Rows[j]["enname"].ToString() + ">" + dtdown.Rows[j]["enname"].ToString().PadRight(100).Remove(int.Parse(showpage)) + "</a></td></tr></table><td>";
                        }

                        else
                        {
                            downlist = downlist + "<td><table border='0'><tr><td><a href='down-" + dtdown.Rows[j]["id"].ToString() + ".aspx'" + targetway + " title=" + dtdown.Rows[j]["enname"].ToString() + "><img " + widthla + " " + imagexw + " " + heightlb + " src='" + img + "'/></a></td></tr><tr><td align='center'><a href='down-" + dtdown.Rows[j]["id"].ToString() + ".aspx'" + targetway + " title=" + dtdown.Rows[j]["enname"].ToString() + ">" + dtdown.Rows[j]["enname"].ToString().PadRight(100).Remove(int.Parse(showpage)) + "</a></td></tr></table><td>";

                        }
                    }
                }
            }
            downlist = downlist + "</tr>";
        }
        downlist = downlist + "</table>";
        int er;
        int ee;
        // Previous and next page numbers are held inside 1..y. On page 3 of 3, er=2 and ee=3. On
        // page 1, er=1.
        if ((z - 1) == 0)
        {
            er = 1;
        }
        else
        {
            er = z - 1;
        }
        if ((z + 1) > y)
        {
            ee = y;
        }
        else
        {
            ee = z + 1;
        }
        string newsort;
        // In dynamic mode the category filter is carried in pager links as &sortid=..., so later
        // pages keep the same category.
        if (Request["sortid"] == null)
        {
            newsort = "";
        }
        else
        {
            newsort = "&sortid=" + Session["sortid"].ToString() + "";
        }
        // The page drop-down has one option per page and navigates on change. Static options use
        // downpage-{p}+kzm and dynamic ones use down.aspx with page and sortid.
        string selectpagestr = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";

        for (int p = 1; p < y + 1; p++)//下拉菜单
        {
            if (HttpContext.Current.Request["html"] == "yes")
            {
                selectpagestr = selectpagestr + "<option value='downpage-" + p + "" + kzm + "'>" + p + "</option>";
            }

            else
            {
                selectpagestr = selectpagestr + "<option value='down.aspx?page=" + p + "" + newsort + "'>" + p + "</option>";
            }
        }
        selectpagestr = selectpagestr + "</select>";

        // When all rows fit on one page, the first/previous/next/last labels are written without
        // href, so they show but do not navigate. Otherwise they link to page 1, er, ee and y.
        if (i < int.Parse(showmun) || i == int.Parse(showmun))
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    downlist = downlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>下载总数：" + i.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + showmun + "&nbsp;&nbsp;页数：" + y + "&nbsp&nbsp</a><a>首页&nbsp&nbsp</a><a>上一页&nbsp;&nbsp;</a><a>下一页&nbsp;&nbsp;</a><a>尾页&nbsp&nbsp</a>" + selectpagestr + "</td></tr></table>";
                }
                else
                {
                    downlist = downlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>下载总数：" + i.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + showmun + "&nbsp;&nbsp;页数：" + y + "&nbsp&nbsp</a><a>首页&nbsp&nbsp</a><a>上一页&nbsp;&nbsp;</a><a>下一页&nbsp;&nbsp;</a><a>尾页&nbsp&nbsp</a>" + selectpagestr + "</td></tr></table>";

                }
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    downlist = downlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + i.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + showmun + "&nbsp;&nbsp;PageNumber：" + y + "&nbsp&nbsp</a><a>HomePage&nbsp&nbsp</a><a>PageUp&nbsp;&nbsp;</a><a>NextPage&nbsp;&nbsp;</a><a>EndPage&nbsp;&nbsp;</a>" + selectpagestr + "</td></tr></table>";
                }
                else
                {
                    downlist = downlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + i.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + showmun + "&nbsp;&nbsp;PageNumber：" + y + "&nbsp&nbsp</a><a>HomePage&nbsp&nbsp</a><a>PageUp&nbsp;&nbsp;</a><a>NextPage&nbsp;&nbsp;</a><a>EndPage&nbsp;&nbsp;</a>" + selectpagestr + "</td></tr></table>";

                }
            }
        }
        else
        {

            if (HttpContext.Current.Session["language"] == "cn")
            {
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    downlist = downlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>下载总数：" + i.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + showmun + "&nbsp;&nbsp;页数：" + y + "&nbsp&nbsp</a><a href='downpage-1" + "" + kzm + "'>首页&nbsp&nbsp</a><a href='downpage-" + er + "" + kzm + "'>上一页&nbsp;&nbsp;</a><a href='downpage-" + ee + "" + kzm + "'>下一页&nbsp;&nbsp;</a><a href='downpage-" + y + "" + kzm + "'>尾页&nbsp&nbsp</a>" + selectpagestr + "</td></tr></table>";
                }
                else
                {
                    downlist = downlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>下载总数：" + i.ToString() + "&nbsp;&nbsp;</a><a>每页显示：" + showmun + "&nbsp;&nbsp;页数：" + y + "&nbsp&nbsp</a><a href='down.aspx?page=1" + "" + newsort + "'>首页&nbsp&nbsp</a><a href='down.aspx?page=" + er + "" + newsort + "'>上一页&nbsp;&nbsp;</a><a href='down.aspx?page=" + ee + "" + newsort + "'>下一页&nbsp;&nbsp;</a><a href='down.aspx?page=" + y + "" + newsort + "'>尾页&nbsp&nbsp</a>" + selectpagestr + "</td></tr></table>";

                }
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    downlist = downlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + i.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + showmun + "&nbsp;&nbsp;PageNumber：" + y + "&nbsp&nbsp</a><a href='downpage-1" + "" + kzm + "'>HomePage&nbsp&nbsp</a><a href='downpage-" + er + "" + kzm + "'>PageUp&nbsp;&nbsp;</a><a href='downpage-" + ee + "" + kzm + "'>NextPage&nbsp;&nbsp;</a><a href='downpage-" + y + "" + kzm + "'>EndPage&nbsp;&nbsp;</a>" + selectpagestr + "</td></tr></table>";
                }
                else
                {
                    downlist = downlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>NewCount：" + i.ToString() + "&nbsp;&nbsp;</a><a>PageShow：" + showmun + "&nbsp;&nbsp;PageNumber：" + y + "&nbsp&nbsp</a><a href='down.aspx?page=1" + "" + newsort + "'>HomePage&nbsp&nbsp</a><a href='down.aspx?page=" + er + "" + newsort + "'>PageUp&nbsp;&nbsp;</a><a href='down.aspx?page=" + ee + "" + newsort + "'>NextPage&nbsp;&nbsp;</a><a href='down.aspx?page=" + y + "" + newsort + "'>EndPage&nbsp;&nbsp;</a>" + selectpagestr + "</td></tr></table>";

                }
            }
        }



        // The finished list table plus pager replace {$list}. This is the last change readdownlist
        // makes to downhtml.
        downhtml = downhtml.Replace("{$list}", downlist);
    }
    //读子分类
    protected void chilsort()
    {
        // Appends the id of each child category to listcondition and then recurses into it, adding
        // all descendants depth-first. If 5 has children 7 and 9 and 7 has child 12, the result is
        // "where sortid=5 or sortid=7 or sortid=12 or sortid=9".
        string selectsortid = "select * from downsort where  attributeid=" + sortid + "";
        OleDbDataReader rssortid = db.readsql(selectsortid);
        while (rssortid.Read())
        {
            listcondition = listcondition + " or sortid=" + rssortid["id"].ToString() + "";
            // The child id is stored in the field before the call because chilsort reads its
            // parent from sortid rather than from a parameter.
            sortid = int.Parse(rssortid["id"].ToString());
            chilsort();
        }

        rssortid.Close();
    }
    //浏览数增加
    protected void addlooknumber()
    {
        // Reads the current view count and writes count+1 back as a quoted value. An item with 41
        // views is stored as 42.
        string selectdown = "select * from down where id=" + int.Parse(Request["id"]) + "";
        OleDbDataReader rsdown = db.readsql(selectdown);
        rsdown.Read();
        string updateadminclicknumber = "update down set [looknumber]='" + (int.Parse(rsdown["looknumber"].ToString()) + 1) + "' " + " where id=" + int.Parse(Request["id"]) + "";
        db.executesql(updateadminclicknumber);
        rsdown.Close();

    }
    //上一页
    protected void up()
    {
        // The previous item is the one with id one lower, not the one before it in list order or
        // in the same category. If that id does not exist, fixed "none" text is shown.
        string selectup = "select * from down where id=" + (int.Parse(Request["id"]) - 1) + "";
        OleDbDataReader rsup = db.readsql(selectup);

        if (!rsup.Read())
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                contenthtml = contenthtml.Replace("{$up}", "没有了！");
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                contenthtml = contenthtml.Replace("{$up}", "NotFound！");
            }
        }
        else
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    contenthtml = contenthtml.Replace("{$up}", "<a href='/" + cndirectory + "/down/down-" + rsup["id"].ToString() + "" + kzm + "'>" + rsup["name"].ToString() + "</a>");
                }

                else
                {
                    contenthtml = contenthtml.Replace("{$up}", "<a href='down-" + rsup["id"].ToString() + ".aspx'>" + rsup["name"].ToString() + "</a>");
                }
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                // In English, an adjacent item with no English name counts as not found, even
                // though the row exists.
                if (rsup["enname"].ToString().Trim() != "")
                {
                    if (HttpContext.Current.Request["html"] == "yes")
                    {
                        contenthtml = contenthtml.Replace("{$up}", "<a href='/" + endirectory + "/down/down-" + rsup["id"].ToString() + "" + kzm + "'>" + rsup["enname"].ToString() + "</a>");
                    }

                    else
                    {
                        contenthtml = contenthtml.Replace("{$up}", "<a href='down-" + rsup["id"].ToString() + ".aspx'>" + rsup["enname"].ToString() + "</a>");
                    }
                }
                else
                {
                    contenthtml = contenthtml.Replace("{$up}", "NotFound！");
                }
            }

        }
        rsup.Close();

    }
    //下一页
    protected void next()
    {

        // Next works like up but with id plus one, and it fills {$next}. Its static links are
        // relative down-{id}+kzm paths without a directory.
        string selectnext = "select * from down where id=" + (int.Parse(Request["id"]) + 1) + "";
        OleDbDataReader rsnext = db.readsql(selectnext);

        if (!rsnext.Read())
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                contenthtml = contenthtml.Replace("{$next}", "没有了！");
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                contenthtml = contenthtml.Replace("{$next}", "not found！");
            }
        }

        else
        {
            if (HttpContext.Current.Session["language"] == "cn")
            {
                if (HttpContext.Current.Request["html"] == "yes")
                {
                    contenthtml = contenthtml.Replace("{$next}", "<a href='down-" + rsnext["id"].ToString() + "" + kzm + "'>" + rsnext["name"].ToString() + "</a>");
                }

                else
                {
                    contenthtml = contenthtml.Replace("{$next}", "<a href='down-" + rsnext["id"].ToString() + ".aspx'>" + rsnext["name"].ToString() + "</a>");
                }
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                if (rsnext["enname"].ToString().Trim() != "")
                {
                    if (HttpContext.Current.Request["html"] == "yes")
                    {
                        contenthtml = contenthtml.Replace("{$next}", "<a href='down-" + rsnext["id"].ToString() + "" + kzm + "'>" + rsnext["enname"].ToString() + "</a>");
                    }

                    else
                    {
                        contenthtml = contenthtml.Replace("{$next}", "<a href='down-" + rsnext["id"].ToString() + ".aspx'>" + rsnext["enname"].ToString() + "</a>");
                    }
                }
                else
                {
                    contenthtml = contenthtml.Replace("{$next}", "NotFound！");
                }
            }

        }
        rsnext.Close();
    }
    //读分类
    protected void sort()
    {
        // Loads the requested category by the id saved in session, since the sortid field may have
        // been changed by chilsort, and fills the list title, keywords and description.
        string selectsort = "select * from downsort where id=" + int.Parse(Session["sortid"].ToString()) + "";
        OleDbDataReader rssort = db.readsql(selectsort);
        rssort.Read();

        if (HttpContext.Current.Session["language"] == "cn")
        {


            downhtml = downhtml.Replace("{$title}", rssort["name"].ToString());
            downhtml = downhtml.Replace("{$keywords}", rssort["keywords"].ToString());
            downhtml = downhtml.Replace("{$description}", rssort["description"].ToString());
        }
        if (HttpContext.Current.Session["language"] == "en")
        {
            downhtml = downhtml.Replace("{$title}", rssort["enname"].ToString());
            downhtml = downhtml.Replace("{$keywords}", rssort["enkeywords"].ToString());
            downhtml = downhtml.Replace("{$description}", rssort["endescription"].ToString());

        }



        rssort.Close();
    }

    //读取控制码
    protected void readkzm()
    {
        // Reads link settings from the 'html' data row by position. The row must have at least
        // five comma-separated parts.
        string selecthtml = "select * from data where name='html'";
        OleDbDataReader rshtml = db.readsql(selecthtml);
        rshtml.Read();
        kzm = rshtml["values"].ToString().Split(',')[1];
        if (HttpContext.Current.Session["ft"] == "ft")
        {
            cndirectory = rshtml["values"].ToString().Split(',')[4];
        }
        else
        {
            cndirectory = rshtml["values"].ToString().Split(',')[2];
        }
        endirectory = rshtml["values"].ToString().Split(',')[3];
        rshtml.Close();
    }
    //组合评论form表单
    protected void pingluntable()
    {
        string pinglunstr = "";
        // The form posts back to this page in comment-submit mode. The item id from wzid is
        // attribute-encoded and sent as the id parameter that xrpl stores and redirects to.
        pinglunstr = pinglunstr + "<form id=\"form1\" name=\"form1\" method=\"post\" action=\"/down.aspx?action=xrpl&name&content&id=" + HttpUtility.HtmlAttributeEncode(Request["wzid"].ToString()) + "\">";
        string username = "";
        // A logged-in visitor's session name is shown as plain text. Anonymous visitors get a name
        // input plus a link to the home page to log in.
        if (Session["name"] != null)
        {
            username = Session["name"].ToString();
        }
        else
        {
            username = "<input name=\"name\" type=\"text\" id=\"name\" size=\"15\" />&nbsp;&nbsp;&nbsp;<a href='/default.aspx' target='_blank'>会员点击这里登陆</a>";
        }
        pinglunstr = pinglunstr + "<table  border=\"0\" style='font-size:12px;' cellpadding=\"3\" cellspacing=\"1\" ><tr><td colspan='2' style='font-weight:bold;'>评论:请自觉遵守互联网相关政策法规</td></tr><tr><td colspan='2'><textarea name=\"content\" cols=\"50\" rows=\"5\" id=\"content\"></textarea></td></tr><tr><td>用户名：" + username + "</td><td><input type=\"submit\" name=\"Submit\" value=\"提交\" /></td></tr></table>";
        pinglunstr += "</form>";
        Response.Write(pinglunstr);
    }
    //显示评论
    protected void pinglun()
    {
        // Lists stored comments for this item, matched by sf='down' and bh equal to the id, with
        // quotes doubled. Each comment is numbered by order read (1, 2, 3...), and user and
        // content are HTML-encoded.
        if (plzt.ToString() == "yes")
        {
            string selecttb = "select * from pinglun where sf='down' and bh='" + Request["id"].ToString().Replace("'", "''") + "' ";
            OleDbDataReader rdtb = db.readsql(selecttb);
            string tb = "<table class='pinglun' cellpading='3' cellspcing='1' border='0' width='100%'>";
            int nm = 0;
            while (rdtb.Read())
            {
                nm++;
                tb = tb + "<tr bgcolor='#F7F7F7'><td>用户名：" + HttpUtility.HtmlEncode(rdtb["user"].ToString()) + "&nbsp;&nbsp;&nbsp;发表于：" + rdtb["sj"].ToString() + "</td><td  style='text-align:right;'>" + nm + "楼</td></tr><tr><td style='text-align:left;'>" + HttpUtility.HtmlEncode(rdtb["content"].ToString()) + "</td></tr>";


            }
            tb = tb + "</table>";
            // The comment form is loaded in an iframe pointing at this page with action=pl. That
            // request stores its own URL in session for xrpl's error redirects.
            tb = tb + " <iframe src='/down.aspx?action=pl&wzid=" + Request["id"].ToString() + "' frameborder='0' width=100%' scrolling='no' height='170'></iframe>";
            rdtb.Close();
            contenthtml = contenthtml.Replace("{$pinglun}", tb);
        }
        else
        {
            contenthtml = contenthtml.Replace("{$pinglun}", "");
        }
    }
    //写入评论
    protected void xrpl()
    {
        // Validation order: a name is needed only when no session name exists, then the content
        // must not be blank. Each failure alerts and returns to the stored form URL without
        // inserting.
        if (Session["name"] == null && Request["name"].ToString().Trim() == "")
        {
            Response.Write("<script>alert('用户名不能为空！')</script>");
            Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
            return;
        }
        else
        {
            if (Request["content"].ToString().Trim() == "")
            {
                Response.Write("<script>alert('评论内容不能为空！')</script>");
                Response.Write("<script>location.href='" + Session["url"].ToString() + "'</script>");
                return;
            }
            else
            {
                string wzm = "";
                if (Session["name"] == null)
                {
                    wzm = Request["name"].ToString();
                }
                else
                {
                    wzm = Session["name"].ToString();
                }
                // The session name takes precedence over a posted name. Values are quoted with
                // single quotes doubled, and the time is stored as DateTime.Now text in the
                // server's culture format.
                string xrpl = "insert into pinglun([bh],[content],[user],[sf],[sj])values('" + Request["id"].ToString().Replace("'", "''") + "','" + Request["content"].ToString().Replace("'", "''") + "','" + wzm.Replace("'", "''") + "','down','" + System.DateTime.Now.ToString() + "')";
                db.executesql(xrpl);
                Response.Write("<script>alert('评论成功！')</script>");
                // Success reloads the parent window to the detail page, because the form runs
                // inside the detail page's iframe.
                Response.Write("<script>parent.location.href='down.aspx?id=" + int.Parse(Request["id"]) + "'</script>");
            }


        }

    }

    //读取评论控制码
    protected void readping()
    {
        string selecthtml = "select * from data where name='down'";
        OleDbDataReader rshtml = db.readsql(selecthtml);
        rshtml.Read();
        // Takes the comment display and posting switches from positions 15 and 16 of the same
        // 'down' row used for list settings, so that row needs at least 17 parts.
        plzt = rshtml["values"].ToString().Split(',')[15];
        plsz = rshtml["values"].ToString().Split(',')[16];

    }
    //权限查询和跳转
    protected void qx()
    {
        int qxqj;
        // Anonymous visitors get permission level 1. A logged-in visitor gets the qx value from
        // their user row, which is also copied into a qx cookie.
        int qxqj1 = 1;

        if (Session["name"] != null)
        {
            OleDbDataReader rssel = db.readsql("select * from [user] where name='" + Session["name"].ToString().Replace("'", "''") + "'");
            rssel.Read();
            qxqj1 = int.Parse(rssel["qx"].ToString());
            Response.Cookies["qx"].Value = rssel["qx"].ToString();
            rssel.Close();
        }

        OleDbDataReader rsdown = db.readsql("select * from down where id=" + int.Parse(Request["id"]) + "");
        rsdown.Read();

        // The required level comes from the item's category, not the item itself.
        OleDbDataReader rsdownsort = db.readsql("select * from downsort where id=" + rsdown["sortid"].ToString() + "");

        rsdownsort.Read();
        qxqj = int.Parse(rsdownsort["qx"].ToString());

        rsdownsort.Close();
        rsdown.Close();


        // Access is refused only when the category level is higher than the visitor's. A level-3
        // category blocks anonymous visitors (level 1) but admits a level-3 user. Response.End
        // stops the request so the detail steps in Page_Load never run.
        if (qxqj > qxqj1)
        {
            Response.Write("<script>alert('对不起，你没有浏览该页面的权限！')</script>");
            Response.Write("<script>location.href='http://" + HttpContext.Current.Request.Url.Host.ToString() + "'</script>");
            Response.End();
        }
    }
}
