/*
 * Loads one stored email into an edit form, then sends it over SMTP and logs the send into the
 * record, or deletes the record. Page_Load first checks host-keyed lookups and session values, and
 * writes redirect scripts when a check fails. It then fills the SMTP settings from a knowledge row
 * chosen by Session["johnmm"] and binds the client list from Session["comp"]. It loads the email
 * row only while the sender box is empty. The send and delete handlers find the row by the readid
 * query value passed through safeid, then reload the page with an empty readid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Data.OleDb;
using valtaria;  
using System.Net.Mail;
using System.Net;
public partial class admin_editemail: System.Web.UI.Page, IRequiresSessionState
{
   //验证组件
   database adddata = new database();
   
   ralbelia.dalvinex xzws = new ralbelia.dalvinex();
    

    /// <summary>
    /// The checks run in order and each failing one writes a script and returns, so the data
    /// loading at the end runs only for a signed-in user whose roleid is not "1".
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
      // When the lookup for the current host returns "/", the top frame is sent to the site root.
      if (xzws.readurl("PT_地址"+ System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "/")
      {
        Response.Write("<script languagae='javascript'>parent.document.location.href=\"/\";</script>"); 
        Response.Write("");
        return;
      }
      //判断是否的企业客户
      if (xzws.readurl("VIP_地址"+ System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "1")
      {
        // A lookup value of "1" unhides the "explus" element and the element whose id equals the
        // readall session value.
        Response.Write("<script languagae='javascript'>document.getElementById(\"explus\").style.display=\"block\";</script>"); 
        Response.Write("<script languagae='javascript'>document.getElementById(\""+ Session["readall"].ToString() +"\").style.display=\"block\";</script>"); 
      }
      //判断是否登录用户
      if (Session["readall"] == null || Session["readall"].ToString() == "a") 
      {
          Response.Write("<script languagae='javascript'>parent.document.location.href=\"/manager.aspx\";</script>"); 
          Response.Write("");
          return;
      }
      //返回登录
      if (Session["readall"] == null || Session["roleid"] == null)
      {
        Response.Write("<script languagae='javascript'>parent.document.location.href=\"/manager.aspx\";</script>"); 
        Response.Write("");
        return;
      }
      // Role "1" is sent to logout rather than shown this page.
      if (Session["roleid"].ToString() == "1")
      {
          Response.Write("<script languagae='javascript'>parent.document.location.href=\"/logout.aspx\";</script>"); 
          return;
      }
      fromaddressone();
      readclient();
      // On a postback the posted sender text keeps this box filled, so edits are not overwritten
      // by the stored row; a stored row with an empty sender address is reloaded each time.
      if (fromaddress.Text == "")
      {
          readid();
      }
    }

    protected void fromaddressone()
    {
     string ccss = "select * from knowledge where ID =" + Session["johnmm"].ToString() + "";
     OleDbDataReader dr = adddata.readsql(ccss);
     dr.Read();
     // Host, user name and password come from the email, msn1 and msn2 columns of the knowledge
     // row.
     smtp.Text=dr["email"].ToString();
     mailname.Text=dr["msn1"].ToString();
     mailpassword.Text=dr["msn2"].ToString();
     dr.Close();
	  }
    
	    protected void readclient()
    {
     string ccss = "select * from client where ID =" + Session["comp"].ToString() + "";
     OleDbDataReader dr = adddata.readsql(ccss);
     clientlist.DataTextField = "clientname";
     clientlist.DataValueField = "ID"; //客户ID
     // The reader is bound directly, with client names shown and row IDs as item values.
     clientlist.DataSource = dr;
     clientlist.DataBind();
     dr.Close();
	  }
    

    //填写记录
    protected void readid()
    {
     // The row must match both the signed-in readall value and the numeric readid, so a
     // non-numeric readid looks up client 0.
     string ccss = "select * from email where ID =" + Session["readall"].ToString() +" And clientid = "+ safeid(Request["readid"]) +"";
     OleDbDataReader dr = adddata.readsql(ccss);
     dr.Read();
     fromaddress.Text=dr["formaddress"].ToString();
     // Setting Text on a list selects the item whose value matches.
     clientlist.Text=dr["clientlist"].ToString();
     toaddress.Text=dr["toaddress"].ToString();
     titlel.Text=dr["title"].ToString();
     nr.Value=dr["ncontent"].ToString();
     sj.Text=dr["emaildate"].ToString();
     editpersonnel.Text=dr["editpersonnel"].ToString();
     dr.Close();
    }

    //发送邮件
    protected void sender_Click(object sender, EventArgs e)
    {
        //========发件参数
        MailMessage mailMsg = new MailMessage(fromaddress.Text, toaddress.Text);

        mailMsg.Subject = titlel.Text;	//邮件标题
        mailMsg.Body = nr.Value.Trim();	//邮件体
        mailMsg.Priority = MailPriority.High;	//信的重要质量
        //设定邮件内容是否有HTML标示
        mailMsg.IsBodyHtml = true;
        //BodyEncoding 设置邮件的总体编码
        mailMsg.BodyEncoding = System.Text.Encoding.UTF8;
        //========发件参数
        //以下SmtpClient 类是.Net新提供的类,调试状态与源状态要注意新类的变化 
        SmtpClient smtpclient = new SmtpClient(smtp.Text);
        //不使用默认认证,默认为true 
        smtpclient.UseDefaultCredentials = false;
        //设定Email发送方式:通过网络发送到smtp服务器
        smtpclient.DeliveryMethod = SmtpDeliveryMethod.Network;
        //邮箱用户名和密码认证
        smtpclient.Credentials = new NetworkCredential(mailname.Text, mailpassword.Text);
         //默认端口号是25可以不设置
         smtpclient.Port = 25;

        // Only a successful send writes the log. Any exception shows one generic failure alert and
        // leaves the record unchanged.
        try
        {
            //执行发送
            smtpclient.Send(mailMsg);
            //写入发送日志
       string gengx = "update email set ncontent='" + titlel.Text.Trim().Replace("'", "''") + ",开始时间<br>" + nr.Value.Trim().Replace("'", "''") +",<br>邮件状态:发送成功<br>日期:"+DateTime.Now+",<br>修改人:"+  Session["name"].ToString() +",<br>操作人:" + Session["name"].ToString() +",<br>' where clientid=" + safeid(Request["readid"]) + "";
       // The update replaces ncontent with a log of the title, body, status, time and session name
       // for every row of that client.
       adddata.executesql(gengx);

            Response.Write("<script languagae='javascript'>window.alert('发送成功');</script>"); 
            // The empty readid makes the next load query client 0.
            Response.Write("<script languagae='javascript'>window.location.href=\"editemail.aspx?action=alter&readid=\";</script>"); 
        }
        //捕获邮箱验证错误
        catch
        {
            Response.Write("<script languagae='javascript'>window.alert('发送失败请设置正确的发件人邮箱及密码或smtp设置！');</script>"); 
        }
    }
    //========邮件部分结束
    protected void del_Click(object sender, EventArgs e)
    {
	// Deletion is limited to rows matching both the session value and the numeric readid.
	string decarehours = "delete from email where ID=" + Session["readall"].ToString() + " and clientid=" + safeid(Request["readid"]) + "";
       adddata.executesql(decarehours);

       Response.Write("<script languagae='javascript'>window.alert('删除成功');</script>"); 
       Response.Write("<script languagae='javascript'>window.location.href=\"editemail.aspx?action=alter&readid=\";</script>"); 
    }

    //只允许数字编号
    private string safeid(string value)
    {
        long id;
        // For example, "42" and " 42" give "42", "-5" gives "-5", and null or "12a" give "0",
        // because TryParse returns false for them.
        return long.TryParse(value, out id) ? id.ToString() : "0";
    }
}
