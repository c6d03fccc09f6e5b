/*
 * Builds the left navigation frame of the signed-in user area. With action=exit it first logs out
 * by expiring every cookie the request carried and dropping the three session keys. It then either
 * shows placeholder text and sends the parent frame to /default.aspx, or fills the user name from
 * the session and sf from a cookie. Last, on every load, it rebuilds the whole menu as one HTML
 * string. Each section of that menu is a clickable header table followed by a link table whose
 * links open in the indexmain frame.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class user_indexleft : System.Web.UI.Page
{
    /// <summary>
    /// Shows the session name, or the not-logged-in placeholder when no session user exists.
    /// </summary>
    protected Literal name;
    /// <summary>
    /// Shows the value of the sf cookie for a signed-in user, otherwise the same placeholder as
    /// name.
    /// </summary>
    protected Literal sf;
    /// <summary>
    /// Receives the complete menu markup as raw HTML; it is reassigned from scratch on each
    /// request, so nothing carries over between loads.
    /// </summary>
    protected Literal menu;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Logout does not end the response here, so execution falls through: the session check
        // below then finds no name, writes a second parent redirect, and the menu is still built.
        if (Request["action"] == "exit")
        {
            // A cookie is removed by sending a same-named cookie whose Expires lies one day in the
            // past; indexing Response.Cookies by name creates that outgoing cookie.
            for (int i = 0; i < Request.Cookies.Count; i++)
            {
                string cookiename = Request.Cookies[i].Name;
                Response.Cookies[cookiename].Expires = System.DateTime.Now.AddDays(-1);
            }
            // These are the same keys the rest of the area reads, so clearing them makes the check
            // below and the session check in the leaveword page treat the user as signed out.
            Session.Remove("name");
            Session.Remove("sf");
            Session.Remove("qx");
            // parent.location is used because this page lives inside a frame; navigating only this
            // frame would leave the rest of the frameset in place.
            Response.Write("<script>parent.location.href='/default.aspx'</script>");
        }
        if (Session["name"] == null)
        {
            
            name.Text = "未登陆";
            sf.Text = "未登陆";

            // The placeholder text is set but the script moves the whole frameset away, so it is
            // only seen if the browser does not run the script.
            Response.Write("<script>parent.location.href='/default.aspx'</script>");
        }
        else
        {
            name.Text = Session["name"].ToString();
           // Requires that an sf cookie came with the request together with the session name; the
           // cookie indexer yields null when it is absent.
           sf.Text = Request.Cookies["sf"].Value.ToString();
        }
        // Each section follows one pattern: a cdbt header table whose onclick calls the client
        // function yc with an element id, then a cd table carrying that id. The two ids must stay
        // identical, here lygl, or clicking the header has no target table.
        menu.Text = "<table class=\"cdbt\" border=\"0\" cellpadding=\"0\" cellspacing=\"1\" onclick=\"yc(lygl)\" style=\"cursor:hand;\">";
        menu.Text += "<tr>";
        menu.Text += "<td width=\"180\" height=\"35\" style=\"background-image:url(image/ly.jpg);\">";
        menu.Text += "  留言管理</td>";
        menu.Text += " </tr>";
        menu.Text += " </table>";
        // The action values add, hf, whf and all match the branches that leaveword.aspx dispatches
        // on in its Page_Load, so renaming one side breaks the link.
        menu.Text += "<table id=\"lygl\" class=\"cd\"  width=\"180\" border=\"0\" cellpadding=\"3\" cellspacing=\"1\">";
        menu.Text += "   <tr>";
        menu.Text += "     <td>";
        menu.Text += "    &nbsp; &nbsp; &nbsp;&nbsp;";
        // target indexmain loads the linked page into the frame named indexmain instead of this
        // navigation frame.
        menu.Text += "    <a href=\"leaveword.aspx?action=add\" target=\"indexmain\">发表新留言</a>";
        menu.Text += "  </td>";
        menu.Text += "  </tr>";
        menu.Text += " <tr>";
        menu.Text += "   <td>";
        menu.Text += "    &nbsp; &nbsp; &nbsp;&nbsp;";
        menu.Text += "   <a href=\"leaveword.aspx?action=hf\" target=\"indexmain\">已回复的留言</a>";
        menu.Text += " </td>";
        menu.Text += " </tr>";
        menu.Text += " <tr>";
        menu.Text += "    <td>";
        menu.Text += "   &nbsp; &nbsp; &nbsp;&nbsp;";
        menu.Text += " <a href=\"leaveword.aspx?action=whf\" target=\"indexmain\">未回复的留言</a>";
        menu.Text += " </td>";
        menu.Text += " </tr>";
        menu.Text += " <tr>";
        menu.Text += "  <td>";
        menu.Text += "   &nbsp; &nbsp; &nbsp;&nbsp;";
        menu.Text += " <a href=\"leaveword.aspx?action=all\" target=\"indexmain\">我的所有留言</a>";
        menu.Text += "</td>";
        menu.Text += "</tr>   ";
        menu.Text += " </table>";
        // The order section pairs the header's yc(cgdd) with the table id cgdd; its links pass the
        // actions add, no, yes and all to buy.aspx.
        menu.Text += " <table class=\"cdbt\" border=\"0\" cellpadding=\"0\" cellspacing=\"1\" onclick=\"yc(cgdd)\" style=\"cursor:hand;\">";
        menu.Text += " <tr>";
        menu.Text += "        <td width=\"180\" height=\"35\" style=\"background-image:url(image/dd.jpg);\">";
        menu.Text += "        采购订单管理</td>";
        menu.Text += " </tr>";
        menu.Text += "</table> ";
        menu.Text += "<table class=\"cd\" id=\"cgdd\" width=\"180\" border=\"0\" cellpadding=\"3\" cellspacing=\"1\">";
       
         
        menu.Text += " <tr>";
        menu.Text += "  <td style=\"width: 178px\">";
        menu.Text += "     &nbsp; &nbsp; &nbsp;&nbsp;";
        menu.Text += " <a href=\"buy.aspx?action=add\" target=\"indexmain\">在线订购</a>";
        menu.Text += "  </td>";
        menu.Text += "  </tr>";
        menu.Text += "  <tr>";
        menu.Text += "   <td style=\"width: 178px\">";
        menu.Text += "      &nbsp; &nbsp; &nbsp;&nbsp;";
        menu.Text += "   <a href=\"buy.aspx?action=no\" target=\"indexmain\">等待发货的订单</a>";
        menu.Text += "  </td>";
        menu.Text += "  </tr> ";
        menu.Text += "  <tr>";
        menu.Text += "  <td style=\"width: 178px\">";
        menu.Text += "     &nbsp; &nbsp; &nbsp;&nbsp;";
        menu.Text += " <a href=\"buy.aspx?action=yes\" target=\"indexmain\">已发货的订单</a>";
        menu.Text += "  </td>";
        menu.Text += " </tr> ";
        menu.Text += " <tr>";
        menu.Text += " <td style=\"width: 178px\">";
        menu.Text += "  &nbsp; &nbsp; &nbsp;&nbsp;";
        menu.Text += "   <a href=\"buy.aspx?action=all\" target=\"indexmain\">我订购的产品</a>";
        menu.Text += "   </td>";
        menu.Text += "  </tr>      ";
        menu.Text += " </table>";
        // The message section toggles the table with id dxx; its links pass the actions add, fj
        // and sj to message.aspx.
        menu.Text += "<table class=\"cdbt\" border=\"0\" cellpadding=\"0\" cellspacing=\"1\" onclick=\"yc(dxx)\" style=\"cursor:hand;\">";
        menu.Text += "   <tr>";
        menu.Text += "     <td width=\"180\" height=\"35\" style=\"background-image:url(image/dx.jpg);\">";
        menu.Text += "         短信息管理</td>";
        menu.Text += "  </tr>";
        menu.Text += " </table>";
        menu.Text += " <table class=\"cd\" id=\"dxx\" width=\"180\" border=\"0\" cellpadding=\"3\" cellspacing=\"1\">";
        
        
        menu.Text += "<tr>";
        menu.Text += "    <td style=\"width: 178px\">";
        menu.Text += "     &nbsp; &nbsp; &nbsp;&nbsp; <a href=\"message.aspx?action=add\" target=\"indexmain\">发新短信</a>";
        menu.Text += "   </td>";
        menu.Text += "  </tr>";
        menu.Text += " <tr>";
        menu.Text += "   <td style=\"width: 178px\">";
        menu.Text += "     &nbsp; &nbsp; &nbsp;&nbsp; <a href=\"message.aspx?action=fj\" target=\"indexmain\">我发的短信</a>";
        menu.Text += " </td>";
        menu.Text += "  </tr>";
        menu.Text += " <tr>";
        menu.Text += "    <td style=\"width: 178px\">";
        menu.Text += "     &nbsp; &nbsp; &nbsp;&nbsp; <a href=\"message.aspx?action=sj\" target=\"indexmain\">发我的短信</a>";
        menu.Text += "   </td>";
        menu.Text += "  </tr>";
        menu.Text += "  </table>";
        // The job application section toggles the table with id zp; its links pass the actions add
        // and all to job.aspx.
        menu.Text += " <table class=\"cdbt\" border=\"0\" cellpadding=\"0\" cellspacing=\"1\" onclick=\"yc(zp)\" style=\"cursor:hand;\">";
        menu.Text += "    <tr>";
        menu.Text += "     <td width=\"180\" height=\"35\" style=\"background-image:url(image/zp.jpg);\">";
        menu.Text += "         在线应聘管理</td>";
        menu.Text += "   </tr>";
        menu.Text += " </table>";
        menu.Text += "<table class=\"cd\" id=\"zp\" width=\"180\" border=\"0\" cellpadding=\"3\" cellspacing=\"1\">";
        menu.Text += " <tr>";
        menu.Text += "  <td style=\"width: 178px\">";
        menu.Text += "    &nbsp; &nbsp; &nbsp;&nbsp; <a href=\"job.aspx?action=add\" target=\"indexmain\">在线应聘</a>";
        menu.Text += "</td>";
        menu.Text += "</tr>";
        menu.Text += "  <tr>";
        menu.Text += "  <td style=\"width: 178px\">";
        menu.Text += "     &nbsp; &nbsp; &nbsp;&nbsp; <a href=\"job.aspx?action=all\" target=\"indexmain\">我的应聘</a>";
        menu.Text += "  </td>";
        menu.Text += " </tr>";
        menu.Text += "  </table>";
        // The personal data section toggles the table with id grxx, which holds a single link to
        // user.aspx with action=edit.
        menu.Text += "  <table class=\"cdbt\" border=\"0\" cellpadding=\"0\" cellspacing=\"1\" onclick=\"yc(grxx)\" style=\"cursor:hand;\">";
        menu.Text += "     <tr>";
        menu.Text += "       <td width=\"180\" height=\"35\" style=\"background-image:url(image/yh.jpg);\">";
        menu.Text += "            个人信息管理</td>";
        menu.Text += "    </tr>";
        menu.Text += "  </table>";
        menu.Text += " <table class=\"cd\" id=\"grxx\" width=\"180\" border=\"0\" cellpadding=\"3\" cellspacing=\"1\">";
         
         
         
        menu.Text += "  <tr>";
        menu.Text += "    <td>";
        menu.Text += "      &nbsp; &nbsp; &nbsp;&nbsp;";
        menu.Text += "    <a href=\"user.aspx?action=edit\" target=\"indexmain\">修改资料</a></td>";
        menu.Text += " </tr>";
        menu.Text += " </table>";
        // Unlike the sections above, this header has no onclick, so the table that follows is not
        // shown or hidden through yc.
        menu.Text += "  <table class=\"cdbt\" border=\"0\" cellpadding=\"0\" cellspacing=\"1\">";
        menu.Text += "   <tr>";
        menu.Text += "<td width=\"180\" height=\"35\" style=\"background-image:url(image/xt.jpg);\">";
        menu.Text += "     系统信息</td>";
        menu.Text += "</tr>";
        menu.Text += "</table> ";
        // The static credit rows use the id Table4 and a width of 182, and no header refers to
        // that id.
        menu.Text += "<table id=\"Table4\" border=\"0\" cellpadding=\"5\" cellspacing=\"0\" class=\"cd\" width=\"182\">";
        menu.Text += "   <tr>";
        menu.Text += "      <td>";
        menu.Text += "          版权：<a href=\"http://www.softvendor.example\" target=\"_blank\">示例软件有限公司</a></td>";
        menu.Text += "  </tr>";
        menu.Text += "  <tr >";
        menu.Text += "    <td>";
        menu.Text += "        开发：<a href=\"http://www.softvendor.example\" target=\"_blank\">示例软件有限公司</a></td>";
        menu.Text += "   </tr>";
        menu.Text += "  <tr >";
        menu.Text += "     <td>";
        menu.Text += "      技术：<a href=\"http://bbs.softvendor.example\" target=\"_blank\">示例软件有限公司</a></td>";
        menu.Text += " </tr>";
        menu.Text += " </table>";
    }
}
