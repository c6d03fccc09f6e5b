/*
 * Renders a paged guestbook page and accepts new entries posted back to it. Page_Load first sets
 * the session's language and ft flags from the action value. readmb then loads the active template
 * into leavewordthtml, and readnewslist fills its {$list} placeholder with one page of approved
 * entries, pager links and, when enabled, an entry form. The finished HTML is optionally passed
 * through db.ftzz and written out. Only afterwards, when action is "nm", is a submitted entry
 * checked and inserted, so any validation alert follows the rendered page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class leaveword :  System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState  {
    /// <summary>
    /// One helper instance serves every read and write on this page: readmb, readnewslist and the
    /// insert in Page_Load.
    /// </summary>
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Set by readmb, then filled in by readnewslist and the {$title} replacement, and finally
    /// written out by Page_Load.
    /// </summary>
    public string leavewordthtml;
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Defaults the language to "cn" on a session's first request, so one of the later
        // "cn"/"en" branches normally applies.
        if (System.Web.HttpContext.Current.Session["language"] == null)
        {
            System.Web.HttpContext.Current.Session["language"] = "cn";
        }
        // "en" changes only the language and leaves any ft flag as it was. "ft" forces the Chinese
        // template and sets the flag that sends output through db.ftzz. "cn" sets the language and
        // overwrites that flag.
        if (System.Web.HttpContext.Current.Request["action"] == "en")
        {
            System.Web.HttpContext.Current.Session["language"] = "en";
        }
        if (System.Web.HttpContext.Current.Request["action"] == "ft")
        {
            System.Web.HttpContext.Current.Session["ft"] = "ft";
            System.Web.HttpContext.Current.Session["language"] = "cn";
        }
        if (System.Web.HttpContext.Current.Request["action"] == "cn")
        {
            System.Web.HttpContext.Current.Session["language"] = "cn";
            System.Web.HttpContext.Current.Session["ft"] = "cn";
        }
        // The order matters: readnewslist and the title replacement both edit the string that
        // readmb creates.
        readmb();
        readnewslist();
        if(System.Web.HttpContext.Current.Session["language"]=="cn")
        {
                leavewordthtml=leavewordthtml.Replace("{$title}","留言反馈");
        }
        if(System.Web.HttpContext.Current.Session["language"]=="en")
        {
                     leavewordthtml=leavewordthtml.Replace("{$title}","LeaveWord");
        }
     // Runs after every placeholder is filled, so the generated list and form are converted along
     // with the template.
     if (System.Web.HttpContext.Current.Session["ft"] == "ft")
			        {
				         leavewordthtml=db.ftzz(leavewordthtml);
			        }
        Response.Write(leavewordthtml);
         Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'>");
         Response.Write("<tr><td><a href='http://www.vendor.example' target='blank'>网站程序所属《示例企业网站管理系统》开发商示例软件提供技术支持</a></td></tr></table>");
        // The page is already written by this point, so the alert and redirect scripts below are
        // appended after its HTML.
        if (Request["action"] == "nm")
        {
            // Because of the &&, Request["name"] is read only when no session name exists. A
            // signed-in visitor is never asked for a name and posts under the stored one.
            if (Session["name"] == null&&Request["name"].Trim()=="")
            {
                Response.Write("<script>alert('姓名不能为空！');</script>");
                return;
            }
            if (Request["titlel"].Trim() == "")
            {
                Response.Write("<script>alert('主题不能为空！');</script>");
                return;
            }
            if (Request["content"].Trim() == "")
            {
                Response.Write("<script>alert('内容不能为空！');</script>");
                return;
            }
            // Entries without a session name are stored with state 'no', which readnewslist's
            // query excludes, so they stay hidden. Entries from a session name get 'yes' and show
            // at once. Single quotes are doubled so each value stays inside its SQL string
            // literal.
            if(Session["name"]==null){
            db.executesql("insert into leaveword([titlel],[content],[sj],[user],[state])values('" + Request["titlel"].Replace("'", "''") + "','" + Request["content"].Replace("'", "''") + "','" + System.DateTime.Now.ToString() + "','" + Request["name"].Replace("'", "''") + "','no')");
            }
            else
            {
            db.executesql("insert into leaveword([titlel],[content],[sj],[user],[state])values('" + Request["titlel"].Replace("'", "''") + "','" + Request["content"].Replace("'", "''") + "','" + System.DateTime.Now.ToString() + "','" + Session["name"].ToString().Replace("'", "''") + "','yes')");
            }

            // The redirect reloads the page without the action value, so the list is rendered
            // again and the post is not repeated by that load.
            Response.Write("<script>alert('留言成功！')</script>");
            Response.Write("<script>window.location.href='/leaveword.aspx'</script>");
            
        }
    }

    /// <summary>
    /// Takes the first template row matching the state marker and picks the Chinese (lylist, css)
    /// or English (enlylist, encss) columns for db.templet. If the language is neither value,
    /// leavewordthtml stays unset.
    /// </summary>
    protected void readmb()//读取模板
    {
        string sqltext = "select * from templet where state='√'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqltext);
        dr.Read();
        if(System.Web.HttpContext.Current.Session["language"]=="cn")
        {
              leavewordthtml = db.templet(dr["lylist"].ToString(), dr["css"].ToString());
        }
        if(System.Web.HttpContext.Current.Session["language"]=="en")
        {
          leavewordthtml = db.templet(dr["enlylist"].ToString(), dr["encss"].ToString());
        }
        dr.Close();

    }
    /// <summary>
    /// Settings come from the comma-separated values of the 'leaveword' data row. Index 0 decides
    /// whether the form is shown ("yes"), index 1 is the page size, and index 2 is inserted as
    /// attributes on the list table.
    /// </summary>
    protected void readnewslist()//读取留言列表
    {
        string sqltext="select * from data where name='leaveword'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqltext);
        dr.Read();
        string pagemax = dr["values"].ToString().Split(',')[1];
        string listtp = dr["values"].ToString().Split(',')[2];
        dr.Close();
        string sqltext1 = "select * from leaveword where state='yes' order by id desc";
        DataTable dt=new DataTable();
        dt=db.adaptersql(sqltext1).Tables[0];
        int totalcount = dt.Rows.Count;
        // The page count is rounded up. For example, 23 approved rows with a page size of 10 give
        // 23/10 = 2, and the remainder of 3 adds a page, for 3.
        int pagecount = totalcount / int.Parse(pagemax);
        if (totalcount % int.Parse(pagemax) > 0)
            pagecount++;
        int currentpageindex = 1;
        // The requested page is clamped into 1..pagecount: page=0 becomes 1, and page=9 with 3
        // pages becomes 3. A non-numeric value makes int.Parse throw.
        if (Request["page"] != null)
        {
            if (int.Parse(Request["page"].ToString()) < 1)
                currentpageindex = 1;
            else if (int.Parse(Request["page"].ToString()) > pagecount)
                currentpageindex = pagecount;
            else
                currentpageindex = int.Parse(Request["page"].ToString());
        }
        // With no approved rows pagecount is 0, so the clamp above can give 0. Resetting to 1
        // keeps low at 0 and the loop empty.
        if (currentpageindex == 0)
        {
            currentpageindex = 1;
        }
        // For example, page 3 with size 10 gives low 20 and high 30. High is cut to 23, so rows 20
        // to 22 are shown, newest id first.
        int low = int.Parse(pagemax) * (currentpageindex - 1);
        int high = low + int.Parse(pagemax);
        if (high > totalcount)
            high = totalcount;
        // The dropdown offers options 0 through pagecount, each linking to leavewordpage-N.aspx.
        string detpage = "<select name='sldd' style='width:58' onchange='location.href=this.options[this.selectedIndex].value;'>";
        for (int i = 0; i < pagecount + 1; i++)
        {
            detpage = detpage + "<option value='leavewordpage-" + i + ".aspx'>" + i + "</option>";
        }
        detpage = detpage + "</select>";
        string newlist = "<table "+listtp+" width='100%' cellpadding='3' cellspacing='1' border='0'>";
        // Each entry becomes four table rows. Title, content and user are HTML-encoded, while id,
        // sj, hfcontent and hfsj are written as stored.
        for (int i = low; i < high; i++)
        {
        if(System.Web.HttpContext.Current.Session["language"]=="cn")
        {
        	  newlist = newlist + "<tr><td width='105' rowspan='4'><img src='/image/lyuser.jpg'/></td><td width='80' style='color:#ff0000; font-weight:bold;'>第" + dt.Rows[i]["id"].ToString() + "楼</td><td>留言时间：[" + dt.Rows[i]["sj"].ToString() + "]</td></tr>";
            newlist = newlist + "<tr><td >主题：</td><td>"+HttpUtility.HtmlEncode(dt.Rows[i]["titlel"].ToString())+"</td></tr>";
            newlist = newlist + "<tr><td>内容：</td><td>" + HttpUtility.HtmlEncode(dt.Rows[i]["content"].ToString()) + "</td></tr>";
            newlist = newlist + "<tr><td>回复内容：</td><td>" + dt.Rows[i]["hfcontent"].ToString() + "</td></tr>";
            newlist = newlist + "<tr><td align='center'>" + HttpUtility.HtmlEncode(dt.Rows[i]["user"].ToString()) + "</td><td>回复时间：</td><td>" + dt.Rows[i]["hfsj"].ToString() + "</td></tr>";
        }
        
        if(System.Web.HttpContext.Current.Session["language"]=="en")
        {
        newlist = newlist + "<tr><td width='105' rowspan='4'><img src='/image/lyuser.jpg'/></td><td width='80' style='color:#ff0000; font-weight:bold;'>" + dt.Rows[i]["id"].ToString() + "</td><td>DateTime：[" + dt.Rows[i]["sj"].ToString() + "]</td></tr>";
            newlist = newlist + "<tr><td >Title：</td><td>"+HttpUtility.HtmlEncode(dt.Rows[i]["titlel"].ToString())+"</td></tr>";
            newlist = newlist + "<tr><td>Content：</td><td>" + HttpUtility.HtmlEncode(dt.Rows[i]["content"].ToString()) + "</td></tr>";
            newlist = newlist + "<tr><td>RevertContent：</td><td>" + dt.Rows[i]["hfcontent"].ToString() + "</td></tr>";
            newlist = newlist + "<tr><td align='center'>" + HttpUtility.HtmlEncode(dt.Rows[i]["user"].ToString()) + "</td><td>RevertDate：</td><td>" + dt.Rows[i]["hfsj"].ToString() + "</td></tr>";
        }
        }
        newlist = newlist + "</table>";
        // With no more rows than one page holds, the pager labels are rendered without links.
        if (totalcount < int.Parse(pagemax) || totalcount == int.Parse(pagemax))
        {
        // This else branch covers any language other than "cn", while the list loop above checks
        // "en" explicitly.
        if(System.Web.HttpContext.Current.Session["language"]=="cn")
        {
        	  	newlist = newlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>留言总数：" + totalcount.ToString() + "&nbsp&nbsp</a><a>每页显示：" + pagemax + "&nbsp&nbsp页数：" + pagecount + "&nbsp&nbsp</a><a>首页&nbsp&nbsp</a><a>上一页&nbsp&nbsp</a><a>下一页&nbsp&nbsp</a><a>尾页&nbsp&nbsp</a>" + detpage + "</td></tr></table>";
        }
        else
        {
        	  	newlist = newlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>LeavWordCount：" + totalcount.ToString() + "&nbsp&nbsp</a><a>PageShow：" + pagemax + "&nbsp&nbspPageCount：" + pagecount + "&nbsp&nbsp</a><a>HomePage&nbsp&nbsp</a><a>UpPage&nbsp&nbsp</a><a >NextPage&nbsp&nbsp</a><a >EndPage&nbsp&nbsp</a>" + detpage + "</td></tr></table>";
        }
        }
        else
        {
	         if(System.Web.HttpContext.Current.Session["language"]=="cn")
        {
        	         	 // Previous and next links are computed straight from currentpageindex and
        	         	 // are not bounded here. On page 1, for example, the previous link points
        	         	 // to leavewordpage-0.aspx.
        	         	 newlist = newlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>留言总数：" + totalcount.ToString() + "&nbsp&nbsp</a><a>每页显示：" + pagemax + "&nbsp&nbsp页数：" + pagecount + "&nbsp&nbsp</a><a href='leavewordpage-1.aspx'>首页&nbsp&nbsp</a><a href='leavewordpage-" + (currentpageindex - 1) + ".aspx'>上一页&nbsp&nbsp</a><a href='leavewordpage-" + (currentpageindex + 1) + ".aspx'>下一页&nbsp&nbsp</a><a href='leavewordpage-" + pagecount + ".aspx'>尾页&nbsp&nbsp</a>" + detpage + "</td></tr></table>";
        }
	  else
        {
	         	 newlist = newlist + "<table class='page' cellpadding='2' cellsapcing='1' border='0'><tr><td><a>LeavWordCount：" + totalcount.ToString() + "&nbsp&nbsp</a><a>PageShow：" + pagemax + "&nbsp&nbspPageCount：" + pagecount + "&nbsp&nbsp</a><a href='leavewordpage-1.aspx'>HomePage&nbsp&nbsp</a><a href='leavewordpage-" + (currentpageindex - 1) + ".aspx'>UpPage&nbsp&nbsp</a><a href='leavewordpage-" + (currentpageindex + 1) + ".aspx'>NextPage&nbsp&nbsp</a><a href='leavewordpage-" + pagecount + ".aspx'>EndPage&nbsp&nbsp</a>" + detpage + "</td></tr></table>";
        }
        }
        // The same settings row is read again, here only for the form flag at index 0.
        string sqltext2 = "select * from data where name='leaveword'";
        System.Data.OleDb.OleDbDataReader dr1 = db.readsql(sqltext2);
        dr1.Read();
        if (dr1["values"].ToString().Split(',')[0] == "yes")
        {
            // The form posts back with action=nm, and Page_Load reads the name, titlel and content
            // fields through Request.
            newlist = newlist + "<form id=\"form1\" name=\"form1\" method=\"post\" action=\"/leaveword.aspx?action=nm&name&titlel&content\">";
            newlist = newlist + " <table  class=\"niming\" border=\"0\" cellpadding=\"3\" cellspacing=\"1\" >";
            newlist = newlist + " <tr>";
            newlist = newlist + "<td height=\"26\" colspan=\"2\" align=\"center\" style=\"font-weight:bold;\">在线留言</td>";
            newlist = newlist + " </tr>";
            newlist = newlist + "  <tr>";
            newlist = newlist + "   <td >姓名：</td>";
            // A signed-in visitor sees the stored name instead of an input, which matches
            // Page_Load skipping the name check in that case.
            if (Session["name"] != null)
            {
                newlist = newlist + "  <td  style=\"font-weight:bold;\">"+HttpUtility.HtmlEncode(Session["name"].ToString())+"</td>";
            }
            else
            {
                newlist = newlist + "  <td><input name=\"name\" type=\"text\" id=\"name\" size=\"15\" /></td>";
            }
            newlist = newlist + " </tr>";
            newlist = newlist + " <tr>";
            newlist = newlist + "   <td>主题：</td>";
            newlist = newlist + "   <td><input name=\"titlel\" type=\"text\" id=\"titlel\" size=\"30\" /></td>";
            newlist = newlist + "  </tr>";
            newlist = newlist + "  <tr>";
            newlist = newlist + "  <td>内容：</td>";
            newlist = newlist + "  <td><textarea name=\"content\" cols=\"50\" rows=\"10\" id=\"content\"></textarea></td>";
            newlist = newlist + " </tr>";
            newlist = newlist + "    <tr>";
            newlist = newlist + "  <td colspan=\"2\" align=\"center\">";
            newlist = newlist + "    <input type=\"submit\" name=\"Submit\" value=\"提交\" />";
            newlist = newlist + "&nbsp;";
            newlist = newlist + "<input type=\"submit\" name=\"Submit2\" value=\"重置\" /></td>";
            newlist = newlist + "   </tr>";
            newlist = newlist + " </table>";
            newlist = newlist + "</form>";
        }
        dr1.Close();
        // If the template has no {$list} placeholder, the list, pager and form are dropped.
        leavewordthtml = leavewordthtml.Replace("{$list}", newlist);
    }

}
