/*
 * Lets a logged-in staff user send one HTML email to an address taken from their own client
 * records, then records the send in a log table. Page_Load first runs two getweb.readurl checks
 * and a session role check. It then fills the SMTP settings from the sendermail row keyed by
 * Session["computerauto"] and binds the recipient list. sender_Click validates the form, sends
 * through SmtpClient with the loaded credentials, and inserts a row into sendermailjls. Every
 * value placed in SQL here, except the timestamp, passes through sqlsafe.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Net;
using valtaria;
using ralbelia;
using System.Data.OleDb;
using System.Text;

public class admin_sendermail : System.Web.UI.Page
{
    protected TextBox fromaddress;
    protected TextBox smtp;
    protected TextBox mailname;
    protected TextBox mailpassword;
    protected DropDownList clientlist;
    protected TextBox titlel;
    protected FredCK.FCKeditorV2.FCKeditor nr;
    protected Button sender;
    protected Panel addedit;
    protected HtmlForm form1;

    /// <summary>
    /// get runs both the reads and the insert; getweb is used only for the two checks at the start
    /// of Page_Load.
    /// </summary>
    database get = new database();
    ralbelia.dalvinex getweb = new dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The request's host name is appended to the path before the lookup, and a result of
        // "error.aspx" redirects and stops the page.
        if (getweb.readurl("/index.aspx" + HttpContext.Current.Request.Url.Host.ToString()) == "error.aspx")
        {
            Response.Write("<script>alert('未注册，请联系示例软件客服添加系统，电话:010-00000000')</script>");
            Response.Write("<script>location.href='http://www.oasystem.example';</script>");
            return;
        }
        // Unlike the other checks, this branch has no return, so the rest of Page_Load still runs
        // after the redirect script is written; Session["wangzhi"] must be set here or ToString
        // throws.
        if (getweb.readurl("/class/page/danwei.cs" + HttpContext.Current.Request.Url.Host.ToString()) == "expired")
        {
            Response.Write("<script>alert('已超过免费版授权时间，请联系示例软件官方人员，电话:010-00000000')</script>");
            Response.Write("<script>location.href='http://" + Session["wangzhi"].ToString() + "';</script>");
        }
        // Only a non-empty computer_table other than "client" or "guest" reaches the loading
        // below.
        if (Session["computer_table"] == null || Session["computer_table"].ToString() == "")
        {
            Response.Write("<script>alert('请先登录')</script>");
            Response.Write("<script>location.href='../login.aspx';</script>");
            return;
        }
        if (Session["computer_table"].ToString() == "client")
        {
            Response.Write("<script>alert('无权访问')</script>");
            return;
        }
        if (Session["computer_table"].ToString() == "guest")
        {
            Response.Write("<script>alert('无权访问')</script>");
            return;
        }
        // Sender settings are reloaded on every request, postbacks included, so any edits to these
        // text boxes are overwritten before sender_Click reads them.
        fromaddressone();
        // The list is bound only while it has no selected value, so a postback keeps the recipient
        // the user picked.
        if (clientlist.Text == "")
        {
            clientlistone();
        }
    }
    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal; null becomes an
    /// empty string.
    /// </summary>
    private static string sqlsafe(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
    protected void fromaddressone()
    {
        // Only the first matching row is read.
        string sqla = "select * from sendermail where auto='" + sqlsafe(Session["computerauto"].ToString()) + "'";
        OleDbDataReader getla = get.readsql(sqla);
        getla.Read();
        smtp.Text = getla["smtp"].ToString();
        fromaddress.Text = getla["powermail"].ToString();
        mailname.Text = getla["powername"].ToString();
        mailpassword.Text = getla["powerpassword"].ToString();
        // "无" marks a missing sender address, and sender_Click refuses to send when it sees it.
        if (fromaddress.Text == "")
        {
            fromaddress.Text = "无";
        }
        getla.Close();
    }
    protected void clientlistone()
    {
        // DISTINCT lists each address once even when several client rows share it.
        string sqla = "select DISTINCT email from client where computer_auto='" + sqlsafe(Session["computerauto"].ToString()) + "'";
        OleDbDataReader getla = get.readsql(sqla);
        clientlist.DataTextField = "email";
        clientlist.DataValueField = "email";
        clientlist.DataSource = getla;
        clientlist.DataBind();
        getla.Close();
    }
    protected void sender_Click(object sender, EventArgs e)
    {
        // Checks run in the order recipient, sender, title, body; the first one that fails writes
        // its alert and nothing is sent.
        if (clientlist.SelectedItem.Text.Trim() != "")
        {
            if (fromaddress.Text == "无")
            {
                Response.Write("<script>alert('您未设置发送邮箱')</script>");
                return;
            }
            if (titlel.Text != "")
            {
                if (nr.Value.Trim() != "")
                {
                    try
                    {
                        MailMessage mail = new MailMessage(fromaddress.Text,clientlist.Text);
                        mail.Subject = titlel.Text;    //邮件的标题
                        mail.Body = nr.Value.Trim();   //邮件内容
                        mail.Priority = MailPriority.High;   //设置邮件的优先级为高

                        mail.IsBodyHtml = true;        //定义是否为HTML格式邮件，我们这里是设置为true
                        mail.BodyEncoding = Encoding.UTF8;   //设置此邮件正文的编码方式,采用UTF8这样中文才不会乱码
                        //发送邮件
                        SmtpClient client = new SmtpClient(smtp.Text);
                        client.UseDefaultCredentials = false;
                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        client.Credentials = new System.Net.NetworkCredential(mailname.Text, mailpassword.Text);//定义发件人的邮箱和密码
                        client.Port = 25;                            //定义发件服务器SMTP端口为25
                        client.Send(mail);

                        // The row is written only after Send returns, so a failed send leaves no
                        // log entry.
                        string add = "insert into sendermailjls (send_mail,client_mail,time,subject,neirong,computer_client,computer_auto)values('" + sqlsafe(fromaddress.Text.Trim()) + "','" + sqlsafe(clientlist.Text.Trim()) + "','" + sqlsafe(titlel.Text.Trim()) + "','" + sqlsafe(nr.Value.Trim()) + "','" + DateTime.Now + "','" + sqlsafe(Session["computer_company"].ToString()) + "','" + sqlsafe(Session["computerauto"].ToString()) + "')";
                        get.executesql(add);
                        Response.Write("<script>alert('邮件发送成功')</script>");
                        // Sends the browser back to the previous page after the success alert.
                        Response.Write("<script>javascript:window.history.go(-1)</script>");
                    }
                    catch
                    {
                        // Any exception from building the message, sending it or running the log
                        // insert lands here with the same alert, so a send that succeeds but whose
                        // insert fails is still reported as failed.
                        Response.Write("<script>alert('邮件发送失败，请检查邮箱是否填写正确')</script>");
                    }
                }
                else
                {
                    Response.Write("<script>alert('内容不能为空')</script>");
                }
            }
            else
            {
                Response.Write("<script>alert('标题不能为空')</script>");
            }
        }
        else
        {
            Response.Write("<script>alert('目标邮箱不能为空')</script>");
        }
    }
}
