/*
 * Handles a login form. dl_Click accepts one fixed account name together with a password equal to
 * the passwordss app setting, then records success by setting rtuerrt and clearing plksdfds in
 * session; fh_Click sends the browser to the jieguo setting. Each outcome is reported through an
 * alert script written into the response.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class system_dl : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void dl_Click(object sender, EventArgs e)
    {
        if (user.Text.Trim() == "telvatia521")
        {
            // Input is trimmed, so surrounding spaces are ignored, but the comparison is
            // case-sensitive; a missing passwordss setting throws on ToString.
            if (password.Text.Trim() == System.Configuration.ConfigurationManager.AppSettings["passwordss"].ToString())//登陆成功
            {
                Response.Write("<script>window.alert('Login successful！');</script>");
                Session["rtuerrt"] = "ertw45it3etu4504385";
                Session["plksdfds"] = "";
            }
            else //登陆失败
            {
                Response.Write("<script>window.alert('Password error！');</script>");
            }
        }
        else //登陆失败
        {
            Response.Write("<script>window.alert('Account error！');</script>");
            return;
        }
    }
    protected void fh_Click(object sender, EventArgs e)
    {
        // Response.Redirect with one argument also ends the response by throwing
        // ThreadAbortException.
        Response.Redirect(System.Configuration.ConfigurationManager.AppSettings["jieguo"].ToString());
    }
}
