/*
 * Lists and deletes visitor comments for the admin area. After the session and key cookie checks,
 * Page_Load either shows the comments of one section named by the action value, or deletes one
 * comment when action is del. Listing stores the section in the url cookie, and delid reads that
 * cookie to return to the same section's list, so a listing must come before a delete in the same
 * browser.
 */
using System;
using System.Web.UI.WebControls;

public partial class admin_pinglun : System.Web.UI.Page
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

        //设置文件状态2010-05-22  VIP
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;

        }

        if (Request["action"] == "news")
        {
            readpl("news");
            // Remembered so delid can send the browser back to this section after a delete.
            Response.Cookies["url"].Value = "news";
        }

        if (Request["action"] == "down")
        {
            readpl("down");
            Response.Cookies["url"].Value = "down";
        }

        if (Request["action"] == "product")
        {
            readpl("product");
            Response.Cookies["url"].Value = "product";
        }
        if (Request["action"] == "job")
        {
            readpl("job");
            Response.Cookies["url"].Value = "job";
        }

        // A delete request lists nothing itself; delid ends with a script redirect back to the
        // listing.
        if (Request["action"] == "del")
        {
            delid();
        }

    }

    /// <summary>
    /// 读取固定数据库的固定表格的评论
    /// </summary>
    protected void readpl(string tb)
    {
        // Comments are matched to the section by their sf column, newest id first.
        string sql = "select * from pinglun where sf='" + tb + "' order by id desc";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        // An empty result writes a notice and returns before tj is set.
        if (GridView1.Rows.Count == 0)
        {
          Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有用户评论！</td></tr></table></td></tr></table>");
            return;
        }
        // GridView1.Rows.Count holds only the rows rendered on the current page, so it never
        // exceeds PageSize.
        tj.Text = "共有" + GridView1.Rows.Count.ToString() + "个评论，每页显示" + GridView1.PageSize.ToString() + "个";
    }

    /// <summary>
    /// 翻页
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Page_Load runs before this handler, and when action names a section readpl has already
        // set DataSource, which DataBind reuses with the new page index.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();

    }

    /// <summary>
    /// 删除评论信息！
    /// </summary>
    protected void delid()
    {
        int id;
        // A missing or non-numeric id leaves id at 0, and only the parsed integer is put into the
        // SQL text.
        int.TryParse(Request["id"], out id);
        string sql = "delete * from pinglun where id=" + id.ToString() + "";
        db.executesql(sql);
        Response.Write("<script>alert('删除成功！')</script>");
        // Returns to the section last listed, as stored in the url cookie by Page_Load.
        Response.Write("<script>location.href='pinglun.aspx?action=" + Request.Cookies["url"].Value.ToString() + "'</script>");
    }
}
