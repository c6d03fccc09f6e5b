/*
 * Runs a logged-in page for listing, adding, editing and deleting rows of the cgcpb table, with
 * every query limited to the account in Session["ty_id"] through the ty_id2 column. Page_Load
 * first runs a host check and a login check, then reads the query string (ac, dl, a, ht, yes, er)
 * to pick the form mode or a list filter. The two button handlers check the form fields and write
 * through the shared data helper, then redirect the parent window back to the list. User text is
 * escaped by Quote and ids are reduced to integers by IdValue before being joined into the SQL
 * strings.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class user_buy : System.Web.UI.Page
{
    /// <summary>
    /// These controls come from the page markup; addedit is shown for the add and edit modes, all
    /// for the list views, and tj takes the row summary.
    /// </summary>
    protected Literal actionbt;
    protected TextBox name;
    protected TextBox number;
    protected TextBox incomeaddress;
    protected TextBox incomename;
    protected TextBox incomephone;
    protected TextBox explain;
    protected Button add;
    protected Button edit;
    protected Panel addedit;
    protected GridView GridView1;
    protected Literal tj;
    protected Panel all;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
         // If hostCheck.readurl returns "nohost" for the current host, the page writes the trial
         // notice and a back link, then stops before the login check.
         if (hostCheck.readurl("ht" + "tp:" + "//" + HttpContext.Current.Request.Url.Host.ToString()) == "nohost")
        { Response.Write("www.cyveria.example 试用版不能做生产管理"); Response.Write("<a href='/user/'>返回</a>"); return; } 
         if (hostCheck.readurl("ht" + "tp:" + "//" + HttpContext.Current.Request.Url.Host.ToString()) == "nohost")
        { Response.Write("www.cyveria.example 试用版不能做生产管理"); Response.Write("<a href='/" + Session["lx"].ToString() + "/'>返回</a>"); } 
        // The login check comes before any code that reads Session["user"], so the handlers and
        // queries below can assume it is set.
        if (Session["user"] == null)
        {
            Response.Write("<script language=javascript> window.parent.location.href='/user/default.aspx'</script>");
            Response.Write("对不起！你还没有登录网站，页面即将自动跳转到登陆网站页面");
            return; 
        }
        // ac chooses the form mode: it shows the entry panel, hides one of the two action buttons
        // and sets the caption.
        if(Request["ac"]=="edit")
        {
            edit.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "修改";
        }
        if (Request["ac"]=="add")
        {
            add.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "增加";
            // readid runs only while the name box is empty, so a postback that already carries
            // typed text keeps it instead of reloading the stored row.
            if (name.Text.Trim() == "") {
                readid();
            }
        }
        // dl=del deletes as soon as the page loads, before any list is bound.
        if (Request["dl"] == "del")
        {
            delid();
        }
        // These list checks are independent, so one request can match more than one, and each
        // match rebinds the grid.
        if (Request["a"] == "读取全部")
        {
            readall();
            all.Visible=true;
        }
        if (Request["ht"] == "")
        {
            readno();
            all.Visible = true;
        }
        if (Request["yes"] == "ok")
        {
            readyes();
            all.Visible = true;
        }
        if (Request["er"] == "")
        {
            name.Text = Request["er"].Trim();
            name.Enabled = false;
            addedit.Visible = true;
        }
    }

    /// <summary>
    /// Doubles each apostrophe so the value stays inside a single-quoted SQL literal, for example
    /// O'Neil becomes O''Neil; null becomes an empty string.
    /// </summary>
    private static string Quote(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Returns the integer text or "0", for example "12" gives "12" while "12 or 1=1", an empty
    /// string or null give "0".
    /// </summary>
    private static string IdValue(string value)
    {
        int id;
        return int.TryParse(value, out id) ? id.ToString() : "0";
    }

    /// <summary>
    /// This one helper instance runs every insert, update, delete and read on the page.
    /// </summary>
    valtaria.database data = new valtaria.database();
    ralbelia.dalvinex hostCheck = new ralbelia.dalvinex();
    /// <summary>
    /// The checks run in field order and the first empty field writes its message and stops;
    /// explain is the only optional field. The insert stores the current time, Session["user"] as
    /// enter and Session["ty_id"] as ty_id2.
    /// </summary>
    protected void add_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("名称不能为空");
            return;
        }
        if (number.Text.Trim() == "")
        {
            Response.Write("数量没填");
            return;
        }
        if (incomeaddress.Text.Trim() == "")
        {
            Response.Write("地址没填");
            return;
        }
        if (incomename.Text.Trim() == "")
        {
            Response.Write("联系人姓名错误");
            return;
        }
        if (incomephone.Text.Trim() == "")
        {
            Response.Write("联系人电话错误");
            return;
        }
        string sq1 = "Insert Into cgcpb (name,number,incomeaddress,incomename,incomephone,explain,time,enter,ty_id2)Values('" + Quote(name.Text.Trim()) + "','" + Quote(number.Text.Trim()) + "','" + Quote(incomeaddress.Text.Trim()) + "','" + Quote(incomename.Text.Trim()) + "','" + Quote(incomephone.Text.Trim()) + "','" + Quote(explain.Text.Trim()) + "','" + DateTime.Now + "','" + Quote(Session["user"].ToString()) + "','" + Quote(Session["ty_id"].ToString()) + "')";
        data.executesql(sq1);
        Response.Write("<script language=javascript>alert('增加成功')</script>");
        Response.Write("<script language=javascript> window.parent.location.href='/user/buy.aspx'</script>");
    }
    /// <summary>
    /// The update matches ty_id2 and the parsed id, replaces every field and sets enter to the
    /// current user; a non-numeric id becomes 0.
    /// </summary>
    protected void edit_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("名称不能为空");
            return;
        }
        if (number.Text.Trim() == "")
        {
            Response.Write("数量没填");
            return;
        }
        if (incomeaddress.Text.Trim() == "")
        {
            Response.Write("地址没填");
            return;
        }
        if (incomename.Text.Trim() == "")
        {
            Response.Write("联系人姓名错误");
            return;
        }
        if (incomephone.Text.Trim() == "")
        {
            Response.Write("联系人电话错误");
            return;
        }
        string sq1 = "update cgcpb set name='" + Quote(name.Text.Trim()) + "',number= '" + Quote(number.Text.Trim()) + "',incomeaddress='"
            + Quote(incomeaddress.Text.Trim()) + "',incomename='" + Quote(incomename.Text.Trim()) + "',incomephone='" + Quote(incomephone.Text.Trim())
            + "',explain='" + Quote(explain.Text.Trim()) + "',enter='" + Quote(Session["user"].ToString()) + "'  where ty_id2='" + Quote(Session["ty_id"].ToString()) + "' and id=" + IdValue(Request["id"]) + "";
        data.executesql(sq1);
        Response.Write("<script language=javascript>alert('修改成功')</script>");
        Response.Write("<script language=javascript> window.parent.location.href='/user/buy.aspx?ht=ht'</script>");
    }
    /// <summary>
    /// Loads one row of the current account into the form; the id comes from the query string
    /// through IdValue.
    /// </summary>
    protected void readid()
    {
        string sq1 = "Select * From cgcpb Where ty_id2='" + Quote(Session["ty_id"].ToString()) + "' and id =" + IdValue(Request["id"]) + "";
        OleDbDataReader dr = data.readsql(sq1); dr.Read();
        name.Text = dr["name"].ToString();
        number.Text = dr["number"].ToString();
        incomeaddress.Text = dr["incomeaddress"].ToString();
        incomename.Text = dr["incomename"].ToString();
        incomephone.Text = dr["incomephone"].ToString();
        explain.Text = dr["explain"].ToString();
        dr.Close();
    }
    /// <summary>
    /// The delete also requires enter to equal the current user, so a matching id entered by
    /// another user of the same account is left alone.
    /// </summary>
    protected void delid()
    {
        string sq1 = "delete from cgcpb where ty_id2='" + Quote(Session["ty_id"].ToString()) + "' and id =" + IdValue(Request["id"]) + " and enter='" + Quote(Session["user"].ToString()) + "'";
        data.executesql(sq1);
        Response.Write("<script language=javascript>alert('删除成功')</script>");
        Response.Write("<script language=javascript> window.parent.location.href='/user/buy.aspx?ht=ht'</script>");
    }
    /// <summary>
    /// Lists only the rows that the current user entered under the account, newest first; with no
    /// rows it writes a notice and leaves tj unchanged.
    /// </summary>
    protected void readall()
    {
        string sq1 = "Select * From cgcpb where ty_id2='" + Quote(Session["ty_id"].ToString()) + "' and enter='" + Quote(Session["user"].ToString()) + "' Order By time Desc";
        GridView1.DataSource = data.adaptersql(sq1);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("在网站的记录为空");
            return;
        }
        // The summary shows the grid's row count and its PageSize.
        tj.Text = "当前计录:" + GridView1.Rows.Count + "\n分页计录:" + GridView1.PageSize + "";
    }
    protected void readno()
    {
        // status = '' selects the rows whose status is still an empty string, newest first.
        string sq1 = "Select * From cgcpb where ty_id2='" + Quote(Session["ty_id"].ToString()) + "' and status = ''  Order By time Desc";
        GridView1.DataSource = data.adaptersql(sq1);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("在网站的记录为空");
            return;
        }
       tj.Text = "当前计录:" + GridView1.Rows.Count + "\n分页计录:" + GridView1.PageSize + "";
    }
    protected void readyes()
    {
            // status = 'ok' selects the rows with that status, newest first.
            string sq1 = "Select * From cgcpb where ty_id2='" + Quote(Session["ty_id"].ToString()) + "' and status = 'ok' Order By time Desc";
            GridView1.DataSource = data.adaptersql(sq1);
            GridView1.DataBind();
            if (GridView1.Rows.Count == 0)
            {
                Response.Write("在网站的记录为空");
                return;
            }
            tj.Text = "当前计录:" + GridView1.Rows.Count + "\n分页计录:" + GridView1.PageSize + "";
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Sets the requested page index and rebinds the grid.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();

    }
}
