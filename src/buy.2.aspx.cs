/*
 * Lets a logged-in user place, list, change and delete their own product orders in the buy table.
 * The query-string action decides what Page_Load shows or does. Every query is built as SQL text,
 * with user text passed through sqltext and record ids through sqlid. The insert stores the
 * session user name, and every select, update and delete filters on it. On postback, button
 * handlers run after Page_Load, so Page_Load's branch has already set visibility and grid data by
 * the time they run.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class user_buy : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper for this request; executesql, readsql and adaptersql are the only calls the
    /// page makes on it.
    /// </summary>
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a session name no orders can be tied to a user, so the page alerts, sends the
        // browser to the home page and ends the response.
        if (Session["name"] == null)
        {
            Response.Write("<script>alert(\'您还没有登陆！\')</script>");
            Response.Write("<script>location.href=\'/default.aspx\'</script>");
            Response.End();
            return;
        }
        // The branches are independent if statements keyed on the query string. On a postback the
        // same action runs again before any button handler.
        if (Request["action"] == "add")
        {
            edit.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "订购产品";
        }
        if (Request["action"] == "edit")
        {
            add.Visible = false;
            addedit.Visible = true;
            actionbt.Text = "修改产品";
            // Only an empty name box loads the record. On the first request the box is empty; on
            // the postback from the edit button it holds the user's changes, which reloading here
            // would overwrite before edit_Click reads them.
            if (name.Text.Trim() == "")
            {
                readid();
            }
        }
        if (Request["action"] == "del")
        {
            // Deletion happens on a plain request carrying action=del, with no button or postback
            // involved.
            delid();
        }
        if (Request["action"] == "all")
        {
            readall();
            all.Visible = true;
        }
        if (Request["action"] == "no")
        {
            readno();
            all.Visible = true;
        }
        if (Request["action"] == "yes")
        {
            readyes();
            all.Visible = true;
        }
        if (Request["action"] == "dg")
        {
            // Prefills and locks the product name from the query string, so the order form opens
            // for one given product.
            name.Text = Request["name"].Trim();
            name.Enabled = false;
            addedit.Visible = true;
        }
    }
    //转义SQL字符串
    protected static string sqltext(string value)
    {
        // Doubling each single quote keeps the value inside a quoted SQL literal, so it's becomes
        // it''s. Null becomes an empty string.
        return value == null ? "" : value.Replace("'", "''");
    }
    //转换记录编号
    protected static string sqlid(string value)
    {
        int id;
        // TryParse leaves id at 0 on any failure, so null, empty or text such as 12a yields "0",
        // while "12" yields "12".
        int.TryParse(value, out id);
        return id.ToString();
    }
    //添加记录
    protected void add_Click(object sender, EventArgs e)
    {
        // Fields are checked in this order and only the first empty one is reported; explain may
        // stay empty.
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'产品名称不能为空！\')</script>");
            return;
        }
        if (number.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'订购数量不能为空！\')</script>");
            return;
        }
        if (incomeaddress.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'收货地址不能为空！\')</script>");
            return;
        }
        if (incomename.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'收货人姓名不能为空！\')</script>");
            return;
        }
        if (incomephone.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'收货人电话不能为空！\')</script>");
            return;
        }
        String adds;
        // sj gets the server time as text in the current culture's format. state starts as the
        // waiting value that readno filters on.
        adds = "insert into buy([name],[number],[incomeaddress],[incomename],[incomephone],[explain],[sj],[user],[state])values(\'" + sqltext(name.Text.Trim()) + "\',\'" + sqltext(number.Text.Trim()) + "\',\'" + sqltext(incomeaddress.Text.Trim()) + "\',\'" + sqltext(incomename.Text.Trim()) + "\',\'" + sqltext(incomephone.Text.Trim()) + "\',\'" + sqltext(explain.Text.Trim()) + "\',\'" + DateTime.Now.ToString() + "\',\'" + sqltext(Session["name"].ToString()) + "\',\'等待发货！\')";
        db.executesql(adds);
        Response.Write("<script>alert(\'提交成功！\')</script>");
        // The redirect is done by script, so the alert shows before the list page loads.
        Response.Write("<script>location.href=\'buy.aspx?action=all\';</script>");

    }
    //修改记录
    protected void edit_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'产品名称不能为空！\')</script>");
            return;
        }
        if (number.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'订购数量不能为空！\')</script>");
            return;
        }
        if (incomeaddress.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'收货地址不能为空！\')</script>");
            return;
        }
        if (incomename.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'收货人姓名不能为空！\')</script>");
            return;
        }
        if (incomephone.Text.Trim() == "")
        {
            Response.Write("<script>alert(\'收货人电话不能为空！\')</script>");
            return;
        }
        String upds;
        // The where clause pairs the parsed id with the session user, so a row is changed only
        // when both match.
        upds = "update buy set [name]=\'" + sqltext(name.Text.Trim()) + "\',[number]=\'" + sqltext(number.Text.Trim()) + "\',[incomeaddress]=\'" + sqltext(incomeaddress.Text.Trim()) + "\',[incomename]=\'" + sqltext(incomename.Text.Trim()) + "\',[incomephone]=\'" + sqltext(incomephone.Text.Trim()) + "\',[explain]=\'" + sqltext(explain.Text.Trim()) + "\' where id=" + sqlid(Request["id"]) + " and [user]=\'" + sqltext(Session["name"].ToString()) + "\'";
        db.executesql(upds);
        Response.Write("<script>alert(\'修改成功！\')</script>");
        Response.Write("<script>location.href=\'buy.aspx?action=all\';</script>");
    }
    //读取记录
    protected void readid()
    {
        String reads;
        // Uses the same id and user filter as edit_Click; the first row read fills the form fields
        // before the reader is closed.
        reads = "select * from buy where id=" + sqlid(Request["id"]) + " and [user]=\'" + sqltext(Session["name"].ToString()) + "\'";
        OleDbDataReader read;
        read = db.readsql(reads);
        read.Read();
        name.Text = read["name"].ToString();
        number.Text = read["number"].ToString();
        incomeaddress.Text = read["incomeaddress"].ToString();
        incomename.Text = read["incomename"].ToString();
        incomephone.Text = read["incomephone"].ToString();
        explain.Text = read["explain"].ToString();
        read.Close();
    }
    //删除记录
    protected void delid()
    {
        String dels;
        // A missing or non-numeric id becomes 0 through sqlid, and the user filter leaves other
        // users' rows untouched.
        dels = "delete from buy where id=" + sqlid(Request["id"]) + " and [user]=\'" + sqltext(Session["name"].ToString()) + "\'";
        db.executesql(dels);
        Response.Write("<script>alert(\'删除成功！\')</script>");
        Response.Write("<script>location.href=\'buy.aspx?action=all\';</script>");

    }
    //读取订购的产品
    protected void readall()
    {
        String reads;
        // Lists every order of the session user whatever its state. An empty result writes a
        // notice straight into the response; otherwise the tj label shows the row count and page
        // size.
        reads = "select * from buy where [user]=\'" + sqltext(Session["name"].ToString()) + "\'";
        GridView1.DataSource = db.adaptersql(reads);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table align=\'center\' cellpadding=\'200\' style=\'font-size:12px;color:#ff0000;\'><tr><td>你还没有订购任何产品！</td></tr></table>");
        }
        else
        {
            tj.Text = "您共订购了" + GridView1.Rows.Count.ToString() + "产品，每页显示" + GridView1.PageSize.ToString() + "条";
        }
    }
    //读取未发货的产品
    protected void readno()
    {
        String reads;
        // Matches the exact state text that add_Click writes, so only orders still waiting appear.
        reads = "select * from buy where [user]=\'" + sqltext(Session["name"].ToString()) + "\' and state=\'等待发货！\'";
        GridView1.DataSource = db.adaptersql(reads);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table align=\'center\' cellpadding=\'200\' style=\'font-size:12px;color:#ff0000;\'><tr><td>没有等待发货的任何产品！</td></tr></table>");
        }
        else
        {
            tj.Text = "您共有" + GridView1.Rows.Count.ToString() + "个产品尚未发货，每页显示" + GridView1.PageSize.ToString() + "条";
        }
    }
    //读取已发货的产品
    protected void readyes()
    {
        String reads;
        // Filters on a completed state, a value this page never writes itself.
        reads = "select * from buy where [user]=\'" + sqltext(Session["name"].ToString()) + "\' and state=\'完成\'";
        GridView1.DataSource = db.adaptersql(reads);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table align=\'center\' cellpadding=\'200\' style=\'font-size:12px;color:#ff0000;\'><tr><td>没有已发货的任何产品！</td></tr></table>");
        }
        else
        {
            tj.Text = "您共有了"+GridView1.Rows.Count.ToString()+"产品已经发货，每页显示"+GridView1.PageSize.ToString()+"条";
        }
    }
    //分页
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // On a paging postback Page_Load has already rerun the list action and set DataSource, so
        // rebinding here shows the chosen page of the same filtered list.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
}
