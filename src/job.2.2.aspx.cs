/*
 * Lets a logged-in user submit, list, edit and delete job applications in the userjob table,
 * chosen by the action in the query string. The category dropdown is filled by readsort and the
 * recursive chlid. Those two share the sortid and i fields to walk the jobsort tree depth first
 * and indent each level. Editing fills the dropdown before readid, so the stored category can be
 * selected. SQL is built as text with sqltext and sqlid, and every list, update, delete and record
 * read is limited to the session user name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text;

public partial class user_job : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Parent id whose children the next chlid call loads. Each call overwrites it while
    /// descending, so it is only meaningful right before such a call.
    /// </summary>
    public int sortid;
    /// <summary>
    /// Indent prefix put before each child category name. chlid grows it by two full-width spaces
    /// per level and restores it between siblings.
    /// </summary>
    public string i;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a session name no application can be tied to a user, so the page alerts,
        // redirects home and ends the response.
        if (Session["name"] == null)
        {
            Response.Write("<script>alert(\'你还没有登陆系统！\')</script>");
            Response.Write("<script>location.href=\'/default.aspx\'</script>");
            Response.End();
            return;
        }
        //添加应聘
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            actionbt.Text = "在线应聘";
            edit.Visible = false;
            // Dropdown items survive postbacks in view state, so filling them only on the first
            // request keeps them from being added twice.
            if (!IsPostBack) readsort();

        }
        // Same setup as add; both actions open an empty application form.
        if (Request["action"] == "yp")
        {
            addedit.Visible = true;
            actionbt.Text = "在线应聘";
            edit.Visible = false;
            if (!IsPostBack) readsort();

        }
        //列出应聘信息
        if (Request["action"] == "all")
        {
            // Binds the user's applications to the grid on every request, postbacks included, so
            // paging finds a data source.
            readjob();
            alljob.Visible = true;
        }
        //删除应聘
        if (Request["action"] == "del")
        {
            // Runs on a plain request with action=del, without any button or postback.
            delid();
        }

        //修改应聘信息
        if (Request["action"] == "edit")
        {
            addedit.Visible = true;
            add.Visible = false;
            // An empty name box means a first request. Categories are filled first so readid can
            // select the stored one, then the record loads. On the edit postback both steps are
            // skipped, which keeps the user's changes in the fields.
            if (name.Text.Trim() == "")
            {
                readsort();
                readid();
            }
        }
    }
    //转义SQL字符串
    protected static string sqltext(string value)
    {
        // Doubling single quotes keeps the value inside a quoted SQL literal; null becomes an
        // empty string.
        return value == null ? "" : value.Replace("'", "''");
    }
    //转换记录编号
    protected static string sqlid(string value)
    {
        int id;
        // Failed parsing leaves id at 0, so null or non-numeric text yields "0".
        int.TryParse(value, out id);
        return id.ToString();
    }
    //添加信息
    protected void add_Click(object sender, EventArgs e)
    {
        //判断姓名
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'姓名不能为空！\')</script>");
            return;
        }
        //判断联系方式
        if (phone.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'联系不能为空！\')</script>");
            return;
        }
        //添加信息
        String adds;
        // sort, sex and matrimony come from list selections and content from the Value of an HTML
        // control. sj holds the server time in the current culture's format.
        adds = "insert into userjob([sort],[name],[sex],[age],[date],[nationality],[height],[matrimony],[hukou],[xueli],[school],[zhuanye],[computer],[phone],[mail],[qq],[content],[sj],[username])values(\'" + sqltext(sort.SelectedValue.ToString()) + "\',\'" + sqltext(name.Text.Trim()) + "\',\'" + sqltext(sex.SelectedValue.ToString()) + "\',\'" + sqltext(age.Text.Trim()) + "\',\'" + sqltext(Date.Text.Trim()) + "\',\'" + sqltext(nationality.Text.Trim()) + "\',\'" + sqltext(height.Text.Trim()) + "\',\'" + sqltext(matrimony.SelectedValue.ToString()) + "\',\'" + sqltext(hukou.Text.Trim()) + "\',\'" + sqltext(xueli.Text.Trim()) + "\',\'" + sqltext(school.Text.Trim()) + "\',\'" + sqltext(zhuanye.Text.Trim()) + "\',\'" + sqltext(computer.Text.Trim()) + "\',\'" + sqltext(phone.Text.Trim()) + "\',\'" + sqltext(mail.Text.Trim()) + "\',\'" + sqltext(qq.Text.Trim()) + "\',\'" + sqltext(content.Value.ToString()) + "\',\'" + DateTime.Now.ToString() + "\',\'" + sqltext(Session["name"].ToString()) + "\')";
        db.executesql(adds);
        // The success panel offers links to add another application or return to the list.
        Response.Write("<table width=\'90\' height=\'150\' border=\'0\' align=\'center\' cellpadding=\'0\' cellspacing=\'0\'><tr><td>&nbsp;</td></tr></table><table width=\'350\' border=\'0\' align=\'center\' cellpadding=\'1\' cellspacing=\'1\' bgcolor=\'#00FFFF\' class=\'ts\'style=\'font-size:12px;color:#ff0000;\'><tr><td height=\'27\' bgcolor=\'#0099FF\' style=\'font-weight:bold; color:#FFFFFF; text-align:center;\'>操作提示</td></tr><tr><td bgcolor=\'#FFFFFF\'><table width=\'100%\' border=\'0\' cellpadding=\'0\' cellspacing=\'0\'><tr><td><div align=\'center\'><img border=\'0\' src=\'/image/ok.gif\'/></div></td><td style=\'font-size:12px; color:#FF0000;\'>恭喜，添加成功！</td></tr></table></td></tr><tr style=\'text-align:center;\'><td bgcolor=\'#FFFFFF\'><a href=\'job.aspx?action=add\'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href=\'job.aspx?action=all\'>返回列表&nbsp;</a></td></tr></table>");
        // The button label carries a script, so the browser hides the element with id ae once the
        // label renders.
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    //修改信息
    protected void edit_Click(object sender, EventArgs e)
    {
        //判断姓名
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'姓名不能为空！\')</script>");
            return;
        }
        //判断联系方式
        if (phone.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'联系不能为空！\')</script>");
            return;
        }
        //修改记录
        String edits; ;
        // The update is limited to the parsed id and the session user, so a row changes only when
        // both match.
        edits = "update userjob set [sort]=\'" + sqltext(sort.SelectedValue.ToString()) + "\',[name]=\'" + sqltext(name.Text.Trim()) + "\',[sex]=\'" + sqltext(sex.SelectedValue.ToString()) + "\',[age]=\'" + sqltext(age.Text.Trim()) + "\',[date]=\'" + sqltext(Date.Text.Trim()) + "\',[nationality]=\'" + sqltext(nationality.Text.Trim()) + "\',[height]=\'" + sqltext(height.Text.Trim()) + "\',[matrimony]=\'" + sqltext(matrimony.SelectedValue.Trim()) + "\',[hukou]=\'" + sqltext(hukou.Text.Trim()) + "\',[xueli]=\'" + sqltext(xueli.Text.Trim()) + "\',[school]=\'" + sqltext(school.Text.Trim()) + "\',[zhuanye]=\'" + sqltext(zhuanye.Text.Trim()) + "\',[computer]=\'" + sqltext(computer.Text.Trim()) + "\',[phone]=\'" + sqltext(phone.Text.Trim()) + "\',[mail]=\'" + sqltext(mail.Text.Trim()) + "\',[qq]=\'" + sqltext(qq.Text.Trim()) + "\',[content]=\'" + sqltext(content.Value.ToString()) + "\' where id=" + sqlid(Request["id"]) + " and username=\'" + sqltext(Session["name"].ToString()) + "\'";
        db.executesql(edits);
        // The back link is the current request URL, HTML-attribute encoded so it can sit inside
        // the quoted href.
        Response.Write("<table width=\'90\' height=\'150\' border=\'0\' align=\'center\' cellpadding=\'0\' cellspacing=\'0\'><tr><td>&nbsp;</td></tr></table><table width=\'350\' border=\'0\' align=\'center\' cellpadding=\'1\' cellspacing=\'1\' bgcolor=\'#00FFFF\' class=\'ts\'style=\'font-size:12px;color:#ff0000;\'><tr><td height=\'27\' bgcolor=\'#0099FF\' style=\'font-weight:bold; color:#FFFFFF; text-align:center;\'>操作提示</td></tr><tr><td bgcolor=\'#FFFFFF\'><table width=\'100%\' border=\'0\' cellpadding=\'0\' cellspacing=\'0\'><tr><td><div align=\'center\'><img border=\'0\' src=\'/image/ok.gif\'/></div></td><td style=\'font-size:12px; color:#FF0000;\'>恭喜，修改成功！</td></tr></table></td></tr><tr style=\'text-align:center;\'><td bgcolor=\'#FFFFFF\'><a href=\'" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "\'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href=\'job.aspx?action=all\'>返回列表&nbsp;</a></td></tr></table>");
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    //读取职位分类
    protected void readsort()
    {
        String reads;
        // attributeid 0 marks top-level categories. Each is added without indent, and its whole
        // subtree is added below it before the next top-level row is read.
        reads = "select * from jobsort where attributeid=0";
        OleDbDataReader read;
        read = db.readsql(reads);
        while (read.Read())
        {
            sort.Items.Add(new ListItem(read["name"].ToString(), read["id"].ToString()));
            // sortid and i are set just before chlid because that call reads both fields.
            sortid = int.Parse(read["id"].ToString());
            i = "";
            chlid();
        }
        read.Close();
    }
    protected void chlid()
    {
        // levels and options are local to each call, so every level of the recursion keeps its own
        // last parent id and saved indent.
        int levels = 0;
        String options = "";
        String chlids;
        chlids = "select * from jobsort where attributeid=" + (sortid) + "";
        OleDbDataReader chlread;
        chlread = db.readsql(chlids);
        while (chlread.Read())
        {
            // The first child differs from levels 0 and gains one indent step. Later siblings
            // share that parent id and reset i to options, undoing any growth from the previous
            // sibling's children. For example, top-level A has children B and D, and B has child
            // C: B gets one step, C two, and D one again.
            if (int.Parse(chlread["attributeid"].ToString()) != levels)
            {
                i = i + "　　";
            }
            else
            {
                i = options;
            }
            sort.Items.Add(new ListItem(i + "|－" + chlread["name"].ToString(), chlread["id"].ToString()));
            sortid = int.Parse(chlread["id"].ToString());
            levels = int.Parse(chlread["attributeid"].ToString());
            options = i;
            // Descends into this item's children before reading the next sibling, so every item is
            // listed directly under its parent.
            chlid();
        }
        chlread.Close();
    }
    //读取应聘
    protected void readjob()
    {
        String reads;
        // Newest applications come first, by descending id.
        reads = "select * from userjob where username=\'" + sqltext(Session["name"].ToString()) + "\' order by id desc";
        GridView1.DataSource = db.adaptersql(reads);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table width=\'90\' height=\'150\' border=\'0\' align=\'center\' cellpadding=\'0\' cellspacing=\'0\'><tr><td>&nbsp;</td></tr></table><table width=\'350\' border=\'0\' align=\'center\' cellpadding=\'1\' cellspacing=\'1\' bgcolor=\'#00FFFF\' class=\'ts\'style=\'font-size:12px;color:#ff0000;\'><tr><td height=\'27\' bgcolor=\'#0099FF\' style=\'font-weight:bold;color:#FFFFFF; text-align:center;\'>操作提示</td></tr><tr><td bgcolor=\'#FFFFFF\'><table width=\'100%\' border=\'0\' cellpadding=\'0\' cellspacing=\'0\'><tr><td><div align=\'center\'><img border=\'0\' src=\'/image/no.gif\'/></div></td><td style=\'font-size:12px; color:#FF0000;\'>您还没有在线应聘！</td></tr></table></td></tr></table>");
        }
        else
        {
            // The summary shows the row count and the grid's page size.
            tj.Text = "您共有" + GridView1.Rows.Count.ToString() + "条应聘信息，每页显示" + GridView1.PageSize.ToString() + "条";
        }
    }

    //分页
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // On a paging postback Page_Load has already rerun readjob and set DataSource, so
        // rebinding shows the chosen page.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    //删除应聘
    protected void delid()
    {
        String dels;
        // A missing or non-numeric id becomes 0 through sqlid, and the username filter leaves
        // other users' rows untouched.
        dels = "delete from userjob where id=" + sqlid(Request["id"]) + " and [username]=\'" + sqltext(Session["name"].ToString()) + "\'";
        db.executesql(dels);
        Response.Write("<script>alert(\'删除成功！\')</script>");
        Response.Write("<script>location.href=\'job.aspx?action=all\'</script>");
    }
    //修改读取应聘
    protected void readid()
    {
        String reads;
        // Reads the application only when both the parsed id and the session user match.
        reads = "select * from userjob where id=" + sqlid(Request["id"]) + " and username=\'" + sqltext(Session["name"].ToString()) + "\'";
        OleDbDataReader read;
        read = db.readsql(reads);
        read.Read();
        // Relies on readsort having filled the list first, because setting SelectedValue to a
        // value missing from the items throws.
        sort.SelectedValue = read["sort"].ToString();
        name.Text = read["name"].ToString();
        sex.SelectedValue = read["sex"].ToString();
        age.Text = read["age"].ToString();
        Date.Text = read["date"].ToString();
        nationality.Text = read["nationality"].ToString();
        height.Text = read["height"].ToString();
        matrimony.SelectedValue = read["matrimony"].ToString();
        hukou.Text = read["hukou"].ToString();
        xueli.Text = read["xueli"].ToString();
        school.Text = read["school"].ToString();
        zhuanye.Text = read["zhuanye"].ToString();
        computer.Text = read["computer"].ToString();
        phone.Text = read["phone"].ToString();
        mail.Text = read["mail"].ToString();
        qq.Text = read["qq"].ToString();
        content.Value = read["content"].ToString();
        read.Close();
    }
}
