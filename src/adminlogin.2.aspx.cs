/*
 * Handles the admin login form. login_Click checks that name, password and captcha are filled in
 * and match, then looks up the admin row by name and hashed password. On a match it copies the
 * name and fifteen permission flags into both Session and cookies, which other admin pages read to
 * grant access. Each failed check writes an alert script and returns without touching the session.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class admin_adminlogin : System.Web.UI.Page
{
    protected TextBox name;
    protected TextBox password;
    protected TextBox validate;
    protected Image Image;
    protected Button login;
    protected Button backdefault;
    protected HtmlForm form1;

    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
    /// <summary>
    /// Leaves the login page for the site home one folder up.
    /// </summary>
    protected void Button1_Click1(object sender, EventArgs e)
    {
        Response.Redirect("../default.aspx");
    }
    protected void login_Click(object sender, EventArgs e)
    {
        if (name.Text == "")
        {
            Response.Write("<script language='javascript'>alert('请输入用户名！！')</script>");
            return;
        }
        if (password.Text == "")
        {
            Response.Write("<script language='javascript'>alert('请输入密码！！')</script>");
            return;
        }
        // A missing Session code counts as a mismatch, and the compare ignores case, so ab12
        // matches AB12.
        if (Session["CheckCode"] == null || String.Compare(Session["CheckCode"].ToString(), validate.Text, true) != 0)
        {
            Response.Write("<script language='javascript'>alert('验证码错误！')</script>");
            return;
        }
        // The password is stripped of apostrophes, trimmed and lowercased before hashing, so
        // Secret and secret give the same MD5 hex; stored hashes must come from that same form.
        string passmd = FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Replace("'", "").Trim().ToLower(), "md5");
        string sqlstr = "select * from admin where name='" + name.Text.Replace("'", "").Trim() + "'and password='" + passmd + "'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        if (dr.Read())
        {
            Response.Cookies["admin"].Value = name.Text;
            Session["admin"] = name.Text;
            // Each listed column becomes Session["admin_"+column]; for example, buy gives
            // Session["admin_buy"], which the order page compares with "False".
            foreach (string right in new string[] { "configure", "news", "product", "down", "job", "buy", "leaveword", "message", "user", "admingl", "mail", "templet", "data", "flash", "tag" })
                Session["admin_" + right] = dr[right].ToString();
            Response.Cookies["configure"].Value = dr["configure"].ToString();
            Response.Cookies["news"].Value = dr["news"].ToString();
            Response.Cookies["product"].Value = dr["product"].ToString();
            Response.Cookies["down"].Value = dr["down"].ToString();
            Response.Cookies["job"].Value = dr["job"].ToString();
            Response.Cookies["buy"].Value = dr["buy"].ToString();
            Response.Cookies["leaveword"].Value = dr["leaveword"].ToString();
            Response.Cookies["message"].Value = dr["message"].ToString();
            Response.Cookies["user"].Value = dr["user"].ToString();
            Response.Cookies["admingl"].Value = dr["admingl"].ToString();
            Response.Cookies["mail"].Value = dr["mail"].ToString();
            Response.Cookies["templet"].Value = dr["templet"].ToString();
            Response.Cookies["data"].Value = dr["data"].ToString();
            Response.Cookies["flash"].Value= dr["flash"].ToString();
            Response.Cookies["tag"].Value = dr["tag"].ToString();
            // An empty key passes the checks that block pages when key equals no.
            Response.Cookies["key"].Value = "";
            // Navigates the parent window, so the whole window moves to admin.aspx, not only the
            // frame holding this form.
            Response.Write("<script language='javascript'>parent.location.href='admin.aspx'</script>");
            dr.Close();
        }
        else
        {
            Response.Write("<script language='javascript'>alert('用户名或密码错误！！')</script>");
            return;
        }
    }
}
