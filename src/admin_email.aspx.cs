/*
 * Shows an admin page listing the zb_order rows whose isdel is not '1'. Page_Load first asks a
 * remote service, through yy.readurl with the request's host name, whether this host may run the
 * page. It then requires a logged-in admin in Session["valvorix_admin"], and only after that binds
 * the rows to GridView1, which the paging and row handlers also use.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ralbelia;
using valtaria;
public partial class admin_email : System.Web.UI.Page
{
    dalvinex yy = new ralbelia.dalvinex();
    
    database dbhelper = new database();

    protected void Page_Load(object sender, EventArgs e)
    {

       // A LICENSE_DENIED reply stops the page before the session check or any query. Each
       // comparison makes its own readurl call.
       if (yy.readurl("http://www.license.example/wn.asp?host=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "LICENSE_DENIED")

      {
          Response.Write("您没有权限!<br/>");
          Response.Write("<a href='/ad/' target='_self'><-返回登陆</a>");
          return;
      }

       if (yy.readurl("http://www.license.example/wn.asp?host=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "LICENSE_NOTICE")
      {
          Response.Write("LICENSE_NOTICE_TEXT");
          Response.Write("<div id='ttt' style='padding:3px;margin:0 auto'>欢迎您: <a style='color:red;'>" + Session["valvorix_admin"].ToString() + "</a></div>");
      }

        // A null or empty session value means no login, so the script alerts and sends the browser
        // to /ad/.
        if (Session["valvorix_admin"] == null || Session["valvorix_admin"].ToString() == "")
        {
            Response.Write("<script>alert('长时间未操作，请重新登录！');window.location.href='/ad/'</script>");
            Response.Write("您​尚​未​登​录​，​请​登​录​后​使​用​本​站​功​能！");
            return;
        }

        if (Session["valvorix_admin"] == "RESTRICTED_USER")
        {
            Response.Write("RESTRICTED_MESSAGE");
            return;
        }

            // There is no IsPostBack check, so the data source is reassigned on every request.
            // That includes the postback that raises GridView1_PageIndexChanging, which rebinds
            // without setting it.
            GridView1.DataSource = dbhelper.adaptersql("select * from zb_order where isdel<>'1'");
           
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                // This reports the page count and page size. For example, 45 rows with PageSize 10
                // give 5 pages when paging is on.
                tj.Text = "搜到 <font color=red>" + GridView1.PageCount + "</font> 页,每页<font color=red>" + GridView1.PageSize + "</span>条记录";
            }
            else
            {
                Response.Write("没有数据!");
            }
    }

  
   
   
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // This runs for every row type except the header. The hover script saves the row's current
        // background in a script variable c before tinting it.
        if (e.Row.RowType != DataControlRowType.Header)
        {

            e.Row.Attributes.Add("title", "鼠标停放指向:1次 " + e.Row.Style["customerName"] + "类型：DATA");



            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#FFEEEE'");
        }
    }  
}
