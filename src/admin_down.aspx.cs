/*
 * Runs an admin page for download entries. After the session checks, Page_Load picks a mode from
 * the query string and shows either the entry form or a paged listing with a category tree. The
 * category drop-down and tree are built by recursive methods that share the sortid field as a
 * cursor, each running one query per node through con. Adding and editing save uploads under names
 * built from the current time, then build one statement from the form fields, escaped by sqltext
 * and sqlid, and run it with con.executesql. Editing relies on readdownid having put the record's
 * existing file and picture paths in session.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_down : System.Web.UI.Page
{
    /// <summary>
    /// con is the only data access used here: readsql returns an OleDbDataReader that each caller
    /// closes, adaptersql returns a set whose first table is read, and executesql runs a statement.
    /// </summary>
    valtaria.database con = new valtaria.database();
    ralbelia.dalvinex yam = new ralbelia.dalvinex();
    /// <summary>
    /// sortid is a cursor shared by the recursive category walkers: each sets it to the current
    /// row's id just before recursing, so after any walk it holds the last id visited. npage holds
    /// the page that readdowntable shows.
    /// </summary>
    public int sortid, npage;
    /// <summary>
    /// i is the indent prefix that chlid builds up. condition is the listing query text that
    /// Page_Load and readchildsortid assemble before readdowntable runs it.
    /// </summary>
    public string i, condition, pic;
    /// <summary>
    /// usedspace grows in kilobytes across jckj's recursion and is never reset, so jckj must run
    /// only once per request; totalspace comes from readdj.
    /// </summary>
    private double usedspace, totalspace;
    protected void Page_Load(object sender, EventArgs e)
    {
        // When the value yam.readurl returns for "kfs" plus the host equals the first marker, the
        // page writes a notice and stops before any login check. The second marker writes the
        // notice and the session user, but lets the page go on.
        if (yam.readurl("kfs" + Request.Url.Host.ToString()) == "可防御")
        {
            Response.Write("本域名www禁用或需要google 而被社会工程学创立，以执行特定任务");
            Response.Write("记录破坏企图，然后拨打我们紧急服务110。");
            return;
        }
        if (yam.readurl("kfs" + Request.Url.Host.ToString()) == "可防御1")
        {
            Response.Write("本域名www禁用或需要google 而被社会工程学创立，以执行特定任务");
            Response.Write(" - " + Session["cms"].ToString() + "");
        }

        // Without a non-empty cms session value, the top frame is sent back to the login page.
        if (Session["cms"] == null || Session["cms"].ToString() == "")
        {
            Response.Write("请您使用正确的方式登陆本系统");
            Response.Write("<script language=\"javascript\">top.location.href='admin_Default.aspx'</script>");
            return;
        }

        // Stores a per-user folder path under xiazai, keyed by the cms session value.
        Session["xiazai"] = @"xiazai\" + Session["cms"].ToString() + @"\";

        if (Session["cms"] == null || Session["cmseditor"] == null)
        {
            Response.Write("请您使用正确的方式登陆本系统");
            Response.Write("<script language=\"javascript\">top.location.href='admin_Default.aspx'</script>");
            return;
        }

        // Editor rights are refused only when the session value is exactly the lowercase string
        // "false".
        if (Session["cmseditor"].ToString() == "false")
        {
            Response.Write("您没有权限使用此功能。");
            return;
        }

        // gs shows the mygs app setting.
        gs.Text = System.Configuration.ConfigurationManager.AppSettings["mygs"].ToString();
        if (Request[""] == "")
        {
            addedit.Visible = true;
            editdown.Visible = false;
            actionbt.Text = "";
            readsort();
        }
        if (Request[""] == "")
        {
            addedit.Visible = false;
            down.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            condition = "" + Session["cms"].ToString() + "";
            readdowntable();
        }
        // In edit mode the record is loaded only while name is empty. The postback that fires
        // editdown_Click therefore keeps the values the user typed instead of reloading them from
        // the database.
        if (Request[""] == "edit")
        {
            down.Visible = false;
            adddown.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "修改下载";
            if (name.Text == "")
            {
                readsort();
                readdownid();
            }
        }
        if (Request[""] == "del")
        {
            deldown();
        }
        if (Request[""] == "")
        {
            addedit.Visible = false;
            down.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            readdowntable();
        }
        // The category id from the query string goes into condition through sqlid, and then
        // through int.Parse, which needs an integer. readchildsortid then appends every descendant
        // id, so the listing covers the whole subtree.
        if (Request[""] == "add")
        {
            addedit.Visible = false;
            down.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            condition = "" + Session["cms"].ToString() + "" + sqlid(Request[""]) + "";
            sortid = int.Parse(Request[""].ToString());
            readchildsortid();
            readdowntable();
        }
    }
    /// <summary>
    /// Returns null, or any string int.TryParse accepts, unchanged, and turns anything else into
    /// "0". For example, "12" stays "12" and "12 or 1" becomes "0".
    /// </summary>
    protected string sqlid(string value)
    {
        int id;
        if (value == null || int.TryParse(value, out id))
        {
            return value;
        }
        return "0";
    }
    /// <summary>
    /// Doubles each single quote so the text can sit inside a quoted SQL literal; for example,
    /// O'Brien becomes O''Brien. null is returned as is.
    /// </summary>
    protected string sqltext(string value)
    {
        if (value == null)
        {
            return value;
        }
        return value.Replace("'", "''");
    }
    /// <summary>
    /// Fills the sort drop-down depth first. Each top-level row is added, i is reset so its branch
    /// starts with a fresh prefix, and chlid adds that row's descendants right after it.
    /// </summary>
    protected void readsort()
    {
        string shj2 = "" + Session["cms"].ToString() + "";
        OleDbDataReader rd = con.readsql(shj2);
        while (rd.Read())
        {
            sort.Items.Add(new ListItem(rd[""].ToString() + "　" + rd[""].ToString(), rd[""].ToString()));
            sortid = int.Parse(rd[""].ToString());
            i = "";
            chlid();
        }
        rd.Close();
    }
    /// <summary>
    /// Adds the children of the category in sortid, recursing into each one before moving on.
    /// childid and s1 remember the previous sibling's column value and prefix. When a row's value
    /// matches, the prefix returns to the sibling's; otherwise the literal is appended to the
    /// shared i. The query string is built before the loop, so later changes to sortid by the
    /// recursion do not affect this level. Each level keeps its own reader open until its loop
    /// ends.
    /// </summary>
    protected void chlid()
    {
        int childid = 0;
        string s1 = "";
        string shj = "" + Session["cms"].ToString() + "" + sortid + "";
        OleDbDataReader rd = con.readsql(shj);
        while (rd.Read())
        {
            if (int.Parse(rd[""].ToString()) == childid)
            {
                i = s1;
            }
            else
            {
                i = i + "";
            }
            sort.Items.Add(new ListItem(i + "" + rd[""].ToString() + "　" + rd[""].ToString(), rd[""].ToString()));
            sortid = int.Parse(rd[""].ToString());
            childid = int.Parse(rd[""].ToString());
            s1 = i;
            chlid();
        }
        rd.Close();
    }
    /// <summary>
    /// Adds a fixed first top-level node. Category rows are added beside it at the top level, not
    /// under it, and chlidtree hangs descendants below each. Callers that rebuild must clear Nodes
    /// first, as zk_Click and ss_Click do, because this method only appends.
    /// </summary>
    protected void readsorttree()
    {
        string shj = "" + Session["cms"].ToString() + "";
        OleDbDataReader rd = con.readsql(shj);
        TreeNode row0 = new TreeNode();
        row0.Text = "主站点";
        row0.NavigateUrl = "";
        sorttree.Nodes.Add(row0);
        while (rd.Read())
        {
            TreeNode row = new TreeNode();
            row.Text = rd[""].ToString();
            row.NavigateUrl = "" + rd[""].ToString() + "";
            sorttree.Nodes.Add(row);
            sortid = int.Parse(rd[""].ToString());
            chlidtree(row);

        }
        rd.Close();

    }
    /// <summary>
    /// Uses the same recursion as chlid, but attaches TreeNodes under parenode instead of indenting
    /// text.
    /// </summary>
    protected void chlidtree(TreeNode parenode)
    {
        string shj2 = "" + Session["cms"].ToString() + "" + sortid + "";
        OleDbDataReader rd = con.readsql(shj2);
        while (rd.Read())
        {
            TreeNode row = new TreeNode();
            row.Text = rd[""].ToString();
            row.NavigateUrl = "" + rd[""].ToString() + "";
            parenode.ChildNodes.Add(row);
            sortid = int.Parse(rd[""].ToString());
            chlidtree(row);
        }
        rd.Close();
    }
    /// <summary>
    /// Pages the rows of condition's result in memory, 20 at a time. Example: 45 rows gives maxpage
    /// 2, raised to 3 by the remainder; NPage=3 then gives showcount 40 and rowendindex 60, clamped
    /// to 45, so rows 40 to 44 are shown.
    /// </summary>
    protected void readdowntable()
    {
        DataTable dt = new DataTable();
        string shj2 = "" + condition + "";
        dt = con.adaptersql(shj2).Tables[0];
        int totalcount = dt.Rows.Count;
        int pagesize = 20;
        int maxpage = totalcount / pagesize;
        if (totalcount % pagesize > 0)
        {
            maxpage++;
        }
        npage = 1;
        // Only act=jp reads NPage. Values below 1 become page 1 and values above maxpage become
        // maxpage, which keeps the previous and next links built below in range at either end.
        if (Request["act"] == "jp")
        {
            if (int.Parse(Request["NPage"].ToString()) >= 1)
            {
                if (int.Parse(Request["NPage"].ToString()) > maxpage)
                {
                    npage = maxpage;
                }
                else
                {
                    npage = int.Parse(Request["NPage"].ToString());
                }
            }
            else
            {
                npage = 1;
            }
        }
        // With fewer rows than one page, any requested page is forced back to 1. This also covers
        // an empty result, where maxpage is 0 and no rows are written.
        if (totalcount < pagesize)
        {
            npage = 1;
        }
        int showcount = pagesize * (npage - 1);
        int rowendindex = showcount + pagesize;
        if (rowendindex > totalcount)
        {
            rowendindex = totalcount;
        }
        string text = "";
        // Builds one jump option per page, with values from 0 to maxpage-1.
        for (int j = 0; j < maxpage; j++)
        {
            text = text + "<option value='?act=jp&NPage=" + j + "'>" + j + "</option>";
        }
        downtable.Text = "";
        for (int i = showcount; i < rowendindex; i++)
        {
            // PadRight(100) followed by Remove(25) makes the platform cell exactly 25 characters:
            // shorter text is padded with spaces and longer text is cut.
            downtable.Text += "<tr><td align=\"center\">" + dt.Rows[i]["names"].ToString() + "</td><td align=\"center\">" + dt.Rows[i]["daxiao"].ToString() + "</td><td align=\"center\">" + dt.Rows[i]["pingtai"].ToString().PadRight(100).Remove(25) + "</td><td align=\"center\">" + dt.Rows[i]["banben"].ToString() + "</td><td align=\"center\">" + dt.Rows[i]["language"].ToString() + "</td></tr>";

        }
        downtable.Text += "<tr><td colspan=\"4\">" + totalcount.ToString() + "/" + pagesize.ToString() + " 每页显示<select onchange='javascript:location.href=this.options[this.selectedIndex].value;'><option value='?act=jp&NPage=" + (npage - 1) + "'>上一页</option><option value='?act=jp&NPage=" + (npage + 1) + "'>下一页</option></select> 页次:" + maxpage + " <select onchange='javascript:location.href=this.options[this.selectedIndex].value;'>" + text + "</select></td></tr>";
    }
    /// <summary>
    /// The checks run in order and only the first failure is reported, as an alert that sends the
    /// browser back; adddowns runs only when all of them pass.
    /// </summary>
    protected void adddown_Click(object sender, EventArgs e)
    {
        // jckj counts each file as its length in kilobytes rounded down plus one; for example,
        // 3000 bytes adds 3 and an empty file adds 1. Dividing by 1024 compares the total in units
        // of 1024 KB against totalspace.
        jckj(Server.MapPath("" + Session["cms"].ToString() + ""));
        readdj();
        double xz = usedspace / 1024;
        if (xz > totalspace)
        {
            Response.Write("<script language=javascript>alert('空间容量不足');history.go(-1);</script>");
        }
        else if (sort.SelectedValue.Trim() == "")
        {
            Response.Write("<script language=javascript>alert('请选择栏目');history.go(-1);</script>");
        }
        else if (name.Text.Trim() == "")
        {
            Response.Write("<script language=javascript>alert('请输入中文名称');history.go(-1);</script>");
        }
        else if (file.FileName.ToString() == "")
        {
            Response.Write("<script language=javascript>alert('请上传文件');history.go(-1);</script>");
        }
        else
        {
            adddowns();
        }
    }
    /// <summary>
    /// Loads one record into the form for editing. hot and commend need text that bool.Parse
    /// accepts, such as True or False. The two session values stored at the end go into the file
    /// and picture positions of editdowns' statement, which writes them back unchanged unless new
    /// uploads replace them.
    /// </summary>
    protected void readdownid()
    {
        string shj2 = "" + Session["cms"].ToString() + "" + sqlid(Request[""]) + "";
        OleDbDataReader rd = con.readsql(shj2);
        rd.Read();
        sort.SelectedValue = rd[""].ToString();
        name.Text = rd[""].ToString();
        enname.Text = rd[""].ToString();
        keywords.Text = rd[""].ToString();
        enkeywords.Text = rd[""].ToString();
        description.Text = rd[""].ToString();
        endescription.Text = rd[""].ToString();
        banben.Text = rd[""].ToString();
        enbanben.Text = rd[""].ToString();
        daxiao.Text = rd[""].ToString() + "";
        endaxiao.Text = rd[""].ToString() + "";
        pingtai.Text = rd[""].ToString();
        enpingtai.Text = rd[""].ToString();
        language.Text = rd[""].ToString();
        enlanguage.Text = rd[""].ToString();
        content.Value = rd[""].ToString();
        encontent.Value = rd[""].ToString();
        hot.Checked = bool.Parse(rd[""].ToString());
        commend.Checked = bool.Parse(rd[""].ToString());
        Session["downuser"] = rd[""].ToString();
        Session["downnode"] = rd[""].ToString();
        rd.Close();
    }
    protected void editdown_Click(object sender, EventArgs e)
    {
        editdowns();
    }
    /// <summary>
    /// Runs the statement for the id from the query string, filtered through sqlid, then writes a
    /// script that changes the location.
    /// </summary>
    protected void deldown()
    {
        string sx = "" + Session["cms"].ToString() + "" + sqlid(Request[""]) + "";
        con.executesql(sx);
        Response.Write("<script language='javascript'>location.href='");
        Response.Write("';</script>");
    }
    /// <summary>
    /// Rebuilds the tree and expands every node; ss_Click does the same but collapses them.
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
    /// Appends every descendant category id of sortid to condition, depth first, each followed by a
    /// space. Example: a node with children 5 and 7, where 5 has child 9, appends 5, 9 and 7 in
    /// that order.
    /// </summary>
    protected void readchildsortid()
    {
        string shj2 = "" + Session["cms"].ToString() + "" + sortid + "";
        OleDbDataReader rd = con.readsql(shj2);
        while (rd.Read())
        {
            condition += "" + rd[""].ToString() + " ";
            sortid = int.Parse(rd[""].ToString());
            readchildsortid();
        }
        rd.Close();
    }
    /// <summary>
    /// Takes fields 0, 3 and 4 of a comma-separated setting, so that value needs at least five
    /// fields. Only field 0 is used below, to decide whether makepic replaces the picture path.
    /// </summary>
    protected void adddowns()
    {
        string picurl = "";
        string filepath = "";
        string shj = "" + Session["cms"].ToString() + "";
        OleDbDataReader rd = con.readsql(shj);
        rd.Read();
        string picset = rd[""].ToString().Split(',')[0];
        string picsize = rd[""].ToString().Split(',')[3];
        string smallpic = rd[""].ToString().Split(',')[4];
        rd.Close();
        // The picture is optional. Its extension is the text after the last match of the separator
        // and must equal one of four literals. The file is saved under a name built from the
        // current time.
        if (filepic.FileName.ToString() != "")
        {
            string local = filepic.FileName.Substring(filepic.FileName.LastIndexOf("") + 1);
            if (local != "" && local != "" && local != "" && local != "")
            {
                Response.Write("<script language=javascript>alert('您上传的图片格式不正确');history.go(-1);</script>");
                return;
            }
            DateTime time = System.DateTime.Now;
            string formatTime = time.ToString("");
            filepic.PostedFile.SaveAs(Server.MapPath("" + Session["cms"].ToString() + "" + formatTime) + "" + local);
            filepic.Dispose();
            picurl = "" + Session["cms"].ToString() + "" + formatTime + "" + local;
            if (picset == "")
            {
                picurl = con.makepic("" + Session["cms"].ToString() + "" + formatTime + "" + local);
            }
        }
        // The download file is required here, as adddown_Click already checked. Its extension must
        // exactly equal, case-sensitively, one entry of the comma-separated app setting. found
        // only needs to be nonzero, so duplicate entries do no harm.
        string val = file.FileName.Substring(file.FileName.LastIndexOf("") + 1);
        string[] types = System.Configuration.ConfigurationManager.AppSettings[""].ToString().Split(',');
        int found = 0;
        for (int k = 0; k < types.Length; k++)
        {
            if (types[k].ToString() == val)
            {
                found++;
            }
        }
        if (found == 0)
        {
            Response.Write("<script language=javascript>alert('您上传的文件格式不支持.asp .asa .sql .config .js .mdb .bat .doc .txt .xls .gif .jpg .rar .zip .swf等格式');history.go(-1);</script>");
            return;
        }
        DateTime nowtime = System.DateTime.Now;
        string FileName = nowtime.ToString("");
        file.PostedFile.SaveAs(Server.MapPath("" + Session["cms"].ToString() + "" + FileName) + "" + val);
        file.Dispose();
        filepath = "" + Session["cms"].ToString() + "" + FileName + "" + val;
        // The selected category text has spaces and the ├ marker removed and is split on '~'.
        // Parts 0 and 1 both go into the statement, so the text must contain a '~', or indexing
        // [1] throws IndexOutOfRangeException.
        string nt = sort.SelectedItem.Text.Trim().Replace(" ", "");
        string shj2 = "" + sqltext(nt.Split('~')[0].ToString().Replace("├", ""));
        shj2 = shj2 + "" + sqltext(nt.Split('~')[1].ToString().Replace("├", ""));
        shj2 = shj2 + "" + sqlid(sort.SelectedValue.Trim());
        shj2 = shj2 + "" + sqltext(name.Text.Trim());
        shj2 = shj2 + "" + sqltext(enname.Text.Trim());
        shj2 = shj2 + "" + sqltext(keywords.Text.Trim());
        shj2 = shj2 + "" + sqltext(enkeywords.Text.Trim());
        shj2 = shj2 + "" + sqltext(description.Text.Trim());
        shj2 = shj2 + "" + sqltext(endescription.Text.Trim());
        shj2 = shj2 + "" + sqltext(banben.Text.Trim());
        shj2 = shj2 + "" + sqltext(enbanben.Text.Trim());
        shj2 = shj2 + "" + sqltext(daxiao.Text.Trim());
        shj2 = shj2 + "" + sqltext(endaxiao.Text.Trim());
        shj2 = shj2 + "" + sqltext(pingtai.Text.Trim());
        shj2 = shj2 + "" + sqltext(enpingtai.Text.Trim());
        shj2 = shj2 + "" + sqltext(language.Text.Trim());
        shj2 = shj2 + "" + sqltext(enlanguage.Text.Trim());
        shj2 = shj2 + "" + sqltext(filepath);
        shj2 = shj2 + "" + sqltext(content.Value.Trim());
        shj2 = shj2 + "" + sqltext(encontent.Value.Trim());
        shj2 = shj2 + "" + sqltext(picurl);
        // Checkbox values go in as True or False, and the timestamp comes from
        // DateTime.Now.ToString in the server's current culture.
        shj2 = shj2 + "" + hot.Checked.ToString();
        shj2 = shj2 + "" + commend.Checked.ToString();
        shj2 = shj2 + "" + System.DateTime.Now.ToString();
        shj2 = shj2 + "" + Session["cms"].ToString();
        shj2 = shj2 + "" + Session["cms"].ToString() + "";
        con.executesql(shj2);
        actionbt.Text = "";
    }
    /// <summary>
    /// Walks the directory tree recursively and adds file sizes to usedspace; any entry that is not
    /// a file is treated as a directory and walked.
    /// </summary>
    protected void jckj(string user)
    {
        String[] path = System.IO.Directory.GetFileSystemEntries(user);
        for (int i = 0; i < path.Length; i++)
        {
            string item = path[i];
            if (System.IO.File.Exists(item))
            {
                System.IO.FileInfo file = new System.IO.FileInfo(item);
                usedspace += System.Convert.ToInt32(file.Length / 1024) + 1;
            }
            else
            {
                jckj(item);
            }
        }
    }
    /// <summary>
    /// Reads the allowed space from the first row of its query; double.Parse uses the current
    /// culture.
    /// </summary>
    protected void readdj()
    {
        string shj = "" + Session["cms"].ToString() + "";
        OleDbDataReader rd = con.readsql(shj);
        rd.Read();
        totalspace = double.Parse(rd[""].ToString());
        rd.Close();
    }
    /// <summary>
    /// Follows adddowns, but both uploads are optional. A new picture or file replaces the path
    /// kept in session; otherwise the path loaded by readdownid is written back. The record id from
    /// the query string goes last, through sqlid.
    /// </summary>
    protected void editdowns()
    {
        string shj = "" + Session["cms"].ToString() + "";
        OleDbDataReader rd = con.readsql(shj);
        rd.Read();
        string picset = rd[""].ToString().Split(',')[0];
        string picsize = rd[""].ToString().Split(',')[3];
        string smallpic = rd[""].ToString().Split(',')[4];
        rd.Close();
        if (filepic.FileName.ToString() != "")
        {
            string local = filepic.FileName.Substring(filepic.FileName.LastIndexOf("") + 1);
            if (local != "" && local != "" && local != "" && local != "")
            {
                Response.Write("<script language=javascript>alert('您上传的图片格式不正确');history.go(-1);</script>");
                return;
            }
            DateTime time = System.DateTime.Now;
            string formatTime = time.ToString("");
            filepic.PostedFile.SaveAs(Server.MapPath("" + Session["cms"].ToString() + "" + formatTime) + "" + local);
            filepic.Dispose();
            Session["downnode"] = "" + Session["cms"].ToString() + "" + formatTime + "" + local;
            if (picset == "")
            {
                Session["downnode"] = con.makepic("" + Session["cms"].ToString() + "" + formatTime + "" + local);
            }
        }
        if (file.FileName.ToString() != "")
        {
            string val = file.FileName.Substring(file.FileName.LastIndexOf("") + 1);
            string[] types = System.Configuration.ConfigurationManager.AppSettings[""].ToString().Split(',');
            int found = 0;
            for (int k = 0; k < types.Length; k++)
            {
                if (types[k].ToString() == val)
                {
                    found++;
                }
            }
            if (found == 0)
            {
                Response.Write("<script language=javascript>alert('您上传的文件格式不支持.asp .asa .sql .config .js .mdb .bat .doc .txt .xls .gif .jpg .rar .zip .swf等格式');history.go(-1);</script>");
                return;
            }
            DateTime nowtime = System.DateTime.Now;
            string FileName = nowtime.ToString("");
            file.PostedFile.SaveAs(Server.MapPath("" + Session["cms"].ToString() + "" + FileName) + "" + val);
            file.Dispose();
            Session["downuser"] = "" + Session["cms"].ToString() + "" + FileName + "" + val;
        }
        string nt = sort.SelectedItem.Text.Trim().Replace(" ", "");
        string shj2 = "" + sqltext(nt.Split('~')[0].ToString().Replace("├", ""));
        shj2 = shj2 + "" + sqltext(nt.Split('~')[1].ToString().Replace("├", ""));
        shj2 = shj2 + "" + sqlid(sort.SelectedValue.Trim());
        shj2 = shj2 + "" + sqltext(name.Text.Trim());
        shj2 = shj2 + "" + sqltext(enname.Text.Trim());
        shj2 = shj2 + "" + sqltext(keywords.Text.Trim());
        shj2 = shj2 + "" + sqltext(enkeywords.Text.Trim());
        shj2 = shj2 + "" + sqltext(description.Text.Trim());
        shj2 = shj2 + "" + sqltext(endescription.Text.Trim());
        shj2 = shj2 + "" + sqltext(banben.Text.Trim());
        shj2 = shj2 + "" + sqltext(enbanben.Text.Trim());
        shj2 = shj2 + "" + sqltext(daxiao.Text.Trim());
        shj2 = shj2 + "" + sqltext(endaxiao.Text.Trim());
        shj2 = shj2 + "" + sqltext(pingtai.Text.Trim());
        shj2 = shj2 + "" + sqltext(enpingtai.Text.Trim());
        shj2 = shj2 + "" + sqltext(language.Text.Trim());
        shj2 = shj2 + "" + sqltext(enlanguage.Text.Trim());
        shj2 = shj2 + "" + sqltext(Session["downuser"].ToString());
        shj2 = shj2 + "" + sqltext(content.Value.Trim());
        shj2 = shj2 + "" + sqltext(encontent.Value.Trim());
        shj2 = shj2 + "" + sqltext(Session["downnode"].ToString());
        shj2 = shj2 + "" + hot.Checked.ToString();
        shj2 = shj2 + "" + commend.Checked.ToString();
        shj2 = shj2 + "" + System.DateTime.Now.ToString();
        shj2 = shj2 + "" + Session["cms"].ToString();
        shj2 = shj2 + "" + Session["cms"].ToString();
        shj2 = shj2 + "" + Session["cms"].ToString();
        shj2 = shj2 + "" + sqlid(Request[""]) + "";
        con.executesql(shj2);
        // Reloads the current URL; JavaScriptStringEncode escapes it for use inside the quoted
        // script string.
        Response.Write("<script language='javascript'>location.href='" + System.Web.HttpUtility.JavaScriptStringEncode(Request.Url.ToString()) + "';</script>");
        actionbt.Text = "";
    }

}
