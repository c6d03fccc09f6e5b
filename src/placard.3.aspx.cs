/*
 * Backs the announcement admin page. Page_Load admits only a session admin whose configure flag is
 * not "False" and whose key cookie is not "no". It then fills the template dropdown through
 * readkzmb and dispatches on the action value: list, edit, add or delete. add_Click and edit_Click
 * save the title, content, the second title and content fields, and the chosen template, then
 * write a result notice and place a script in actionbt that hides the ae element. Text goes
 * through sqltext and ids through sqlid before being concatenated into SQL.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;

public partial class admin_placard : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Permissions are stored as bool text, so a denied flag reads "False".
        if (Session["admin"] == null || Session["admin_configure"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            // Response.End stops the request, so no data is read for a rejected visitor.
            Response.End();
            return;
        }
        // A key cookie of "no" writes only the commercial-version notice and leaves every panel
        // hidden.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        // The template list must be filled before readid runs, because readid selects the stored
        // template value in it.
        readkzmb();
        if (Request["action"] == "all")
        {
            placard.Visible = true;
            readgg();
        }
        if (Request["action"] == "edit")
        {
            addedit.Visible = true;
            actionbt.Text = "修改标题";
            add.Visible = false;
            // Page_Load runs before edit_Click, so the row is loaded only while the title is
            // empty. This keeps posted edits from being replaced.
            if (titlel.Text.Trim() == "")
            {
                readid();
            }
        }
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            actionbt.Text = "发布公告";
            edit.Visible = false;
        }
        if (Request["action"] == "del")
        {
            del();
        }
    }
    protected void add_Click(object sender, EventArgs e)
    {
        // Only the first title and content are required; the second pair may be empty.
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script>alert('标题不能为空！')</script>");
            return;
        }
        if (content.Value.Trim() == "")
        {
            Response.Write("<script>alert('内容不能为空！')</script>");
            return;
        }
        // The template column stores the selected url value, or "" for the default entry added by
        // readkzmb. The admin column records the posting admin's name.
        string sql = "insert into placard([titlel],[entitlel],[content],[encontent],[sj],[admin],[kzmb])values('" + sqltext(titlel.Text.Trim()) + "','" + sqltext(entitlel.Text.Trim()) + "','" + sqltext(content.Value.Trim()) + "','" + sqltext(encontent.Value.Trim()) + "','" + DateTime.Now.ToString() + "','" + sqltext(Session["admin"].ToString()) + "','" + sqltext(kzmb.SelectedValue.ToString()) + "')";
        db.executesql(sql);
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，添加成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='placard.aspx?action=add'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='placard.aspx?action=all'>返回列表&nbsp;</a></td></tr></table>");
        // The button caption is replaced with a script that sets ae's display to none, hiding that
        // element so only the notice written above stays in view.
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script>alert('标题不能为空！')</script>");
            return;
        }
        if (content.Value.Trim() == "")
        {
            Response.Write("<script>alert('内容不能为空！')</script>");
            return;
        }
        // Every editable column is rewritten for the row whose integer id comes from the query
        // string. The sj time is left unchanged.
        string sql = "update placard set [titlel]='" + sqltext(titlel.Text.Trim()) + "',[entitlel]='" + sqltext(entitlel.Text.Trim()) + "',[content]='" + sqltext(content.Value.Trim()) + "',[encontent]='" + sqltext(encontent.Value.Trim()) + "',[kzmb]='" + sqltext(kzmb.SelectedValue.ToString()) + "' where id=" + sqlid(Request["id"]) + " ";
        db.executesql(sql);
        // The "back" link points at the current URL, attribute-encoded before it goes into the
        // href.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，修改成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='placard.aspx?action=all'>返回列表&nbsp;</a></td></tr></table>");
        actionbt.Text = "<script>ae.style.display=\"none\";</script>";
    }
    protected void del()
    {
        // The row is deleted by integer id, and the browser returns to the list.
        string sql = "delete  from placard where id=" + sqlid(Request["id"]) + "";
        db.executesql(sql);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='placard.aspx?action=all'</script>");
    }
    protected void readgg()
    {
        // All announcements are listed, newest id first.
        string sql = "select * from placard order by id desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        // With no rows bound, a notice is written instead of the count line.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>您还没有发布公告！</td></tr></table></td></tr></table>");
            return;
        }
        // For example, 4 bound rows and PageSize 10 give "共有4条公告,每页显示10条".
        tj.Text = "共有" + GridView1.Rows.Count.ToString() + "条公告,每页显示" + GridView1.PageSize.ToString() + "条";
    }
    protected void readid()
    {
        string sql = "select * from placard where id=" + sqlid(Request["id"]) + "";
        OleDbDataReader dr = db.readsql(sql);
        // Only the first row of the id lookup is read.
        dr.Read();
        titlel.Text = dr["titlel"].ToString();
        entitlel.Text = dr["entitlel"].ToString();
        content.Value = dr["content"].ToString();
        encontent.Value = dr["encontent"].ToString();
        // The stored value must match one of the url values loaded by readkzmb, or "" for the
        // default entry.
        kzmb.SelectedValue = dr["kzmb"].ToString();
        dr.Close();
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // DataSource was set earlier in this request by readgg when the action is "all", so
        // rebinding shows the new page.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    protected void readkzmb()
    {
        // On postbacks the dropdown keeps its items from the first request, so filling it again
        // would add duplicate entries.
        if (IsPostBack) return;
        string sql = "select * from kztemplet order by id";
        OleDbDataReader dr = db.readsql(sql);
        // The empty value stands for the default choice and is saved as "" in the kzmb column.
        kzmb.Items.Add(new ListItem("系统默认", ""));
        while (dr.Read())
        {
            // Each entry shows the template's name and carries its url as the stored value.
            kzmb.Items.Add(new ListItem(dr["name"].ToString(), dr["url"].ToString()));

        }
        dr.Close();
    }
    /// <summary>
    /// A null value becomes an empty string, and single quotes are doubled for use inside a quoted
    /// SQL literal. For example, it's becomes it''s.
    /// </summary>
    protected string sqltext(string value)
    {
        if (value == null)
        {
            return "";
        }
        return value.Replace("'", "''");
    }
    /// <summary>
    /// int.TryParse leaves 0 on failure, so a bad or missing id becomes "0".
    /// </summary>
    protected string sqlid(string value)
    {
        int id;
        int.TryParse(value, out id);
        return id.ToString();
    }
}
