/*
 * Manages tag entries for an admin through one page: the action query value shows the list, the
 * add form or the edit form, or deletes a row, and the two form buttons insert or update an entry.
 * Access needs an admin session value and is refused when Session["key"] holds "no". The edit form
 * is filled from the database only on its first load, so a postback keeps the user's typed text
 * for edittag_Click. Results appear as a written message box with links back to the form or the
 * list, not as a redirect.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class admin_tag : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["admin"] == null)
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
          
        // Session returns object, so == here compares references with the literal. When it
        // matches, only a notice box is written and no action runs.
        if (Session["key"] == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
          
        // The add and edit branches show the shared panel with only their own button and hide the
        // grid.
        if (Request["action"] == "add")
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
            actiontag.Text = "修改标签";
            GridView1.Visible = false;
            // Only an empty name box triggers readtag, which is the case on the first request. On
            // the save postback, the posted text keeps readtag from overwriting the edits.
            if (name.Text == "")
            {
                readtag();
            }
              
        }
          
        // A delete runs on a plain request that carries an id. jerque only forwards to deltag.
        if (Request["action"] == "del")
        {
            jerque();
        }
          
        // The list branch must show the grid again because add and edit hide it. On paging
        // postbacks, this branch supplies the data source before GridView1_PageIndexChanging runs.
        if (Request["action"] == "tag")
        {
            alltag();
            GridView1.Visible = true;
        }
          
    }
      
    /// <summary>
    /// Escapes text for a quoted SQL literal by doubling single quotes: It's becomes It''s.
    /// </summary>
    protected string sqltext(string s)
    {
        return s.Replace("'", "''");
    }
      
    protected void addtag_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('标题不能为空！')</script>");
            return;
        }
          
        if (content.Value.Trim() == "")
        {
            Response.Write("<script>alert('内容不能为空！')</script>");
            return;
        }
          
        string sql;
        // sj gets the current time as culture-formatted text, and admin gets the session value
        // that Page_Load has already required. The brackets quote the column names.
        sql = "insert into tag([name],[content],[sj],[admin])values('" + sqltext(name.Text.Trim()) + "','" + sqltext(content.Value.Trim()) + "','" + System.DateTime.Now.ToString() + "','" + sqltext(Session["admin"].ToString()) + "')";
        db.executesql(sql);
        // The success box links to a fresh add form and to the list, and it does not redirect.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，添加成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='tag.aspx?action=add'>&nbsp;继续添加</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='tag.aspx?action=tag'>返回列表&nbsp;</a></td></tr></table>");
        // The heading label's text is replaced by a script that hides the element with id ae, so
        // the message box is what remains in view.
        actiontag.Text = "<script>ae.style.display=\"none\";</script>";
    }
      
    protected void edittag_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('标题不能为空！')</script>");
            return;
        }
          
        if (content.Value.Trim() == "")
        {
            Response.Write("<script>alert('内容不能为空！')</script>");
            return;
        }
          
        string sql;
        // Only name and content change, and sj and admin keep their stored values. Convert.ToInt32
        // gives 0 for a missing id and throws for a non-numeric one.
        sql = "update tag set [name]='" + sqltext(name.Text.Trim()) + "',[content]='" + sqltext(content.Value.Trim()) + "' where id=" + Convert.ToInt32(Request["id"]) + "";
        db.executesql(sql);
        // The back link is the current URL, which still carries action=edit and the id, so
        // following it reloads the edit form from the saved row. HtmlAttributeEncode keeps quotes
        // in the URL from ending the href attribute.
        Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold; color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/ok.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>恭喜，修改成功！</td></tr></table></td></tr><tr style='text-align:center;'><td bgcolor='#FFFFFF'><a href='" + HttpUtility.HtmlAttributeEncode(Context.Request.Url.ToString()) + "'>&nbsp;返回上一页</a>&nbsp;&nbsp;&nbsp;&nbsp;<a href='tag.aspx?action=tag'>返回列表&nbsp;</a></td></tr></table>");
        actiontag.Text = "<script>ae.style.display=\"none\";</script>";
    }
      
    protected void deltag()
    {
        string sql;
        // No row is read first, so an id with no match deletes nothing and still reports success.
        sql = "delete  from tag where id=" + Convert.ToInt32(Request["id"]) + "";
        db.executesql(sql);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='tag.aspx?action=tag'</script>");
    }
      
    protected void readtag()
    {
        string sql;
        sql = "select * from tag where id=" + Convert.ToInt32(Request["id"]) + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sql);
        // The result of Read is not checked, so a missing row makes the column access throw.
        // content is the FCKeditor control and is filled through Value, not Text.
        dr.Read();
        name.Text = dr["name"].ToString();
        content.Value = dr["content"].ToString();
        dr.Close();
    }
      
    protected void alltag()
    {
        string sql;
        sql = "select * from tag order by id desc ";
        {
            GridView1.DataSource = db.adaptersql(sql);
            GridView1.DataBind();
            // When there are no rows, an empty-state box is written and tj stays unset.
            if (GridView1.Rows.Count == 0)
            {
                Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>您还没有添加标签！</td></tr></table></td></tr></table>");
                return;
            }
              
            // Rows.Count covers only the rows bound on the current page, so it is at most
            // PageSize.
            tj.Text = "共有" + (GridView1.Rows.Count.ToString()) + "个标签,每页显示" + GridView1.PageSize.ToString() + "个";
        }
          
    }
      
    protected void jerque()
    {
        deltag();
    }
      
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The tag branch of Page_Load has already re-supplied the data source on this postback, so
        // binding after setting the index shows the requested page.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    
}
