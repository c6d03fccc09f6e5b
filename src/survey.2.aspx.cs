/*
 * Edits six survey option labels, each with a Chinese name and an English enname, stored in survey
 * rows with ids 1 to 6, and can reset their counts. Page_Load applies the same session and
 * key-cookie checks as the other admin pages, then fills six pairs of text boxes from the table
 * while the first box is empty. save_Click writes every pair back to the matching id in the same
 * order, and cs_Click sets number to 0 on all survey rows.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class admin_survey : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {

        // Without an admin session, or when admin_configure is "False", the page alerts, redirects
        // and ends the response.
        if (Session["admin"] == null || Session["admin_configure"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }

        // Along with showing the notice, this hides the addedit panel so the form is not shown.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            addedit.Visible = false;
            return;

        }
        // Rows are loaded only while t is empty, so values typed before a postback are not
        // overwritten before save_Click reads them.
        if (t.Text.Trim() == "")
        {
            string key = "";
            // key grows by one "t" on each pass, so pass i fills the controls whose names contain
            // i t's; for example, id 1 fills t and ent, and id 6 fills tttttt and entttttt.
            for (int i = 1; i < 7; i++)
            {
                key += "t";
                string sql = "select * from survey where id=" + i + "";
                OleDbDataReader sdr = db.readsql(sql);
                // The result of Read is not checked; a missing id row makes the column reads below
                // fail.
                sdr.Read();

                if (key == "t")
                {
                    t.Text = sdr["name"].ToString();

                    ent.Text = sdr["enname"].ToString();
                }
                if (key == "tt")
                {
                    tt.Text = sdr["name"].ToString();
                    entt.Text = sdr["enname"].ToString();
                }
                if (key == "ttt")
                {
                    ttt.Text = sdr["name"].ToString();
                    enttt.Text = sdr["enname"].ToString();
                }
                if (key == "tttt")
                {
                    tttt.Text = sdr["name"].ToString();
                    entttt.Text = sdr["enname"].ToString();
                }
                if (key == "ttttt")
                {
                    ttttt.Text = sdr["name"].ToString();
                    enttttt.Text = sdr["enname"].ToString();
                }
                if (key == "tttttt")
                {
                    tttttt.Text = sdr["name"].ToString();
                    entttttt.Text = sdr["enname"].ToString();
                }
                sdr.Close();
            }
        }

    }
    protected void save_Click(object sender, EventArgs e)
    {
        string key = "";
        string na="";
        string enna = "";
        // Uses the same key mapping as Page_Load, so the text boxes with i t's update the row with
        // id i.
        for (int i = 1; i < 7; i++)
        {
            key += "t";
            if (key == "t")
            {
                na = t.Text.Trim();
                enna = ent.Text.Trim();
            }
            if (key == "tt")
            {
                na = tt.Text.Trim();
                enna = entt.Text.Trim();
            }
            if (key == "ttt")
            {
                na = ttt.Text.Trim();
                enna = enttt.Text.Trim();
            }
            if (key == "tttt")
            {
                na = tttt.Text.Trim();
                enna = entttt.Text.Trim();
            }
            if (key == "ttttt")
            {
                na =ttttt.Text.Trim();
                enna = enttttt.Text.Trim();
            }
            if (key == "tttttt")
            {
                na = tttttt.Text.Trim();
                enna = entttttt.Text.Trim();
            }
            // Single quotes are doubled so the labels stay inside their SQL literals.
            string sql = "update survey set name='" + na.Replace("'", "''") + "', enname='" + enna.Replace("'", "''") + "' where id=" + i + "";
            db.executesql(sql);
        }
        
        Response.Write("<script>alert('保存成功！')</script>");

    }
    protected void cs_Click(object sender, EventArgs e)
    {

        // There is no WHERE clause, so every survey row's number is set to 0.
        string sql = "update survey set [number]="+0+"";
        db.executesql(sql);
        Response.Write("<script>alert('初始数据成功！')</script>");
    }
}
