/*
 * Runs an admin screen that lists, adds, edits and deletes tree-shaped category rows in one of
 * four tables (sort, sorttable, productsort, newssort), picked by the "action" request value.
 * Page_Load first runs gates on the http.readurl result and on Session values. It then sets the
 * shared fields (table name, headings, link actions) and calls readsort, readsorttable or
 * readeditsort, or runs a delete. Each row points at its parent through sortid, with 0 meaning top
 * level. The recursive chlid and chlidsorttable walk each branch depth-first and share the sortid
 * and i fields. add_Click and edit_Click run on postback after Page_Load, so they rely on the
 * sorttablename and indexsortname that Page_Load set from the same request's action.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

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
    protected Button add;
    protected Button edit;
    protected Panel sort;
    protected Literal sorttable;
    protected HtmlForm form1;
    /// <summary>
    /// Every query goes through this helper: readsql returns an OleDbDataReader and executesql runs
    /// a statement.
    /// </summary>
    valtaria.database aoshuosql = new valtaria.database();
    ralbelia.dalvinex http = new ralbelia.dalvinex();  
    /// <summary>
    /// Collects the HTML table across readsorttable and the recursive chlidsorttable, then is put
    /// into the sorttable literal in one step.
    /// </summary>
    public string sorttablehtml;
    /// <summary>
    /// Table name joined into every SQL statement, so Page_Load must set it from the action before
    /// any read or write method runs.
    /// </summary>
    public string sorttablename;
    public string sorttablebt;
    /// <summary>
    /// Action value put into the index.aspx redirect after add, edit or delete.
    /// </summary>
    public string indexsortname;
    /// <summary>
    /// editsortname and delsortname are the action values written into each row's links, so a click
    /// comes back to the branch for the same table.
    /// </summary>
    public string editsortname;
    public string delsortname;
    /// <summary>
    /// Parent id for the next recursive query; each row overwrites it with its own id just before
    /// recursing.
    /// </summary>
    public int sortid;
    /// <summary>
    /// Indent prefix of full-width spaces, grown and restored across recursion levels.
    /// </summary>
    public string i="";
    protected void Page_Load(object sender, EventArgs e)
    {
        // A "no" result for the URL built from the request host writes a message and ends
        // Page_Load, so no action runs.
        if (http.readurl("http://licence.example/config.asp?url=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "no")
        {
            Response.Write("网站授权异常，请尝试以下办法");
            Response.Write("1)请确保IIS站点已绑定域名<br/>2)请联系供应商");
            return; 
        }
        // A "notice" result only writes a warning and processing goes on; the message reads
        // Session["rethan"].
        if (http.readurl("http://licence.example/notice.asp?url=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "notice")
        {
            Response.Write("网站授权即将到期，");
            Response.Write("请管理员" + Session["rethan"].ToString() + "联系供应商续期<br/>");
        }

        // With no docid this writes a redirect script to login.aspx but does not return; the later
        // blocks run and make their own checks.
        if (Session["docid"] == null || Session["docid"].ToString() == "")
        {
            Response.Write("<script language=Javascript>alert('非法操作!请登录后台操作!');");
            Response.Write("window.parent.location=\"login.aspx\"</script>");
        }
        else if ((string)Session["rethan"] == "demo")
        {
            // Demo account: the edit panel is hidden and Page_Load returns before any action runs.
            Response.Write("<script language=Javascript>alert('演示帐号不能管理栏目!');</script>");
            sort.Visible = false;
            return;
        }
        else
        {
            if (Session["rethan"] == null || Session["purview"] == null)
            {
                Response.Write("<script language=Javascript>alert('非法操作!请登录后台操作!');");
                Response.Write("window.parent.location=\"login.aspx\"</script>");
                return;
            }
            // A purview of "0" is turned back with history.back before any action.
            if (Session["purview"].ToString() == "0")
            {
                Response.Write("<script language=Javascript>alert('您没有权限管理栏目!');history.back();</script>");
                return;
            }
            // The action checks are separate ifs, but each compares against a different literal,
            // so at most one of them matches a request.
            if (Request["action"] == "addsort")
            {
                actionsort.Text = "添加栏目";
                sort.Visible = true;
                edit.Visible = false;
                sorttablename = "sort";
                indexsortname = "添加";
                readsort();
            }
            if (Request["action"] == "sort")
            {
                sort.Visible = false;
                sorttablename = "sort";
                sorttablebt = "栏目名称";
                editsortname = "editsort";
                delsortname = "delsort";
                readsorttable();
            }
            if (Request["action"] == "editsort")
            {
                sort.Visible = true;
                sorttable.Visible = false;
                add.Visible = false;
                actionsort.Text = "修改栏目";
                sorttablename = "sort";
                indexsortname = "修改";
                // On first load the textbox is empty, so the saved values are loaded. On the edit
                // postback it holds what the user typed, and skipping the reload keeps that text
                // for edit_Click.
                if (name.Text == "")
                    readeditsort();
            }
            if (Request["action"] == "delsort")
            {
                sorttablename = "sort";
                indexsortname = "删除";
                // Deletes the row with this id and the rows whose sortid equals it, meaning its
                // direct children, inside the current docid. sqlint turns a missing or non-numeric
                // id into 0, so id=5 deletes row 5 and rows with sortid 5 only.
                aoshuosql.executesql("delete from " + sorttablename + " where docid=" + Session["docid"].ToString() + " and (id=" + sqlint(Request["id"]) + " or sortid=" + sqlint(Request["id"]) + ")");
                Response.Write("栏目删除成功!");
                Response.Write("<script language=Javascript>location.href=\"index.aspx?action=" + indexsortname + "\";</script>");
            }
        }

        // Second gate for the sorttable actions; only purview is checked here, not docid.
        if (Session["purview"] == null || Session["purview"].ToString() == "0")
        {
            Response.Write("<script language=Javascript>alert('非法操作!请登录后台操作!');");
            Response.Write("window.parent.location=\"login.aspx\"</script>");
        }
        else if ((string)Session["rethan"] == "demo")
        {
            Response.Write("<script language=Javascript>alert('演示帐号不能管理栏目!');</script>");
            sort.Visible = false;
            return;
        }
        else
        {
            // Same add, list, edit and delete pattern as above, aimed at the sorttable table.
            if (Request["action"] == "addsorttable")
            {
                sort.Visible = true;
                actionsort.Text = "添加分类";
                indexsortname = "添加分类";
                edit.Visible = false;
                sorttablename = "sorttable";
                readsort();
            }
            if (Request["action"] == "sorttable")
            {
                sort.Visible = false;
                sorttablename = "sorttable";
                sorttablebt = "分类名称";
                editsortname = "editsorttable";
                delsortname = "delsorttable";
                readsorttable();
            }
            if (Request["action"] == "editsorttable")
            {
                sort.Visible = true;
                sorttable.Visible = false;
                add.Visible = false;
                actionsort.Text = "修改分类";
                sorttablename = "sorttable";
                indexsortname = "修改";
                if (name.Text == "")
                    readeditsort();
            }
            if (Request["action"] == "delsorttable")
            {
                sorttablename = "sorttable";
                indexsortname = "删除";
                aoshuosql.executesql("delete from " + sorttablename + " where docid=" + Session["docid"].ToString() + " and (id=" + sqlint(Request["id"]) + " or sortid=" + sqlint(Request["id"]) + ")");
                Response.Write("分类删除成功!");
                Response.Write("<script language=Javascript>location.href=\"index.aspx?action=" + indexsortname + "\";</script>");
            }
        }

        // Same gate and pattern for the productsort table.
        if (Session["purview"] == null || Session["purview"].ToString() == "0")
        {
            Response.Write("<script language=Javascript>alert('非法操作!请登录后台操作!');");
            Response.Write("window.parent.location=\"login.aspx\"</script>");
        }
        else if ((string)Session["rethan"] == "demo")
        {
            Response.Write("<script language=Javascript>alert('演示帐号不能管理栏目!');</script>");
            sort.Visible = false;
            return;
        }
        else
        {
            if (Request["action"] == "addproductsort")
            {
                sort.Visible = true;
                actionsort.Text = "添加产品分类";
                indexsortname = "添加";
                edit.Visible = false;
                sorttablename = "productsort";
                readsort();
            }
            if (Request["action"] == "productsort")
            {
                sort.Visible = false;
                sorttablename = "productsort";
                sorttablebt = "产品分类";
                editsortname = "editproductsort";
                delsortname = "delproductsort";
                readsorttable();
            }
            if (Request["action"] == "editproductsort")
            {
                sort.Visible = true;
                sorttable.Visible = false;
                add.Visible = false;
                actionsort.Text = "修改产品分类";
                sorttablename = "productsort";
                indexsortname = "修改";
                if (name.Text == "")
                    readeditsort();
            }
            if (Request["action"] == "delproductsort")
            {
                sorttablename = "productsort";
                indexsortname = "删除";
                aoshuosql.executesql("delete from " + sorttablename + " where docid=" + Session["docid"].ToString() + " and (id=" + sqlint(Request["id"]) + " or sortid=" + sqlint(Request["id"]) + ")");
                Response.Write("分类删除成功!");
                Response.Write("<script language=Javascript>location.href=\"index.aspx?action=" + indexsortname + "\";</script>");
            }
        }

        // Same gate and pattern for the newssort table.
        if (Session["purview"] == null || Session["purview"].ToString() == "0")
        {
            Response.Write("<script language=Javascript>alert('非法操作!请登录后台操作!');");
            Response.Write("window.parent.location=\"login.aspx\"</script>");
        }
        else if ((string)Session["rethan"] == "demo")
        {
            Response.Write("<script language=Javascript>alert('演示帐号不能管理栏目!');</script>");
            sort.Visible = false;
            return;
        }
        else
        {
            if (Request["action"] == "addnewssort")
            {
                sort.Visible = true;
                actionsort.Text = "添加新闻分类";
                indexsortname = "添加";
                edit.Visible = false;
                sorttablename = "newssort";
                readsort();
            }
            if (Request["action"] == "newssort")
            {
                sort.Visible = false;
                sorttablename = "newssort";
                sorttablebt = "新闻分类";
                editsortname = "editnewssort";
                delsortname = "delnewssort";
                readsorttable();
            }
            if (Request["action"] == "editnewssort")
            {
                sort.Visible = true;
                sorttable.Visible = false;
                add.Visible = false;
                actionsort.Text = "修改新闻分类";
                sorttablename = "newssort";
                indexsortname = "修改";
                if (name.Text == "")
                    readeditsort();
            }
            if (Request["action"] == "delnewssort")
            {
                sorttablename = "newssort";
                indexsortname = "删除";
                aoshuosql.executesql("delete from " + sorttablename + " where docid=" + Session["docid"].ToString() + " and (id=" + sqlint(Request["id"]) + " or sortid=" + sqlint(Request["id"]) + ")");
                Response.Write("分类删除成功!");
                Response.Write("<script language=Javascript>location.href=\"index.aspx?action=" + indexsortname + "\";</script>");
            }
        }

        // Last check before the op=ok handling, which none of the blocks above guard.
        if (Session["rethan"] == null)
        {
            Response.Write("<script language=Javascript>alert('非法操作!请登录后台操作!');window.parent.location=\"login.aspx\"</script>");
            return;
        }
        // Opens the add form with a parent already chosen: for example
        // ?op=ok&action=insertsort&id=7 fills the sort tree and selects the item whose value is
        // "7". The edit button stays hidden in every branch here.
        if (Request["op"] == "ok")
        {
            sort.Visible = true;
            edit.Visible = false;
            if (Request["action"] == "insertsort")
            {
                actionsort.Text = "添加栏目";
                indexsortname="添加";       
                sorttablename = "sort";
                readsort();
                attribute.SelectedValue = Request["id"];                        
            }
            else if (Request["action"] == "sortinsert")
            {
                actionsort.Text = "添加栏目";
                indexsortname = "添加分类";        
                sorttablename = "sorttable";
                readsort();
                attribute.SelectedValue = Request["id"];          
            }
            else if (Request["action"] == "sortedit")
            {
                actionsort.Text = "修改栏目" ;
                indexsortname="修改";
                sorttablename = "sorttable";
                readsort();
                attribute.SelectedValue = Request["id"];
            }
            else if (Request["action"] == "edit")
            {
                actionsort.Text = "修改栏目";
                indexsortname="修改";
                sorttablename = "sort";
                readsort();
                attribute.SelectedValue = Request["id"];
            }
        }
    }
    /// <summary>
    /// Doubles single quotes so text can sit inside a quoted SQL literal, e.g. O'Neil becomes
    /// O''Neil; null becomes an empty string.
    /// </summary>
    protected string sqlstr(string s)
    {
        if (s == null)
            return "";
        return s.Replace("'", "''");
    }
    /// <summary>
    /// TryParse leaves n at 0 for null, empty or non-numeric input such as "12abc", so the result
    /// is always a plain integer.
    /// </summary>
    protected int sqlint(string s)
    {
        int n;
        int.TryParse(s, out n);
        return n;
    }
    /// <summary>
    /// Appends to the dropdown: first a top-level entry with value 0, then each top-level row
    /// (sortid=0) followed by its whole subtree from chlid. Existing items are not cleared.
    /// </summary>
    protected void readsort()
    {
        OleDbDataReader oleadr;
        oleadr = aoshuosql.readsql("select id,name from " + sorttablename+" where docid="+Session["docid"].ToString()+" and sortid=0");
        attribute.Items.Add(new ListItem("顶级栏目","0"));
        while (oleadr.Read())
        {
            attribute.Items.Add(new ListItem(oleadr["name"].ToString(),oleadr["id"].ToString()));
            
            // Sets the parent for chlid and resets the indent so each top-level branch starts with
            // no prefix.
            sortid = int.Parse(oleadr["id"].ToString());
            i = "";
            chlid();
        }
        oleadr.Close();
    }
    /// <summary>
    /// Depth-first walk over the children of the current sortid. Each child is added and then
    /// recursed into, and each level keeps its reader open while deeper levels run.
    /// </summary>
    protected void chlid() //读取各级栏目
    {
        int id = 0;
        
        string ai = "";
        OleDbDataReader c;
        // The expression name+space(20) appends twenty spaces through the database's space
        // function; the column is read back under that same expression text.
        c = aoshuosql.readsql("select name+space(20),id,sortid from " + sorttablename+" where docid="+Session["docid"].ToString()+" and sortid=" + sortid + "");
        while (c.Read())
        {
            // id holds the previous sibling's sortid and starts at 0. For the first child of
            // parent 3, 3≠0, so i gets two more full-width spaces. Later siblings match id, so i
            // goes back to ai, the prefix the previous sibling used, undoing any growth from its
            // own recursion.
            if (int.Parse(c["sortid"].ToString()) == id)
                i = ai;
            else
                i += "　　";
            // The item text is the level prefix plus two more full-width spaces, so a first-level
            // child shows four of them before its name.
            attribute.Items.Add(new ListItem(i + "　　" + c["name+space(20)"].ToString(), c["id"].ToString()));
            // Recursion overwrites the shared sortid and i, so the local id and ai hold what the
            // next sibling needs for its comparison.
            sortid = int.Parse(c["id"].ToString());
            id = int.Parse(c["sortid"].ToString());
            ai = i;
            chlid();
        }
        c.Close();
    }
    /// <summary>
    /// The parent comes from attribute.Text, which for a DropDownList is the selected value. method
    /// is always written as 0, and docid comes from the session.
    /// </summary>
    protected void addsort()  //添加栏目。
    {
        aoshuosql.executesql("insert into " + sorttablename + "(name,enname,sortid,keywords,enkeywords,description,endescription,docid,method) values('" + sqlstr(name.Text.Trim())+"','"+sqlstr(enname.Text.Trim()) + "'," + sqlint(attribute.Text.ToString()) + ",'" + sqlstr(keywords.Text.Trim()) + "','" + sqlstr(enkeywords.Text.Trim()) + "','" + sqlstr(description.Text.Trim()) + "','" + sqlstr(endescription.Text.Trim()) + "'," + Session["docid"].ToString()+",0"+ ")");
        Response.Write("栏目添加成功!");
        // The success alert is followed by a redirect to index.aspx carrying indexsortname.
        Response.Write("<script language=Javascript>alert('栏目添加成功!'); location.href=\"index.aspx?action=" + indexsortname + "\";</script> ");
    }
    /// <summary>
    /// Builds an HTML table with a header row, then each top-level row and right after it that
    /// row's descendants from chlidsorttable. Text fields are HTML-encoded before output.
    /// </summary>
    protected void readsorttable() //读取栏目添加内容
    {
        OleDbDataReader oleadr;
        oleadr = aoshuosql.readsql("select id,name,enname,sortid,keywords,enkeywords,description,endescription from " + sorttablename + " where docid="+Session["docid"].ToString()+" and sortid=0");
        sorttablehtml = "<table width=100% border=0 cellpadding=3 cellspacing=1>";
        sorttablehtml += "<tr><td class=td_ahover align=center width=20%>"+sorttablebt+"</td><td class=td_ahover align=center>英文名称</td><td class=td_ahover align=center>关键字</td><td class=td_ahover align=center width=10%>修改</td><td class=td_ahover align=center width=10%>删除</td></tr>";
        while (oleadr.Read())
        {
            // The name link and the edit link both use editsortname; the delete link uses
            // delsortname.
            sorttablehtml += "<tr><td class=td_border><a href=?action=" + editsortname + "&id=" + oleadr["id"].ToString() + ">" + HttpUtility.HtmlEncode(oleadr["name"].ToString()) + "</a></td>";
            sorttablehtml += "<td class=td_border align=center>" + HttpUtility.HtmlEncode(oleadr["enname"].ToString()) + "</td>";
            sorttablehtml += "<td class=td_border align=center style=\"word-break:break-all; word-wrap:break-word;\">" + HttpUtility.HtmlEncode(oleadr["keywords"].ToString()) + "</td>";
            // The table parameter rides along in the link, but Page_Load picks the table from
            // action alone.
            sorttablehtml += "<td class=td_border align=center width=10%><a href=?table=" + sorttablename + "&action=" + editsortname + "&id=" + oleadr["id"].ToString() + ">修改</a></td>";
            sorttablehtml += "<td class=td_border align=center width=10%><a href=?action=" + delsortname + "&id=" + oleadr["id"].ToString() + ">删除</a></td></tr>";
            sortid = int.Parse(oleadr["id"].ToString());
            i = "";
            // Resets the indent so each top-level row's subtree starts with no prefix.
            chlidsorttable();
        }
        sorttablehtml += "</table>";
        sorttable.Text = sorttablehtml;
        
        sorttable.Visible = true;
        oleadr.Close();
    }
    /// <summary>
    /// Same depth-first walk and indent scheme as chlid, but the prefix goes before the name link
    /// in a table cell instead of into a list item.
    /// </summary>
    protected void chlidsorttable() //填写读取栏目添加内容和子sorttablehtml
    {       
        int id = 0;
        string ai = "";
        OleDbDataReader c;         
        c = aoshuosql.readsql("select id,name,enname,sortid,keywords,enkeywords,description,endescription from " + sorttablename + " where docid="+Session["docid"].ToString()+" and sortid=" + sortid + "");
        while (c.Read())
        {  
            // Same sibling test as in chlid: a repeated sortid restores the saved prefix, and a
            // new one deepens it.
            if (int.Parse(c["sortid"].ToString()) == id)
                i = ai;
            else
                i += "　　";
            sorttablehtml += "<tr><td class=td_border>" + i + "<a href=?action=" + editsortname + "&id=" + c["id"].ToString() + ">" + HttpUtility.HtmlEncode(c["name"].ToString()) + "</a></td>";
            sorttablehtml += "<td class=td_border align=center>" + HttpUtility.HtmlEncode(c["enname"].ToString()) + "</td>";
            sorttablehtml += "<td class=td_border align=center style=\"word-break:break-all; word-wrap:break-word;\">" + HttpUtility.HtmlEncode(c["keywords"].ToString()) + "</td>";
            sorttablehtml += "<td class=td_border align=center width=10%><a href=?table=" + sorttablename + "&action=" + editsortname + "&id=" + c["id"].ToString() + ">修改</a></td>";
            sorttablehtml += "<td class=td_border align=center width=10%><a href=?action=" + delsortname + "&id=" + c["id"].ToString() + ">删除</a></td></tr>";
            
            // Local id and ai keep this row's parent and prefix because the recursive call changes
            // the shared fields.
            sortid = int.Parse(c["id"].ToString());
            id = int.Parse(c["sortid"].ToString());
            ai = i;
            chlidsorttable();
        }
        c.Close();
    }
    /// <summary>
    /// Fills the parent dropdown first, then loads the text fields of the row named by the id
    /// request value within the current docid. The result of Read() is not checked before the
    /// fields are read.
    /// </summary>
    protected void readeditsort() //修改栏目之前。
    {       
        readsort();
        OleDbDataReader oleadr;
        oleadr = aoshuosql.readsql("select name,enname,keywords,enkeywords,description,endescription from " + sorttablename + " where Docid=" + Session["docid"].ToString() + " and id=" + sqlint(Request["id"]) + "");
        oleadr.Read();
        name.Text = oleadr["name"].ToString();
        enname.Text = oleadr["enname"].ToString();
        keywords.Text = oleadr["keywords"].ToString();
        enkeywords.Text = oleadr["enkeywords"].ToString();
        description.Text = oleadr["description"].ToString();
        endescription.Text = oleadr["endescription"].ToString();
        oleadr.Close();
    }
    /// <summary>
    /// Runs on postback after Page_Load; a blank or all-space name is turned back before any
    /// database work.
    /// </summary>
    protected void add_Click(object sender, EventArgs e)  //点击添加之后
    {
        if (name.Text.Trim()=="")
        {
            Response.Write("<script language=Javascript>alert('请输入栏目名称!');history.back();</script>");
            return;
        }
        jerquesort();
    }
    /// <summary>
    /// Same blank-name rule as add_Click, then the row is rewritten by updatesort.
    /// </summary>
    protected void edit_Click(object sender, EventArgs e)  //点击修改之后
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script language=Javascript>alert('请输入栏目名称!');history.back();</script>");
            return;
        }
        updatesort();
    }
    /// <summary>
    /// A name already used anywhere in this table for the same docid is rejected, whatever its
    /// parent. Only when no row matches does the insert go ahead, and the reader is closed after
    /// either outcome.
    /// </summary>
    protected void jerquesort()  //检查栏目是否存在。
    {
        OleDbDataReader oleadr;
        oleadr = aoshuosql.readsql("select id from " + sorttablename + " where docid="+Session["docid"].ToString()+" and name='"+sqlstr(name.Text.Trim())+"'");
        if (oleadr.Read())
            Response.Write("<script language=Javascript>alert('栏目已存在!');history.back();</script>");
        else
            jerqueattribetu();
        oleadr.Close();
    }
    /// <summary>
    /// The selected parent is parsed as an integer; whether it is 0 or not, addsort runs exactly
    /// once.
    /// </summary>
    protected void jerqueattribetu()
    {
        if (int.Parse(attribute.SelectedValue.Trim()) == 0)
        {
         
            addsort();
            return;
        }
        addsort();
    }

    /// <summary>
    /// 更新修改过后的栏目
    /// </summary>
  
    protected void updatesort()
    {
        // Rewrites every text field and the parent taken from the dropdown for the row whose id
        // comes from the request, limited to the current docid. A non-numeric id becomes 0.
        aoshuosql.executesql("update " + sorttablename + " set name='" + sqlstr(name.Text.Trim()) + "',enname='" + sqlstr(enname.Text.Trim()) + "',keywords='" + sqlstr(keywords.Text.Trim()) + "',enkeywords='" + sqlstr(enkeywords.Text.Trim()) + "',sortid=" + sqlint(attribute.Text) + ",description='" + sqlstr(description.Text.Trim()) + "',endescription='" + sqlstr(endescription.Text.Trim()) + "' where docid="+Session["docid"].ToString()+" and id=" + sqlint(Request["id"]) + "");
        Response.Write("栏目修改成功!");
        // Like addsort, this alerts and then redirects to index.aspx with indexsortname.
        Response.Write("<script language=Javascript>alert('栏目修改成功!');location.href=\"index.aspx?action=" + indexsortname + "\";</script>");
    }
}
