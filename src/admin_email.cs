/*
 * Lists the rows of the email table, newest id first, in a paged grid for a signed-in
 * administrator. Page_Load first checks the session and the key cookie, then binds the grid and
 * writes a page summary into tj. The paging handler relies on Page_Load having already set the
 * grid's DataSource earlier in the same request. The row handler adds hover colouring to each row.
 */
#pragma warning disable 1591

using System;
using System.Web.SessionState;
using System.Web.UI.WebControls;


/// <summary>
///admin_email 的摘要说明
///</summary>
public class admin_email : System.Web.UI.Page, IRequiresSessionState {

    /// <summary>
    /// A fresh helper is built with each page instance, so each request gets its own.
    /// </summary>
    private valtaria.database db = new valtaria.database();

    protected void Page_Load(object sender, System.EventArgs e) {
        // Access needs both a session admin value and an admin_mail flag whose string form is not
        // "False", so a stored boolean false is also refused; Response.End stops the request
        // before any later step runs.
        if (Session["admin"] == null || Session["admin_mail"].ToString() == "False") {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        // A key cookie value of "no" shows only the notice table, and the grid is never bound.
        if (Request.Cookies["key"].Value.ToString() == "no") {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        string sql = "select * from email order by id desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        // Rows.Count counts only the current page's rows, so zero here means the query returned
        // nothing; the summary line is then skipped.
        if (GridView1.Rows.Count == 0) {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有已发送邮件！</td></tr></table></td></tr></table>");
            return;
        }
        // PageCount is the row total divided by PageSize, rounded up: for example, 23 rows at a
        // page size of 10 give 3 pages.
        tj.Text = "共有" + GridView1.PageCount.ToString() + "个分页/每页" + GridView1.PageSize.ToString() + "条";
    }

    /// <summary>
    /// On a postback Page_Load runs before this handler and has just set DataSource again, so
    /// DataBind here binds that fresh result at the new page index.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e) {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e) {
        // Only the header is excluded, so footer and pager rows get these handlers too.
        if (e.Row.RowType != DataControlRowType.Header) {
            // The colour is read when the row is bound; a row with no inline background gives an
            // empty value, so mouseout clears the colour.
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=\"" + e.Row.Style["BACKGROUND-COLOR"] + "\"");
            e.Row.Attributes.Add("onmouseover", "this.style.backgroundColor=\"#ffffff\"");
        }
    }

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
