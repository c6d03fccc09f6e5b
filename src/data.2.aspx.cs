/*
 * Runs an admin page that lists, previews, moves to the recycle bin and sets the check flag on
 * rows of tables named "s_" plus the type query value. Page_Load first needs a session user, then
 * runs every branch whose type or action value matches, so one request can both show a list and
 * act on a record. Lists bind the matching GridView inside its panel and put a total in tj, while
 * a preview fills bt and nr from one row. Updates answer with a script that alerts and goes back
 * to the URL stored in Session["OldURL"] by an earlier request.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
public class system_data : System.Web.UI.Page
{
    protected GridView GridView1;
    protected Panel newspanel;
    protected GridView GridView2;
    protected Panel productpanel;
    protected GridView GridView3;
    protected Panel downpanel;
    protected GridView GridView4;
    protected Panel jobpanel;
    protected Literal bt;
    protected Literal nr;
    protected Panel yl;
    protected Literal tj;
    protected HtmlForm form1;
    /// <summary>
    /// Shared by every query in the page: readsql feeds the preview, adaptersql feeds the lists,
    /// executesql runs the updates.
    /// </summary>
    valtaria.database d = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no session user the page redirects; a user whose name is literally "Name" gets a
        // message and nothing else runs.
        if (Session["Name"] == null)
        {
            Response.Redirect("default.aspx");
            return;
        }
        else if (Session["Name"].ToString() == "Name")
        {
            Response.Write("如果您是网站允许修改的人员，请先退出网站重新登录后，再进行修改操作。");
            return;
        }
        // These checks are separate ifs, not else-ifs, so type=new&action=yl both lists the
        // records and previews one.
        if (Request["type"] == "new")
        {
            readnew(); newspanel.Visible = true;
        }
        if (Request["type"] == "product")
        {
            readproduct(); productpanel.Visible = true;
        }
        if (Request["type"] == "down")
        {
            readdown(); downpanel.Visible = true;
        }
        if (Request["type"] == "job")
        {
            readjob(); jobpanel.Visible = true;
        }
        if (Request["action"] == "yl")
        {
            yl.Visible = true;
            readyl();
        }
        if (Request["action"] == "scwz")
        {
            scwz();
        }
        if (Request["action"] == "none")
        {
            tg();
        }
        // Set last on purpose: scwz and tg have already written a script that goes back to the
        // stored URL, so they use the page visited before this request and not the action URL
        // itself.
        Session["OldURL"] = System.Web.HttpContext.Current.Request.Url.ToString();
    }
    protected void readyl()
    {
        // safetype returns "" for any type outside the four names, giving the table "s_"; safenum
        // turns a missing or non-numeric id into 0.
        string sql = "select * from s_" + safetype() + " where id=" + safenum("id");
        OleDbDataReader read = d.readsql(sql);
        read.Read();
        // Each table keeps its title and body in different columns, so the pair read into bt and
        // nr depends on the type; any other type leaves both empty.
        if (Request["type"] == "job")
        {
            bt.Text = read["concac"].ToString();
            nr.Text = read["kz"].ToString();
        }
        if (Request["type"] == "new")
        {
            bt.Text = read["bt"].ToString();
            nr.Text = read["nr"].ToString();
        }
        if (Request["type"] == "down")
        {
            bt.Text = read["down"].ToString();
            nr.Text = read["kz"].ToString();
        }
        if (Request["type"] == "product")//产品的情况
        {
            bt.Text = read["product"].ToString();
            nr.Text = read["nr"].ToString();
        }
        read.Close();
    }
    #region 以下为几个方法
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Only moves the page index and rebinds; the data source comes from the read method that
        // Page_Load runs again for the same type.
        GridView1.PageIndex = e.NewPageIndex;
        this.GridView1.DataBind();
    }
    protected void GridView2_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView2.PageIndex = e.NewPageIndex;
        this.GridView2.DataBind();
    }
    protected void GridView3_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView3.PageIndex = e.NewPageIndex;
        this.GridView3.DataBind();
    }
    protected void GridView4_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView4.PageIndex = e.NewPageIndex;
        this.GridView4.DataBind();
    }
    protected void scwz()
    {
        // types=2 with scrq set to the current date moves the row to the recycle bin, and since
        // the lists only show types=0 it drops out of them.
        string sql = "update s_" + safetype() + " set types=2,scrq=getdate() where id=" + safenum("id");
        d.executesql(sql);
        Response.Write("<script>");
        Response.Write("alert('删除成功！已移动到回收站。');");
        Response.Write("window.location.replace('" + HttpUtility.JavaScriptStringEncode(Session["OldURL"].ToString()) + "');");
        Response.Write("</script>");
    }
    protected void tg()
    {
        // Example: check=1&id=5 with type=new runs "update s_new set [check]=1 where id=5"; a
        // missing check value sets it to 0.
        string sql = "update s_" + safetype() + " set [check]=" + safenum("check") + " where id=" + safenum("id");
        d.executesql(sql);
        Response.Write("<script>");
        Response.Write("alert('操作成功！');");
        Response.Write("window.location.replace('" + HttpUtility.JavaScriptStringEncode(Session["OldURL"].ToString()) + "');");
        Response.Write("</script>");
    }
    protected void readnew()
    {
        string sql = "select id,bt,lmlx,[check],czqx,type,lr from s_" + Request["type"].ToString() + " where types=0 and lmlx=" + safenum("lmlx") + " order by id desc";
        GridView1.DataSource = d.adaptersql(sql);
        GridView1.DataBind();
        // Rows.Count counts only the rows on the current page, so it is zero only when the query
        // returned nothing at all.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("对不起,没有您要的记录");
            return;
        }
        else
        {
            // The total comes from running the query a second time and counting every row in the
            // result, not just the rows shown on one page.
            tj.Text = "共找到记录(" + d.adaptersql(sql).Tables[0].Rows.Count + "个)------------分页大小：" + GridView1.PageSize + "";
        }
    }
    protected void readproduct()
    {
        string sql = "select id,product,spgg,types from s_" + Request["type"].ToString() + " where types=0 and lmlx=" + safenum("lmlx") + " order by id desc";
        GridView2.DataSource = d.adaptersql(sql);
        GridView2.DataBind();
        if (GridView2.Rows.Count == 0)
        {
            Response.Write("对不起,没有您要的记录");
            return;
        }
        else
        {
            tj.Text = "共找到记录(" + d.adaptersql(sql).Tables[0].Rows.Count + "个)------------分页大小：" + GridView1.PageSize + "";
        }
    }
    protected void readdown()
    {
        string sql = "select id,[down],lj,types from s_" + Request["type"].ToString() + " where types=0 and lmlx=" + safenum("lmlx") + " order by id desc";
        GridView3.DataSource = d.adaptersql(sql);
        GridView3.DataBind();
        if (GridView3.Rows.Count == 0)
        {
            Response.Write("对不起,没有您要的记录");
            return;
        }
        tj.Text = "共找到记录(" + d.adaptersql(sql).Tables[0].Rows.Count + "个)------------分页大小：" + GridView1.PageSize + "";
    }
    protected void readjob()
    {
        string sql = "select id,lmlx,concac,[check],lr from s_" + Request["type"].ToString() + " where types=0 and lmlx=" + safenum("lmlx") + " order by id desc";
        GridView4.DataSource = d.adaptersql(sql);
        GridView4.DataBind();
        if (GridView4.Rows.Count == 0)
        {
            Response.Write("对不起,没有您要的记录");
            return;
        }
        else
        {
            tj.Text = "共找到记录(" + d.adaptersql(sql).Tables[0].Rows.Count + "个)------------分页大小：" + GridView1.PageSize + "";
        }
    }
    protected string safetype()
    {
        string type = Request["type"] == null ? "" : Request["type"].Trim();
        if (type == "new" || type == "product" || type == "down" || type == "job")
        {
            return type;
        }
        return "";
    }
    protected string safenum(string key)
    {
        int value;
        // The TryParse result is ignored, so a failed parse leaves value at 0: "12x" or a missing
        // key gives "0", and "42" gives "42".
        int.TryParse(Request[key], out value);
        return value.ToString();
    }
    #endregion
}
