/*
 * Runs an admin page that lists, adds, edits and deletes tree-shaped categories for four content
 * tables (news, product, down, job), chosen by the action and attribute query values. Page_Load
 * passes through four module blocks in turn. Each is gated by the admin session, that module's
 * permission flag and the key cookie, and each sets the shared fields sorttablename and
 * indexsortname that later SQL and redirects read. Categories link to their parent through
 * attributeid, which is 0 for top level; readsort/chlid and readsorttable/chlidsorttable walk this
 * tree recursively through the shared fields sortid and i. The add and edit button handlers run
 * after Page_Load and rely on it having already set up the table for the same action.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using valtaria;
using System.Data.OleDb;


public class admin_sort : System.Web.UI.Page
{
    protected Label actionsort;
    protected DropDownList attribute;
    protected TextBox name;
    protected TextBox enname;
    protected TextBox keywords;
    protected TextBox enkeywords;
    protected TextBox description;
    protected TextBox endescription;
    protected DropDownList qx;
    protected DropDownList sortmb;
    protected DropDownList kzmb;
    protected Button add;
    protected Button edit;
    protected Panel sort;
    protected Literal sorttable;
    protected HtmlForm form1;
    /// <summary>
    /// Accumulates the HTML of the category list while readsorttable and chlidsorttable append
    /// rows; it is copied into the sorttable literal only after the whole tree is walked.
    /// </summary>
    public string sorttablehtml;
    /// <summary>
    /// Name of the category table that every query on the page builds into its SQL text; it is set
    /// from a fixed literal in each action branch, never from request input.
    /// </summary>
    public string sorttablename;
    /// <summary>
    /// Title text placed in the list's header row.
    /// </summary>
    public string sorttablebt;
    /// <summary>
    /// Action value used in the redirect to sort.aspx after an add, edit or delete, so the browser
    /// returns to that table's list.
    /// </summary>
    public string indexsortname;
    /// <summary>
    /// Action values written into the edit and delete links of each listed row, for example
    /// editnewssort and delnewssort for the news table.
    /// </summary>
    public string editsortname;
    public string delsortname;
    /// <summary>
    /// Shared cursor for the recursive walks: the caller stores a category id here before calling
    /// chlid or chlidsorttable, which read it to build their query and then overwrite it with each
    /// child's id before recursing.
    /// </summary>
    public int sortid;

    /// <summary>
    /// Every query goes through this single instance; each readsql caller closes its reader after
    /// its loop.
    /// </summary>
    valtaria.database db = new valtaria.database();//添加数据连接类实例
    /// <summary>
    /// Indent prefix shared by the recursive walks; a top-level loop resets it to empty before
    /// descending so that each tree starts flush.
    /// </summary>
    public string i = "";

    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Brien becomes
    /// O''Brien; null yields an empty string.
    /// </summary>
    private static string sqlstr(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Returns the input re-rendered as an integer, or "0" when it does not parse, e.g. "12" gives
    /// "12", while "7 or 1=1", "abc" and null give "0"; ids from the query string pass through this
    /// before entering SQL.
    /// </summary>
    private static string sqlint(string value)
    {
        int number;
        return int.TryParse(value, out number) ? number.ToString() : "0";
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // && binds tighter than ||, so a missing admin session always blocks, while a False news
        // flag blocks only when action+attribute mentions news, e.g. action=addchild with
        // attribute=newssort yields "addchildnewssort". Response.End stops the rest of the
        // request.
        if ( Session["admin"] == null || Session["admin_news"].ToString() == "False" && (Request["action"] + Request["attribute"]).Contains("news"))
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {
            // A key cookie of "no" writes a notice table, hides the form panel and returns from
            // Page_Load entirely, so none of the later module blocks run.
            if (Request.Cookies["key"].Value.ToString() == "no")
            {
                Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
                sort.Visible = false;
                return;
            }
            // The template dropdowns must be filled before any edit branch sets their
            // SelectedValue in readeditsort; this block runs for every request that passes the
            // first gate.
            readkzmb();
            if (Request["action"] == "addnewssort")//添加分类，
            {
                actionsort.Text = "添加新闻分类";//动态更改
                sort.Visible = true;
                edit.Visible = false;
                sorttablename = "newssort";
                indexsortname = "newssort";
                readsort();
            }
            if (Request["action"] == "newssort")//分类浏览
            {
                sort.Visible = false;
                sorttablename = "newssort";
                sorttablebt = "新闻分类列表";
                editsortname = "editnewssort";
                delsortname = "delnewssort";
                readsorttable();
            }
            if (Request["action"] == "editnewssort")//修改分类
            {
                sort.Visible = true;
                sorttable.Visible = false;
                add.Visible = false;
                actionsort.Text = "修改新闻分类";//动态更改
                sorttablename = "newssort";
                indexsortname = "newssort";
                // On a postback from the edit button the textbox already holds the posted name, so
                // the stored record is not reloaded over the user's changes; only the first,
                // empty-form load reads it.
                if (name.Text == "")
                {
                    readeditsort();
                }

            }
            if (Request["action"] == "delnewssort")//删除分类
            {
                sorttablename = "newssort";
                indexsortname = "newssort";
                // Deletion happens in three steps: the category row, then the news rows filed
                // directly under it, then del for every descendant category and its content. E.g.
                // deleting 5 whose child is 8, whose child is 12, removes all three rows and the
                // news filed under each.
                string sql1 = "delete  from " + sorttablename + " where id=" + sqlint(Request["id"]) + " ";
                db.executesql(sql1);
                string sql2 = "delete from news where sortid=" + sqlint(Request["id"]) + "";
                db.executesql(sql2);
                del("news", sorttablename, Request["id"]);
                Response.Write("<script>alert('删除成功！')</script>");
                // Sends the browser back to the news category list, because indexsortname was set
                // to newssort just above.
                Response.Write("<script>window.location.href='sort.aspx?action=" + indexsortname + "'</script>");
            }
        }
        //分类管理
        if ( Session["admin"] == null || Session["admin_product"].ToString() == "False" && (Request["action"] + Request["attribute"]).Contains("product"))
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {
        // Repeats the key cookie check, so the notice and early return also apply when the first
        // block was skipped.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            sort.Visible = false;
            return;
        }
            if (Request["action"] == "addproductsort")//添加分类，
            {
                sort.Visible = true;
                actionsort.Text = "添加产品分类";//动态更改
                indexsortname = "productsort";
                edit.Visible = false;
                sorttablename = "productsort";
                readsort();
            }
            if (Request["action"] == "productsort")//分类浏览
            {
                sort.Visible = false;
                sorttablename = "productsort";
                sorttablebt = "产品分类列表";
                editsortname = "editproductsort";
                delsortname = "delproductsort";
                readsorttable();
            }
            if (Request["action"] == "editproductsort")//修改分类
            {
                sort.Visible = true;
                sorttable.Visible = false;
                add.Visible = false;
                actionsort.Text = "修改产品分类";//动态更改
                sorttablename = "productsort";
                indexsortname = "productsort";
                if (name.Text == "")
                {
                    readeditsort();
                }
            }
            if (Request["action"] == "delproductsort")//删除分类
            {
                sorttablename = "productsort";
                indexsortname = "productsort";
                string sql1 = "delete  from " + sorttablename + " where id=" + sqlint(Request["id"]) + " ";
                db.executesql(sql1);
                // Product rows are removed by their sortid, as with the other modules, before del
                // walks the descendants.
                string sql2 = "delete from product where sortid=" + sqlint(Request["id"]) + "";
                db.executesql(sql2);
                del("product", sorttablename, Request["id"]);

                Response.Write("<script>alert('删除成功！')</script>");
                Response.Write("<script>window.location.href='sort.aspx?action=" + indexsortname + "'</script>");
            }
        }
        // Gate for the down module, following the same pattern: a missing session always blocks, a
        // False admin_down flag blocks only down requests.
        if ( Session["admin"] == null || Session["admin_down"].ToString() == "False" && (Request["action"] + Request["attribute"]).Contains("down"))
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            sort.Visible = false;
            return;
        }
            if (Request["action"] == "adddownsort")//添加分类，
            {
                sort.Visible = true;
                actionsort.Text = "添加下载分类";//动态更改
                indexsortname = "downsort";
                edit.Visible = false;
                sorttablename = "downsort";
                readsort();
            }
            if (Request["action"] == "downsort")//分类浏览
            {
                sort.Visible = false;
                sorttablename = "downsort";
                sorttablebt = "下载分类列表";
                editsortname = "editdownsort";
                delsortname = "deldownsort";
                readsorttable();
            }
            if (Request["action"] == "editdownsort")//修改分类
            {
                sort.Visible = true;
                sorttable.Visible = false;
                add.Visible = false;
                actionsort.Text = "修改下载分类";//动态更改
                sorttablename = "downsort";
                indexsortname = "downsort";
                if (name.Text == "")
                {
                    readeditsort();
                }
            }
            if (Request["action"] == "deldownsort")//删除分类
            {
                sorttablename = "downsort";
                indexsortname = "downsort";
                string sql1 = "delete  from " + sorttablename + " where id=" + sqlint(Request["id"]) + " ";
                db.executesql(sql1);
                string sql2 = "delete from down where sortid=" + sqlint(Request["id"]) + "";
                db.executesql(sql2);
                del("down", sorttablename, Request["id"]);
                Response.Write("<script>alert('删除成功！')</script>");
                Response.Write("<script>window.location.href='sort.aspx?action=" + indexsortname + "'</script>");
            }
        }
        // Gate for the job module; by this point a request has passed all four module gates unless
        // Response.End already stopped it.
        if (Session["admin"] == null || Session["admin_job"].ToString() == "False" && (Request["action"] + Request["attribute"]).Contains("job"))
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            sort.Visible = false;
            return;
        }
            if (Request["action"] == "addjobsort")//添加分类，
            {
                sort.Visible = true;
                actionsort.Text = "添加招聘分类";//动态更改
                indexsortname = "jobsort";
                edit.Visible = false;
                sorttablename = "jobsort";
                readsort();
            }
            if (Request["action"] == "jobsort")//分类浏览
            {
                sort.Visible = false;
                sorttablename = "jobsort";
                sorttablebt = "招聘分类列表";
                editsortname = "editjobsort";
                delsortname = "deljobsort";
                readsorttable();
            }
            if (Request["action"] == "editjobsort")//修改分类
            {
                sort.Visible = true;
                sorttable.Visible = false;
                add.Visible = false;
                actionsort.Text = "修改招聘分类";//动态更改
                sorttablename = "jobsort";
                indexsortname = "jobsort";
                if (name.Text == "")
                {
                    readeditsort();
                }

            }
            if (Request["action"] == "deljobsort")//删除分类
            {
                sorttablename = "jobsort";
                indexsortname = "jobsort";
                string sql1 = "delete  from " + sorttablename + " where id=" + sqlint(Request["id"]) + " ";
                db.executesql(sql1);
                string sql2 = "delete from job where sortid=" + sqlint(Request["id"]) + "";
                db.executesql(sql2);
                del("job", sorttablename, Request["id"]);
                Response.Write("<script>alert('删除成功！')</script>");
                Response.Write("<script>window.location.href='sort.aspx?action=" + indexsortname + "'</script>");
            }
        }
        /////////////有共同部分的独立出来
        if (Session["admin"] == null )
        {
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {
            if (Request["action"] == "addchild")//添加子分类
            {
                sort.Visible = true;
                edit.Visible = false;
                if (Request["attribute"] == "newssort")
                {
                    actionsort.Text = "添加新闻分类";//动态更改
                    indexsortname = "newssort";
                    sorttablename = "newssort";
                    readsort();
                    // Preselects the parent row whose link was clicked; this must follow readsort,
                    // because the value has to be among the dropdown items that readsort has just
                    // added.
                    attribute.SelectedValue = Request["id"];
                }
                if (Request["attribute"] == "productsort")
                {
                    actionsort.Text = "添加产品分类";//动态更改
                    indexsortname = "productsort";
                    sorttablename = "productsort";
                    readsort();
                    attribute.SelectedValue = Request["id"]; 
                }
                if (Request["attribute"] == "downsort")
                {
                    actionsort.Text = "添加下载分类";//动态更改
                    indexsortname = "downsort";
                    sorttablename = "downsort";
                    readsort();
                    attribute.SelectedValue = Request["id"];
                }
                if (Request["attribute"] == "jobsort")
                {
                    actionsort.Text = "添加招聘分类";//动态更改
                    indexsortname = "jobsort";
                    sorttablename = "jobsort";
                    readsort();
                    attribute.SelectedValue = Request["id"];
                }
            }
        }

    }
    //添加分类
    protected void readsort()
    {
        // View state keeps the dropdown items across postbacks, so they are added only on the
        // first load; without this return every postback would duplicate the list.
        if (IsPostBack) return;
        string sql1 = "select * from " + sorttablename + " where attributeid=0";//只读第一级数据
        OleDbDataReader reader1 = db.readsql(sql1);
        // Value 0 matches the attributeid that top-level rows carry, so choosing this item saves
        // the new category as top level.
        attribute.Items.Add(new ListItem("无(做为一级分类)", "0"));
        while (reader1.Read())
        {
            attribute.Items.Add(new ListItem(reader1["name"].ToString(), reader1["id"].ToString()));
            // Sets the shared cursor and resets the indent before each top-level subtree, so chlid
            // queries this row's children starting with no indent.
            sortid = int.Parse(reader1["id"].ToString());

            i = "";
            this.chlid();

        }
        reader1.Close();
    }
    protected void chlid()
    {
        // lastattributeid starts at 0, so the first child, whose attributeid is the non-zero
        // parent id, always deepens the indent by two full-width spaces.
        int lastattributeid = 0;
        string lastindent = "";
        string sql = "select * from " + sorttablename + " where attributeid=" + sortid + "";
        OleDbDataReader reader = db.readsql(sql);
        while (reader.Read())
        {
            // Later siblings share the first child's attributeid, so they get the indent saved
            // before the recursion. Example: A(1) has children B(2) and C(3), and B has child
            // D(4). B gets two spaces, D gets four inside the recursive call, and C goes back to
            // two through lastindent.
            if (int.Parse(reader["attributeid"].ToString()) != lastattributeid)
            {
                i = i + "　　";
            }
            else
            {
                i = lastindent;
            }
            attribute.Items.Add(new ListItem(i+"|－"+reader["name"].ToString(), reader["id"].ToString()));
            // The query for this level was already built from the old sortid, so overwriting it
            // here only steers the recursive call to this row's children.
            sortid = int.Parse(reader["id"].ToString());
            lastattributeid = int.Parse(reader["attributeid"].ToString());
            lastindent = i;
            this.chlid();
        }
        reader.Close();

    }
    //分类添加
    protected void addsort()//添加分类
    {
        string sqladdsort;
        // For a DropDownList, Text returns the selected value, so attributeid receives the chosen
        // parent id, or 0 for top level. Every text field passes through sqlstr before being
        // quoted.
        sqladdsort = "insert into " + sorttablename + "([name],[enname],[attributeid],[keywords],[enkeywords],[description],[endescription],sortmb,kzmb,qx)values('" + sqlstr(name.Text.Trim()) + "','" + sqlstr(enname.Text.Trim()) + "','" + sqlstr(attribute.Text.ToString()) + "','" + sqlstr(keywords.Text.Trim()) + "','" + sqlstr(enkeywords.Text.Trim()) + "','" + sqlstr(description.Text.Trim()) + "','" + sqlstr(endescription.Text.Trim()) + "','"+sqlstr(sortmb.SelectedValue.Trim())+"','"+sqlstr(kzmb.SelectedValue.Trim())+"','"+sqlstr(qx.SelectedValue.Trim())+"')";
        db.executesql(sqladdsort);
        Response.Write("<script>alert('添加成功！')</script>");
        // indexsortname was set by Page_Load for the same action before this click handler ran, so
        // the redirect goes back to the right list.
        Response.Write("<script>window.location.href='sort.aspx?action=" + indexsortname + "'</script>");
    }
    //分类浏览
    protected void readsorttable()
    {
        //读一级分类

        string sql1 = "select * from " + sorttablename + " where attributeid=0";//只读第一级数据
        OleDbDataReader reader1 = db.readsql(sql1);
        sorttablehtml = "<table class=\"adminhtmltable\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"background-color: #E0F5FE;\">";
        sorttablehtml = sorttablehtml + "<tr><td width=\"100%\" height=\"35px\" class=\"bt\" colspan=\"4\" style=\"text-align: center\" >" + sorttablebt + "</td></tr>";
        while (reader1.Read())
        {
            // Top-level rows get a highlighted background and a [+] marker. The names are
            // HTML-encoded, and the edit and delete links use editsortname and delsortname, so one
            // builder serves all four tables.
            sorttablehtml = sorttablehtml + "<tr bgcolor=\"#ACECFF\"><td width=\"60%\" style=\"color: #000000\"><strong>[+]　<a href=\"sort.aspx?action=" + editsortname + "&id=" + reader1["id"].ToString() + "\">" + HttpUtility.HtmlEncode(reader1["name"].ToString()) + "&nbsp;&nbsp;" + HttpUtility.HtmlEncode(reader1["enname"].ToString()) + "</a></strong></td><td><a href='sort.aspx?action=addchild&id=" + reader1["id"].ToString() + "&attribute=" + sorttablename + "'>添加子分类</a></td><td><a href=\"sort.aspx?action=" + editsortname + "&id=" + reader1["id"].ToString() + "\">编辑</a></td><td><a href=\"sort.aspx?action=" + delsortname + "&id=" + reader1["id"].ToString() + "\" onclick=\"return confirm('删除将不可恢复，您真的要删除吗？')\">删除</a></td></tr>";
            // As in readsort, the shared cursor and indent are primed per top-level row before the
            // recursive descent.
            sortid = int.Parse(reader1["id"].ToString());

            i = "";
            this.chlidsorttable();

        }
        sorttablehtml = sorttablehtml + "</table>";
        // The literal receives the finished HTML only once the whole tree is walked; there is no
        // IsPostBack guard, so the list is rebuilt on every request with a browse action.
        sorttable.Text = sorttablehtml;
        sorttable.Visible = true;
        reader1.Close();
    }
    protected void chlidsorttable()
    {
        int lastattributeid = 0;
        string lastindent = "";
        string sql = "select * from " + sorttablename + " where attributeid=" + sortid + "";
        OleDbDataReader reader = db.readsql(sql);
        while (reader.Read())
        {
            // Same indent rule as chlid but with three full-width spaces per level, e.g. a
            // grandchild is prefixed by six.
            if (int.Parse(reader["attributeid"].ToString()) != lastattributeid)
            {
                i = i + "　　　";
            }
            else
            {
                i = lastindent;
            }
            // Child rows carry the indent and a |— marker, plus hover class switches; their
            // add-child link passes this row's id and table so the new child is attached under it.
            sorttablehtml = sorttablehtml + "<tr bgcolor=\"#ffffff\" onMouseOver=\"this.className='over'\" onMouseOut=\"this.className='out'\"><td width=\"60%\" >" + i + "|—<a href=\"sort.aspx?action=" + editsortname + "&id=" + reader["id"].ToString() + "\">" + HttpUtility.HtmlEncode(reader["name"].ToString()) + "&nbsp;&nbsp;" + HttpUtility.HtmlEncode(reader["enname"].ToString()) + "</a></td><td><a href='sort.aspx?action=addchild&id=" + reader["id"].ToString() + "&attribute=" + sorttablename + "'>添加子分类</a></td><td><a href=\"sort.aspx?action=" + editsortname + "&id=" + reader["id"].ToString() + "\">编辑</a></td><td><a href=\"sort.aspx?action=" + delsortname + "&id=" + reader["id"].ToString() + "\" onclick=\"return confirm('删除将不可恢复，您真的要删除吗？')\">删除</a></td></tr>";
            sortid = int.Parse(reader["id"].ToString());
            lastattributeid = int.Parse(reader["attributeid"].ToString());
            lastindent = i;
            this.chlidsorttable();
        }
        reader.Close();

    }
    //编辑分类
    protected void readeditsort()
    {
        // readsort fills the parent dropdown first, because the stored attributeid is selected at
        // the end of this method and must already be an item.
        this.readsort();
        string sql1 = "select * from " + sorttablename + " where id=" + sqlint(Request["id"]) + "";//读出数据
        OleDbDataReader reader = db.readsql(sql1);
        // The record comes from the id query value after sqlint, so a missing or non-numeric id
        // queries id 0.
        reader.Read();
        name.Text = reader["name"].ToString();
        enname.Text = reader["enname"].ToString();
        keywords.Text = reader["keywords"].ToString();
        enkeywords.Text = reader["enkeywords"].ToString();
        description.Text = reader["description"].ToString();
        endescription.Text = reader["endescription"].ToString();
        // Stored template values are selected from the items readkzmb added earlier in Page_Load;
        // an empty stored value selects the system default item.
        sortmb.SelectedValue = reader["sortmb"].ToString();
        kzmb.SelectedValue = reader["kzmb"].ToString();
        qx.SelectedValue = reader["qx"].ToString();
        attribute.SelectedValue = reader["attributeid"].ToString();
        
        reader.Close();
    }

    protected void add_Click(object sender, EventArgs e)
    {
        // A name made only of whitespace counts as empty, because it is trimmed before the check.
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('分类名称不能为空！')</script>");
            return;
        }
        this.jerquesort();
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('分类名称不能为空！')</script>");
            return;
        }
        updatesort();
    }

    /// <summary>
    /// Looks for an exact match on the trimmed name anywhere in the current table, at any level, so
    /// two categories with the same name cannot be added even under different parents.
    /// </summary>
    protected void jerquesort()//检查是否存在
    {
        string sql1 = "select * from " + sorttablename + " where name='" + sqlstr(name.Text.Trim()) + "'";
        OleDbDataReader reader = db.readsql(sql1);
        if (reader.Read())
        {
            Response.Write("<script>alert('此分类已存在！')</script>");
        }
        else
        {
            this.jerqueattribetu();
        }
        reader.Close();
    }
    protected void jerqueattribetu()
    {
        // The selected parent id is parsed as an integer; 0 stands for a top-level category.
        if (int.Parse(attribute.SelectedValue.Trim()) == 0)
        {
            this.addsort();
            return;
        }
        this.addsort();
    }

    protected void updatesort()//修改分类
    {
        string sqlupdatesort;
        // Unlike the insert, attribute.Text is not trimmed here; the row is picked by the id query
        // value through sqlint, so a missing id targets id 0.
        sqlupdatesort = "update " + sorttablename + " set [name]='" + sqlstr(name.Text.Trim()) + "',[enname]='" + sqlstr(enname.Text.Trim()) + "',[keywords]='" + sqlstr(keywords.Text.Trim()) + "',[enkeywords]='" + sqlstr(enkeywords.Text.Trim()) + "',[attributeid]='" + sqlstr(attribute.Text) + "',[description]='" + sqlstr(description.Text.Trim()) + "',[endescription]='" + sqlstr(endescription.Text.Trim()) + "',sortmb='" + sqlstr(sortmb.SelectedValue.Trim()) + "',kzmb='" + sqlstr(kzmb.SelectedValue.Trim()) + "',qx='" + sqlstr(qx.SelectedValue.Trim()) + "' where id=" + sqlint(Request["id"]) + "";
        db.executesql(sqlupdatesort);
        Response.Write("<script>alert('修改成功！')</script>");
        Response.Write("<script>window.location.href='sort.aspx?action=" + indexsortname + "'</script>");
    }
    protected void readkzmb()//读控制模板
    {
        // Like readsort, the items are added only on the first load, and view state keeps them
        // across postbacks.
        if (IsPostBack) return;
        string sql1 = "select * from kztemplet order by id";
        OleDbDataReader reader = db.readsql(sql1);
        // The system default item has an empty value in both dropdowns, and that empty string is
        // what gets stored when nobody picks a template.
        kzmb.Items.Add(new ListItem("系统默认", ""));
        sortmb.Items.Add(new ListItem("系统默认", ""));
        while (reader.Read())
        {
            // Both template dropdowns get the same list from kztemplet, ordered by id, each item
            // showing the name and storing the url.
            kzmb.Items.Add(new ListItem(reader["name"].ToString(), reader["url"].ToString()));
            sortmb.Items.Add(new ListItem(reader["name"].ToString(), reader["url"].ToString()));
        }
        reader.Close();
        
    }
    /// <summary>
    /// Removes every descendant of category fid, depth first: for each direct child it deletes that
    /// child's content rows in ctb and the child row, then recurses on the child's id. The caller
    /// deletes fid itself and its content.
    /// </summary>
    protected void del(string ctb, string sorttb, string fid)//删除分类
    {
        string sql1;
        sql1 = "select * from " + sorttb + " where attributeid=" + sqlint(fid) + "";
        OleDbDataReader reader = db.readsql(sql1);
        while (reader.Read())
        {


            string id = reader["id"].ToString();
            string sql2 = "delete from " + ctb + " where sortid=" + sqlint(reader["id"].ToString()) + "";
            db.executesql(sql2);
            string sql3 = "delete  from " + sorttb + " where id=" + sqlint(id) + " ";
            db.executesql(sql3);
            // The child row is already deleted, but its own children still carry its id in
            // attributeid, so the recursive query still finds them.
            del(ctb, sorttb, id);

        }
        reader.Close();
    }
}
