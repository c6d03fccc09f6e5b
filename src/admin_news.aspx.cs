/*
 * Runs a news admin page scoped to the user id held in Session["uid"], after session checks that
 * can redirect to reg.aspx. The "ac" query value picks the mode: list news with a category tree,
 * open the edit form for one item, delete an item, or filter the list by category. The tree and
 * the category drop-down are built recursively from ex_class rows, and the recursion shares the
 * sortid and i fields as cursors. Add and update validate the form, may save an uploaded picture
 * and rewrite image paths in both editors, then write through SQL built by string concatenation.
 * readnewid must fill the form and Session["title"] before updatenews writes them back.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Profile;
using valtaria;
using ralbelia;
using FredCK.FCKeditorV2;
using System.Text.RegularExpressions;


/// <summary>
/// Web Forms page class; the protected control fields are bound to the markup by name, so renaming
/// one means changing the .aspx too.
/// </summary>
public class admin_news : System.Web.UI.Page
{
    protected Image Image1;
    protected Label actionbt;
    protected CheckBox hot;
    protected CheckBox commend;
    protected DropDownList sort;
    protected TextBox titlel;
    protected DropDownList color;
    protected DropDownList font;
    protected TextBox entitlel;
    protected TextBox keywords;
    protected TextBox enkeywords;
    protected TextBox description;
    protected TextBox endescription;
    protected FCKeditor content;
    protected FCKeditor encontent;
    protected FileUpload filepic;
    protected CheckBox makewater;
    protected Button addnews;
    protected Button editnews;
    protected Literal javaaction;
    protected Panel addedit;
    protected TreeView sorttree;
    protected Literal newstable;
    protected Button zk;
    protected Button ss;
    protected Panel news;
    protected HtmlForm form1;

    /// <summary>
    /// WHERE clause text that Page_Load builds and readnewstable appends to its select. When it is
    /// left empty the list query has no where clause at all.
    /// </summary>
    public string condition = "";
    valtaria.database d = new database();
    ralbelia.dalvinex dalvinex = new dalvinex();
    /// <summary>
    /// Guard checks run first; each one that ends with return stops the page before any ac branch.
    /// Several ac branches can match only one value at a time, but they are plain ifs, so their
    /// order is also the order of side effects.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Two keys are checked: one with a dot before the host name and one without. Either
        // returning "1" writes a redirect script.
        if (dalvinex.readurl("whmcsurl." + HttpContext.Current.Request.Url.Host.ToString()) == "1")
        {
            Response.Write("试用版禁止修改，详情请咨询www.vendor.example");
            Response.Write("<script>window.location.href='reg.aspx';</script>");
            return;
        }
        if (dalvinex.readurl("whmcsurl" + HttpContext.Current.Request.Url.Host.ToString()) == "1")
        {
            Response.Write("未更新注册码");
            Response.Write("<script>window.location.href='reg.aspx?uid=" + Session["uid"].ToString() + "';</script>");
        }
        if (Session["check"] == null || Session["check"].ToString() == "0")
        {
            Response.Write("注册码问题！");
            Response.Write("<script>window.location.href='reg.aspx';</script>");
            return;
        }
        // Reached only when Session["check"] is set and not "0"; an empty uid stops here with a
        // message.
        if (Session["uid"].ToString() == "")
        {
            Response.Write("请先登录!");
            return;
        }

        // Stores the return address with this user's uid and lm=8 for other pages to use.
        Session["back"] = "/admin_news.aspx?uid=" + Session["uid"].ToString() + "&lm=8";
        if (Request["ac"]=="change")
        {
            addedit.Visible = true;
            editnews.Visible = false ;
            actionbt.Text = "更改新闻";
            readsort(); 
        }
        // List mode: hides the form, shows all of this user's news, and builds the category tree
        // collapsed.
        if (Request["ac"]=="no" )
        {
            addedit.Visible = false;
            this.news.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            condition = " where uid=" + Session["uid"].ToString() + " ";
            readnewstable();
        }
        // Edit form for the record named by the aid parameter; the add button is hidden so only
        // editnews can submit.
        if (Request["ac"] == "print")
        {
            this.news.Visible = false;
            addnews.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "印刷";
            // The stored record is loaded only while the title box is empty. On a postback the
            // posted title is already there, so the user's edits are not overwritten before
            // editnews_Click runs.
            if (titlel.Text == "")
            {
                readsort();
                readnewid();
                makewater.Checked = false;
            }
        }
        if (Request["ac"] == "delo")
        {
            delnews();
        }
        // Shows the list with condition left empty, so every row of ex_news is selected.
        if (Request["ac"] == "del")
        {
            addedit.Visible = false;
            this.news.Visible = true;
            readsorttree();
            sorttree.CollapseAll(); 
            readnewstable();
        }
        // Category filter. The clicked category's sortid starts the condition, and readchildsortid
        // then appends an OR term for each descendant category. int.Parse throws if sortid is
        // missing or not a number.
        if (Request["ac"] == "edit")
        {
            addedit.Visible = false; 
            this.news.Visible = true;
            readsorttree();
            sorttree.CollapseAll(); 
            condition = " where uid=" + Session["uid"].ToString() + " and sortid=" + int.Parse(Request["sortid"].ToString()).ToString();
            // Sets the recursion seed before readchildsortid, which reads this field.
            sortid = int.Parse(Request["sortid"].ToString());
            
            readchildsortid() ;
            readnewstable();
        }
    }
    
    /// <summary>
    /// Checks run in order: category, then title, then editor content. Only the first failure is
    /// reported, and nothing is saved unless all three pass.
    /// </summary>
    protected void addnews_Click(object sender, EventArgs e)
    {
        if (sort.Text == "")
        {

            Response.Write("栏目不能为空");
        }
        else
        {

            if (titlel.Text == "")
            {
                Response.Write("新闻标题不能为空");
            }
            else
            {
                if (content.Value == "")
                {
                    Response.Write("新闻内容不能为空");
                }
                else
                {

                    addnewss();

                }
            }


        }
    }
    
    /// <summary>
    /// Fills the category drop-down. Each news category row gets an item "cInCome~ctype" with cid
    /// as its value, followed by its descendants. Every item text contains '~', and addnewss and
    /// updatenews depend on that when they split it.
    /// </summary>
    protected void readsort()
    {
        string readsortsql = "select * from ex_class where uid=" + Session["uid"].ToString() + " and cclass='news'";
        OleDbDataReader r = d.readsql(readsortsql);
        while (r.Read())
        {
            sort.Items.Add(new ListItem(r["cInCome"].ToString()+"~"+r["ctype"].ToString(), r["cid"].ToString())) ;
            sortid = int.Parse(r["cid"].ToString());
            // Resets the indent prefix before each root so the prefixes from one branch do not
            // carry into the next.
            i = "";
            chlid();

        }
        r.Close();
    }
    /// <summary>
    /// Recursion cursor shared by readsort, chlid, readsorttree, chlidtree and readchildsortid.
    /// Each one writes the current row's cid here just before it descends. A child query is built
    /// from this value when its method starts, so overwriting it later does not affect a reader
    /// that is already open.
    /// </summary>
    public int sortid = 0;
    /// <summary>
    /// Page number shown by readnewstable, counting from 1.
    /// </summary>
    public int npage = 0;    
    /// <summary>
    /// Adds every descendant of the category in sortid, each prefixed with dashes for its depth. c
    /// holds the previous row's fatherid. The first child at a level has a fatherid that differs
    /// from c (0), so a dash is appended to i. Later siblings share that fatherid, so i is reset to
    /// oldi and any dashes added by the deeper recursion are dropped. Example: the children of
    /// category 5 both show "-" plus "--", and their own children show "--" plus "--".
    /// </summary>
    protected void chlid()
    {

        int c = 0;
        string oldi = "";
        String childsql = "select * from ex_class where uid=" + Session["uid"].ToString() + " and fatherid=" + sortid;
        OleDbDataReader r = d.readsql(childsql);
        while (r.Read())
        {

            if (int.Parse(r["fatherid"].ToString()) != c)
            {
                i += "-";
            }
            else
            {
                i = oldi;
            }
            sort.Items.Add(new ListItem(i + "--" + r["cInComeparent"] + "~" + r["ctype"], r["cid"].ToString()));

            sortid = int.Parse(r["cid"].ToString());
            c = int.Parse(r["fatherid"].ToString());
            oldi = i;
            chlid();
        }
        r.Close();
    }
    /// <summary>
    /// Dash prefix shared across the chlid recursion; readsort clears it for each root.
    /// </summary>
    public string i;
    
    /// <summary>
    /// Builds the tree in two parts. A fixed root node links to ?ac=change. Then each top-level
    /// category (fatherid=0) links to ?ac=edit&amp;sortid=cid, which Page_Load turns into a
    /// filtered list, and its subtree is added by chlidtree.
    /// </summary>
    protected void readsorttree()
    {
        string readsortsql = "select * from ex_class where uid=" + Session["uid"].ToString() + " and fatherid=0 and cclass='news'";
        OleDbDataReader r = d.readsql(readsortsql);
        TreeNode n0 = new TreeNode();
        n0.Text = "全部";
        n0.NavigateUrl = "?ac=change";
        sorttree.Nodes.Add(n0);
        while(r.Read())
        {
            TreeNode n = new TreeNode();
            n.Text = r["ctype"].ToString();
            n.NavigateUrl = "?ac=edit&sortid=" + r["cid"].ToString();
            sorttree.Nodes.Add(n);

            sortid = int.Parse(r["cid"].ToString());
            chlidtree(n);

        }
        r.Close();
        
       
    }
    /// <summary>
    /// Adds the children of the category in sortid under parenode, then recurses into each child to
    /// build the full subtree depth-first.
    /// </summary>
    protected void chlidtree(TreeNode parenode)
    {
        String childsql = "select * from ex_class where uid=" + Session["uid"].ToString() + " and fatherid=" + sortid.ToString() + "";
        OleDbDataReader r = d.readsql(childsql);
        while (r.Read())
        {
            TreeNode n = new TreeNode();
            n.Text = r["ctype"].ToString();
            n.NavigateUrl = "?ac=edit&sortid=" + r["cid"].ToString();
            parenode.ChildNodes.Add(n);
            sortid = int.Parse(r["cid"].ToString());
            chlidtree(n);
        }
        r.Close();
    }  
    
    /// <summary>
    /// Clears the tree before rebuilding so the nodes already filled in during Page_Load or from
    /// view state are not added a second time; then expands every node.
    /// </summary>
    protected void zk_Click(object sender, EventArgs e)
    {
        sorttree.Nodes.Clear();
        readsorttree();
        sorttree.ExpandAll();
        
    }
    /// <summary>
    /// Same rebuild as zk_Click, but leaves every node collapsed.
    /// </summary>
    protected void ss_Click(object sender, EventArgs e)
    {
        sorttree.Nodes.Clear();
        readsorttree();
        sorttree.CollapseAll();
        
    }
    /// <summary>
    /// Loads every matching row, newest id first, and renders one page of 20 as an HTML table in
    /// newstable, plus a pager.
    /// </summary>
    protected void readnewstable()
    {
        int total = 0, pagesize = 0, pagecount = 0, start = 0, end = 0, j = 0;
        string page = "";
        string selectsql = "select * from ex_news " + condition + " Order by ID DESC";
        DataTable newstabledata = new DataTable();
        newstabledata = d.adaptersql(selectsql).Tables[0];
        total = newstabledata.Rows.Count;
        pagesize = 20;
        // Integer division, then one page is added whenever the quotient is positive. For 45 rows:
        // 45/20 = 2, so pagecount is 3. For 15 rows: 0, so pagecount stays 0.
        pagecount = total / pagesize;
        if (total / pagesize > 0)
        {
            pagecount++;
        }
        npage = 1;
        // This branch runs only when np is exactly "+1". int.Parse reads that as 1, and the result
        // is then capped at pagecount.
        if (Request["np"] == "+1")
        {
            if (int.Parse(Request["np"].ToString()) < 1)
            {
                npage = 1;
            }
            else
            {
                if (int.Parse(Request["np"].ToString()) > pagecount)
                {
                    npage = pagecount;
                }
                else
                {
                    npage = int.Parse(Request["np"].ToString());
                }
            }
        }
        // With fewer than 20 rows, the page is forced to 1 so that start is 0.
        if (total < pagesize)
        {
            npage = 1;
        }
        // Rows for the page form a half-open range. For npage 2 and 45 rows: start 20, end 40. For
        // npage 3: start 40, end 45 after the cap.
        start = pagesize * (npage - 1);
        end = start + pagesize;
        if (end > total)
        {
            end = total;
        }
        page = "<select name=ws onChange=" + '"' + "window.open(this.options[this.selectedIndex].value,'_self')" + '"' + ">";
        // Pager options run from 0 to pagecount-1; each one reloads with ?ac=change and that np.
        for (j = 0; j < pagecount; j++)
        {
            page += "  <option value='?ac=change&np=" + j + "'>" + j + "</option>";
        }
        page += "</select>    ";
        newstable.Text = "<TABLE cellSpacing=0 cellPadding=1 width='99%' border=0>";
        // The loop variable i is a local that hides the field named i.
        for (int i = start; i < end; i++)
        {
            // The title links to ?ac=print&aid=id, which opens the edit form, and the delete link
            // uses ?ac=delo. The ncolor value goes straight into the link's style.
            newstable.Text = newstable.Text + " <TR align='center' background='/images/admin_bg_1.gif'><TD width='5%'>" + newstabledata.Rows[i]["id"].ToString()
                + "</TD><TD width='15%'>" + newstabledata.Rows[i]["nsortname"].ToString()
                + "</TD><TD width='10%'>" + newstabledata.Rows[i]["ntype"].ToString()
                + "</TD><TD width='35%'><a href='?ac=print&aid=" + newstabledata.Rows[i]["id"].ToString()
                + "' style='color:" + newstabledata.Rows[i]["ncolor"].ToString()
                + "'>" + newstabledata.Rows[i]["ntitlel"].ToString().PadRight(100).Remove(25)
                + "</a></TD><TD width='20%'>" + newstabledata.Rows[i]["ntime"].ToString()
                + "</TD><TD width='15%'><a href='?ac=delo&aid=" + newstabledata.Rows[i]["id"].ToString()
                + "'>删除</a></TD></TR>";
        }
        newstable.Text = newstable.Text + " <TR><TD colspan='7'>共" + total.ToString() + "条新闻 每页" + pagesize.ToString()
            + "条 <a href='?ac=change&np=" + (npage - 1) + "'>上页</a> <a href='?ac=change&np=" + (npage + 1)
            + "'>下页</a> 共" + pagecount + "页 " + page + "</TD></TR>";
        newstable.Text += "</TABLE>";
    }
    /// <summary>
    /// Fills the edit form from the user's row with id aidvalue(). The result of Read is not
    /// checked, so that row must exist. SelectedValue must match an existing drop-down item, which
    /// is why readsort runs first in the print branch.
    /// </summary>
    protected void readnewid()
    {
        string editsql = "select * from ex_news where uid=" + Session["uid"].ToString() + " and id=" + aidvalue();
        OleDbDataReader editsqldata = d.readsql(editsql);
        editsqldata.Read();
        sort.SelectedValue = editsqldata["sortid"].ToString();
        titlel.Text = editsqldata["ntitlel"].ToString();
        entitlel.Text = editsqldata["nentitlel"].ToString();
        color.SelectedValue = editsqldata["ncolor"].ToString();
        font.SelectedValue = editsqldata["nfont"].ToString();
        keywords.Text = editsqldata["keywords"].ToString();
        enkeywords.Text = editsqldata["enkeywords"].ToString();
        description.Text = editsqldata["description"].ToString();
        endescription.Text = editsqldata["endescription"].ToString();
       content.Value = editsqldata["ncontent"].ToString();
       encontent.Value = editsqldata["encontent"].ToString();
       // bool.Parse accepts only text like "True" or "False". addnewss and updatenews store the
       // checkbox state in exactly that form.
       hot.Checked = bool.Parse(editsqldata["hot"].ToString());
      commend.Checked = bool.Parse(editsqldata["commend"].ToString());
      // Kept in the session because the form has no field for it; updatenews writes this value
      // back unchanged.
      Session["title"] = editsqldata["title"].ToString();
      editsqldata.Close();
    }

    /// <summary>
    /// Same checks as addnews_Click, but with trimmed values, so whitespace-only input counts as
    /// empty. The category is not checked here.
    /// </summary>
    protected void editnews_Click(object sender, EventArgs e)
{
    if (titlel.Text.Trim() == "")
    {
        Response.Write("标题不能为空");
    }
    else
    {
        if (content.Value.Trim() == "")
        {
            Response.Write("内容不能为空");
        }
        else
        {

            updatenews();
        }
    }
}
    /// <summary>
    /// Deletes only when both the uid and id match, then sends the browser back to the list. A
    /// missing or non-numeric aid becomes 0 in aidvalue.
    /// </summary>
    protected void delnews()
    {
        string delsql = "delete from ex_news where uid=" + Session["uid"].ToString() + " and id=" + aidvalue();
        d.executesql(delsql);
        Response.Write("删除新闻");
        Response.Write("<script>window.location.href='/admin_news.aspx?lm=8&ac=change';</script>");
        
    }
    /// <summary>
    /// Walks the subtree under sortid depth-first and adds " or sortid=cid" for each descendant, so
    /// the list also shows news filed in subcategories.
    /// </summary>
    protected void readchildsortid()
    {
        string childsql = "select cid from ex_class where uid=" + Session["uid"].ToString() + " and fatherid=" + sortid.ToString() + "";
        OleDbDataReader r = d.readsql(childsql);
        while (r.Read())
        {
            condition += " or sortid=" + r["cid"].ToString() + " "; sortid = int.Parse(r["cid"].ToString());
            readchildsortid();
        }
        r.Close();


    }

    /// <summary>
    /// Reads settings from the first news category row of this user. cIncome is split on commas and
    /// must have at least five parts. Part 0 equal to "1" passes the uploaded picture through
    /// d.makepic. Part 3 equal to "1" allows image rewriting in the editors. Part 4 equal to "font"
    /// selects makewaterfont instead of makewaterpic.
    /// </summary>
    protected void addnewss()
    {
        string nnew = "";
        string nfilename = "";
        string acsql = "select * from ex_class where uid=" + Session["uid"].ToString() + " and cclass='news'";
        OleDbDataReader r = d.readsql(acsql);
        r.Read();
        string cint0 = r["cIncome"].ToString().Split(',')[0];
        string ctemplate = r["cIncome"].ToString().Split(',')[3];
        string ctemplateindex = r["cIncome"].ToString().Split(',')[4];
        r.Close();
        if (filepic.FileName.ToString() != "")
        {
            // The extension is the text after the last dot, or the whole name if there is no dot.
            // The comparison is case-sensitive, so "photo.JPG" is rejected.
            nfilename = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (nfilename != "jpg" && nfilename != "gif" && nfilename != "png" && nfilename != "bmp")
            {
                Response.Write("图片格式不正确");
                return;
            }
            DateTime oldTime = DateTime.Now;
            // The file name comes from the current time to the second, for example
            // 20240131235959.png, inside the user's upload folder.
            string newTime = oldTime.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("/upload/" + Session["uid"].ToString() + "/" + newTime) + "." + nfilename);
            filepic.Dispose();
            // nnew holds the stored path of the picture. When no file is posted it stays empty,
            // and the new row gets an empty nnew.
            nnew = "/upload/" + Session["uid"].ToString() + "/" + newTime + "." + nfilename;
            if (cint0 == "1")
            {
                nnew = d.makepic("/upload/" + Session["uid"].ToString() + "/" + newTime + "." + nfilename);
            }
        }
        // Comparing the ToString() text to "True" is the same as testing Checked.
        if (makewater.Checked.ToString() == "True")
        {
            if (ctemplate == "1")
            {
                // The pattern matches "/e/iframe/upload/" and the word characters after it,
                // stopping at the first dot or slash. The matches come from the text as it was
                // before the loop, so the replacements inside the loop do not change which paths
                // are visited.
                foreach (Match a in new Regex(@"/e/iframe/upload/\w*", RegexOptions.IgnoreCase).Matches(content.Value))
                {
                    // Example with uid 7 and a match "/e/iframe/upload/abc": the text
                    // "/upload/7/e/iframe/upload/abc" is replaced by the path the helper returns.
                    // If the helper throws, the empty catch leaves that path unchanged and moves
                    // on to the next match.
                    try
                    {
                        if (ctemplateindex == "font")
                        {
                            content.Value = content.Value.Replace("/upload/" + Session["uid"].ToString() + a.Value, d.makewaterfont("/upload/" + Session["uid"].ToString() + a.Value));
                        }
                        else
                        {
                            content.Value = content.Value.Replace("/upload/" + Session["uid"].ToString() + a.Value, d.makewaterpic("/upload/" + Session["uid"].ToString() + a.Value));
                        }
                    }
                    catch
                    {
                    }
                }
                // The same rewriting is done for the English editor's content.
                foreach (Match a in new Regex(@"/e/iframe/upload/\w*", RegexOptions.IgnoreCase).Matches(encontent.Value))
                {
                    try
                    {
                        if (ctemplateindex == "font")
                        {
                            encontent.Value = encontent.Value.Replace("/upload/" + Session["uid"].ToString() + a.Value, d.makewaterfont("/upload/" + Session["uid"].ToString() + a.Value));
                        }
                        else
                        {
                            encontent.Value = encontent.Value.Replace("/upload/" + Session["uid"].ToString() + a.Value, d.makewaterpic("/upload/" + Session["uid"].ToString() + a.Value));
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        // nsortname and ntype are the parts before and after '~' in the selected item text, with
        // two fixed marker words removed. Every value in quotes passes through sqlstr. uid is
        // written without quotes as a number, and the same uid is also stored as nlaster.
        string insertsql = "insert into ex_news"+
                    "(nsortname,ntype,sortid,ntitlel,nentitlel,ncolor,nfont,keywords,enkeywords,"+
        "description,endescription,ncontent,encontent,nnew,hot,commend,ntime,uid,nlaster)values" +
                    "('" + sqlstr(sort.SelectedItem.Text.Trim().Replace("一级菜单",
                    "").Split('~')[0].ToString().Replace("二级菜单",""))
        + "','" + sqlstr(sort.SelectedItem.Text.Trim().Replace("二级菜单",
                    "").Split('~')[1].ToString().Replace("一级菜单", "")) + "','"
        + sqlstr(sort.SelectedValue.Trim()) + "','"
        + sqlstr(titlel.Text.Trim()) + "','" + sqlstr(entitlel.Text.Trim()) + "','" + sqlstr(color.SelectedValue.Trim())
        + "','" + sqlstr(font.SelectedValue.Trim()) + "','" + sqlstr(keywords.Text.Trim()) + "','" +
        sqlstr(enkeywords.Text.Trim()) + "','" + sqlstr(description.Text.Trim()) + "','" + 
        sqlstr(endescription.Text.Trim()) + "','" + sqlstr(content.Value.Trim()) + "','"
        + sqlstr(encontent.Value.Trim()) + "','" + sqlstr(nnew) + "','" + hot.Checked + "','" 
        + commend.Checked
        + "','" + DateTime.Now.ToString() + "'," + Session["uid"].ToString()
        + ",'" + Session["uid"].ToString() + "')";

            // After the insert the form keeps its values, and only the heading label changes.
            d.executesql(insertsql);
            Response.Write("<script>alert('添加成功!');</script>");
            actionbt.Text = "添加新闻";
    }

    /// <summary>
    /// Same upload and image handling as addnewss, but the picture path is kept in Session["file"]
    /// rather than a local variable.
    /// </summary>
    protected void updatenews()
    {
        string cint0 = "";
        string ctemplate = "";
        string ctemplateindex = "";
        string nnew;
        string acsql = "select * from ex_class where uid=" + Session["uid"].ToString() + " and cclass='news'";
        OleDbDataReader r = d.readsql(acsql);
        r.Read();
        cint0 = r["cInCome"].ToString().Split(',')[0];
        ctemplate = r["cInCome"].ToString().Split(',')[3];
        ctemplateindex = r["cInCome"].ToString().Split(',')[4];
        r.Close();
        string file = "";
        if (filepic.FileName.ToString() != "")
        {
            file = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (file != "jpg" && file != "gif" && file != "png" && file != "bmp")
            {
                Response.Write("图片格式不正确");
                return;
            }
            DateTime time = DateTime.Now;
            nnew = time.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("/upload/" + Session["uid"].ToString() + "/" + nnew) + "." + file);
            filepic.Dispose();
            // Session["file"] persists across requests. When no file is posted, the update writes
            // whatever path an earlier upload left there. Session["file"] must already be set, or
            // ToString throws.
            Session["file"] = "/upload/" + Session["uid"].ToString() + "/" + nnew + "." + file;
            if (cint0 == "1")
            {
                Session["file"] = d.makepic("/upload/" + Session["uid"].ToString() + "/" + nnew + "." + file);
            }
        }
        if (makewater.Checked.ToString() == "True")
        {
            if (ctemplate == "1")
            {
                foreach (Match a in new Regex(@"/e/iframe/upload/\w*", RegexOptions.IgnoreCase).Matches(content.Value))
                {
                    try
                    {
                        if (ctemplateindex == "font")
                        {
                            content.Value = content.Value.Replace("/upload/" + Session["uid"].ToString() + a.Value, d.makewaterfont("/upload/" + Session["uid"].ToString() + a.Value));
                        }
                        else
                        {
                            content.Value = content.Value.Replace("/upload/" + Session["uid"].ToString() + a.Value, d.makewaterpic("/upload/" + Session["uid"].ToString() +a.Value));
                        }
                    }
                    catch
                    {
                    }
                }
                foreach (Match a in new Regex(@"/e/iframe/upload/\w*", RegexOptions.IgnoreCase).Matches(encontent.Value))
                {
                    try
                    {
                        if (ctemplateindex == "font")
                        {
                            encontent.Value = encontent.Value.Replace("/upload/" + Session["uid"].ToString() + a.Value, d.makewaterfont("/upload/" + Session["uid"].ToString() + a.Value));
                        }
                        else
                        {
                            encontent.Value = encontent.Value.Replace("/upload/" + Session["uid"].ToString() + a.Value, d.makewaterpic("/upload/" + Session["uid"].ToString() + a.Value));
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        // The where clause limits the update to this user's row with id aidvalue(). title is
        // written back from the Session value that readnewid stored.
        string editsql = "update ex_news set nsortname='" + sqlstr(sort.SelectedItem.Text.Trim().Replace("一级菜单", "").Split('~')[0].ToString().Replace("二级菜单", ""))
            + "',ntype='" + sqlstr(sort.SelectedItem.Text.Trim().Replace("二级菜单", "").Split('~')[1].ToString().Replace("一级菜单", ""))
            + "',sortid='" + sqlstr(sort.SelectedValue.Trim())
            + "',ntitlel='" + sqlstr(titlel.Text.Trim()) + "',nentitlel='" + sqlstr(entitlel.Text.Trim())
            + "',ncolor='" + sqlstr(color.SelectedValue.Trim()) + "',nfont='" + sqlstr(font.SelectedValue.Trim())
    + "',keywords='" + sqlstr(keywords.Text.Trim()) + "',enkeywords='" + sqlstr(enkeywords.Text.Trim()) + "',"
    + "description='" + sqlstr(description.Text.Trim()) + "',endescription='" + sqlstr(endescription.Text.Trim()) + "',"
    + "ncontent='" + sqlstr(content.Value.Trim()) + "',encontent='" + sqlstr(encontent.Value.Trim()) + "',nnew='"
    + sqlstr(Session["file"].ToString()) + "',"
    + "hot='" + hot.Checked + "',commend='" + commend.Checked + "',"
    + "lasttime='" + DateTime.Now.ToString() + "',nlaster='" + Session["uid"].ToString() + "',"
    + "title='" + sqlstr(Session["title"].ToString()) + "'"
    + " where uid =" + Session["uid"].ToString() + " and id=" + aidvalue();
        d.executesql(editsql);
        // JavaScriptStringEncode escapes the current URL so it can sit inside the quoted script
        // string; the reload then shows the saved values.
        Response.Write("<script>alert('更改成功!');window.location.href='" + HttpUtility.JavaScriptStringEncode(HttpContext.Current.Request.Url.AbsoluteUri) + "';</script>");
        actionbt.Text = "更改新闻";
    }

    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted SQL literal: "O'Brien" becomes
    /// "O''Brien". A null input throws.
    /// </summary>
    protected string sqlstr(string s)
    {
        return s.Replace("'", "''");
    }

    /// <summary>
    /// Returns the aid parameter as a plain integer string. A missing or non-numeric value, such as
    /// "12abc", yields "0", so the SQL built with it gets only digits and an optional minus sign.
    /// </summary>
    protected string aidvalue()
    {
        int aid = 0;
        int.TryParse(Request["aid"], out aid);
        return aid.ToString();
    }
}
