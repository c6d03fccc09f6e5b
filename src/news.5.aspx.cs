/*
 * Runs an admin page for news rows in an OLE DB database, and the "action" query value picks what
 * it does: show the add form, fill the edit form from one row, list rows page by page (optionally
 * by category) or delete a row. Category lists and the tree come from recursive queries over
 * newssort rows linked by attributeid, with the shared sortid field passing each parent id into
 * the next call. Add and edit both read the picwater setting, may save a thumbnail, may watermark
 * images found in the content, and then write the row. When the html box is ticked, they then
 * redirect to html.aspx. On the edit path, the thumbnail path is carried in Session["spic"] from
 * readnewid to updatenews.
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
using FredCK.FCKeditorV2;
using System.Text.RegularExpressions;
using valtaria;
public partial class admin_news : System.Web.UI.Page
{
    /// <summary>
    /// Helper used for every query (readsql, adaptersql, executesql) and for the image calls
    /// makepic, makewaterpic and makewaterfont.
    /// </summary>
    database db = new database();
    /// <summary>
    /// WHERE fragment that readnewstable appends to its select; empty lists every row, the newssort
    /// action starts it as "where sortid=N" and readchildsortid adds " or sortid=M" per descendant.
    /// </summary>
    public string condition = "";
    /// <summary>
    /// Shared cursor for the recursive category walks: each row's id is stored here just before
    /// recursing, so the callee queries that row's children; after a walk it holds the last id
    /// visited, not the starting one.
    /// </summary>
    public int sortid;
    /// <summary>
    /// One-based page number chosen by readnewstable and used to build its previous and next links.
    /// </summary>
    public int npage;
    /// <summary>
    /// Indentation prefix that chlid grows for nested drop-down labels; readsort resets it to empty
    /// for each top-level category.
    /// </summary>
    public string i;
    /// <summary>
    /// Converts any value through its string form; TryParse leaves 0 on failure, so null or "abc"
    /// gives 0 and "12" gives 12, and every id put into SQL passes through here.
    /// </summary>
    protected static int toid(object value)
    {
        int id;
        int.TryParse(Convert.ToString(value), out id);
        return id;
    }
    /// <summary>
    /// Doubles each single quote so the text fits inside a '...' SQL literal, e.g. O'Neil becomes
    /// O''Neil; null becomes an empty string.
    /// </summary>
    protected static string sqlsafe(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Requires an admin session with the news permission flag; otherwise it alerts, sends the
        // browser to adminmain.aspx and ends the response so no action below runs.
        if (Session["admin"] == null || Session["admin_news"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        // A "key" cookie of "no" makes the page write a notice box asking for a serial number and
        // stop before any control is filled.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        // Template choices must be loaded before readnewid sets kzmb.SelectedValue on the edit
        // path.
        readkzmb();
        // With no categories, readsort adds no items, so SelectedValue is empty and a link to the
        // category page is shown.
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            editnews.Visible = false;
            actionbt.Text = "添加新闻";
            readsort();
            if (sort.SelectedValue.ToString() == "")
            {
                sortts.Text = "<a style='color:#ff0000;font-weight:bold;' href='sort.aspx?action=addnewssort' >提示：您还没有添加分类！点击这里添加分类</a>";
            }
        }
        // Clearing condition makes readnewstable select every news row.
        if (Request["action"] == "news")
        {
            addedit.Visible = false;
            news.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            condition = "";
            readnewstable();
        }
        // The title box is empty only on the first load, so the row is read once; once it holds
        // text, posted edits are not overwritten by a reload on postback.
        if (Request["action"] == "edit")
        {
            news.Visible = false;
            addnews.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "修改新闻";
            if (titlel.Text == "")
            {
                readsort();
                readnewid();
                // The watermark box starts unticked when editing, so content images are not
                // processed again unless the user asks.
                makewater.Checked = false;
            }
        }
        if (Request["action"] == "del")
        {
            delnews();
        }
        // Unlike the newssort action, condition here is rebuilt inside readnewstable from the
        // sortid query value, and it covers only that one category.
        if (Request["action"] == "readpage")
        {
            addedit.Visible = false;
            news.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            readnewstable();
        }
        // Shows one category together with all its descendants: with category 3 having children 5
        // and 8, condition becomes "where sortid=3 or sortid=5 or sortid=8". The int.Parse call
        // needs a numeric sortid.
        if (Request["action"] == "newssort")
        {
            addedit.Visible = false;
            news.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            condition = "where sortid=" + toid(Request["sortid"]) + "";
            sortid = int.Parse(Request["sortid"].ToString());
            readchildsortid();
            readnewstable();
        }
    }
    /// <summary>
    /// Checks category, title and content in that order and alerts on the first empty one. It then
    /// inserts the row and may redirect to static generation; makehtml, finding no id in the query,
    /// uses the newest row.
    /// </summary>
    protected void addnews_Click(object sender, EventArgs e)
    {
        if (sort.Text == "")
        {
            Response.Write("<script>alert('所属分类不能为空！')</script>");
            return;
        }
        if (titlel.Text == "")
        {
            Response.Write("<script>alert('新闻标题不能为空！')</script>");
            return;
        }
        if (content.Value == "")
        {
            Response.Write("<script>alert('新闻内容不能为空！')</script>");
            return;
        }
        addnewss();
        if (html.Checked)
        {
            makehtml();
        }
    }
    /// <summary>
    /// Fills the category drop-down only on the first request. Each top-level row (attributeid=0)
    /// is added as "name~enname" with its id as value, and chlid then adds its subtree right after
    /// it, so the list is in depth-first order.
    /// </summary>
    protected void readsort()
    {
        if (IsPostBack) return;
        string sqlstr = "select * from newssort where attributeid=0";
        OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            sort.Items.Add(new ListItem(dr["name"] + "~" + dr["enname"], dr["id"].ToString()));
            sortid = int.Parse(dr["id"].ToString());
            i = "";
            chlid();
        }
        dr.Close();
    }
    /// <summary>
    /// Adds the children of the category in sortid and recurses into each one. The first child
    /// differs from aid (0), so the prefix grows by one pair of wide spaces; later siblings share
    /// the same attributeid, so i is reset to iid, the prefix the previous sibling used, which
    /// undoes the deeper prefix left by the recursion.
    /// </summary>
    protected void chlid()
    {
        int aid = 0;
        string iid = "";
        string sqlstr = "select * from newssort where attributeid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            if (int.Parse(dr["attributeid"].ToString()) != aid)
            {
                i = i + "　　";
            }
            else
            {
                i = iid;
            }
            // The "|－" marker and the indentation are stripped again in addnewss and updatenews
            // when the category name is taken from the item text.
            sort.Items.Add(new ListItem(i + "|－" + dr["name"] + "~" + dr["enname"], dr["id"].ToString()));
            sortid = int.Parse(dr["id"].ToString());
            aid = int.Parse(dr["attributeid"].ToString());
            iid = i;
            chlid();
        }
        dr.Close();
    }
    /// <summary>
    /// Builds the category tree: a root "all news" node linking to action=news, then one node per
    /// top-level category linking to action=newssort with its id, and chlidtree adds the
    /// descendants beneath each one.
    /// </summary>
    protected void readsorttree()
    {
        string sqlstr = "select * from newssort where attributeid=0";
        OleDbDataReader dr = db.readsql(sqlstr);
        TreeNode tn0 = new TreeNode();
        tn0.Text = "[ 全部新闻 ]";
        tn0.NavigateUrl = "news.aspx?action=news";
        sorttree.Nodes.Add(tn0);
        while (dr.Read())
        {
            TreeNode tn = new TreeNode();
            tn.Text = dr["name"].ToString();
            tn.NavigateUrl = "news.aspx?action=newssort&sortid=" + dr["id"] + "";
            sorttree.Nodes.Add(tn);
            sortid = int.Parse(dr["id"].ToString());
            chlidtree(tn);
        }
        dr.Close();
    }
    /// <summary>
    /// Adds each child of the category in sortid under the given node, then recurses with sortid
    /// set to that child, giving the same depth-first order as chlid.
    /// </summary>
    protected void chlidtree(TreeNode parenode)
    {
        string sqlstr = "select * from newssort where attributeid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            TreeNode tn = new TreeNode();
            tn.Text = dr["name"].ToString();
            tn.NavigateUrl = "news.aspx?action=newssort&sortid=" + dr["id"] + "";
            parenode.ChildNodes.Add(tn);
            sortid = int.Parse(dr["id"].ToString());
            chlidtree(tn);
        }
        dr.Close();
    }
    /// <summary>
    /// Page_Load has already added tree nodes on this request, so the tree is cleared before being
    /// rebuilt and expanded; ss_Click below does the same but collapses it.
    /// </summary>
    protected void zk_Click(object sender, EventArgs e)
    {
        sorttree.Nodes.Clear();
        readsorttree();
        sorttree.ExpandAll();
    }
    protected void ss_Click(object sender, EventArgs e)
    {
        sorttree.Nodes.Clear();
        readsorttree();
        sorttree.CollapseAll();
    }
    /// <summary>
    /// Loads every matching row into a DataTable, pages it in memory at 20 rows per page and writes
    /// the rows as HTML into the newstable control.
    /// </summary>
    protected void readnewstable()
    {
        //搜索结果处理
        string condition1 = "";
        // Carries the category into every paging link, encoded for use in an HTML attribute.
        if (Request["sortid"] != null)
        {
            condition1 = "&sortid=" + HttpUtility.HtmlAttributeEncode(Request["sortid"].ToString()) + "";
        }
        else
        {
            condition1 = "";
        }
        if (Request["action"] == "readpage" && Request["sortid"] != null)
        {
            condition = "where sortid=" + toid(Request["sortid"]) + "";
        }
        //end
        string sqlstr = "select * from news " + condition + "  order by id desc";
        DataTable dt = new DataTable();
        dt = db.adaptersql(sqlstr).Tables[0];
        // Page count rounds up: 45 rows gives 45/20 = 2 with remainder 5, so l = 3.
        int llen = dt.Rows.Count;
        int mlen = 20;
        int l = llen / mlen;
        if (llen % mlen > 0)
        {
            l += 1;
        }
        npage = 1;
        // The requested page is clamped into 1..l, so page=0 becomes 1 and page=9 with l=3 becomes
        // 3; the page parameter must be numeric.
        if (Request["action"] == "readpage")
        {
            if (int.Parse(Request["page"].ToString()) < 1)
            {
                npage = 1;
            }
            else if (int.Parse(Request["page"].ToString()) > l)
            {
                npage = l;
            }
            else
            {
                npage = int.Parse(Request["page"].ToString());
            }
        }
        // Fewer rows than one page always shows page 1.
        if (llen < mlen)
        {
            npage = 1;
        }
        // Row bounds for the page; page 3 of 45 rows gives i=40 and j=60, which is cut to 45, so
        // rows 40 to 44 are shown. This local i hides the field of the same name.
        int i = mlen * (npage - 1);
        int j = i + mlen;
        if (j > llen) j = llen;
        // Jump menu with one option per page, whose labels and page values count m from 0.
        string seleStr = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
        for (int m = 0; m < l; m++)
        {
            seleStr += "<option value='news.aspx?action=readpage&page=" + m + "" + condition1 + "'>" + m + "</option>";
        }
        seleStr += "</select>";
        newstable.Text = "<table class=\"adminhtmltable\" cellpadding=\"4\" cellspacing=\"1\" border=\"0\" style=\"background-color: #E0F5FE;\">";
        for (int k = i; k < j; k++)
        {
            // The title is padded to 100 characters and then cut to 25, so short titles get
            // trailing spaces and long ones are truncated. The stored font value is written to
            // both font-weight and font-style. The delete link asks for confirmation in the
            // browser first.
            newstable.Text = newstable.Text + "<tr bgcolor=\"#ffffff\" onMouseOver=\"this.className='over'\" onMouseOut=\"this.className='out'\"><td><a href=\"news.aspx?action=edit&id=" + dt.Rows[k]["id"] + "\">【" + dt.Rows[k]["sortname"].ToString() + "】<span style=\"color:" + dt.Rows[k]["color"].ToString() + ";font-weight:" + dt.Rows[k]["font"] + ";font-style:" + dt.Rows[k]["font"] + ";\">" + dt.Rows[k]["titlel"].ToString().PadRight(100).Remove(25) + "</span></a></td><td><a href=\"news.aspx?action=edit&id=" + dt.Rows[k]["id"] + "\">编辑</a></td><td><a href=\"news.aspx?action=del&id=" + dt.Rows[k]["id"] + "\" onclick=\"return confirm('删除将不可恢复，您真的要删除吗？')\">删除</a></td><td>" + dt.Rows[k]["cnhtml"].ToString() + "</td><td><a href='html.aspx?action=makelistid&table=news&id=" + dt.Rows[k]["id"] + "'>生成</td></tr>";
        }
        // Previous and next links use npage minus and plus one with no limits; an out-of-range
        // request is clamped when it reaches the readpage branch.
        newstable.Text = newstable.Text + "<tr bgcolor=\"#ffffff\"><td>&nbsp&nbsp新闻总数：" + llen.ToString() + "&nbsp&nbsp&nbsp&nbsp每页显示：" + mlen.ToString() + "&nbsp&nbsp<a href=\"news.aspx?action=readpage&page=1" + condition1 + "\">&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp首页</a><a href=\"news.aspx?action=readpage&page=" + (npage - 1) + "" + condition1 + "\">&nbsp&nbsp上一页&nbsp&nbsp</a><a href=\"news.aspx?action=readpage&page=" + (npage + 1) + "" + condition1 + "\">&nbsp&nbsp下一页&nbsp&nbsp</a><a href=\"news.aspx?action=readpage&page=" + l + "" + condition1 + "\">&nbsp&nbsp尾页&nbsp&nbsp" + seleStr + "</a></td><td></td><td></td><td></td><td></td></tr>" + "</table>";
    }
    /// <summary>
    /// Fills the edit form from the row with the query id; the result of Read is not checked, so a
    /// matching row is expected. hot and commend hold the "True"/"False" text that
    /// Checked.ToString() wrote.
    /// </summary>
    protected void readnewid()
    {
        string sqlstr = "select * from news where id=" + toid(Request["id"]) + "";
        OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        sort.SelectedValue = dr["sortid"].ToString();
        titlel.Text = dr["titlel"].ToString();
        entitlel.Text = dr["entitlel"].ToString();
        color.SelectedValue = dr["color"].ToString();
        font.SelectedValue = dr["font"].ToString();
        keywords.Text = dr["keywords"].ToString();
        enkeywords.Text = dr["enkeywords"].ToString();
        description.Text = dr["description"].ToString();
        endescription.Text = dr["endescription"].ToString();
        content.Value = dr["content"].ToString();
        encontent.Value = dr["encontent"].ToString();
        hot.Checked = bool.Parse(dr["hot"].ToString());
        commend.Checked = bool.Parse(dr["commend"].ToString());
        // No form field holds the thumbnail path, so it is parked in the session; updatenews
        // writes it back unless a new upload replaces it.
        Session["spic"] = dr["spic"].ToString();
        yxpx.Text = dr["yx"].ToString();
        kzmb.SelectedValue=dr["kzmb"].ToString();
        dr.Close();
    }
    /// <summary>
    /// Trims before checking, unlike addnews_Click, and does not check the category, which
    /// readnewid has already selected.
    /// </summary>
    protected void editnews_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script>alert('新闻标题不能为空！')</script>");
            return;
        }
        if (content.Value.Trim() == "")
        {
            Response.Write("<script>alert('新闻内容不能为空！')</script>");
            return;
        }
        updatenews();
        if (html.Checked)
        {
            makehtml();
        }
    }
    /// <summary>
    /// Deletes the row with the query id, then alerts and moves the browser to the full list by
    /// script.
    /// </summary>
    protected void delnews()
    {
        string sqlstr = "delete from news where id=" + toid(Request["id"]) + "";
        db.executesql(sqlstr);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='news.aspx?action=news'</script>");
    }
    /// <summary>
    /// Walks the subtree depth-first from sortid and appends " or sortid=id" for every descendant
    /// found.
    /// </summary>
    protected void readchildsortid()
    {
        string sqlstr = "select * from newssort where attributeid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            condition = condition + " or sortid=" + dr["id"] + " ";
            sortid = int.Parse(dr["id"].ToString());
            readchildsortid();
        }
        dr.Close();
    }
    /// <summary>
    /// Inserts a new row from the form. The picwater value is comma-separated: field 0 turns
    /// thumbnail processing on, field 3 turns content watermarking on, and field 4 chooses a text
    /// watermark over a picture; at least five fields are needed.
    /// </summary>
    protected void addnewss()
    {
        //读取水印设置
        string sqlstr = "select * from data where name='picwater'";
        OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        string ifwater = dr["values"].ToString().Split(',')[0];
        string uploadcheck = dr["values"].ToString().Split(',')[3];
        string ifwaterfont = dr["values"].ToString().Split(',')[4];
        dr.Close();
        //写入数据过程
        string spic = "";
        //修改、添加缩略图
        if (filepic.FileName.ToString() != "")
        {
            // The extension is the text after the last dot. Only gif, GIF, jpg and JPG pass, so
            // "Jpg" is rejected, and rejection returns before anything is written.
            string FileEextension = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (FileEextension != "gif" && FileEextension != "GIF" && FileEextension != "jpg" && FileEextension != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            DateTime current = DateTime.Now;
            // Names the upload with a timestamp down to the second and keeps the original
            // extension.
            string fileName = current.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + fileName) + "." + FileEextension + "");
            filepic.Dispose();
            spic = "/UpFile/" + fileName + "." + FileEextension + "";
            // When thumbnail processing is on, the stored path becomes whatever makepic returns
            // instead of the raw upload.
            if (ifwater == "True")
            {
                spic = db.makepic("/UpFile/" + fileName + "." + FileEextension + "");
            }
        }
        //end
        //水印过程
        bool makeblue = makewater.Checked;
        // Content images are watermarked only when the box is ticked and field 3 of the setting is
        // "True".
        if (makeblue.ToString() == "True" && uploadcheck == "True")
        {
            // Matches "/UpFile/" followed by the shortest run ending in a dot and three letters,
            // case-insensitive, e.g. "/UpFile/a/b.jpg". Each match is replaced in the HTML by the
            // path the helper returns; an exception for one image is swallowed, so that image
            // keeps its old path and the loop moves on.
            Regex r = new Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", RegexOptions.IgnoreCase);
            MatchCollection ms = r.Matches(content.Value);
            foreach (Match m in ms)
            {
                try
                {
                    if (ifwaterfont == "True")
                    {
                        content.Value = content.Value.Replace(m.Value.ToString(), db.makewaterfont(m.Value.ToString()));
                    }
                    else
                    {
                        content.Value = content.Value.Replace(m.Value.ToString(), db.makewaterpic(m.Value.ToString()));
                    }
                }
                catch
                {

                }
            }
            // Same processing for the English content field.
            Regex ren = new Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", RegexOptions.IgnoreCase);
            MatchCollection msn = ren.Matches(encontent.Value);
            foreach (Match mn in msn)
            {
                try
                {
                    if (ifwaterfont == "True")
                    {
                        encontent.Value = encontent.Value.Replace(mn.Value.ToString(), db.makewaterfont(mn.Value.ToString()));
                    }
                    else
                    {
                        encontent.Value = encontent.Value.Replace(mn.Value.ToString(), db.makewaterpic(mn.Value.ToString()));
                    }
                }
                catch
                {

                }
            }
        }
        //end
        sqlstr = "insert into news([sortname],[ensortname],[sortid],[titlel],[entitlel],[color],[font],[keywords],[enkeywords],[description],[endescription],[content],[encontent],[spic],[hot],[commend],[sj],[admin],[looknumber],[cnhtml],[enhtml],[yx],[kzmb])values('" + sqlsafe(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[0].ToString().Replace("~", "")) + "','" + sqlsafe(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[1].ToString().Replace("~", "")) + "','" + sqlsafe(sort.SelectedValue.Trim()) + "','" + sqlsafe(titlel.Text.Trim()) + "','" + sqlsafe(entitlel.Text.Trim()) + "','" + sqlsafe(color.SelectedValue.Trim()) + "','" + sqlsafe(font.SelectedValue.Trim()) + "','" + sqlsafe(keywords.Text.Trim()) + "','" + sqlsafe(enkeywords.Text.Trim()) + "','" + sqlsafe(description.Text.Trim()) + "','" + sqlsafe(endescription.Text.Trim()) + "','" + sqlsafe(content.Value.Trim()) + "','" + sqlsafe(encontent.Value.Trim()) + "','" + sqlsafe(spic) + "','" + hot.Checked.ToString() + "','" + commend.Checked.ToString() + "','" + DateTime.Now.ToString() + "','" + sqlsafe(Session["admin"].ToString()) + "','0','×','×','" + sqlsafe(yxpx.Text) + "','"+sqlsafe(kzmb.SelectedValue.ToString())+"')";
        db.executesql(sqlstr);
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，添加成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='news.aspx?action=add'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='news.aspx?action=news'>返回列表&nbsp;</a></td></tr></table>");
        // Replaces the button text with a script that hides the element "ae".
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    /// <summary>
    /// Updates the row with the query id. It works like addnewss, except a new thumbnail goes into
    /// Session["spic"], so without an upload the path loaded by readnewid is kept. Every update
    /// resets the view count to 0, both html columns to "×" and sj to the current time.
    /// </summary>
    protected void updatenews()
    {
        //读取水印配置
        string sqlstr = "select * from data where name='picwater'";
        OleDbDataReader dr = db.readsql(sqlstr);
        dr.Read();
        string ifwater = dr["values"].ToString().Split(',')[0];
        string uploadcheck = dr["values"].ToString().Split(',')[3];
        string ifwaterfont = dr["values"].ToString().Split(',')[4];
        dr.Close();
        //处理数据过程
        //修改、添加缩略图
        if (filepic.FileName.ToString() != "")
        {
            string FileEextension = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (FileEextension != "gif" && FileEextension != "GIF" && FileEextension != "jpg" && FileEextension != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            DateTime current = DateTime.Now;
            string fileName = current.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + fileName) + "." + FileEextension + "");
            filepic.Dispose();
            Session["spic"] = "/UpFile/" + fileName + "." + FileEextension + "";
            if (ifwater == "True")
            {
                Session["spic"] = db.makepic("/UpFile/" + fileName + "." + FileEextension + "");
            }
        }
        //end
        //水印过程
        bool makeblue = makewater.Checked;
        if (makeblue.ToString() == "True" && uploadcheck == "True")
        {
            Regex r = new Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", RegexOptions.IgnoreCase);
            MatchCollection ms = r.Matches(content.Value);
            foreach (Match m in ms)
            {
                try
                {
                    if (ifwaterfont == "True")
                    {
                        content.Value = content.Value.Replace(m.Value.ToString(), db.makewaterfont(m.Value.ToString()));
                    }
                    else
                    {
                        content.Value = content.Value.Replace(m.Value.ToString(), db.makewaterpic(m.Value.ToString()));
                    }
                }
                catch
                {
                }
            }
            Regex ren = new Regex(@"(/UpFile/)([\S\t]*?)(\.[a-z]{3})", RegexOptions.IgnoreCase);
            MatchCollection msn = ren.Matches(encontent.Value);
            foreach (Match mn in msn)
            {
                try
                {
                    if (ifwaterfont == "True")
                    {
                        encontent.Value = encontent.Value.Replace(mn.Value.ToString(), db.makewaterfont(mn.Value.ToString()));
                    }
                    else
                    {
                        encontent.Value = encontent.Value.Replace(mn.Value.ToString(), db.makewaterpic(mn.Value.ToString()));
                    }
                }
                catch
                {

                }
            }
        }
        //end
        sqlstr = "update news set [sortname]='" + sqlsafe(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[0].ToString().Replace("~", "")) + "',[ensortname]='" + sqlsafe(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[1].ToString().Replace("~", "")) + "',[sortid]='" + sqlsafe(sort.SelectedValue.Trim()) + "',[titlel]='" + sqlsafe(titlel.Text.Trim()) + "',[entitlel]='" + sqlsafe(entitlel.Text.Trim()) + "',[color]='" + sqlsafe(color.SelectedValue.Trim()) + "',[font]='" + sqlsafe(font.SelectedValue.Trim()) + "',[keywords]='" + sqlsafe(keywords.Text.Trim()) + "',[enkeywords]='" + sqlsafe(enkeywords.Text.Trim()) + "',[description]='" + sqlsafe(description.Text.Trim()) + "',[endescription]='" + sqlsafe(endescription.Text.Trim()) + "',[content]='" + sqlsafe(content.Value.Trim()) + "',[encontent]='" + sqlsafe(encontent.Value.Trim()) + "',[spic]='" + sqlsafe(Session["spic"].ToString()) + "',[hot]='" + hot.Checked.ToString() + "',[commend]='" + commend.Checked.ToString() + "',[sj]='" + DateTime.Now.ToString() + "',[admin]='" + sqlsafe(Session["admin"].ToString()) + "',[looknumber]='0',[cnhtml]='×',[enhtml]='×', [yx]='"+sqlsafe(yxpx.Text)+"',[kzmb]='"+sqlsafe(kzmb.SelectedValue.ToString())+"' where id=" + toid(Request["id"]) + "";
        db.executesql(sqlstr);
        // The success box links back to the current URL, encoded for use in the attribute.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，修改成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='" + HttpUtility.HtmlAttributeEncode(Request.Url.ToString()) + "'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='news.aspx?action=news'>返回列表&nbsp;</a></td></tr></table>");
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    /// <summary>
    /// Looks up the id and category needed by html.aspx, then sends the browser there by script.
    /// </summary>
    protected void makehtml()
    {
        //生成静态页面
        string id;
        string sortid;
        // No id in the query means the add path, so the highest id is used as the row just
        // inserted; on the edit path, only its category is read.
        if (Request["id"] == null)
        {
            //新闻生成
            string sqlstr = "select  top 1 * from news order by id desc";
            OleDbDataReader dr = db.readsql(sqlstr);
            dr.Read();
            id = dr["id"].ToString();
            sortid = dr["sortid"].ToString();
            dr.Close();
        }
        else
        {
            id = Request["id"];
            string sqlstr = "select * from news where id=" + toid(Request["id"]) + " order by id desc";
            OleDbDataReader dr = db.readsql(sqlstr);
            dr.Read();
            sortid = dr["sortid"].ToString();
            dr.Close();
        }
        Response.Write("<script>window.location.href='html.aspx?action=makeid&table=news&sortid=" + sortid + "&id=" + id + "';</script>");
        //end
    }
    /// <summary>
    /// Fills the extension-template list once. The first item has an empty value, so an empty kzmb
    /// column means that default; after it comes one item per kztemplet row in id order, with its
    /// url as the value.
    /// </summary>
    protected void readkzmb()
    {
        if (IsPostBack) return;
        string sqlstr = "select * from kztemplet order by id";
        OleDbDataReader dr = db.readsql(sqlstr);
        kzmb.Items.Add(new ListItem("系统默认",""));
        while (dr.Read())
        {
            kzmb.Items.Add(new ListItem(dr["name"].ToString(), dr["url"].ToString()));
        }
        dr.Close();
    }
}
