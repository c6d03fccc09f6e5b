/*
 * Serves a signed-in user's message page. Page_Load first checks a per-host value from ns.readurl,
 * then the session user, and then reads the pos, type and go query values to pick which panels to
 * show and which list or action to run. The list methods fill GridView1 from the leaveword table,
 * filtered by the session user, the session site id, and whether Hf is empty. add_Click,
 * edit_Click and delid change rows in that table, and sqlstr and sqlid shape the values written
 * into their SQL text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using valtaria;
using System.Data.OleDb;
using ralbelia;
using FredCK.FCKeditorV2;

public partial class user_leaveword : System.Web.UI.Page
{
    database pa = new database();
    dalvinex ns = new dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The key is the request host name with "u" in front. An empty result shows an alert and
        // sends the browser to the site root, and all other page logic sits in the else branch.
        if (ns.readurl("u" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "")
        {
            Response.Write("<script>alert('模块损坏请联系QQ:12345678重新应用多站系统模块!');</script>");
            Response.Write("<script>location.href='/'</script>");
        }
        else {
        // A value of "1" also rewrites two elements in the top frame, where they exist: one gets a
        // private-message link and the other a welcome line with the session user name.
        if (ns.readurl("u" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "1")
        {
            Response.Write("<script>if(top.document.getElementById('dqsjt'))top.document.getElementById('dqsjt').innerHTML='<a href=\"user_p_message.aspx\">我的私信</a>'</script>");
            Response.Write("<script>if(top.document.getElementById('political'))top.document.getElementById('political').innerHTML='欢迎『" + Session["user"] + "』的登陆'</script>");
        }
        if (Session["user"] == null)
        {
            Response.Write("<script>alert('你还没登陆!');</script>");
            Response.Write("<script>location.href='/'</script>");
        }
        if (Session["user"] != null)
        {
            // Each flag is tested on its own, so one request can do several things; for example,
            // ?type=hf&go=delete binds the replied list and then runs the delete.
            if (Request["pos"] == "edit") { addedit.Visible = true; edit.Visible = false; }
            if (Request["type"] == "whf") { allleaveword.Visible = true; readword(); }
            if (Request["type"] == "hf") { allleaveword.Visible = true;readhfword(); }
            if (Request["pos"] == "delete"){allleaveword.Visible = true;readwhfword();}
            if (Request["go"] == "delete") { delid();}
            if (Request["pos"] == "add")
            {
                addedit.Visible = true;
                add.Visible = false;
                // The record is loaded only while the title box is empty, so text typed before a
                // postback is not replaced by the stored values.
                if (titlel.Text.Trim() == "") { readedit(); }
            }
        }
        else { Response.Write("<script>location.href='user_login.aspx'</script>"); }
        }
    }
    /// <summary>
    /// Null becomes an empty string, and every single quote is doubled, so it's becomes it''s.
    /// </summary>
    private static string sqlstr(object value)
    {
        return value == null ? "" : value.ToString().Replace("'", "''");
    }
    /// <summary>
    /// TryParse leaves 0 when parsing fails, so "abc", "12x", "" and null all give "0".
    /// </summary>
    private static string sqlid(string value)
    {
        int id;
        int.TryParse(value, out id);
        return id.ToString();
    }
    protected void add_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "" || content.Value.Trim() == "") { Response.Write("<script>alert('标题和内容不允许为空!');</script>"); } else
        {
            // takecount starts as '0', and lydate is DateTime.Now in the server culture's default
            // text format.
            string glo = "insert into leaveword(title,content,lydate,takecount,username,websiteid) values('" + sqlstr(titlel.Text.Trim()) + "','" + sqlstr(content.Value.Trim()) + "','" + DateTime.Now.ToString() + "','0','" + sqlstr(Session["user"].ToString()) +  "','" + sqlstr(Session["underwebsiteid"].ToString()) + "')";

            pa.executesql(glo);
            Response.Write("<script>alert('节点创建成功在前台刷新查看 如果有多站系统一会被移动到指定的节点');</script>");
            // After the insert, the browser goes to the pos=delete list, which shows the user's
            // messages with an empty Hf.
            Response.Write("<script>location.href='user_leaveword.aspx?pos=delete'</script>");
        }
    }
    protected void readword()
    {
        // This selects messages with an empty Hf, the same filter that readwhfword uses.
        string glo = "select * from leaveword where username='" + Session["user"].ToString() + "' and Hf='' and websiteid='" + Session["underwebsiteid"].ToString() + "'";
        GridView1.DataSource = pa.adaptersql(glo);
        GridView1.DataBind();
        // With paging on, Rows holds only the rows of the shown page, so the count written to tj
        // is at most PageSize.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script>alert('你没有留言!');</script>");
        }
        else {
            tj.Text = "<font color=\"#ff4d00\">0:</span> 条回复 <font color=\"#ff4d00\">" + GridView1.Rows.Count.ToString() + "</font> 条留言 每页显示 <font color=\"red\">" + GridView1.PageSize.ToString() + "</font> 条留言</span>";
        }
    }
    protected void readhfword()
    {
        // This selects messages with a non-empty Hf, highest id first.
        string glo = "select * from leaveword where username='" + Session["user"] + "' and Hf !='' and websiteid='" + Session["underwebsiteid"].ToString() + "' order by id Desc";
        GridView1.DataSource = pa.adaptersql(glo);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script>alert('你还没有被受理的留言!');</script>");
        }
        else {
            tj.Text = "<font color=\"#ff4d00\">" + GridView1.Rows.Count.ToString() + ":</span> 条回复 每页显示 <font color=\"red\">" + GridView1.PageSize.ToString() + "</font> 条留言</span>";
        }
    }
    protected void readwhfword()
    {
        string glo = "select * from leaveword where username='" + Session["user"].ToString() + "' and Hf='' and websiteid='" + Session["underwebsiteid"].ToString() + "'";
        GridView1.DataSource = pa.adaptersql(glo);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script>alert('你没有未受理的留言!');</script>");
        }
        else {
            tj.Text = "<font color=\"#ff4d00\">0</span> 条回复 <font color=\"#ff4d00\">" + GridView1.Rows.Count.ToString() + "</font> 条留言 每页显示 <font color=\"red\">" + GridView1.PageSize.ToString() + "</font> 条留言</span>";
        }
    }
    protected void delid()
    {
        // A row is deleted only when the id, the user name and the site id all match. history.back
        // then returns the browser to the page it came from.
        string glo = "delete from leaveword where username='" + sqlstr(Session["user"].ToString()) + "' and id=" + sqlid(Request["id"]) + " and websiteid='" + sqlstr(Session["underwebsiteid"].ToString()) + "'";
        pa.executesql(glo);
        Response.Write("<script>alert('留言节点删除成功!');</script>");
        Response.Write("<script>history.back()</script>");
    }
    protected void readedit()
    {
        // This uses the same id, user and site match as delid; if no row matches, the title and
        // content controls keep their current values.
        string sql = "select * from leaveword where id=" + sqlid(Request["id"]) + " and username='" + sqlstr(Session["user"].ToString()) + "' and websiteid='" + sqlstr(Session["underwebsiteid"].ToString()) + "'";
        OleDbDataReader a;
        a = pa.readsql(sql);
        if (a.Read())
        {
            titlel.Text = a["title"].ToString();
            content.Value = a["content"].ToString();
        }
        // The reader is closed whether or not a row was read.
        a.Close(); 
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "" || content.Value.Trim() == "") { Response.Write("<script>alert('标题和内容不允许为空!');</script>"); } else
        {
        // Setting hf to the user name means the edited row no longer matches Hf='', so it leaves
        // the unreplied list and shows up under type=hf.
        string glo = "update leaveword set title ='" + sqlstr(titlel.Text.Trim()) + "',content='" + sqlstr(content.Value.Trim()) + "',hf ='" + sqlstr(Session["user"].ToString()) + "' where id=" + sqlid(Request["id"]) + " and username='" + sqlstr(Session["user"].ToString()) + "' and websiteid='" + sqlstr(Session["underwebsiteid"].ToString()) + "'";
        pa.executesql(glo);

        Response.Write("<script>alert('编辑成功!');</script>");
        Response.Write("<script>location.href='user_leaveword.aspx?pos=delete'</script>");
        }
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        // DataBind here uses whatever DataSource Page_Load set on this same request. The query
        // string is kept on postback, so type or pos is still there to trigger a read method
        // again.
        GridView1.DataBind();
    }
}
