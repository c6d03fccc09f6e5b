/*
 * Backs the administrator-account page. Page_Load first admits only a session admin whose admingl
 * flag is not "False" and whose key cookie is not "no", then uses the action query value to pick a
 * panel: change own password, add, edit, delete or list. Adding runs add_Click, then jerquename,
 * then addadmin. Editing loads the row through readdminid, which keeps the stored password hash in
 * Session["password"], so edit_Click can write it back unchanged when both password boxes are left
 * empty. SQL is built by string concatenation, with typed text passed through sqltext and ids
 * through sqlid.
 */
using System;
using System.Data.OleDb;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_alladmin : System.Web.UI.Page
{
    /// <summary>
    /// Shared data helper used by every query here: readsql results are read as an OleDbDataReader,
    /// adaptersql results feed the grid, and executesql runs inserts, updates and deletes.
    /// </summary>
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The permission flag is compared as text because permissions are stored as
        // bool.ToString() output, so a denied flag reads "False".
        if (Session["admin"] == null || Session["admin_admingl"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            // Response.End stops the request here, so none of the panel logic below runs for a
            // rejected visitor.
            Response.End();
            return;
        }
        // When the key cookie holds "no", only a notice asking for a commercial serial number is
        // written, and every panel stays hidden.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        // The actions are checked one by one against fixed strings; an unknown or missing action
        // leaves every panel hidden.
        if (Request["action"] == "editpassword")
        {
            editpassword.Visible = true;
            // The name box is filled only while it is empty, so the current admin's name is set on
            // the first request and a postback keeps the text already there.
            if (editname.Text == "")
            {
                editname.Text = Session["admin"].ToString();
                editname.Enabled = false;
                return;
            }
        }
        else
        {
            // These checks are separate ifs on exact strings, so at most one of them matches a
            // given action value.
            if (Request["action"] == "add")
            {
                addedit.Visible = true;
                edit.Visible = false;
                actionbt.Text = "添加管理员";
            }
            if (Request["action"] == "edit")
            {
                addedit.Visible = true;
                add.Visible = false;
                actionbt.Text = "修改管理员";
                explain.Text = "不修改密码请留空！";
                // Page_Load runs before click handlers, so loading the row only while the name box
                // is empty keeps a postback from overwriting the checkbox changes edit_Click is
                // about to save.
                if (name.Text.Trim() == "")
                {
                    readdminid();
                    name.Enabled = false;
                }
            }
            if (Request["action"] == "del")
            {
                delid();
            }
            if (Request["action"] == "alladmin")
            {
                alladmin.Visible = true;
                readadmin();
            }
        }
    }
    /// <summary>
    /// Checks run in order and stop at the first failure: name, password, confirmation, then
    /// equality. All are compared after trimming, so "abc " and "abc" count as the same password.
    /// </summary>
    protected void add_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('用户名不能为空！')</script>");
            return;
        }
        if (password.Text.Trim() == "")
        {
            Response.Write("<script>alert('密码不能为空！')</script>");
            return;
        }
        if (passwordtwo.Text.Trim() == "")
        {
            Response.Write("<script>alert('再次输入密码不能为空！')</script>");
            return;
        }
        if (password.Text.Trim() != passwordtwo.Text.Trim())
        {
            Response.Write("<script>alert('两次输入的密码不同！')</script>");
            return;
        }
        jerquename();
    }
    /// <summary>
    /// A matching row means the name is taken: an alert is shown and nothing is inserted. Otherwise
    /// addadmin runs.
    /// </summary>
    protected void jerquename()
    {
        string sql = "select * from admin where name='" + sqltext(name.Text.Trim()) + "'";
        OleDbDataReader dr = db.readsql(sql);
        if (dr.Read())
        {
            Response.Write("<script>alert('此用户名已存在！')</script>");
            return;
        }
        addadmin();
        dr.Close();
    }
    protected void addadmin()
    {
        // The password is trimmed, lowercased and then MD5-hashed, so "Abc1" and "abc1" store the
        // same hash. Each checkbox is stored as "True" or "False", the form readdminid later reads
        // back with bool.Parse. The sj column gets the current time and the admin column gets the
        // creating admin's name.
        string sql = "insert into admin([name],[password],[configure],[news],[product],[down],[job],[buy],[leaveword],[user],[admingl],[mail],[templet],[data],[flash],[tag],[sj],[admin],[message])values('" + sqltext(name.Text.Trim()) + "','" + FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), "MD5") + "','" + configure.Checked.ToString() + "','" + news.Checked.ToString() + "','" + product.Checked.ToString() + "','" + down.Checked.ToString() + "','" + job.Checked.ToString() + "','" + buy.Checked.ToString() + "','" + leaveword.Checked.ToString() + "','" + user.Checked.ToString() + "','" + admingl.Checked.ToString() + "','" + mail.Checked.ToString() + "','" + templet.Checked.ToString() + "','" + data.Checked.ToString() + "','" + flash.Checked.ToString() + "','" + tag.Checked.ToString() + "','" + DateTime.Now.ToString() + "','" + sqltext(Session["admin"].ToString()) + "','" + message.Checked.ToString() + "')";
        db.executesql(sql);
        Response.Write("<script>alert('添加成功！')</script>");
        // Redirects to the list view, so a refresh does not repeat the insert.
        Response.Write("<script>window.location.href='alladmin.aspx?action=alladmin'</script>");
    }
    protected void readadmin()
    {
        // The row named 'admin' is left out of the list, so it cannot be edited or deleted from
        // this grid. The newest ids come first.
        string sql = "select * from admin where name<>'admin' order by id desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        // With no rows bound, a notice is written instead of the count line.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>您还没有添加管理员！</td></tr></table></td></tr></table>");
            return;
        }
        // For example, 3 bound rows and PageSize 10 give "共有3个管理员，每页显示10个".
        tj.Text = "共有" + GridView1.Rows.Count.ToString() + "个管理员，每页显示" + GridView1.PageSize.ToString() + "个";
    }
    protected void readdminid()
    {
        // sqlid reduces the id to an integer, so a missing or non-numeric id queries id 0.
        string sql = "select * from admin where id=" + sqlid(Request["id"]) + "";
        OleDbDataReader dr = db.readsql(sql);
        // Only the first row is read, and the id is unique per row.
        dr.Read();
        name.Text = dr["name"].ToString();
        // The existing hash is kept in the session so edit_Click can save it again when no new
        // password is typed.
        Session["password"] = dr["password"].ToString();
        // bool.Parse accepts the "True" and "False" strings that addadmin and edit_Click write
        // into these columns.
        configure.Checked = bool.Parse(dr["configure"].ToString());
        news.Checked = bool.Parse(dr["news"].ToString());
        product.Checked = bool.Parse(dr["product"].ToString());
        down.Checked = bool.Parse(dr["down"].ToString());
        job.Checked = bool.Parse(dr["job"].ToString());
        buy.Checked = bool.Parse(dr["buy"].ToString());
        leaveword.Checked = bool.Parse(dr["leaveword"].ToString());
        message.Checked = bool.Parse(dr["message"].ToString());
        user.Checked = bool.Parse(dr["user"].ToString());
        admingl.Checked = bool.Parse(dr["admingl"].ToString());
        mail.Checked = bool.Parse(dr["mail"].ToString());
        templet.Checked = bool.Parse(dr["templet"].ToString());
        data.Checked = bool.Parse(dr["data"].ToString());
        flash.Checked = bool.Parse(dr["flash"].ToString());
        tag.Checked = bool.Parse(dr["tag"].ToString());
        dr.Close();
    }
    protected void delid()
    {
        // The row is deleted by its integer id, and the browser is then sent back to the list.
        string sql = "delete  from admin where id=" + sqlid(Request["id"]) + "";
        db.executesql(sql);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='alladmin.aspx?action=alladmin'</script>");
    }
    /// <summary>
    /// The new password is written to the account named in Session["admin"], not to whatever the
    /// name box shows.
    /// </summary>
    protected void editpasswordtwo_Click(object sender, EventArgs e)
    {
        if (newpassword.Text.Trim() == "")
        {
            Response.Write("<script>alert('新密码不能为空！')</script>");
            return;
        }
        if (newpasswordtwo.Text.Trim() == "")
        {
            Response.Write("<script>alert('再次输入新密码不能为空！')</script>");
            return;
        }
        if (newpassword.Text.Trim() != newpasswordtwo.Text.Trim())
        {
            Response.Write("<script>alert('两次输入的密码不相同！')</script>");
            return;
        }
        // The same trim, lowercase and MD5 steps as addadmin are used, so the stored hash has the
        // same form for both paths.
        string sql = "update admin set [password]='" + FormsAuthentication.HashPasswordForStoringInConfigFile(newpassword.Text.Trim().ToLower(), "MD5") + "' where name='" + sqltext(Session["admin"].ToString()) + "'";
        db.executesql(sql);
        Response.Write("<script>alert('修改成功！')</script>");
        Response.Write("<script>window.location.href='alladmin.aspx?action=alladmin'</script>");
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        // The new passwords are checked only if either box has text; then both must match. For
        // example, "x" and "" fail with an alert. If both boxes are empty, Session["password"]
        // still holds the hash loaded by readdminid.
        if (password.Text.Trim() != "" || passwordtwo.Text.Trim() != "")
        {
            if (password.Text.Trim() != passwordtwo.Text.Trim())
            {
                Response.Write("<script>alert('两次输入的密码不相同！')</script>");
                return;
            }
            Session["password"] = FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), "MD5");
        }
        // Every permission column is rewritten from the checkboxes. The row is chosen by the id in
        // the query string, which the edit link carries on both the first request and the
        // postback.
        string sql = "update admin set [password]='" + sqltext(Session["password"].ToString()) + "',[configure]='" + configure.Checked.ToString() + "',[news]='" + news.Checked.ToString() + "',[product]='" + product.Checked.ToString() + "',[down]='" + down.Checked.ToString() + "',[job]='" + job.Checked.ToString() + "',[buy]='" + buy.Checked.ToString() + "',[leaveword]='" + leaveword.Checked.ToString() + "',[message]='" + message.Checked.ToString() + "',[user]='" + user.Checked.ToString() + "',[admingl]='" + admingl.Checked.ToString() + "',[mail]='" + mail.Checked.ToString() + "',[templet]='" + templet.Checked.ToString() + "',[data]='" + data.Checked.ToString() + "',[flash]='" + flash.Checked.ToString() + "',[tag]='" + tag.Checked.ToString() + "' where id=" + sqlid(Request["id"]) + "";
        db.executesql(sql);
        Response.Write("<script>alert('修改成功！')</script>");
        Response.Write("<script>window.location.href='alladmin.aspx?action=alladmin'</script>");
    }
    /// <summary>
    /// Page_Load already set DataSource on this request for the alladmin action, so rebinding here
    /// shows the chosen page.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    /// <summary>
    /// A null value becomes an empty string, and single quotes are doubled so the value fits inside
    /// a quoted SQL literal. For example, O'Neil becomes O''Neil.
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
    /// int.TryParse leaves 0 on failure, so "12" gives "12", while "12a" and null give "0".
    /// </summary>
    protected string sqlid(string value)
    {
        int id;
        int.TryParse(value, out id);
        return id.ToString();
    }
}
