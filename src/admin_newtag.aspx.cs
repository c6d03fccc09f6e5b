/*
 * Adds, edits, deletes and lists rows of the mytag table for the administrator whose name is held
 * in session. Page_Load first checks the request host through newymdns.readurl, then requires the
 * adminusername and otheradminusername session values, and then picks a mode from the action query
 * value. In addnew mode it shows the empty form, in edit mode it shows the form filled from the
 * row, and in del mode it removes the row and shows the grid. The button handlers build insert or
 * update SQL from the form fields, passing text through sqltext and the id through sqlid before
 * newdatabase.executesql runs it. Edit, delete and read filter on classmaster equal to the session
 * name.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;

using valtaria;
using ralbelia;
using FredCK.FCKeditorV2;

public class admin_tag : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.WebControls.Label actiontag;
    protected System.Web.UI.WebControls.TextBox name;
    protected System.Web.UI.WebControls.TextBox enname;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected FredCK.FCKeditorV2.FCKeditor encontent;
    protected System.Web.UI.WebControls.Button addtag;
    protected System.Web.UI.WebControls.Button edittag;
    protected System.Web.UI.WebControls.Panel tag;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Database helper used here for executesql (insert, update, delete), readsql (single-row read)
    /// and adaptersql (grid data source).
    /// </summary>
    private database newdatabase = new database();
    /// <summary>
    /// Used only for its readurl lookups in Page_Load.
    /// </summary>
    private dalvinex newymdns = new dalvinex();


    protected void Page_Load(object sender, EventArgs e)
    {
        // If the lookup on the bare host returns that specific reply string, the browser is sent
        // to accredit.aspx and nothing else on the page runs.
        if (newymdns.readurl("" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "未被授权")
        {
            Response.Write("<script language=JavaScript>top.location=\"accredit.aspx\";</script>");
            Response.Write("<script language=JavaScript> window.alert('授权错误！如果是第一次安装，请等待五分钟，如果还现实错误，请联系客服！谢谢！');</script> ");
            return;
        }
        // When this second lookup answers "yes", the session admin name is written into the
        // response.
        if (newymdns.readurl("https://licence.example/random/datacope.aspx?url=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "yes")
        {
            Response.Write("");
            Response.Write("" + Session["adminusername"].ToString() + "");
        }
        // A missing or empty admin name sends the client to login with action=exit and ends the
        // load.
        if (Session["adminusername"] == null || Session["adminusername"].ToString() == "")
        {
            Response.Write("<script language=JavaScript>top.location=\"login.aspx?managetype=0&action=exit\";</script>");
            Response.Write("<script language=JavaScript> window.alert('请以管理员身份登陆');</script> ");
            return;
        }
        if (Session["adminusername"] == null || Session["otheradminusername"] == null)
        {
            Response.Write("<script language=JavaScript>top.location=\"login.aspx?managetype=0&action=exit\";</script>");
            Response.Write("<script language=JavaScript> window.alert('请以管理员身份登陆');</script> ");
            return;
        }
        // This runs only after the null check above, so otheradminusername has a value here, and
        // an empty one stops the page before any action is handled.
        if (Session["otheradminusername"].ToString() == "")
        {
            Response.Write("<script language=JavaScript> window.alert('[非法权限操作]您只能管理自己对应的文章频道！');</script> ");
            return;
        }
        // The three action checks are separate ifs, so a missing or unknown action leaves the
        // panel, buttons and grid at their markup defaults.
        if (Request["action"] == "addnew")
        {
            tag.Visible = true;
            addtag.Visible = true;
            actiontag.Text = "添加标签";
            GridView1.Visible = false;
        }
        if (Request["action"] == "edit")
        {
            tag.Visible = true;
            edittag.Visible = true;
            actiontag.Text = "编辑标签";
            GridView1.Visible = false;
            // On a postback from the Edit button, the posted name is already in the box, so
            // readtag is skipped and the user's changes are not overwritten by the stored row.
            if (name.Text == "")
            {
                readtag();
            }
        }
        // The delete runs first, so the grid that follows is built after the row is gone.
        if (Request["action"] == "del")
        {
            jerque();
            alltag();
            GridView1.Visible = true;
        }
    }
    protected void addtag_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write(" asadf");
        }
        else
        {
            if (content.Value.Trim() == "")
            {
                Response.Write("内容不能为空.");
            }
            else
            {
                // Both classmasterid and classmaster receive the session name, the time is
                // DateTime.Now formatted in the server culture, and tagclassname and tagclasslist
                // are stored empty.
                string sql = "insert into mytag (name,enname,content,encontent,time,classmasterid,classmaster,tagclassname,tagclasslist)values('"
                    + sqltext(name.Text.Trim()) + "','"
                    + sqltext(enname.Text.Trim()) + "','"
                    + sqltext(content.Value.Trim()) + "','"
                    + sqltext(encontent.Value.Trim()) + "','"
                    + System.DateTime.Now.ToString() + "','"
                    + sqltext(Session["adminusername"].ToString()) + "','"
                    + sqltext(Session["adminusername"].ToString()) + "','','')";
                newdatabase.executesql(sql);
                Response.Write(" asdf");
                actiontag.Text = "添加标签";
            }
        }
    }

    protected void edittag_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write(" asdg");
        }
        else
        {
            if (content.Value.Trim() == "")
            {
                Response.Write(" terfg");
            }
            else
            {
                // The where clause limits the update to rows owned by the current admin; an id
                // such as "abc" becomes 0 through sqlid.
                string sql = "update mytag set name='" + sqltext(name.Text.Trim())
                    + "',enname='" + sqltext(enname.Text.Trim())
                    + "',content='" + sqltext(content.Value.Trim())
                    + "',encontent='" + sqltext(encontent.Value.Trim())
                    + "',classmaster='" + sqltext(Session["adminusername"].ToString())
                    + "',classmasterid='examplevendor'"
                    + " where classmaster='" + sqltext(Session["adminusername"].ToString())
                    + "' and id=" + sqlid(Request["id"])
                    + "";
                newdatabase.executesql(sql);
                // The current URL is HTML-encoded before it is echoed into the page.
                Response.Write(" 标签更改成功." + HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request.Url.ToString()) + " asdghf");
                actiontag.Text = "编辑标签";
            }
        }
    }
    protected void deltag()
    {
        // This uses the same ownership filter as the update, so only the current admin's row with
        // that id is removed.
        string sql = "delete from mytag where classmaster='" + sqltext(Session["adminusername"].ToString()) + "' and id =" + sqlid(Request["id"]) + "";
        newdatabase.executesql(sql);
        Response.Write(" asdfgh");
        Response.Write(" yzwadfgh");
    }
    protected void readtag()
    {
        string sql = "select * from mytag where classmaster='" + sqltext(Session["adminusername"].ToString()) + "' and id =" + sqlid(Request["id"]) + "";
        OleDbDataReader dr = newdatabase.readsql(sql);
        dr.Read();
        name.Text = dr["name"].ToString();
        enname.Text = dr["enname"].ToString();
        content.Value = dr["content"].ToString();
        encontent.Value = dr["encontent"].ToString();
        dr.Close();

    }
    protected void alltag()
    {
        // Selects rows whose classmaster differs from the current session name.
        string sql2 = "select * from mytag where classmaster <> '" + sqltext(Session["adminusername"].ToString()) + "'";
        GridView1.DataSource = newdatabase.adaptersql(sql2);
        GridView1.DataBind();
        // Rows.Count is the number of rows rendered on the current grid page.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("暂时没有标签！");
        }
        else
        {
            tj.Text = "共有 <font class='redch'><b>" + GridView1.Rows.Count + "</b></font> 标签 每页有<font class='redch'>" + GridView1.PageSize + "</font>个标签";
        }
    }
    protected void jerque()
    {
        deltag();
    }
    protected void GridView1_PageIndexChanging(object sender,
            GridViewPageEventArgs e)
    {
        // Set new page index.
        GridView1.PageIndex = e.NewPageIndex;
        // Rebinding makes the grid render the page chosen in e.NewPageIndex.
        GridView1.DataBind();
    }

    private static string sqltext(string value)
    {
        // Doubling each quote keeps the value inside its quoted SQL literal, for example O'Neil
        // becomes O''Neil; null becomes an empty string.
        return value == null ? "" : value.Replace("'", "''");
    }

    private static string sqlid(string value)
    {
        int id;
        // Only a value that parses as an int passes through, for example "42" stays "42", while
        // "4x", an empty string or null becomes "0".
        return int.TryParse(value, out id) ? id.ToString() : "0";
    }
}
