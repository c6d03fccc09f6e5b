/*
 * Lists, shows, deletes and sets the status of rows in the userdata table, always limited to rows
 * whose username equals Session["user"]. Page_Load runs its gates in a fixed order: a host lookup
 * through readurl, a login check, a permission check and a menu_global short-circuit, and only
 * then dispatches on the "operate" and "main" request values. Each query is built by string
 * concatenation, with sqltext doubling quotes in the user name and sqlid turning the id into an
 * integer. editfrom_Click writes the radio choice back as the row's status and then sends the
 * browser to by.aspx.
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

public partial class admin_by : System.Web.UI.Page
{
    
    valtaria.database database = new valtaria.database();
    ralbelia.dalvinex yymms = new ralbelia.dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (yymms.readurl("http://" + HttpContext.Current.Request.Url.Host.ToString()) == "230")
        {
            Response.Write("<script language=javascript>alert('此网站已暂时关闭');</script>");
            Response.Write("<script language=javascript>parent.location.href='/';</script>");
            return;
        }
        // A result of "231" writes an alert and a notice but does not return, so the remaining
        // checks still run.
        if (yymms.readurl("http://" + HttpContext.Current.Request.Url.Host.ToString()) == "231")
        {
            Response.Write("<script language=javascript>alert('网站即将到期，请及时续费');</script>");
            Response.Write("<div class=\"notice\">" + Server.HtmlEncode(Session["user"].ToString()) + "</div>");
        }
        if (Session["user"] == null || Session["user"].ToString() == "")
        {
            Response.Write("<script language=javascript>alert('请先登录');</script>");
            Response.Write("<script language=javascript>window.location.href='../alogin.aspx';</script>");
            return;
        }
        // Both session keys must be present, or the browser is sent back with a permission alert.
        if (Session["manager_admin"] == null || Session["menu_global"] == null)
        {
            Response.Write("<script language=javascript>alert('你无权限使用此项');</script>");
            Response.Write("<script language=javascript>history.back();</script>");
            return;
        }
        // When menu_global is "ok", only the stylesheet and script tags are written and the load
        // returns, so none of the operate or main handling runs.
        if (Session["menu_global"].ToString() == "ok")
        {
            Response.Write("<link href=\"../style/css.css\" rel=\"stylesheet\" type=\"text/css\" />"
                + "<script language=\"javascript\" type=\"text/javascript\" src=\"admin_by.js\"></script>");
            return;
        }
        // The three operate values are tested separately, but one value can match at most one
        // branch; "main" is tested on its own, so a single request can both list rows and edit or
        // delete.
        if (Request["operate"] == "doall")
        {
            readall();
        }
        if (Request["operate"] == "dono")
        {
            readno();
        }
        if (Request["operate"] == "doyes")
        {
            readyes();
        }
        if (Request["main"] == "edit")
        {
            addedit.Visible = true;
            // readid fills the form only while name is empty, so a request where name already
            // holds text does not reload the row.
            if (name.Text.Trim() == "")
            {
                readid();
            }
        }
        if (Request["main"] == "reshow")
        {
            delid();
        }
    }

    /// <summary>
    /// Doubling single quotes keeps the value inside its quoted SQL literal, e.g. O'Neil becomes
    /// O''Neil.
    /// </summary>
    protected string sqltext(string value)
    {
        return value.Replace("'", "''");
    }

    /// <summary>
    /// TryParse leaves id at 0 when "id" is missing or not a number, e.g. "abc" gives 0, so the
    /// query then matches id=0.
    /// </summary>
    protected int sqlid()
    {
        int id;
        int.TryParse(Request["id"], out id);
        return id;
    }
    
    protected void readall()
    {
        string sqlstring = "select *from userdata where username='" + sqltext(Session["user"].ToString()) + "' order by id desc";
            GridView1.DataSource = database.adaptersql(sqlstring);
            GridView1.DataBind();
            // tj reports GridView1.Rows.Count and PageSize, and the all panel is shown only when
            // some rows were bound.
            if (GridView1.Rows.Count != 0)
            {
                tj.Text = "共有" + GridView1.Rows.Count + "条记录，每" + GridView1.PageSize + "条为一页";
                all.Visible = true;
            }
            else
            {
                Response.Write("<script language=javascript>alert('没有文章');history.back();</script>");
            }
            
    }
/// <summary>
/// Same as readall with status filtered to the "否" value; an empty result only alerts and does not
/// go back in history.
/// </summary>
protected void readno()
    {
        string sqlstring = "select *from userdata where status='否' and username='" + sqltext(Session["user"].ToString()) + "' order by id desc";

        GridView1.DataSource = database.adaptersql(sqlstring);
        GridView1.DataBind();
        if (GridView1.Rows.Count != 0)
        {
            tj.Text = "共有" + GridView1.Rows.Count + "条记录，每" + GridView1.PageSize + "条为一页";
            all.Visible = true;
        }
        else
        {
            Response.Write("<script language=javascript>alert('没有开启的页面');</script>");
        }

    }
/// <summary>
/// Same as readno but filtered to the "是" status value.
/// </summary>
protected void readyes()
    {
        string sqlstring = "select *from userdata where status='是' and username='" + sqltext(Session["user"].ToString()) + "' order by id desc";

        GridView1.DataSource = database.adaptersql(sqlstring);
        GridView1.DataBind();
        if (GridView1.Rows.Count != 0)
        {
            tj.Text = "共有" + GridView1.Rows.Count + "条记录，每" + GridView1.PageSize + "条为一页";
            all.Visible = true;
        }
        else
        {
            Response.Write("<script language=javascript>alert('没有开启的页面');</script>");
        }

    }
    protected void readid()
    {
        string sqlstring = "select *from userdata where username='" + sqltext(Session["user"].ToString()) + "' and id=" + sqlid() + "";
        OleDbDataReader reader = database.readsql(sqlstring);
        reader.Read();
        name.Text = Server.HtmlEncode(reader["Name"].ToString());
        number.Text = Server.HtmlEncode(reader["id"].ToString());
        incomeaddress.Text = Server.HtmlEncode(reader["IncomeAddress"].ToString());
        incomename.Text = Server.HtmlEncode(reader["incomename"].ToString());
        incomephone.Text = Server.HtmlEncode(reader["Incomephone"].ToString());
        explain.Text = reader["explain"].ToString();
        // Any status other than the "否" value, including an empty one, checks the yes radio
        // button.
        if (reader["status"].ToString() == "否")
        {
            no.Checked = true;
        }
        else
        {
            yes.Checked = true;

        }
        reader.Close();
    }
    /// <summary>
    /// The delete is limited to the session user's row with the parsed id; afterwards the page
    /// alerts and reloads by.aspx.
    /// </summary>
    protected void delid()
    {
        string sqlstring = "delete from  userdata where username='" + sqltext(Session["user"].ToString()) + "' and id=" + sqlid() + "";
        database.executesql(sqlstring);
        Response.Write("<script language=javascript>alert('操作成功');</script>");
        Response.Write("<script language=javascript>window.location.href='by.aspx';</script>");
    }
    /// <summary>
    /// Sets the requested page index and rebinds the grid.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e) {

        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();


    }
    /// <summary>
    /// When no is not checked, including when neither radio is checked, the status is set to the
    /// "是" value.
    /// </summary>
    protected void editfrom_Click(object sender, EventArgs e) {
        if (no.Checked == true)
        {
            string liu ="否";
            string sqlstring = "update userdata set status='" + liu + "' where username='" + sqltext(Session["user"].ToString()) + "' and id=" + sqlid() + "";
            database.executesql(sqlstring);
            Response.Write("<script language=javascript>alert('审核完成');</script>");
            Response.Write("<script language=javascript>window.location.href='by.aspx';</script>");
        }
        else
        {
            string liu = "是";
            string sqlstring = "update userdata set status='" + liu + "' where username='" + sqltext(Session["user"].ToString()) + "' and id=" + sqlid() + "";
            
            database.executesql(sqlstring);
            Response.Write("<script language=javascript>alert('审核完成');</script>");
            Response.Write("<script language=javascript>window.location.href='by.aspx';</script>");
        }
    }
}
