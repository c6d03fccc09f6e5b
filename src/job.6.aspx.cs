/*
 * Admin page for job postings. Page_Load checks the session and a cookie, then branches on the
 * "action" query value. Depending on that value it shows the add/edit form, lists jobs 20 per page
 * (optionally filtered by a category subtree), or deletes one row. The category dropdown, the tree
 * and the filter condition are each built by recursive walks over jobsort rows linked through
 * attributeid, with the shared sortid field as the cursor. The add and edit buttons write the form
 * into a SQL insert or update, escaping values with sqlstr and sqlid, and may then send the
 * browser to html.aspx through makehtml.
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
using valtaria;
public partial class admin_job : System.Web.UI.Page
{
    /// <summary>
    /// Recursion cursor shared by readsort/chlid, readsorttree/chlidtree and readchildsortid. Each
    /// caller sets it to a node id just before recursing, and the callee reads it once to build its
    /// child query. After a call returns it holds the last descendant visited, not the parent.
    /// </summary>
    public int sortid;
    public int npage;
    /// <summary>
    /// Indent prefix that chlid grows and restores while labelling dropdown items.
    /// </summary>
    public string i;
    /// <summary>
    /// WHERE fragment for readjobtable. It is empty or null to list all jobs, and "where sortid=N"
    /// plus " or sortid=M" clauses for a category and its descendants.
    /// </summary>
    public string condition;
    public string pic;
    database db = new database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both session checks must pass; the || short-circuits, so admin_job is only read once
        // admin is known to be set.
        if (Session["admin"] == null || Session["admin_job"].ToString() == "False")
        {

            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            // Response.End stops the request so none of the action branches below run.
            Response.End();
            return;
        }
        // A "key" cookie of "no" replaces the page with a notice box and skips every action below.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        readkzmb();
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            editjob.Visible = false;
            actionbt.Text = "添加招聘";
            readsort();
            // An empty selected value means readsort found no category rows, so a link to the
            // category page is shown instead.
            if (sort.SelectedValue.ToString() == "")
            {
                sortts.Text = "<a style='color:#ff0000;font-weight:bold;' href='sort.aspx?action=addjobsort' >提示：您还没有添加分类！点击这里添加分类</a>";
            }


        }

        if (Request["action"] == "job")
        {
            addedit.Visible = false;
            job.Visible = true;
            readsorttree();

            sorttree.CollapseAll();
            condition = "";
            readjobtable();
        }

        // The form is filled only while the name box is empty, so on postback the values typed by
        // the user survive. readsort must run before readjobid so the stored sortid already exists
        // in the dropdown.
        if (Request["action"] == "edit")
        {

            job.Visible = false;
            addjob.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "修改招聘";
            if (name.Text == "")
            {
                readsort();
                readjobid();
            }
        }


        if (Request["action"] == "del")
        {

            deljob();


        }

        // Paging links land here; readjobtable rebuilds condition itself from the sortid
        // parameter.
        if (Request["action"] == "readpage")
        {
            addedit.Visible = false;
            job.Visible = true;
            readsorttree();

            sorttree.CollapseAll();
            readjobtable();
        }

        if (Request["action"] == "jobsort")
        {
            addedit.Visible = false;
            job.Visible = true;
            readsorttree();
            sorttree.CollapseAll();
            // Example: sortid=3 with child 5, whose child is 7, ends as "where sortid=3 or
            // sortid=5 or sortid=7" after readchildsortid.
            condition = "where sortid=" + sqlid(Request["sortid"]) + "";
            // sortid must be set before readchildsortid reads it; int.Parse throws FormatException
            // on non-numeric text, unlike sqlid, which yields "0".
            sortid = int.Parse(Request["sortid"].ToString());
            readchildsortid();



            readjobtable();

        }

    }




    /// <summary>
    /// Fills the category dropdown once, on first load only, depth-first: each top-level row is
    /// followed by its subtree from chlid. Item text is "name~enname" and the value is the id;
    /// addjobs later splits the text on "~".
    /// </summary>
    protected void readsort()
    {
        if (IsPostBack) return;
        string sqlp = "select * from jobsort where attributeid=0";
        OleDbDataReader dp = db.readsql(sqlp);
        while (dp.Read())
        {
            sort.Items.Add(new ListItem(dp["name"].ToString() + "~" + dp["enname"].ToString(), dp["id"].ToString()));

            sortid = int.Parse(dp["id"].ToString());
            // Each top-level category starts its subtree with no indent.
            i = "";

            chlid();

        }
        dp.Close();
    }



    protected void chlid()
    {
        int m = 0;//下级的上一级
        string mi = "";//$下级的上一级的前空格
        string sqlf = "select * from jobsort where attributeid=" + sortid + "";
        OleDbDataReader df = db.readsql(sqlf);
        while (df.Read())
        {

            if (int.Parse(df["attributeid"].ToString()) != m)
            {
                i = i + ("　　");

            }
            else
            {
                i = mi;
            }

            sort.Items.Add(new ListItem(i + ("|－") + df["name"].ToString() + "~" + df["enname"].ToString(), df["id"].ToString()));


            sortid = int.Parse(df["id"].ToString());

            m = int.Parse(df["attributeid"].ToString());
            mi = i;


            chlid();
        }
        df.Close();
    }

    /// <summary>
    /// Rebuilds the TreeView. It adds an "all jobs" node linking to action=job, then each top-level
    /// category with its subtree from chlidtree. Every node links to action=jobsort with its id.
    /// Nodes are only added, so zk_Click and ss_Click clear the tree before calling this.
    /// </summary>
    protected void readsorttree()
    {
        string sqlp = "select * from jobsort where attributeid=0";
        OleDbDataReader dp = db.readsql(sqlp);
        TreeNode parenode = new TreeNode();
        parenode.Text = "[ 全部招聘 ]";
        parenode.NavigateUrl = "job.aspx?action=job";

        sorttree.Nodes.Add(parenode);
        while (dp.Read())
        {
            TreeNode parenode1 = new TreeNode();
            parenode1.Text = dp["name"].ToString();
            parenode1.NavigateUrl = "job.aspx?action=jobsort&sortid=" + dp["id"].ToString() + "";
            sorttree.Nodes.Add(parenode1);

            sortid = int.Parse(dp["id"].ToString());

            chlidtree(parenode1);
        }
        dp.Close();
    }


    /// <summary>
    /// Adds the jobsort children of sortid under parenode and recurses into each one, so the tree
    /// mirrors the attributeid hierarchy at any depth.
    /// </summary>
    protected void chlidtree(TreeNode parenode)
    {

        string sqlf = "select * from jobsort where attributeid=" + sortid + "";
        OleDbDataReader df = db.readsql(sqlf);
        while (df.Read())
        {
            TreeNode childnode = new TreeNode();

            childnode.Text = df["name"].ToString();
            childnode.NavigateUrl = "job.aspx?action=jobsort&sortid=" + df["id"].ToString() + "";
            parenode.ChildNodes.Add(childnode);
            sortid = int.Parse(df["id"].ToString());

            chlidtree(childnode);
        }
        df.Close();
    }

    /// <summary>
    /// Loads every matching job into a DataTable and pages it in memory. It writes the rows, page
    /// links and a page dropdown as raw HTML into jobtable.
    /// </summary>
    protected void readjobtable()
    {
        string chl = "";
        if (Request["sortid"] != null)
        {
            // chl carries the category into every paging link; the raw request text is
            // attribute-encoded before it goes into HTML.
            chl = "&sortid=" + HttpUtility.HtmlAttributeEncode(Request["sortid"].ToString()) + "";
        }
        else
        {
            chl = "";
        }
        // In readpage mode the filter covers only that exact category, without the descendants
        // readchildsortid adds in jobsort mode.
        if (Request["action"] == "readpage" && Request["sortid"] != null)
        {
            condition = "where sortid=" + sqlid(Request["sortid"]) + "";
        }
        string sqlm = "select * from job " + condition + " order by id desc";
        DataTable dtm = new DataTable();

        dtm = db.adaptersql(sqlm).Tables[0];
        int count;
        count = dtm.Rows.Count;
        //表里总数量
        int recordsSum = count;
        //每页显示数量
        int recordsSmallSum = 20;
        //页总数
        int recordsSmallSums;
        // Ceiling division. 45 rows give 45/20=2 with remainder 5, so 3 pages; 0 rows give 0
        // pages.
        recordsSmallSums = recordsSum / recordsSmallSum;
        if ((recordsSum % recordsSmallSum) > 0)
        {
            recordsSmallSums = recordsSmallSums + 1;
        }
        npage = 1;
        if (Request["action"] == "readpage")
        {
            // The requested page is clamped to the range 1 to the page count. A missing "page"
            // value makes int.Parse throw.
            if (int.Parse(Request["page"].ToString()) < 1)
            {
                npage = 1;
            }
            else if (int.Parse(Request["page"].ToString()) > recordsSmallSums)
            {
                npage = recordsSmallSums;
            }
            else
            {
                npage = int.Parse(Request["page"].ToString());
            }
        }
        // Fewer than 20 rows always show page 1; this also covers 0 rows, where the clamp above
        // would give page 0.
        if (count < recordsSmallSum)
        {
            npage = 1;
        }


        // Example: page 3 of 45 rows gives start 40 and end 60, clamped to 45, so rows 40 to 44
        // are shown.
        int start = (recordsSmallSum * (npage - 1));
        int end = start + recordsSmallSum;
        if (end > count)
        {
            end = count;
        }

        string countpagetext = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
        // Options run from 0 to pageCount−1. A choice of 0 is raised to 1 by the clamp on the next
        // request.
        for (int j = 0; j < recordsSmallSums; j++)
        {
            countpagetext = countpagetext + "<option value='job.aspx?action=readpage&page=" + j + "" + chl + "'>" + j + "</option>";

        }
        countpagetext = countpagetext + "</select>";

        jobtable.Text = "<table class=\"adminhtmltable\" cellpadding=\"4\" cellspacing=\"1\" border=\"0\" style=\"background-color: #E0F5FE;\">";
        for (int i = start; i < end; i++)
        {
            // PadRight(100) ensures Remove(25) never throws, so every name shows as exactly 25
            // characters. "Engineer" becomes "Engineer" plus 17 spaces. cnhtml shows the
            // generation mark, which add and edit set to "×".
            jobtable.Text = jobtable.Text + "<tr bgcolor=\"#ffffff\" onMouseOver=\"this.className='over'\" onMouseOut=\"this.className='out'\"><td><a href=\"job.aspx?action=edit&id=" + dtm.Rows[i]["id"].ToString() + "\">【" + dtm.Rows[i]["sortname"].ToString() + "】" + dtm.Rows[i]["name"].ToString().PadRight(100).Remove(25) + "</a></td><td><a href=\"job.aspx?action=edit&id=" + dtm.Rows[i]["id"].ToString() + "\">编辑</a></td><td><a href=\"job.aspx?action=del&id=" + dtm.Rows[i]["id"].ToString() + "\" onclick=\"return confirm('删除将不可恢复，您真的要删除吗？')\">删除</a></td><td>" + dtm.Rows[i]["cnhtml"].ToString() + "</td><td><a href='html.aspx?action=makelistid&table=job&id=" + dtm.Rows[i]["id"].ToString() + "'>生成</td></tr>";
        }
        // The previous and next links use npage±1 without bounds; the readpage clamp turns page 0
        // into 1 and a page past the end into the last page.
        jobtable.Text = jobtable.Text + "<tr bgcolor=\"#ffffff\"><td>&nbsp&nbsp招聘总数：" + count.ToString() + "&nbsp&nbsp&nbsp&nbsp每页显示：" + recordsSmallSum.ToString() + "&nbsp&nbsp<a href=\"job.aspx?action=readpage&page=1" + chl + "\">&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp&nbsp首页</a><a href=\"job.aspx?action=readpage&page=" + (npage - 1) + "" + chl + "\">&nbsp&nbsp上一页&nbsp&nbsp</a><a href=\"job.aspx?action=readpage&page=" + (npage + 1) + "" + chl + "\">&nbsp&nbsp下一页&nbsp&nbsp</a><a href=\"job.aspx?action=readpage&page=" + recordsSmallSums + "" + chl + "\">&nbsp&nbsp尾页&nbsp&nbsp" + countpagetext + "</a></td><td></td><td></td><td></td><td></td></tr>";

        jobtable.Text = jobtable.Text + "</table>";



    }


    /// <summary>
    /// Checks that a category and a name were given, inserts the row, then hands off to makehtml
    /// when the html box is checked.
    /// </summary>
    protected void addjob_Click(object sender, EventArgs e)
    {
        if (sort.SelectedValue.Trim() == "")
        {
            Response.Write("<script>alert('招聘分类不能为空！');</script>");
            return;
        }
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('招聘对象不能为空！');</script>");
            return;
        }
        addjobs();
        if (html.Checked)
        {

            makehtml();

        }
    }


    /// <summary>
    /// Loads one job by id into the form controls. The spic path is kept in Session so editjobs can
    /// reuse it when no new file is uploaded.
    /// </summary>
    protected void readjobid()
    {
        string sqlr = "select * from job where id=" + sqlid(Request["id"]) + "";
        OleDbDataReader dr = db.readsql(sqlr);
        dr.Read();

        // Setting SelectedValue to a value that is not in the list throws, which is why readsort
        // has to fill the dropdown first.
        sort.SelectedValue = dr["sortid"].ToString();
        name.Text = dr["name"].ToString();
        enname.Text = dr["enname"].ToString();
        keywords.Text = dr["keywords"].ToString();
        enkeywords.Text = dr["enkeywords"].ToString();
        description.Text = dr["description"].ToString();
        endescription.Text = dr["endescription"].ToString();
        number.Text = dr["number"].ToString();
        ennumber.Text = dr["ennumber"].ToString();
        address.Text = dr["address"].ToString();
        enaddress.Text = dr["enaddress"].ToString();
        play.Text = dr["play"].ToString();
        enplay.Text = dr["enplay"].ToString();
        date.Text = dr["date"].ToString();
        endate.Text = dr["endate"].ToString();
        content.Value = dr["content"].ToString();
        encontent.Value = dr["encontent"].ToString();


        // bool.Parse needs "True" or "False" text, which is what addjobs and editjobs store via
        // Checked.ToString().
        hot.Checked = bool.Parse(dr["hot"].ToString());
        commend.Checked = bool.Parse(dr["commend"].ToString());

        Session["spic"] = dr["spic"].ToString();
        yxpx.Text = dr["yx"].ToString();
        // A stored empty kzmb selects the "系统默认" item that readkzmb adds first with an empty
        // value.
        kzmb.SelectedValue = dr["kzmb"].ToString();
        dr.Close();
    }


    protected void editjob_Click(object sender, EventArgs e)
    {
        editjobs();
        if (html.Checked)
        {

            makehtml();

        }
    }
    /// <summary>
    /// Deletes by id, where sqlid turns non-numeric input into 0, then alerts and sends the browser
    /// back to the list by script.
    /// </summary>
    protected void deljob()
    {
        string sqlf = "delete  from job where id=" + sqlid(Request["id"]) + "";
        db.executesql(sqlf);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='job.aspx?action=job'</script>");
    }

    /// <summary>
    /// Clears the tree first, then rebuilds it fully expanded, so the nodes are not doubled.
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
    /// Appends " or sortid=X" for every descendant of sortid, depth-first, to condition, which must
    /// already hold the "where" clause.
    /// </summary>
    protected void readchildsortid()
    {
        string sqlf = "select * from jobsort where attributeid=" + sortid + "";
        OleDbDataReader df = db.readsql(sqlf);
        while (df.Read())
        {
            condition = condition + " or sortid=" + df["id"].ToString() + " ";

            sortid = int.Parse(df["id"].ToString());

            readchildsortid();
        }
        df.Close();
    }

    /// <summary>
    /// Reads the picwater setting row, which is split on commas. Item 0 is compared to "True" to
    /// decide whether to call db.makepic; the row needs at least five items or the indexing throws.
    /// </summary>
    protected void addjobs()
    {
        string pic = "";
        string sqlp = "select * from data where name='picwater'";
        OleDbDataReader dp = db.readsql(sqlp);
        dp.Read();
        string ifpic = dp["values"].ToString().Split(',')[0];
        string picfrom = dp["values"].ToString().Split(',')[3];
        string picposition = dp["values"].ToString().Split(',')[4];
        dp.Close();
        if (filepic.FileName.ToString() != "")
        {
            // The extension is the text after the last dot. With no dot, LastIndexOf gives −1, so
            // the whole file name is taken. The check is case-sensitive, so "Jpg" is refused.
            string extension = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (extension != "gif" && extension != "GIF" && extension != "jpg" && extension != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            else
            {
                System.DateTime NowTime = DateTime.Now;
                // The stored file is named after the current time down to the second, followed by
                // the original extension.
                string timeString = NowTime.ToString("yyyyMMddHHmmss");
                filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + timeString) + "." + extension);
                filepic.Dispose();
                pic = "/UpFile/" + timeString + "." + extension;
                if (ifpic == "True")
                {
                    // When the flag is "True", the path returned by db.makepic replaces the
                    // uploaded path.
                    pic = db.makepic("/UpFile/" + timeString + "." + extension);
                }
            }
        }

        string sqlf = "insert into job([sortname],[ensortname],[sortid],[name],[enname],[keywords],[enkeywords],[description],[endescription],[number],[ennumber],[address],[enaddress],[play],[enplay],[date],[endate],[content],[encontent],[spic],[hot],[commend],[sj],[admin],[looknumber],[cnhtml],[enhtml],[yx],[kzmb])values('" + sqlstr((sort.SelectedItem.Text.Trim().Replace("|－", "")).Split('~')[0].ToString().Replace("~", "")) + "','" + sqlstr((sort.SelectedItem.Text.Trim().Replace("|－", "")).Split('~')[1].ToString().Replace("~", "")) + "','" + sqlstr(sort.SelectedValue.Trim()) + "','" + sqlstr(name.Text.Trim()) + "','" + sqlstr(enname.Text.Trim()) + "','" + sqlstr(keywords.Text.Trim()) + "','" + sqlstr(enkeywords.Text.Trim()) + "','" + sqlstr(description.Text.Trim()) + "','" + sqlstr(endescription.Text.Trim()) + "','" + sqlstr(number.Text.Trim()) + "','" + sqlstr(ennumber.Text.Trim()) + "','" + sqlstr(address.Text.Trim()) + "','" + sqlstr(enaddress.Text.Trim()) + "','" + sqlstr(play.Text.Trim()) + "','" + sqlstr(enplay.Text.Trim()) + "','" + sqlstr(date.Text.Trim()) + "','" + sqlstr(endate.Text.Trim()) + "','" + sqlstr(content.Value.Trim()) + "','" + sqlstr(encontent.Value.Trim()) + "','" + sqlstr(pic) + "','" + hot.Checked.ToString() + "','" + commend.Checked.ToString() + "','" + System.DateTime.Now.ToString() + "','" + sqlstr(Session["admin"].ToString()) + "','0','×','×','" + sqlstr(yxpx.Text) + "','" + sqlstr(kzmb.SelectedValue.ToString()) + "')";
        db.executesql(sqlf);
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，添加成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='job.aspx?action=add'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='job.aspx?action=job'>返回列表&nbsp;</a></td></tr></table>");
        // actionbt's text becomes a script that hides the client element ae, leaving the result
        // box above as the visible output.
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }




    /// <summary>
    /// Same upload and field handling as addjobs. The image path goes into Session["spic"],
    /// overwriting the one readjobid stored only when a new file is accepted. The update also
    /// resets looknumber to 0 and both html marks to "×".
    /// </summary>
    protected void editjobs()
    {
        string sqlp = "select * from data where name='picwater'";
        OleDbDataReader dp = db.readsql(sqlp);
        dp.Read();
        string ifpic = dp["values"].ToString().Split(',')[0];
        string picfrom = dp["values"].ToString().Split(',')[3];
        string picposition = dp["values"].ToString().Split(',')[4];
        dp.Close();
        if (filepic.FileName.ToString() != "")
        {
            string extension = filepic.FileName.Substring(filepic.FileName.LastIndexOf(".") + 1);
            if (extension != "gif" && extension != "GIF" && extension != "jpg" && extension != "JPG")
            {
                Response.Write("<script>alert('上传失败，系统只能上传gif jpg 格式图片')</script>");
                return;
            }
            else
            {
                System.DateTime NowTime = DateTime.Now;
                string timeString = NowTime.ToString("yyyyMMddHHmmss");
                filepic.PostedFile.SaveAs(Server.MapPath("../UpFile/" + timeString) + "." + extension);
                filepic.Dispose();
                Session["spic"] = "/UpFile/" + timeString + "." + extension;
                if (ifpic == "True")
                {
                    Session["spic"] = db.makepic("/UpFile/" + timeString + "." + extension);
                }
            }
        }


        string sqlf = "update job set [sortname]='" + sqlstr((sort.SelectedItem.Text.Trim().Replace("|－", "")).Split('~')[0].ToString().Replace("~", "")) + "',[ensortname]='" + sqlstr((sort.SelectedItem.Text.Trim().Replace("|－", "")).Split('~')[1].ToString().Replace("~", "")) + "',[sortid]='" + sqlstr(sort.SelectedValue.Trim()) + "',[name]='" + sqlstr(name.Text.Trim()) + "',[enname]='" + sqlstr(enname.Text.Trim()) + "',[keywords]='" + sqlstr(keywords.Text.Trim()) + "',[enkeywords]='" + sqlstr(enkeywords.Text.Trim()) + "',[description]='" + sqlstr(description.Text.Trim()) + "',[endescription]='" + sqlstr(endescription.Text.Trim()) + "',[number]='" + sqlstr(number.Text.Trim()) + "',[ennumber]='" + sqlstr(ennumber.Text.Trim()) + "',[address]='" + sqlstr(address.Text.Trim()) + "',[enaddress]='" + sqlstr(enaddress.Text.Trim()) + "',[play]='" + sqlstr(play.Text.Trim()) + "',[enplay]='" + sqlstr(enplay.Text.Trim()) + "',[date]='" + sqlstr(date.Text.Trim()) + "',[endate]='" + sqlstr(endate.Text.Trim()) + "',[content]='" + sqlstr(content.Value.Trim()) + "',[encontent]='" + sqlstr(encontent.Value.Trim()) + "',[spic]='" + sqlstr(Session["spic"].ToString()) + "',[hot]='" + hot.Checked.ToString() + "',[commend]='" + commend.Checked.ToString() + "',[sj]='" + System.DateTime.Now.ToString() + "',[admin]='" + sqlstr(Session["admin"].ToString()) + "',[looknumber]='0',[cnhtml]='×',[enhtml]='×',[yx]='" + sqlstr(yxpx.Text) + "',[kzmb]='" + sqlstr(kzmb.SelectedValue.ToString()) + "' where id=" + sqlid(Request["id"]) + "";
        db.executesql(sqlf);
        // The "back" link points to the current URL, attribute-encoded, so the same edit page
        // reopens.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，修改成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='" + HttpUtility.HtmlAttributeEncode(System.Web.HttpContext.Current.Request.Url.ToString()) + "'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='job.aspx?action=job'>返回列表&nbsp;</a></td></tr></table>");
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }

    /// <summary>
    /// Finds the job id and its sortid and sends the browser to html.aspx by script. With no id in
    /// the query (the add path), it takes the highest id, as the row addjobs just inserted.
    /// </summary>
    protected void makehtml()
    {
        string id;
        string sortid;
        if (Request["id"] == null)
        {

            string sqla = "select  top 1 * from job order by id desc";
            OleDbDataReader da = db.readsql(sqla);
            da.Read();
            id = da["id"].ToString();
            sortid = da["sortid"].ToString();
            da.Close();
        }
        else
        {
            id = Request["id"];
            string sqlb = "select * from job where id=" + sqlid(Request["id"]) + " order by id desc";
            // This local reader shadows the db field, so the field is reached as this.db.
            OleDbDataReader db = this.db.readsql(sqlb);
            db.Read();
            sortid = db["sortid"].ToString();
            db.Close();
        }
        Response.Write("<script>window.location.href='html.aspx?action=makeid&table=job&sortid=" + sortid + "&id=" + id + "';</script>");

    }




    /// <summary>
    /// Fills the template dropdown on first load only. The first item has an empty value; each
    /// later item uses the template's url as its value.
    /// </summary>
    protected void readkzmb()
    {
        if (IsPostBack) return;
        string sqlf = "select * from kztemplet order by id";
        OleDbDataReader df = db.readsql(sqlf);
        kzmb.Items.Add(new ListItem("系统默认", ""));
        while (df.Read())
        {
            kzmb.Items.Add(new ListItem(df["name"].ToString(), df["url"].ToString()));

        }
        df.Close();
    }

    /// <summary>
    /// Returns the integer as text, or "0" when the value is null or not a whole number. Example:
    /// "12" gives "12" and "12abc" gives "0", so only digits reach SQL.
    /// </summary>
    protected string sqlid(string value)
    {
        int id;
        if (int.TryParse(value, out id))
        {
            return id.ToString();
        }
        return "0";
    }

    /// <summary>
    /// Null becomes an empty string, and each single quote is doubled for a SQL literal, so "it's"
    /// becomes "it''s".
    /// </summary>
    protected string sqlstr(string value)
    {
        if (value == null)
        {
            return "";
        }
        return value.Replace("'", "''");
    }
}
