/*
 * Manages rows of the share table through one page whose mode comes from the action query value:
 * add, edit, del or all. Page_Load checks the session and the key cookie, fills the kzmb template
 * list on the first request, then shows the form, loads a record, deletes one or binds the grid.
 * The add and edit button handlers validate the form and build SQL text from escaped field values
 * plus the numeric id from RequestId. Any step that fills kzmb.SelectedValue depends on readkzmb
 * having loaded the list first.
 */
#pragma warning disable 1591

using System;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;


/// <summary>
///admin_share 的摘要说明
///</summary>
public class admin_share : System.Web.UI.Page, IRequiresSessionState {

    /// <summary>
    /// A fresh helper is built with each page instance; every query on this page goes through it.
    /// </summary>
    private valtaria.database db = new valtaria.database();

    /// <summary>
    /// Doubles each single quote so the value can sit inside a single-quoted SQL literal: for
    /// example, O'Neil becomes O''Neil.
    /// </summary>
    private static string SqlText(string value) {
        return value.Replace("'", "''");
    }

    /// <summary>
    /// A missing, non-numeric or out-of-range id yields 0, so the id spliced into SQL is always a
    /// plain integer: "12abc" gives 0, and "7" gives 7.
    /// </summary>
    private int RequestId() {
        int id;
        int.TryParse(Request["id"], out id);
        return id;
    }

    protected void Page_Load(object sender, System.EventArgs e) {
        // Only the session admin value is checked here; there is no per-feature flag as on other
        // admin pages.
        if (Session["admin"] == null) {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        if (Request.Cookies["key"].Value.ToString() == "no") {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        // The list is filled on the first request only, and this must come before readid, whose
        // SelectedValue has to match an item already loaded.
        if (!IsPostBack) readkzmb();
        // The action values are mutually exclusive, so at most one branch runs; with no action,
        // the page only passes the checks and fills the list.
        if (Request["action"] == "add") {
            addedit.Visible = true;
            actionbt.Text = "添加单页";
            @add.Visible = true;
        }
        if (Request["action"] == "edit") {
            addedit.Visible = true;
            actionbt.Text = "编辑单页";
            edit.Visible = true;
            // An empty url box means no edit form has been posted yet, so the record is loaded
            // from the database. When the edit button posts back, the posted text is kept, and the
            // user's changes are not overwritten before edit_Click runs.
            if (url.Text.Trim() == "") {
                readid();
            }
        }
        // The delete runs on a plain request that carries action=del and an id.
        if (Request["action"] == "del") {
            del();
        }
        if (Request["action"] == "all") {
            GridView1.Visible = true;
            readshare();
        }
    }

    /// <summary>
    /// Requires url, name and content to be non-blank after trimming; every other field may be
    /// empty. Each text value goes through SqlText before it is placed into the insert.
    /// </summary>
    protected void add_Click(object sender, System.EventArgs e) {
        if (url.Text.Trim() == "") {
            Response.Write("<script>alert('连接名称不能为空！')</script>");
            return;
        }
        if (name.Text.Trim() == "") {
            Response.Write("<script>alert('标题不能为空！')</script>");
            return;
        }
        if (content.Value.Trim() == "") {
            Response.Write("<script>alert('内容不能为空！')</script>");
            return;
        }
        string sql = "insert into share([url],[name],[enname],[keywords],[enkeywords],[description],[endescription],[content],[encontent],[sj],[admin],[kzmb])values('"
            + SqlText(url.Text.Trim()) + "','"
            + SqlText(name.Text.Trim()) + "','"
            + SqlText(enname.Text.Trim()) + "','"
            + SqlText(keywords.Text.Trim()) + "','"
            + SqlText(enkeywords.Text.Trim()) + "','"
            + SqlText(description.Text.Trim()) + "','"
            + SqlText(endescription.Text.Trim()) + "','"
            + SqlText(content.Value.Trim()) + "','"
            + SqlText(encontent.Value.Trim()) + "','"
            + DateTime.Now.ToString() + "','"
            + SqlText(Session["admin"].ToString()) + "','"
            + SqlText(kzmb.SelectedValue.ToString()) + "')";
        // The sj column gets the server's current time in its default string format, and admin
        // gets the session user.
        db.executesql(sql);
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，添加成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='share.aspx?action=add'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='share.aspx?action=all'>返回列表&nbsp;</a></td></tr></table>");
        // The Label writes its text without encoding, so this script runs in the browser and hides
        // the element it calls ae once the success table is shown.
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }

    protected void del() {
        // RequestId keeps this clause numeric; a missing id becomes id=0.
        string sql = "delete  from share where id=" + RequestId().ToString();
        db.executesql(sql);
        // The browser shows the alert and then goes to the list view.
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='share.aspx?action=all'</script>");
    }

    /// <summary>
    /// Binds every share row, highest id first; only the action=all branch calls this.
    /// </summary>
    protected void readshare() {
        string sql = "select * from share order by id desc ";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0) {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>您还没有添加单页！</td></tr></table></td></tr></table>");
            return;
        }
        // Rows.Count counts only the rows on the current page: with 25 records and a page size of
        // 10, this reports 10.
        tj.Text = "共有" + GridView1.Rows.Count.ToString() + "个标签,每页显示" + GridView1.PageSize.ToString() + "个";
    }

    /// <summary>
    /// DataBind reuses the DataSource that readshare set during this request's Page_Load, so paging
    /// works only while action=all stays in the request.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e) {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }

    /// <summary>
    /// Fills every form field from the row matching the query id, reading only the first row
    /// returned.
    /// </summary>
    protected void readid() {
        string sql = "select * from share where id=" + RequestId().ToString();
        OleDbDataReader reader = db.readsql(sql);
        reader.Read();
        url.Text = reader["url"].ToString();
        name.Text = reader["name"].ToString();
        enname.Text = reader["enname"].ToString();
        keywords.Text = reader["keywords"].ToString();
        enkeywords.Text = reader["enkeywords"].ToString();
        description.Text = reader["description"].ToString();
        endescription.Text = reader["endescription"].ToString();
        content.Value = reader["content"].ToString();
        encontent.Value = reader["encontent"].ToString();
        // The stored value must match one of the items added by readkzmb; an empty value selects
        // the default entry.
        kzmb.SelectedValue = reader["kzmb"].ToString();
        reader.Close();
    }

    /// <summary>
    /// Uses the same checks as add_Click. The update leaves sj and admin unchanged and targets the
    /// id taken from the query string.
    /// </summary>
    protected void edit_Click(object sender, System.EventArgs e) {
        if (url.Text.Trim() == "") {
            Response.Write("<script>alert('连接名称不能为空！')</script>");
            return;
        }
        if (name.Text.Trim() == "") {
            Response.Write("<script>alert('标题不能为空！')</script>");
            return;
        }
        if (content.Value.Trim() == "") {
            Response.Write("<script>alert('内容不能为空！')</script>");
            return;
        }
        string sql = "update share set [url]='" + SqlText(url.Text.Trim())
            + "',[name]='" + SqlText(name.Text.Trim())
            + "',[enname]='" + SqlText(enname.Text.Trim())
            + "',[keywords]='" + SqlText(keywords.Text.Trim())
            + "',[enkeywords]='" + SqlText(enkeywords.Text.Trim())
            + "',[description]='" + SqlText(description.Text.Trim())
            + "',[endescription]='" + SqlText(endescription.Text.Trim())
            + "',[content]='" + SqlText(content.Value.Trim())
            + "',[encontent]='" + SqlText(encontent.Value.Trim())
            + "',[kzmb]='" + SqlText(kzmb.SelectedValue.ToString())
            + "' where id=" + RequestId().ToString();
        db.executesql(sql);
        // The first link points back to the current URL, so the same record opens in edit mode
        // again; the URL is attribute-encoded so it cannot break out of the href.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，修改成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='share.aspx?action=all'>返回列表&nbsp;</a></td></tr></table>");
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }

    /// <summary>
    /// The first option has an empty value and stands for the default. Each kztemplet row, in id
    /// order, then adds its name as the text and its url as the value.
    /// </summary>
    protected void readkzmb() {
        string sql = "select * from kztemplet order by id";
        OleDbDataReader reader = db.readsql(sql);
        kzmb.Items.Add(new ListItem("系统默认", ""));
        while (reader.Read()) {
            kzmb.Items.Add(new ListItem(reader["name"].ToString(), reader["url"].ToString()));
        }
        reader.Close();
    }

    /// <summary>
    ///Image1 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.Image Image1;

    /// <summary>
    ///actionbt 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.Label actionbt;

    /// <summary>
    ///url 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox url;

    /// <summary>
    ///name 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox name;

    /// <summary>
    ///enname 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox enname;

    /// <summary>
    ///keywords 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox keywords;

    /// <summary>
    ///enkeywords 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox enkeywords;

    /// <summary>
    ///description 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox description;

    /// <summary>
    ///endescription 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.TextBox endescription;

    /// <summary>
    ///content 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::FredCK.FCKeditorV2.FCKeditor content;

    /// <summary>
    ///encontent 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::FredCK.FCKeditorV2.FCKeditor encontent;

    /// <summary>
    ///kzmb 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.DropDownList kzmb;

    /// <summary>
    ///add 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.Button @add;

    /// <summary>
    ///edit 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.Button edit;

    /// <summary>
    ///addedit 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.Panel addedit;

    /// <summary>
    ///GridView1 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.GridView GridView1;

    /// <summary>
    ///tj 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.WebControls.Literal tj;

    /// <summary>
    ///form1 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段定义。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
#pragma warning restore 1591
