/*
 * Composes a new email to a chosen customer, sends it, and logs it to the email table. Page_Load
 * applies the same admin and cookie checks as the edit page. On each request it then reloads the
 * SMTP settings and sender address from configure, and it binds the customer list only while the
 * list's Text is empty. sender_Click validates the selection, sender, subject and body, then sends
 * through the configured host on port 25. After sending, it inserts a row with the sender,
 * recipient, subject, body, time and admin name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Net;
using System.Net.Mail;

public partial class admin_sendermail : System.Web.UI.Page                            //新建 admin_sendermail 类
{
    valtaria.database db = new valtaria.database();                           //创建数据库连接，调用database类
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["admin"] == null || Session["admin_mail"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        else if (Request.Cookies["key"].Value.ToString() == "no")//判断是否是免费版，是，不允许编辑操作
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            // Hides the addedit control as well, so no compose form is shown with the notice.
            addedit.Visible = false;
            return;
        }
        else
        {
            fromaddressone();
            // Text is the selected value, so the list is bound while nothing with a value is
            // selected, as on the first request, and left as posted otherwise.
            if (clientlist.Text == "")
            {
                clientlistone();
            }

        }
    }
    protected void fromaddressone()//读取一条发件箱地址记录
    {
        string readsql = "select * from configure";                  //查找
        OleDbDataReader read = db.readsql(readsql);                        //调用database类的 readsql 方法，读取configure表记录集
        read.Read();
        smtp.Text = read["smtp"].ToString();
        // The sender is reloaded from configure on every request, before click handlers run, so
        // the address that is sent always comes from configure.
        fromaddress.Text = read["fromaddress"].ToString();
        mailname.Text = read["mailname"].ToString();
        mailpassword.Text = read["mailpassword"].ToString();
        if (fromaddress.Text == "")
        {
            // This placeholder is compared character for character in sender_Click to block
            // sending, so both strings must stay identical.
            fromaddress.Text = "请到网站信息配置-邮件设置中填写发送邮件地址";
        }
        read.Close();
    }
    protected void clientlistone()//读取客户读取
    {
        string readsql = "select [name],[mail] from [user] order by id desc";                               //查找                  
        OleDbDataReader read = db.readsql(readsql);                        //调用database类的 readsql 方法，读取user表所有记录集

        clientlist.DataTextField = "name";
        clientlist.DataValueField = "mail";
        clientlist.DataSource = read;
        clientlist.DataBind();
        read.Close();
    }
    protected void sender_Click(object sender, EventArgs e)
    {
        // SelectedItem is null when nothing is chosen, and an item with a blank name is rejected
        // too.
        if (clientlist.SelectedItem == null || clientlist.SelectedItem.Text.Trim() == "")
        {
            Response.Write("<script language='javascript'>alert('请选择客户！')</script>");
            return;
        }
        else if (fromaddress.Text == "请到网站信息配置-邮件设置中填写发送邮件地址")
        {
            Response.Write("<script language='javascript'>alert('请到网站信息配置中填写站长邮箱！')</script>");
            return;
        }
        else if (titlel.Text == "")
        {
            Response.Write("<script language='javascript'>alert('邮件主题不能为空！')</script>");
            return;
        }
        else if (nr.Value.Trim() == "")
        {
            Response.Write("<script language='javascript'>alert('邮件内容不能为空！')</script>");
            return;
        }
        else
        {
            try
            {
                // The recipient is clientlist.Text, which is the selected item's mail value, not
                // the name shown.
                MailMessage Mail = new System.Net.Mail.MailMessage(fromaddress.Text, clientlist.Text);
                Mail.Subject = titlel.Text;
                Mail.Body = nr.Value.Trim();
                Mail.Priority = MailPriority.High;
                Mail.IsBodyHtml = true;
                Mail.BodyEncoding = System.Text.Encoding.UTF8;
                SmtpClient Scred = new SmtpClient(smtp.Text);
                Scred.UseDefaultCredentials = false;
                Scred.DeliveryMethod = SmtpDeliveryMethod.Network;
                NetworkCredential myCre = new NetworkCredential(mailname.Text, mailpassword.Text);
                Scred.Credentials = myCre;
                Scred.Port = 25;
                // The send comes before the insert, so only sent mails are logged; an exception
                // from either lands in the catch.
                Scred.Send(Mail);

                // Quotes are doubled in every text value, sj takes DateTime.Now in the server's
                // default format, and editpersonnel is the session's admin name.
                string iceo = "insert into email([fromaddress],[toaddress],[titlel],[nr],[sj],[editpersonnel])values('" + fromaddress.Text.Trim().Replace("'", "''") + "','" + clientlist.Text.Trim().Replace("'", "''") + "','" + titlel.Text.Trim().Replace("'", "''") + "','" + nr.Value.Trim().Replace("'", "''") + "','" + DateTime.Now + "','" + Session["admin"].ToString().Replace("'", "''") + "')";
                db.executesql(iceo);
                Response.Write("<script language='javascript'>alert('发送成功！')</script>");
                Response.Write("<script language='javascript'>window.location.href='email.aspx'</script>");
            }
            catch
            {
                Response.Write("<script language='javascript'>alert('发送失败,请检查发送邮件的参数是否正确')</script>");
            }
        }
    }
}
