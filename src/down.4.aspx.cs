/*
 * Runs an admin page for download records. It checks the admin session and the "key" cookie, then
 * branches on the "action" query value to show the add form, the list with its category tree, or
 * the edit form, or to delete a row. Categories live in downsort as a tree linked by attributeid,
 * with 0 at the root; recursive walks use it to fill a drop-down, fill a TreeView, and build a
 * where clause. The add and edit buttons save uploads under UpFile, write the down row through
 * sqlstr and sqlnum, and may redirect to html.aspx. The recursive walks share the sortid and i
 * fields, so each call overwrites them.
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

public partial class admin_down : System.Web.UI.Page
{
    /// <summary>
    /// Database helper used by every query here: readsql returns a reader, adaptersql returns a
    /// DataSet, and executesql runs a statement.
    /// </summary>
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Shared cursor for the recursive category walks. Callers set it to a parent id before
    /// recursing, and each level then overwrites it with the child it is visiting.
    /// </summary>
    public int sortid;
    /// <summary>
    /// One-based page number that readdowntable settles on after clamping.
    /// </summary>
    public int npage;
    /// <summary>
    /// Indent prefix that chlid builds up and restores while it walks the category tree.
    /// </summary>
    public string i;
    /// <summary>
    /// Where clause appended to the list query by readdowntable; an empty string lists every row.
    /// </summary>
    public string condition;
    public string pic;
    protected void Page_Load(object sender, EventArgs e)
    {
        //判断登录
        if (Session["admin"] == null || Session["admin_down"].ToString() == "False")
        {
            // Without an admin session, or with the download right stored as "False", the page
            // writes an alert and a redirect to adminmain.aspx and ends the response, so no action
            // below runs.
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        // When the "key" cookie holds "no", a notice box is written and the method returns before
        // any action branch runs.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        // The template list is filled before the action branches, so readdownid can assign
        // kzmb.SelectedValue on the edit path.
        readkzmb();
        //添加
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            editdown.Visible = false;
            actionbt.Text = "添加下载文件";
            // When the list is empty, SelectedValue is "", which means no category was read, so a
            // link to the category page is shown instead.
            readsort();
            if (sort.SelectedValue.ToString() == "")
            {
                sortts.Text = "<a style='color:#ff0000;font-weight:bold;' href='sort.aspx?action=adddownsort' >提示：您还没有添加分类！点击这里添加分类</a>";
            }

        }
        //读页面
        if (Request["action"] == "down")
        {
            addedit.Visible = false;
            this.down.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            // Clearing the condition makes readdowntable list downloads from every category.
            condition = "";
            readdowntable();
        }
        //编辑
        if (Request["action"] == "edit")
        {
            this.down.Visible = false;
            adddown.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "修改下载文件";
            // An empty name box marks the first visit to the edit form. Fields are loaded from the
            // row only then, so a postback from editdown_Click keeps the user's edits instead of
            // reloading the stored values.
            if (name.Text == "")
            {
                readsort();
                readdownid();
            }
        }
        //删除
        if (Request["action"] == "del")
        {
            deldown();
        }
        //读页面
        if (Request["action"] == "readpage")
        {
            addedit.Visible = false;
            this.down.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            // The condition is left unset here; readdowntable rebuilds it from sortid alone, so
            // paging inside a category covers only that category and not its descendants.
            readdowntable();
        }
        //读栏目
        if (Request["action"] == "downsort")
        {
            addedit.Visible = false;
            this.down.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            // The clause starts with the chosen category, and readchildsortid then appends one "
            // or sortid=" term per descendant. For example, category 3 with child 5, which has
            // child 7, gives "where sortid=3 or sortid=5 or sortid=7".
            condition = "where sortid=" + sqlnum(Request["sortid"]) + "";
            sortid = int.Parse(Request["sortid"].ToString());
            readchildsortid();
            readdowntable();
        }
    }
    //添加栏目下拉菜单
    protected void readsort()
    {
        // On a postback the items come back from view state, so reading them again would duplicate
        // them. Root categories are those with attributeid 0. Each one is added as "name~enname"
        // with its id as the value, and then its subtree is listed.
        if (IsPostBack) return;
        string sql = "select * from downsort where attributeid=0";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {
            sort.Items.Add(new ListItem(dr["name"].ToString() + "~" + dr["enname"].ToString(), dr["id"].ToString()));
            sortid = int.Parse(dr["id"].ToString());
            // The indent is reset for each root, so every subtree starts with no prefix.
            i = "";
            chlid();
        }
        dr.Close();
    }
    protected void chlid()
    {
        // a remembers the previous row's parent id and b the indent used for it; together they let
        // sibling rows restore their indent after a deeper recursion has lengthened i.
        int a = 0;
        string b = "";
        string sql = "select * from downsort where attributeid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {
            // Example: under root 1, the first child has attributeid 1, which differs from a = 0,
            // so i gains one double full-width space. Its own children lengthen i again during the
            // recursion. The next child of 1 matches a = 1, so i is reset to b, the first child's
            // indent.
            if (int.Parse(dr["attributeid"].ToString()) != a)
            {
                i = i + "　　";
            }
            else
            {
                i = b;
            }
            // The indent and the "|－" marker are later removed by Trim and Replace in adddowns and
            // editdowns, and the "~" split there recovers both names.
            sort.Items.Add(new ListItem(i + "|－" + dr["name"].ToString() + "~" + dr["enname"].ToString(), dr["id"].ToString()));
            sortid = int.Parse(dr["id"].ToString());
            a = int.Parse(dr["attributeid"].ToString());
            b = i;
            // sortid was just set to this row's id, so the recursive call lists this row's
            // children before the loop moves on to the next sibling.
            chlid();
        }
        dr.Close();
    }
    protected void readsorttree()
    {
        string sql = "select * from downsort where attributeid=0";
        OleDbDataReader dr = db.readsql(sql);
        TreeNode node1 = new TreeNode();
        // The first node links to the unfiltered list; each category node links to the downsort
        // action with its id.
        node1.Text = "[ 全部下载 ]";
        node1.NavigateUrl = "down.aspx?action=down";
        sorttree.Nodes.Add(node1);
        while (dr.Read())
        {
            TreeNode node = new TreeNode();
            node.Text = dr["name"].ToString();
            node.NavigateUrl = "down.aspx?action=downsort&sortid=" + dr["id"].ToString() + "";
            sorttree.Nodes.Add(node);
            sortid = int.Parse(dr["id"].ToString());
            // Children are attached under this node, so the tree gets its depth from nesting
            // rather than from a text prefix.
            chlidtree(node);
        }
        dr.Close();
    }
    protected void chlidtree(TreeNode parenode)
    {
        string sql = "select * from downsort where attributeid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {
            TreeNode node = new TreeNode();
            node.Text = dr["name"].ToString();
            node.NavigateUrl = "down.aspx?action=downsort&sortid=" + dr["id"].ToString() + "";
            parenode.ChildNodes.Add(node);
            sortid = int.Parse(dr["id"].ToString());
            // Depth-first, like chlid: sortid is moved to the child before recursing, and every
            // descendant becomes a nested node.
            chlidtree(node);
        }
        dr.Close();
    }

    //读下载列表
    protected void readdowntable()
    {
        string canshu = "";
        if (Request["sortid"] != null)
        {
            // The sortid is carried into every paging link so that paging stays inside the
            // category. It is HTML-attribute encoded because it is placed inside href values.
            canshu = "&sortid=" + HttpUtility.HtmlAttributeEncode(Request["sortid"].ToString()) + "";
        }
        else
        {
            canshu = "";
        }
        if (Request["action"] == "readpage" && Request["sortid"] != null)
        {
            // On paging requests the filter is rebuilt from the raw sortid alone, through sqlnum.
            condition = "where sortid=" + sqlnum(Request["sortid"].ToString()) + "";
        }
        string sql = "select * from down " + condition + " order by id desc";
        DataTable dt = new DataTable();
        // Every matching row is loaded into memory, and the page slice is taken from the DataTable
        // below.
        dt = db.adaptersql(sql).Tables[0];
        int rc = dt.Rows.Count;
        int ps = 20;
        // Integer division, rounded up by the remainder check. For example, 45 rows at 20 per page
        // gives 2 plus 1, so 3 pages; 0 rows gives 0 pages.
        int sp = rc / ps;
        if (rc % ps > 0)
        {
            sp = sp + 1;
        }
        npage = 1;
        // Only paging requests read "page". The value is clamped into 1..sp, so page=9 with 3
        // pages becomes 3.
        if (Request["action"] == "readpage")
        {
            if (int.Parse(Request["page"].ToString()) < 1)
            {
                npage = 1;
            }
            else if (int.Parse(Request["page"].ToString()) > sp)
            {
                npage = sp;
            }
            else
            {
                npage = int.Parse(Request["page"].ToString());
            }
        }
        // Fewer rows than one page forces page 1. With no rows this also undoes the clamp to sp =
        // 0, which would otherwise make startset negative.
        if (rc < ps)
        {
            npage = 1;
        }
        // Example: page 3 of 45 rows gives startset 40 and endset 60, clipped to 45, so rows 40 to
        // 44 are shown.
        int startset = ps * (npage - 1);
        int endset = startset + ps;
        if (endset > rc)
        {
            endset = rc;
        }

        //生成选择页数
        string ss = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
        int chi = 0;
        // Options run from 0 to sp-1, and each value is its number used as page; a page below 1 is
        // clamped to 1 on the next request.
        for (chi = 0; chi < sp; chi++)
        {
            ss = ss + "<option value='down.aspx?action=readpage&page=" + chi + "" + canshu + "'>" + chi + "</option>";
        }
        ss = ss + "</select>";

        //表格内容
        downtable.Text = "<table class=\"adminhtmltable\" cellpadding=\"4\" cellspacing=\"1\" border=\"0\" style=\"background-color: #E0F5FE;\">";
        int tp = 0;
        for (tp = startset; tp < endset; tp++)
        {
            // PadRight(100) followed by Remove(25) cuts every name to exactly 25 characters, so
            // short names do not throw and long ones are truncated. The cnhtml column is shown as
            // stored.
            downtable.Text = downtable.Text + "<tr bgcolor=\"#ffffff\" onMouseOver=\"this.className='over'\" onMouseOut=\"this.className='out'\"><td><a href=\"down.aspx?action=edit&id=" + dt.Rows[tp]["id"].ToString() + "\">【" + dt.Rows[tp]["sortname"].ToString() + "】" + dt.Rows[tp]["name"].ToString().PadRight(100).Remove(25) + "</a></td><td><a href=\"down.aspx?action=edit&id=" + dt.Rows[tp]["id"].ToString() + "\">编辑</a></td><td><a href=\"down.aspx?action=del&id=" + dt.Rows[tp]["id"].ToString() + "\" onclick=\"return confirm('删除将不可恢复，您真的要删除吗？')\">删除</a></td><td>" + dt.Rows[tp]["cnhtml"].ToString() + "</td><td><a href='html.aspx?action=makelistid&table=down&id=" + dt.Rows[tp]["id"].ToString() + "'>生成</td></tr>";
        }
        // The previous and next links use npage∓1 without bounds; the clamp above turns page 0
        // into 1 and any page past the end into sp.
        downtable.Text = downtable.Text + "<tr bgcolor=\"#ffffff\"><td>&nbsp&nbsp下载总数：" + dt.Rows.Count.ToString() + "&nbsp&nbsp&nbsp&nbsp每页显示：" + ps.ToString() + "&nbsp&nbsp<a href=\"down.aspx?action=readpage&page=1" + canshu + "\">&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp首页</a><a href=\"down.aspx?action=readpage&page=" + (npage - 1) + "" + canshu + "\">&nbsp&nbsp上一页&nbsp&nbsp</a><a href=\"down.aspx?action=readpage&page=" + (npage + 1) + "" + canshu + "\">&nbsp&nbsp下一页&nbsp&nbsp</a><a href=\"down.aspx?action=readpage&page=" + sp + "" + canshu + "\">&nbsp&nbsp尾页&nbsp&nbsp" + ss + "</a></td><td></td><td></td><td></td><td></td></tr>";
        downtable.Text = downtable.Text + "</table>";
    }
    //添加下载文件
    protected void adddown_Click(object sender, EventArgs e)
    {
        // Category, name and file are required only when adding; the edit path keeps the stored
        // file when no new one is given.
        if (sort.SelectedValue.Trim() == "")
        {
            Response.Write("<script>alert('文件分类不能为空！');</script>");
            return;
        }
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('文件名称不能为空！');</script>");
            return;
        }
        //判断是否为空
        if (file.FileName.ToString() == "")
        {
            Response.Write("<script>alert('上传文件不能空！')</script>");
            return;
        }
        adddowns();
        //判断是否生成静态
        if (html.Checked)
        {
            makehtml();
        }
    }
    //读编辑信息
    protected void readdownid()
    {
        // A non-numeric id becomes 0 through sqlnum.
        string sql = "select * from down where id=" + sqlnum(Request["id"]) + "";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        // This assignment needs the items that readsort added just before it is called.
        sort.SelectedValue = dr["sortid"].ToString();
        name.Text = dr["name"].ToString();
        enname.Text = dr["enname"].ToString();
        keywords.Text = dr["keywords"].ToString();
        enkeywords.Text = dr["enkeywords"].ToString();
        description.Text = dr["description"].ToString();
        endescription.Text = dr["endescription"].ToString();
        banben.Text = dr["banben"].ToString();
        enbanben.Text = dr["enbanben"].ToString();
        daxiao.Text = dr["daxiao"].ToString();
        endaxiao.Text = dr["endaxiao"].ToString();
        pingtai.Text = dr["pingtai"].ToString();
        enpingtai.Text = dr["enpingtai"].ToString();
        language.Text = dr["language"].ToString();
        enlanguage.Text = dr["enlanguage"].ToString();
        content.Value = dr["content"].ToString();
        encontent.Value = dr["encontent"].ToString();
        // Stored as "True" or "False", the strings that Checked.ToString() writes in adddowns and
        // editdowns.
        hot.Checked = bool.Parse(dr["hot"].ToString());
        commend.Checked = bool.Parse(dr["commend"].ToString());
        // The stored file and picture paths are kept in session, so editdowns can write them back
        // when no new upload is given.
        Session["filename"] = dr["filename"].ToString();
        Session["spic"] = dr["spic"].ToString();
        yxpx.Text = dr["yx"].ToString();
        kzmb.SelectedValue = dr["kzmb"].ToString();
        dr.Close();
    }
    //修改下载文件
    protected void editdown_Click(object sender, EventArgs e)
    {
        editdowns();
        //判断是否生成静态
        if (html.Checked)
        {
            makehtml();
        }
    }
    //删除下载文件
    protected void deldown()
    {
        // Only the down row is deleted by this statement. The script then redirects the browser to
        // the list.
        string sql = "delete  from down where id=" + sqlnum(Request["id"]) + "";
        db.executesql(sql);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='down.aspx?action=down'</script>");
    }
    //展开
    protected void zk_Click(object sender, EventArgs e)
    {
        // Page_Load has already built the tree on this postback for list actions, so the nodes are
        // cleared before rebuilding to avoid a second copy.
        sorttree.Nodes.Clear();
        readsorttree();
        sorttree.ExpandAll();
    }
    //收缩
    protected void ss_Click(object sender, EventArgs e)
    {
        sorttree.Nodes.Clear();
        readsorttree();
        sorttree.CollapseAll();
    }
    //读取子id
    protected void readchildsortid()
    {
        string sql = "select * from downsort where attributeid=" + sortid + "";
        OleDbDataReader dr = db.readsql(sql);
        while (dr.Read())
        {
            // Each descendant adds an " or" term to the clause begun in Page_Load, depth-first in
            // the same way as chlid.
            condition = condition + " or sortid=" + dr["id"].ToString() + " ";
            sortid = int.Parse(dr["id"].ToString());
            readchildsortid();
        }
        dr.Close();
    }
    //添加下载
    protected void adddowns()
    {
        string spicpath = "";
        string filepath = "";
        string picwater = "";
        string sql = "select * from data where name='picwater'";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        // The picwater row's "values" field is comma-separated. Item 0 set to "True" turns on the
        // watermark, and db.makepic's return value is then stored as the picture path.
        picwater = dr["values"].ToString().Split(',')[0];
        string wzwater = dr["values"].ToString().Split(',')[3];
        string wzc = dr["values"].ToString().Split(',')[4];
        dr.Close();
        //判断上传
        if (filepic.FileName.ToString() != "")
        {
            // The extension is the text after the last dot. A name with no dot yields the whole
            // name, which then fails the check. Only all-lower and all-upper spellings match, so
            // "Jpg" is rejected.
            string filepicuzm = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (filepicuzm != "gif" && filepicuzm != "GIF" && filepicuzm != "jpg" && filepicuzm != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            DateTime dtime = DateTime.Now;
            // The yyyyMMddHHmmss stamp gives a 14-digit file name. The picture and the download
            // file differ by extension, so they do not collide within the same second.
            string time = dtime.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + time + "") + "." + filepicuzm + "");
            filepic.Dispose();
            spicpath = "/UpFile/" + time + "." + filepicuzm + "";
            if (picwater == "True")
            {
                spicpath = db.makepic("/UpFile/" + time + "." + filepicuzm + "");
            }
        }
        //判断文件格式
        string fileuzm = file.FileName.Substring(file.FileName.LastIndexOf(".") + 1);
        if (fileuzm != "rar" && fileuzm != "RAR" && fileuzm != "zip" && fileuzm != "ZIP" && fileuzm != "exe" && fileuzm != "EXE" && fileuzm != "rmvb" && fileuzm != "RMVB" && fileuzm != "rm" && fileuzm != "RM" && fileuzm != "text" && fileuzm != "TEXT")
        {
            Response.Write("<script>alert('上传失败，系统只能上传rar,zip,exe,rmvb,rm,text格式文件')</script>");
            return;
        }
        DateTime ftime = DateTime.Now;
        string ftimestr = ftime.ToString("yyyyMMddHHmmss");
        file.PostedFile.SaveAs(Server.MapPath("../UpFile/" + ftimestr + "") + "." + fileuzm + "");
        file.Dispose();
        filepath = "/UpFile/" + ftimestr + "." + fileuzm + "";
        string ssql = "insert into down([sortname],[ensortname],[sortid],[name],[enname],[keywords],[enkeywords],[description],[endescription],[banben],[enbanben],[daxiao],[endaxiao],[pingtai],[enpingtai],[language],[enlanguage],[filename],[content],[encontent],[spic],[hot],[commend],[sj],[admin],[looknumber],[cnhtml],[enhtml],[yx],[kzmb])values('" + sqlstr(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[0].ToString().Replace("~", "")) + "','" + sqlstr(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[1].ToString().Replace("~", "")) + "','" + sqlstr(sort.SelectedValue.Trim()) + "','" + sqlstr(name.Text.Trim()) + "','" + sqlstr(enname.Text.Trim()) + "','" + sqlstr(keywords.Text.Trim()) + "','" + sqlstr(enkeywords.Text.Trim()) + "','" + sqlstr(description.Text.Trim()) + "','" + sqlstr(endescription.Text.Trim()) + "','" + sqlstr(banben.Text.Trim()) + "','" + sqlstr(enbanben.Text.Trim()) + "','" + sqlstr(daxiao.Text.Trim()) + "','" + sqlstr(endaxiao.Text.Trim()) + "','" + sqlstr(pingtai.Text.Trim()) + "','" + sqlstr(enpingtai.Text.Trim()) + "','" + sqlstr(language.Text.Trim()) + "','" + sqlstr(enlanguage.Text.Trim()) + "','" + filepath + "','" + sqlstr(content.Value.Trim()) + "','" + sqlstr(encontent.Value.Trim()) + "','" + spicpath + "','" + hot.Checked.ToString() + "','" + commend.Checked.ToString() + "','" + DateTime.Now.ToString() + "','" + sqlstr(Session["admin"].ToString()) + "','0','×','×','" + sqlstr(yxpx.Text) + "','" + sqlstr(kzmb.SelectedValue.ToString()) + "')";
        db.executesql(ssql);
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，添加成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='down.aspx?action=add'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='down.aspx?action=down'>返回列表&nbsp;</a></td></tr></table>");
        // After a successful add, actionbt's text becomes a script that hides the element named
        // ae.
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    //修改下载
    protected void editdowns()
    {
        string sql = "select * from data where name='picwater'";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        // Same watermark settings as in adddowns; items 3 and 4 are read in the same way.
        string picwater = dr["values"].ToString().Split(',')[0];
        string wzwater = dr["values"].ToString().Split(',')[3];
        string wzc = dr["values"].ToString().Split(',')[4];
        dr.Close();
        //判断图片
        if (filepic.FileName.ToString() != "")
        {
            string filepicuzm = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (filepicuzm != "gif" && filepicuzm != "GIF" && filepicuzm != "jpg" && filepicuzm != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            DateTime dtime = DateTime.Now;
            string time = dtime.ToString("yyyyMMddHHmmss");
            filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + time + "") + "." + filepicuzm + "");
            filepic.Dispose();
            // A new picture replaces the session path that readdownid stored; without an upload,
            // that stored path is written back unchanged.
            Session["spic"] = "/UpFile/" + time + "." + filepicuzm + "";
            if (picwater == "True")
            {
                Session["spic"] = db.makepic("/UpFile/" + time + "." + filepicuzm + "");
            }
        }
        //判断文件格式
        if (file.FileName.ToString() != "")
        {
            string fileuzm = file.FileName.Substring(file.FileName.LastIndexOf(".") + 1);
            if (fileuzm != "rar" && fileuzm != "RAR" && fileuzm != "zip" && fileuzm != "ZIP" && fileuzm != "exe" && fileuzm != "EXE" && fileuzm != "rmvb" && fileuzm != "RMVB" && fileuzm != "rm" && fileuzm != "RM" && fileuzm != "text" && fileuzm != "TEXT")
            {
                Response.Write("<script>alert('上传失败，系统只能上传rar,zip,exe,rmvb,rm,text格式文件')</script>");
                return;
            }
            DateTime ftime = DateTime.Now;
            string ftimestr = ftime.ToString("yyyyMMddHHmmss");
            file.PostedFile.SaveAs(Server.MapPath("../UpFile/" + ftimestr + "") + "." + fileuzm + "");
            file.Dispose();
            // Same rule for the download file: the path from readdownid survives when nothing is
            // uploaded.
            Session["filename"] = "/UpFile/" + ftimestr + "." + fileuzm + "";
        }
        // Besides the edited fields, the update resets looknumber to 0, sets cnhtml and enhtml
        // back to "×", and stamps sj with the current time.
        string ssql = "update down set [sortname]='" + sqlstr(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[0].ToString().Replace("~", "")) + "',[ensortname]='" + sqlstr(sort.SelectedItem.Text.Trim().Replace("|－", "").Split('~')[1].ToString().Replace("~", "")) + "',[sortid]='" + sqlstr(sort.SelectedValue.Trim()) + "',[name]='" + sqlstr(name.Text.Trim()) + "',[enname]='" + sqlstr(enname.Text.Trim()) + "',[keywords]='" + sqlstr(keywords.Text.Trim()) + "',[enkeywords]='" + sqlstr(enkeywords.Text.Trim()) + "',[description]='" + sqlstr(description.Text.Trim()) + "',[endescription]='" + sqlstr(endescription.Text.Trim()) + "',[banben]='" + sqlstr(banben.Text.Trim()) + "',[enbanben]='" + sqlstr(enbanben.Text.Trim()) + "',[daxiao]='" + sqlstr(daxiao.Text.Trim()) + "',[endaxiao]='" + sqlstr(endaxiao.Text.Trim()) + "',[pingtai]='" + sqlstr(pingtai.Text.Trim()) + "',[enpingtai]='" + sqlstr(enpingtai.Text.Trim()) + "',[language]='" + sqlstr(language.Text.Trim()) + "',[enlanguage]='" + sqlstr(enlanguage.Text.Trim()) + "',[filename]='" + sqlstr(Session["filename"].ToString()) + "',[content]='" + sqlstr(content.Value.Trim()) + "',[encontent]='" + sqlstr(encontent.Value.Trim()) + "',[spic]='" + sqlstr(Session["spic"].ToString()) + "',[hot]='" + hot.Checked.ToString() + "',[commend]='" + commend.Checked.ToString() + "',[sj]='" + DateTime.Now.ToString() + "',[admin]='" + sqlstr(Session["admin"].ToString()) + "',[looknumber]='0',[cnhtml]='×',[enhtml]='×',[yx]='" + sqlstr(yxpx.Text) + "',[kzmb]='" + sqlstr(kzmb.SelectedValue.ToString()) + "' where id=" + sqlnum(Request["id"]) + "";
        db.executesql(ssql);
        // The "back" link points to the current URL, HTML-attribute encoded because it is placed
        // inside href.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，修改成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='down.aspx?action=down'>返回列表&nbsp;</a></td></tr></table>");
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    //生成当前页面的静态
    protected void makehtml()
    {
        string id;
        string sortid;
        // Without an id in the request (the add path), the row with the highest id is taken as the
        // one just inserted. With an id (the edit path), only its sortid is looked up.
        if (Request["id"] == null)
        {
            string sql = "select  top 1 * from down order by id desc";
            OleDbDataReader dr = db.readsql(sql);
            dr.Read();
            id = dr["id"].ToString();
            sortid = dr["sortid"].ToString();
            dr.Close();
        }
        else
        {
            id = Request["id"];
            string sql = "select * from down where id=" + sqlnum(Request["id"]) + " order by id desc";
            OleDbDataReader dr = db.readsql(sql);
            dr.Read();
            sortid = dr["sortid"].ToString();
            dr.Close();
        }
        // Static generation is handed to html.aspx through a client-side redirect that passes the
        // table name, sortid and id.
        Response.Write("<script>window.location.href='html.aspx?action=makeid&table=down&sortid=" + sortid + "&id=" + id + "';</script>");
    }
    //添加、编辑内容时的模板
    protected void readkzmb()
    {
        // Items survive postbacks through view state, so the list is filled once. The first entry
        // has an empty value, which is stored as kzmb when no template is chosen.
        if (IsPostBack) return;
        string sql = "select * from kztemplet order by id";
        OleDbDataReader dr = db.readsql(sql);
        kzmb.Items.Add(new ListItem("系统默认", ""));
        while (dr.Read())
        {
            // Each template shows its name and uses its url as the value that is saved into kzmb.
            kzmb.Items.Add(new ListItem(dr["name"].ToString(), dr["url"].ToString()));
        }
        dr.Close();
    }
    //SQL字符串转义
    protected string sqlstr(string value)
    {
        if (value == null)
        {
            // A null value becomes an empty SQL string.
            return "";
        }
        // Doubling single quotes keeps the value inside its '...' literal; for example, it's
        // becomes it''s.
        return value.Replace("'", "''");
    }
    //SQL数字参数过滤
    protected string sqlnum(string value)
    {
        int n;
        // Only values that parse as an int are passed through. TryParse accepts surrounding spaces
        // and a sign, so " -7" gives "-7".
        if (int.TryParse(value, out n))
        {
            return n.ToString();
        }
        // Null, empty or non-numeric input gives "0", so id clauses always receive a number.
        return "0";
    }
}
