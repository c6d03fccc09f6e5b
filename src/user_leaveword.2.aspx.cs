/*
 * Handles a user's messages in the leaveword table. Page_Load rejects requests without a session
 * name, then reads the action query value to show the add or edit panel, list messages in
 * GridView1, delete one, or load one for editing. Each SQL string is built by concatenation: text
 * values pass through sqlstr and the id through sqlid. Each statement either filters on or stores
 * the session name in the user column. A message counts as answered once its hfcontent no longer
 * contains the placeholder text that add_Click stores.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class user_leaveword : System.Web.UI.Page
{
    protected TextBox titlel;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected Button add;
    protected Button edit;
    protected Panel addedit;
    protected GridView GridView1;
    protected Literal tj;
    protected Panel allleaveword;
    protected HtmlForm form1;

    /// <summary>
    /// Shared by all handlers; a reader returned by readsql is closed by its caller, as readedit
    /// does.
    /// </summary>
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.End stops the request, so no later branch or click handler runs without a
        // signed-in user.
        if (Session["name"] == null)
        {
            Response.Write("<script>location.href='/default.aspx'</script>");
            Response.End();
            return;
        }
        // The checks are separate ifs rather than else-ifs, but they all test the same value, so
        // at most one branch runs per request.
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            edit.Visible = false;
            
        }
        if (Request["action"] == "all")
        {
            allleaveword.Visible = true;
            readword();
        }
        if (Request["action"] == "hf")
        {
            allleaveword.Visible = true;
            readhfword();
        }
        if (Request["action"] == "whf")
        {
            allleaveword.Visible = true;
            readwhfword();
        }
        if (Request["action"] == "del")
        { delid(); }
        if (Request["action"] == "edit")
        {
            addedit.Visible = true;
            add.Visible = false;
            // On a postback from the edit button, Page_Load runs before edit_Click and titlel
            // already holds the posted text, so the stored values are loaded only when the title
            // box is empty, as on the first GET.
            if (titlel.Text.Trim() == "")
            {
                readedit();
            }
        }
    }

    /// <summary>
    /// Doubles single quotes so a value stays inside its quoted SQL literal, for example O'Neil
    /// becomes O''Neil; null is returned unchanged.
    /// </summary>
    private static string sqlstr(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// TryParse leaves 0 when id is missing or not numeric, so id=abc produces the clause id=0.
    /// </summary>
    private int sqlid()
    {
        int id;
        int.TryParse(Request["id"], out id);
        return id;
    }

    #region 发表新留言
    protected void add_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script>alert('留言主题不能为空！')</script>");
        }
        else
            {
                if (content.Value.Trim() == "")
                {
                    Response.Write("<script>alert('留言内容不能为空！')</script>");
                }
                else
                    {
                        // New rows get the reply placeholder in hfcontent, which readhfword and
                        // readwhfword test for, and state 'yes'. sj is stored as DateTime.Now text
                        // in the server's culture format.
                        string sqlleave = "insert into leaveword([titlel],[content],[sj],[user],[hfcontent],[state])values('" + sqlstr(titlel.Text.Trim()) + "','" + sqlstr(content.Value.Trim()) + "','" + System.DateTime.Now.ToString() + "','" + sqlstr(Session["name"].ToString()) + "','尚未回复！','yes')";
                        
                        db.executesql(sqlleave);
                        Response.Write("<script>alert('发表成功！')</script>");
                        Response.Write("<script>location.href='leaveword.aspx?action=all'</script>");
                    }
            }
    }
    #endregion

    #region 读取用户的留言
    protected void readword()
    {
        string sqluserleaveword = "select * from leaveword where [user]='" + sqlstr(Session["name"].ToString()) + "' order by id desc";
       
        GridView1.DataSource = db.adaptersql(sqluserleaveword);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            // Writing directly to the response places this table before the page's rendered
            // markup.
            Response.Write("<table align='center' cellpadding='200' style='font-size:12px;color:#ff0000;'><tr><td>你还没发表留言！</td></tr></table>");
        }
        else
        {
            tj.Text = "您共发表了" + GridView1.Rows.Count.ToString()+"留言，每页显示"+GridView1.PageSize.ToString()+"条";
        }
    }
    protected void readhfword()
    {
        // A message counts as answered when hfcontent no longer contains the placeholder, that is,
        // once something else has replaced it.
        string sqluserleaveword = "select * from leaveword where [user]='" + sqlstr(Session["name"].ToString()) + "' and not hfcontent like '%尚未回复！%' order by id desc";

        GridView1.DataSource = db.adaptersql(sqluserleaveword);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table align='center' cellpadding='200' style='font-size:12px;color:#ff0000;'><tr><td>你尚未有管理员回复的留言！</td></tr></table>");
        }
        else
        {
            tj.Text = "您共有" + GridView1.Rows.Count.ToString() + "条留言得到回复！，每页显示" + GridView1.PageSize.ToString() + "条";
        }
    }
    protected void readwhfword()
    {
        // This filter is the complement of readhfword's, so together the two queries cover exactly
        // the rows returned by readword.
        string sqluserleaveword = "select * from leaveword where [user]='" + sqlstr(Session["name"].ToString()) + "' and hfcontent like '%尚未回复！%' order by id desc";

        GridView1.DataSource = db.adaptersql(sqluserleaveword);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table align='center' cellpadding='200' style='font-size:12px;color:#ff0000;'><tr><td>你尚未有管理员回复的留言！</td></tr></table>");
        }
        else
        {
            tj.Text = "您共有" + GridView1.Rows.Count.ToString() + "条留言未得到回复，每页显示" + GridView1.PageSize.ToString() + "条";
        }
    }
    #endregion
    #region 删除留言
    protected void delid()
    {
        // Because the user column is checked, an id that belongs to another user matches no row
        // and nothing is deleted.
        string sqldelleaveword = "delete from leaveword where id=" + sqlid() + " and [user]='" + sqlstr(Session["name"].ToString()) + "'";
        db.executesql(sqldelleaveword);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>location.href='leaveword.aspx?action=all'</script>");
    }
    #endregion
    #region 修改留言
    protected void readedit()
    {
        // Uses the same id and user filter as the update in edit_Click, so only the session user's
        // own message can be loaded into the form.
        string sqlreadeditword = "select * from leaveword where id=" + sqlid() + " and [user]='" + sqlstr(Session["name"].ToString()) + "'";
        OleDbDataReader readeditword = db.readsql(sqlreadeditword);
        // When no row matches, both fields stay empty and the edit form opens blank.
        if (readeditword.Read())
        {
            titlel.Text = readeditword["titlel"].ToString();
            content.Value = readeditword["content"].ToString();
        }
        readeditword.Close();
    }
    protected void edit_Click(object sender, EventArgs e)//修改留言
    {
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script>alert('留言主题不能为空！')</script>");
        }
        else
        {
                if (content.Value.Trim() == "")
                {
                    Response.Write("<script>alert('留言内容不能为空！')</script>");
                }
                else 
                    {
                        // The id comes from the query string, which the postback keeps in the URL,
                        // so the update targets the same row that readedit loaded.
                        string sqlleave = "update leaveword set [titlel]='" + sqlstr(titlel.Text.Trim()) + "',[content]='" + sqlstr(content.Value.Trim()) + "' where id=" + sqlid() + " and [user]='" + sqlstr(Session["name"].ToString()) + "'";
                            db.executesql(sqlleave);
                            Response.Write("<script>alert('修改成功！')</script>");
                            Response.Write("<script>location.href='leaveword.aspx?action=all'</script>");
                    }
        }
    }
    #endregion

    /// <summary>
    /// Page_Load runs first on the paging postback with the same action in the URL, so GridView1
    /// already has a DataSource that this rebind reuses at the new page index.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        this.GridView1.PageIndex = e.NewPageIndex;
        this.GridView1.DataBind();
    }
}
