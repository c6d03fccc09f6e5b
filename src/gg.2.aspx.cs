/*
 * Manages ad entries for an admin: the action query value picks the list, the add form, the edit
 * form or a delete, and the form buttons save the entry. Each ad is kept twice, as a row in the gg
 * table and as a script file under ../gg that writes the ad code into a page. The row's ggdz
 * column holds that file's base name. The edit form's first load stores this name in
 * Session["file"], and the save click then rewrites the same file, so that load must come before
 * the click.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Text;
using System.Data.Sql;
using System.Data.SqlClient;

public partial class admin_gg : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Every action needs an admin session value. Without one, the visitor gets an alert and is
        // sent to adminmain.aspx, and Response.End stops the request so that no action below runs.
        if (Session["admin"] == null)
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
          
        // The action checks are separate ifs on one query value, so one branch runs for a known
        // action and none runs for a missing or unknown one. The value stays in the URL on
        // postbacks, which lets the grid rebind before a paging event.
        if (Request["action"] == "gl")
        {
            glpl.Visible = true;
            allgg();
        }
          
        if (Request["action"] == "add")
        {
            acpl.Visible = true;
            acbt.Text = "新增广告";
            edit.Visible = false;
        }
          
        if (Request["action"] == "edit")
        {
            acpl.Visible = true;
            acbt.Text = "修改广告";
            add.Visible = false;
            // A postback carries the typed name, so the row is read only on the first load. This
            // keeps rdgg from overwriting the user's changes before edit_Click runs, and it is the
            // step that sets Session["file"] for that click.
            if (ggmc.Text.Trim() == "")
            {
                rdgg();
            }
              
        }
          
        if (Request["action"] == "del")
        {
            delid();
        }
          
    }
      
    /// <summary>
    /// Doubles single quotes so that the text fits inside a SQL string literal: O'Neil becomes
    /// O''Neil.
    /// </summary>
    protected string sqltext(string s)
    {
        return s.Replace("'", "''");
    }
      
    protected void add_Click(object sender, EventArgs e)
    {
        string lj = "";
        if (ggmc.Text.Trim() == "")
        {
            Response.Write("<script>alert('广告名称不能为空！')</script>");
            return;
        }
          
        if (ggbq.Text.Trim() == "")
        {
            Response.Write("<script>alert('广告调用标签不能为空！')</script>");
            return;
        }
          
        Encoding gb2312 = Encoding.GetEncoding("gb2312");
        DateTime now = System.DateTime.Now;
        // The file's base name is the current time down to the second, as fourteen digits running
        // from year to seconds. It is stored in ggdz so that later edits and deletes can find the
        // file.
        lj = now.ToString("yyyyMMddHHmmss");
        StreamWriter sw = new StreamWriter(Server.MapPath("../gg/" + lj + ".js"), false, gb2312);
        // Line breaks are removed and the code is escaped for a single-quoted script string.
        // Backslashes are doubled before quotes are escaped, so a'b\c becomes a\'b\\c; escaping
        // quotes first would double the backslash added for the quote.
        sw.Write("document.writeln('" + ggdm.Text.Replace("\r\n", "").Replace("\\", "\\\\").Replace("'", "\\'") + "')");
        sw.Close();
        sw.Dispose();
        string sql;
        // The stored ggdm gets only the line-break removal, not the script escaping, so the edit
        // form shows the code as typed without its line breaks.
        sql = "insert into gg(ggmc,ggbq,ggdm,ggdz)values('" + sqltext(ggmc.Text) + "','" + sqltext(ggbq.Text) + "','" + sqltext(ggdm.Text.Replace("\r\n", "")) + "','" + lj + "')";
        db.executesql(sql);
        Response.Write("<script>alert('添加成功！')</script>");
        Response.Write("<script>location.href='gg.aspx?action=gl'</script>");
    }
      
    protected void edit_Click(object sender, EventArgs e)
    {
        if (ggmc.Text.Trim() == "")
        {
            Response.Write("<script>alert('广告名称不能为空！')</script>");
            return;
        }
          
        if (ggbq.Text.Trim() == "")
        {
            Response.Write("<script>alert('广告调用标签不能为空！')</script>");
            return;
        }
          
        string sql;
        // Convert.ToInt32 gives 0 for a missing id and throws for a non-numeric one. The file name
        // is not updated, so ggdz keeps its value.
        sql = "update gg set ggmc='" + sqltext(ggmc.Text) + "',ggbq='" + sqltext(ggbq.Text) + "',ggdm='" + sqltext(ggdm.Text.Replace("\r\n", "")) + "' where id=" + Convert.ToInt32(Request["id"]) + "";
        Encoding gb2312 = Encoding.GetEncoding("gb2312");
        // Session["file"] must have been set by rdgg on this session's edit load. If it is absent,
        // ToString throws before anything is written.
        StreamWriter sw = new StreamWriter(Server.MapPath("../gg/" + Session["file"].ToString() + ".js"), false, gb2312);
        sw.Write("document.writeln('" + ggdm.Text.Replace("\r\n", "").Replace("\\", "\\\\").Replace("'", "\\'") + "')");
        sw.Close();
        sw.Dispose();
        Response.Write("<script>alert('修改成功！')</script>");
        Response.Write("<script>location.href='gg.aspx?action=gl'</script>");
        // The update runs after the alert and redirect scripts are written, but those scripts only
        // run in the browser after this handler finishes.
        db.executesql(sql);
    }
      
    protected void rdgg()
    {
        string sql;
        // The result of Read is not checked, so when no row matches, the first column access
        // throws.
        sql = "select * from gg where id=" + Convert.ToInt32(Request["id"]) + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        ggmc.Text = dr["ggmc"].ToString();
        ggbq.Text = dr["ggbq"].ToString();
        ggdm.Text = dr["ggdm"].ToString();
        Session["file"] = dr["ggdz"].ToString();
        dr.Close();
    }
      
    protected void delid()
    {
        string sql;
        sql = "select * from gg where id=" + Convert.ToInt32(Request["id"]) + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        // The file name is read before the row is deleted, because the delete removes the only
        // record of it.
        Session["file"] = dr["ggdz"].ToString();
        dr.Close();
        sql = "delete from gg where id=" + Convert.ToInt32(Request["id"]) + "";
        db.executesql(sql);
        // File.Delete does not throw when the file is already gone, so the row delete still
        // reports success.
        File.Delete(Server.MapPath("../gg/" + Session["file"].ToString() + ".js"));
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>location.href='gg.aspx?action=gl'</script>");
    }
      
    protected void allgg()
    {
        string sql;
        sql = "select * from gg order by id desc ";
        {
            GridView1.DataSource = db.adaptersql(sql);
            GridView1.DataBind();
            // When there are no rows, an empty-state box is written and the count text is left
            // unset.
            if (GridView1.Rows.Count == 0)
            {
                Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>您还没有添加广告标签！</td></tr></table></td></tr></table>");
                return;
            }
              
            // Rows.Count counts only the rows bound on the current page, so with paging it is at
            // most PageSize and not the table total.
            tj.Text = "共有" + (GridView1.Rows.Count.ToString()) + "个广告,每页显示" + GridView1.PageSize.ToString() + "个";
        }
          
    }
      
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Page_Load has already rebound the data source for action=gl on this postback, so setting
        // the new index and binding again shows the chosen page.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    
}
