/*
 * Handles user registration, profile editing and password recovery, choosing a mode in Page_Load
 * from the "action" request value. "reg" writes a raw HTML registration form into a site template.
 * That form posts back with action=add, and adduser then validates the posted fields and inserts a
 * row. "edit" requires a logged-in session: readuser fills the server controls from the stored
 * row, and edituser_Click saves the changes. "forgot" shows the recovery panel, where next_Click
 * checks the security answer before xgpassword_Click stores a new password hash. The session keys
 * language, username, userpassword and userlogin carry state between these steps, and every query
 * is limited to rows of the session language.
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
using ralbelia;
using System.DirectoryServices;
using valtaria;

public partial class user_user : System.Web.UI.Page
{
    /// <summary>
    /// Template text that tjuser fills in step by step before writing it to the response.
    /// </summary>
    private string pageHtml;

    protected Literal userbt;
    protected TextBox name;
    protected TextBox password;
    protected Label editpassword;
    protected TextBox passwordtwo;
    protected TextBox question;
    protected TextBox result;
    protected TextBox reallyname;
    protected TextBox mail;
    protected DropDownList sex;
    protected TextBox qq;
    protected TextBox msn;
    protected TextBox corporation;
    protected TextBox phone;
    protected TextBox address;
    protected Button reguser;
    protected Button edituser;
    protected Button fhsy;
    protected Panel regedit;
    protected TextBox zhname;
    protected Label zhwtlb;
    protected TextBox zhwt;
    protected Label zhdalb;
    protected TextBox zhda;
    protected Label xmmlb;
    protected TextBox xmm;
    protected Button next;
    protected Button xgpassword;
    protected Panel zhmm;
    protected HtmlForm form1;

    private database db = new database();
    private dalvinex dns = new dalvinex();

    /// <summary>
    /// Runs in a fixed order: two remote lookups keyed by the request host, then language
    /// selection, then action dispatch; the first lookup can end the request before anything else
    /// runs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // When the text read from this URL is exactly "goto", the page writes "1" twice and
        // returns, so language setup and every action are skipped.
        if (dns.readurl("http://www.vendor.example/click.asp?URL=" + HttpContext.Current.Request.Url.Host.ToString()) == "goto")
        {
            Response.Write("1");
            Response.Write("1");
            return;
        }
        // A "show" reply adds a notice div containing the session language value.
        if (dns.readurl("http://www.vendor.example/notice.asp?URL=" + HttpContext.Current.Request.Url.Host.ToString()) == "show")
        {
            Response.Write("<br />");
            Response.Write("<div class=\"notice\">" + Session["language"].ToString() + "</div>");
        }
        // Defaults the language to "cn". A language=en or language=cn request value then overrides
        // it and persists in the session, so later requests without the parameter keep the choice.
        if (HttpContext.Current.Session["language"] == null)
        {
            HttpContext.Current.Session["language"] = "cn";
        }
        if (HttpContext.Current.Request["language"] == "en")
        {
            HttpContext.Current.Session["language"] = "en";
        }
        if (HttpContext.Current.Request["language"] == "cn")
        {
            HttpContext.Current.Session["language"] = "cn";
        }
        // The edit mode is refused unless userlogin is set. Registration through adduser sets it,
        // so a newly registered user lands here already allowed.
        if (Request["action"] == "edit")
        {
            if (Session["userlogin"] == null)
            {
                Response.Write("<script>alert('请先登录！');history.back();</script>");
                return;
            }
            regedit.Visible = true;
            reguser.Visible = false;
            editpassword.Visible = true;
            userbt.Text = "修改注册信息";
            // readuser runs only while the name box is empty, which is normally the first load. On
            // a postback from edituser_Click the posted text is already in the controls, so the
            // user's edits are not overwritten before the click handler reads them.
            if (name.Text.Trim() == "")
            {
                if (Session["username"] == null)
                {
                    Response.Write("<script>alert('请先登录！');history.back();</script>");
                    return;
                }
                readuser();
            }
        }
        if (Request["action"] == "reg")
        {
            tjuser();
        }
        // Target of the form that tjuser writes; adduser reads raw Request fields rather than the
        // server controls.
        if (Request["action"] == "add")
        {
            adduser();
        }
        // The recovery panel starts with only the user name box and the next button visible;
        // next_Click reveals the question, the answer box and then the new-password fields.
        if (Request["action"] == "forgot")
        {
            zhmm.Visible = true;
            zhwtlb.Visible = false;
            zhwt.Visible = false;
            zhda.Visible = false;
            zhdalb.Visible = false;
            xmmlb.Visible = false;
            xmm.Visible = false;
            xgpassword.Visible = false;
        }
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
    /// O'Neil becomes O''Neil. A null input stays null, and concatenating null adds nothing to the
    /// statement.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Checks the server controls before the duplicate-name check in jerque. Both password boxes
    /// are trimmed before they are compared.
    /// </summary>
    protected void reguser_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('用户名不能为空！');</script>");
            return;
        }
        if (password.Text.Trim() == "")
        {
            Response.Write("<script>alert('密码不能为空！');</script>");
            return;
        }
        if (passwordtwo.Text.Trim() == "")
        {
            Response.Write("<script>alert('确认密码不能为空！');</script>");
            return;
        }
        if (password.Text.Trim() != passwordtwo.Text.Trim())
        {
            Response.Write("<script>alert('两次输入的密码不一致！');</script>");
            return;
        }
        jerque();
    }

    /// <summary>
    /// Inserts through adduser only when no row exists with the same name in the session language,
    /// so the same name may be registered once per language.
    /// </summary>
    protected void jerque()
    {
        string sql = "select * from [user] where language='" + SqlText(Session["language"].ToString()) + "' and name='" + SqlText(name.Text.Trim()) + "'";
        OleDbDataReader reader = db.readsql(sql);
        if (!reader.Read())
        {
            adduser();
            reader.Close();
            return;
        }
        Response.Write("<script>alert('该用户名已被注册！');</script>");
    }

    /// <summary>
    /// Repeats the empty-field and match checks because the action=add path reaches here straight
    /// from the raw form with no earlier validation. Each failure alerts and sends the browser
    /// back.
    /// </summary>
    protected void adduser()
    {
        if (Request["name"].Trim() == "")
        {
            Response.Write("<script>alert('用户名不能为空！');</script>");
            Response.Write("<script>history.back();</script>");
            return;
        }
        if (Request["password"].Trim() == "")
        {
            Response.Write("<script>alert('密码不能为空！');</script>");
            Response.Write("<script>history.back();</script>");
            return;
        }
        if (Request["passwordtwo"].Trim() == "")
        {
            Response.Write("<script>alert('确认密码不能为空！');</script>");
            Response.Write("<script>history.back();</script>");
            return;
        }
        if (Request["password"].Trim() != Request["passwordtwo"].Trim())
        {
            Response.Write("<script>alert('两次输入的密码不一致！');</script>");
            Response.Write("<script>history.back();</script>");
            return;
        }
        // The password is lowercased before it is hashed with HashPasswordForStoringInConfigFile,
        // which makes passwords case-insensitive. edituser_Click and xgpassword_Click apply the
        // same lowercasing, so their hashes stay comparable. regtime is written with
        // DateTime.Now.ToString() in the server's culture format.
        string sql = "insert into [user] (name,[password],question,result,reallyname,mail,sex,qq,msn,corporation,phone,address,regtime,language) values ('"
            + SqlText(Request["name"]) + "','"
            + FormsAuthentication.HashPasswordForStoringInConfigFile(Request["password"].ToLower(), "MD5") + "','"
            + SqlText(Request["question"]) + "','"
            + SqlText(Request["result"]) + "','"
            + SqlText(Request["reallyname"]) + "','"
            + SqlText(Request["mail"]) + "','"
            + SqlText(Request["sex"]) + "','"
            + SqlText(Request["qq"]) + "','"
            + SqlText(Request["msn"]) + "','"
            + SqlText(Request["corporation"]) + "','"
            + SqlText(Request["phone"]) + "','"
            + SqlText(Request["address"]) + "','"
            + DateTime.Now.ToString() + "','"
            + SqlText(Session["language"].ToString()) + "')";
        db.executesql(sql);
        // Marks the new user as logged in at level "1" and redirects to the edit page, so no
        // separate login step is needed after registering.
        Session["username"] = name.Text.Trim();
        edituser.Visible = false;
        Response.Write("<script>alert('注册成功！');</script>");
        Session["usermail"] = Request["mail"];
        Session["userlogin"] = "yes";
        Session["userlevel"] = "1";
        Response.Write("<script>location.href='user.aspx?action=edit';</script>");
    }

    /// <summary>
    /// A password change is optional. If either box has text, the two boxes must match, and the new
    /// hash replaces Session["userpassword"]. Otherwise the hash that readuser put in the session
    /// is written back unchanged. The row is found by the session user name and language, not by
    /// the edited name box.
    /// </summary>
    protected void edituser_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('用户名不能为空！');</script>");
            return;
        }
        if (password.Text.Trim() != "" || passwordtwo.Text.Trim() != "")
        {
            if (password.Text.Trim() != passwordtwo.Text.Trim())
            {
                Response.Write("<script>alert('两次输入的密码不一致！');</script>");
                return;
            }
            Session["userpassword"] = FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), "MD5");
        }
        string sql = "update [user] set name='" + SqlText(name.Text.Trim())
            + "',[password]='" + SqlText(Session["userpassword"].ToString())
            + "',question='" + SqlText(question.Text.Trim())
            + "',result='" + SqlText(result.Text.Trim())
            + "',reallyname='" + SqlText(reallyname.Text.Trim())
            + "',mail='" + SqlText(mail.Text.Trim())
            + "',sex='" + SqlText(sex.SelectedItem.Text.Trim())
            + "',qq='" + SqlText(qq.Text.Trim())
            + "',msn='" + SqlText(msn.Text.Trim())
            + "',corporation='" + SqlText(corporation.Text.Trim())
            + "',phone='" + SqlText(phone.Text.Trim())
            + "',address='" + SqlText(address.Text.Trim())
            + "' where name='" + SqlText(Session["username"].ToString())
            + "' and language='" + SqlText(Session["language"].ToString()) + "'";
        db.executesql(sql);
        Response.Write("<script>alert('修改成功！');</script>");
        Response.Write("<script>location.href='user.aspx?action=edit';</script>");
    }

    /// <summary>
    /// Loads the session user's row into the edit controls. The stored hash goes into the session
    /// rather than the password box, so edituser_Click can preserve it when no new password is
    /// typed.
    /// </summary>
    protected void readuser()
    {
        string sql = "select * from [user] where language='" + SqlText(Session["language"].ToString()) + "' and name='" + SqlText(Session["username"].ToString()) + "'";
        OleDbDataReader reader = db.readsql(sql);
        reader.Read();
        name.Text = reader["name"].ToString();
        Session["userpassword"] = reader["password"].ToString();
        question.Text = reader["question"].ToString();
        result.Text = reader["result"].ToString();
        reallyname.Text = reader["reallyname"].ToString();
        mail.Text = reader["mail"].ToString();
        // The value is matched against the list items' values. edituser_Click saves the selected
        // item's text, so the two stay consistent only while each item's text and value are equal.
        sex.SelectedValue = reader["sex"].ToString();
        qq.Text = reader["qq"].ToString();
        msn.Text = reader["msn"].ToString();
        corporation.Text = reader["corporation"].ToString();
        phone.Text = reader["phone"].ToString();
        address.Text = reader["address"].ToString();
        reader.Close();
    }

    /// <summary>
    /// Works in two clicks. The first, with the answer box empty, shows the user's question. The
    /// second compares the typed answer exactly, case-sensitive and untrimmed, with the stored
    /// result. For example, if the stored result is "blue", only the exact text "blue" reveals the
    /// new-password field.
    /// </summary>
    protected void next_Click(object sender, EventArgs e)
    {
        if (zhname.Text == "")
        {
            Response.Write("<script>alert('请输入用户名！');</script>");
            return;
        }
        string sql = "select * from [user] where language='" + SqlText(Session["language"].ToString()) + "' and name='" + SqlText(zhname.Text.Trim()) + "'";
        DataTable table = new DataTable();
        table = db.adaptersql(sql).Tables[0];
        if (table.Rows.Count == 0)
        {
            Response.Write("<script>alert('该用户不存在！');</script>");
            return;
        }
        zhwtlb.Visible = true;
        // Locks the name box so the account whose answer was checked is the same account that
        // xgpassword_Click updates.
        zhname.Enabled = false;
        zhwt.Text = table.Rows[0]["question"].ToString();
        string answer = table.Rows[0]["result"].ToString();
        zhwt.Visible = true;
        zhda.Visible = true;
        zhdalb.Visible = true;
        if (zhda.Text != "")
        {
            if (zhda.Text == answer)
            {
                xgpassword.Visible = true;
                next.Visible = false;
                xmmlb.Visible = true;
                xmm.Visible = true;
                zhwtlb.Visible = false;
                zhwt.Visible = false;
                zhda.Visible = false;
                zhdalb.Visible = false;
                return;
            }
            Response.Write("<script>alert('答案不正确！');</script>");
        }
    }

    /// <summary>
    /// Updates the hash for the locked recovery name in the session language, using the same
    /// lowercasing rule as registration, then reloads the page without an action.
    /// </summary>
    protected void xgpassword_Click(object sender, EventArgs e)
    {
        if (xmm.Text == "")
        {
            Response.Write("<script>alert('请输入新密码！');</script>");
            return;
        }
        string sql = "update [user] set [password]='" + FormsAuthentication.HashPasswordForStoringInConfigFile(xmm.Text.Trim().ToLower(), "MD5")
            + "' where language='" + SqlText(Session["language"].ToString())
            + "' and name='" + SqlText(zhname.Text.Trim()) + "'";
        db.executesql(sql);
        Response.Write("<script>alert('密码修改成功！');</script>");
        Response.Write("<script>location.href='user.aspx';</script>");
    }

    protected void fhsy_Click(object sender, EventArgs e)
    {
        // Returns to the index page one directory up.
        Response.Redirect("../index.aspx");
    }

    /// <summary>
    /// Builds the registration page from the config row of the session language. The row's templet
    /// and style columns select the template, the listed placeholders are blanked, and the title is
    /// set to the registration heading.
    /// </summary>
    protected void tjuser()
    {
        string sql = "select * from [config] where language='" + SqlText(Session["language"].ToString()) + "'";
        OleDbDataReader reader = db.readsql(sql);
        reader.Read();
        pageHtml = db.templet(reader["templet"].ToString(), reader["style"].ToString());
        pageHtml = pageHtml.Replace("{$title}", "用户注册");
        pageHtml = pageHtml.Replace("{$keywords}", "");
        pageHtml = pageHtml.Replace("{$description}", "");
        pageHtml = pageHtml.Replace("{$nav}", "");
        pageHtml = pageHtml.Replace("{$left}", "");
        pageHtml = pageHtml.Replace("{$banner}", "");
        reader.Close();
        // The input names match the Request keys that adduser reads. The sex options post the same
        // text that they display.
        string form = "<form method=\"post\" action=\"user.aspx?action=add\">";
        form += "<table class=\"userform\">";
        form += "<tr><td>用户名：</td><td><input type=\"text\" name=\"name\" /></td></tr>";
        form += "<tr><td>密码：</td><td><input type=\"password\" name=\"password\" /></td></tr>";
        form += "<tr><td>确认密码：</td><td><input type=\"password\" name=\"passwordtwo\" /></td></tr>";
        form += "<tr><td>密码问题：</td><td><input type=\"text\" name=\"question\" /></td></tr>";
        form += "<tr><td>问题答案：</td><td><input type=\"text\" name=\"result\" /></td></tr>";
        form += "<tr><td>真实姓名：</td><td><input type=\"text\" name=\"reallyname\" /></td></tr>";
        form += "<tr><td>电子邮件：</td><td><input type=\"text\" name=\"mail\" /></td></tr>";
        form += "<tr><td>性别：</td><td><select name=\"sex\"><option value=\"男\">男</option><option value=\"女\">女</option></select></td></tr>";
        form += "<tr><td>QQ：</td><td><input type=\"text\" name=\"qq\" /></td></tr>";
        form += "<tr><td>MSN：</td><td><input type=\"text\" name=\"msn\" /></td></tr>";
        form += "<tr><td>公司：</td><td><input type=\"text\" name=\"corporation\" /></td></tr>";
        form += "<tr><td>电话：</td><td><input type=\"text\" name=\"phone\" /></td></tr>";
        form += "<tr><td>地址：</td><td><input type=\"text\" name=\"address\" /></td></tr>";
        form += "<tr><td colspan=\"2\"><input type=\"submit\" value=\"注册\" /></td></tr>";
        form += "</table>";
        form += "</form>";
        pageHtml = pageHtml.Replace("{$content}", form);
        Response.Write(pageHtml);
    }
}
