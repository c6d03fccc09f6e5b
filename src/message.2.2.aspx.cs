/*
 * Runs the short-message page for a logged-in site user, whose name is in Session["name"]. The
 * action query value selects one of five views: compose, view or edit one message, delete, the
 * sent list (fj) or the received list (sj). The list views store their name in the zt cookie, and
 * readid and delid later read it back to decide whether the user is acting as sender or recipient.
 * Deleting only sets sendzt or incomezt, and each list filters out its own flag, so sender and
 * recipient hide a message independently.
 */
using System;
using System.Data.OleDb;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;

public partial class user_message : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a logged-in user name the browser is sent to the home page, and Response.End
        // stops the rest of the page.
        if (Session["name"] == null)
        {
            Response.Write("<script>location.href='/default.aspx'</script>");
            Response.End();
            return;
        }
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            edit.Visible = false;
            acbt.Text = "写短信息";
            // The recipient list is filled before readid runs, so readid can select an entry in
            // it.
            readuser();
        }
        if (Request["action"] == "edit")
        {
            addedit.Visible = true;
            send.Visible = false;
            readuser();
            // Page_Load runs before edit_Click, so the stored message is loaded only while the
            // title box is empty. This keeps a postback from replacing the user's edits.
            if (titlel.Text.Trim() == "")
            {
                readid();
            }
        }
        if (Request["action"] == "del")
        {
            delid();
        }
        if (Request["action"] == "fj")
        {
            // The chosen list is remembered in a response cookie, so later edit and delete
            // requests know which side the user came from.
            Response.Cookies["zt"].Value = "fj";
            all.Visible = true;
            readfj();
        }
        if (Request["action"] == "sj")
        {
            Response.Cookies["zt"].Value = "sj";
            all.Visible = true;
            readsj();
        }
    }
    protected void send_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script>alert('标题不能为空！');</script>");
            Response.Write("<script>location.href='message.aspx?action=add'</script>");
            return;
        }
        if (content.Value.Trim() == "")
        {
            Response.Write("<script>alert('内容不能为空！');</script>");
            Response.Write("<script>location.href='message.aspx?action=add'</script>");
            return;
        }
        // New rows start with sendzt '发送' and incomezt '接收'. Deleting later changes one of these
        // to '删除'. The sender is the session user and the recipient is the selected name.
        string sql = "insert into message([titlel],[content],[sj],[send],[income],[sendzt],[incomezt])values('" + sqltext(titlel.Text.Trim()) + "','" + sqltext(content.Value.Trim()) + "','" + DateTime.Now.ToString() + "','" + sqltext(Session["name"].ToString()) + "','" + sqltext(sjr.SelectedValue.Trim()) + "','发送','接收')";
        db.executesql(sql);
        Response.Write("<script>alert('发送成功！');</script>");
        Response.Write("<script>location.href='message.aspx?action=fj'</script>");
    }
    protected void readuser()
    {
        // Every user except the current one is offered as a recipient, after a first entry whose
        // value is "admin".
        string sql = "select * from [user] where name<>'" + sqltext(Session["name"].ToString()) + "' order by id desc";
        OleDbDataReader dr = db.readsql(sql);
        sjr.Items.Add(new ListItem("系统管理员", "admin"));
        while (dr.Read())
        {
            sjr.Items.Add(new ListItem(dr["name"].ToString(), dr["name"].ToString()));

        }
        dr.Close();
    }
    protected void readid()
    {
        string sql = "select * from message where id=" + sqlid(Request["id"]) + "";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        // In the received view the box shows the sender; in any other case it shows the recipient.
        // For example, zt "sj" selects the send column.
        string sjrlie = Request.Cookies["zt"] != null && Request.Cookies["zt"].Value.ToString() == "sj" ? "send" : "income";
        sjr.SelectedValue = dr[sjrlie].ToString();
        sjr.SelectedItem.Text = dr[sjrlie].ToString();
        titlel.Text = dr["titlel"].ToString();
        content.Value = dr["content"].ToString();
        dr.Close();
        acbt.Text = "编辑短信息";
        // A message opened from the received list is read-only: the edit button is hidden and the
        // heading changes.
        if (Request.Cookies["zt"] != null && Request.Cookies["zt"].Value.ToString() == "sj")
        {
            edit.Visible = false;
            acbt.Text = "查看短信息";
        }
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script>alert('标题不能为空！');</script>");
            Response.Write("<script>location.href='message.aspx?action=add'</script>");
            return;
        }
        if (content.Value.Trim() == "")
        {
            Response.Write("<script>alert('内容不能为空！');</script>");
            Response.Write("<script>location.href='message.aspx?action=add'</script>");
            return;
        }
        // The WHERE clause also requires the session user as sender, so editing someone else's
        // message id changes no rows. The sj time is reset to now on every edit.
        string sql = "update message set [titlel]='" + sqltext(titlel.Text.Trim()) + "',[content]='" + sqltext(content.Value.Trim()) + "',[sj]='" + DateTime.Now.ToString() + "',[income]='" + sqltext(sjr.SelectedValue.Trim()) + "' where id=" + sqlid(Request["id"]) + " and send='" + sqltext(Session["name"].ToString()) + "'";
        db.executesql(sql);
        Response.Write("<script>alert('修改成功！');</script>");
        Response.Write("<script>location.href='message.aspx?action=fj'</script>");
    }
    protected void readfj()
    {
        // The sender's own messages are listed, newest first, skipping those the sender has marked
        // deleted.
        string sql = "select * from message where send='" + sqltext(Session["name"].ToString()) + "' and sendzt<>'删除' order by id desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table align='center' cellpadding='200' style='font-size:12px;color:#ff0000;'><tr><td>你还没发短消息！</td></tr></table>");
            return;
        }
        tj.Text = "您共发了" + GridView1.Rows.Count.ToString() + "条短消息，每页显示" + GridView1.PageSize.ToString() + "条";
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    protected void delid()
    {
        // With zt "fj" the sender's flag is set; otherwise the recipient's flag is set. Each
        // update only matches when the session user is in the matching column. Both branches
        // return to the sent list.
        if (Request.Cookies["zt"] != null && Request.Cookies["zt"].Value.ToString() == "fj")
        {
            string sql = "update message set [sendzt]='删除' where id=" + sqlid(Request["id"]) + " and send='" + sqltext(Session["name"].ToString()) + "'";
            db.executesql(sql);
            Response.Write("<script>alert('删除成功！');</script>");
            Response.Write("<script>location.href='message.aspx?action=fj'</script>");
        }
        else
        {
            string sql = "update message set [incomezt]='删除' where id=" + sqlid(Request["id"]) + " and income='" + sqltext(Session["name"].ToString()) + "'";
            db.executesql(sql);
            Response.Write("<script>alert('删除成功！');</script>");
            Response.Write("<script>location.href='message.aspx?action=fj'</script>");
        }
    }
    protected void readsj()
    {
        // The messages addressed to the session user are listed, skipping those the recipient has
        // marked deleted.
        string sql = "select * from message where income='" + sqltext(Session["name"].ToString()) + "' and incomezt<>'删除' order by id desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table align='center' cellpadding='200' style='font-size:12px;color:#ff0000;'><tr><td>没有你的短消息！</td></tr></table>");
            return;
        }
        tj.Text = "您共收到了" + GridView1.Rows.Count.ToString() + "条短消息，每页显示" + GridView1.PageSize.ToString() + "条";
    }
    /// <summary>
    /// A null value becomes an empty string, and single quotes are doubled for use inside a quoted
    /// SQL literal.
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
    /// Anything that is not an integer becomes "0".
    /// </summary>
    protected string sqlid(string value)
    {
        int id;
        int.TryParse(value, out id);
        return id.ToString();
    }
}
