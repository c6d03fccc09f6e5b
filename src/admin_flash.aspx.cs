/*
 * Manages slideshow records in a flash table from one admin page, where the action query value
 * decides whether Page_Load shows the add form, loads a record into the edit form, deletes a
 * record, or lists every record in a grid. Each record holds six images, six titles and six links,
 * each set packed into one comma-joined column. add_Click and edit_Click build those strings from
 * six text boxes per set, and readid splits them back into the same boxes by position. Every write
 * ends with an alert script and a redirect to the listing view.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_flash : System.Web.UI.Page
{
    /// <summary>
    /// Single database helper shared by every method for statements, grid data sources and readers.
    /// </summary>
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without an admin session the page alerts, redirects to adminmain.aspx, and Response.End
        // stops processing so no action branch below can run.
        if (Session["admin"] == null)
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        // When this session check matches, only the notice table is written and the return skips
        // every action branch.
        if (Session["key"] == "no")
        {

            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }


        // The add and edit actions share the addedit panel, and hiding the other button decides
        // which click handler the form can post back to.
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            edit.Visible = false;
            actionbt.Text = "制作Flash幻灯片";
        }
        if (Request["action"] == "edit")
        {
            addedit.Visible = true;
            add.Visible = false;
            actionbt.Text = "编辑Flash幻灯片";
            // The record loads only while the name box is empty, so on a postback the user's typed
            // values are not overwritten before edit_Click reads them.
            if (flashname.Text.Trim() == "")
            {
                readid();
            }
        }
        // Deletion runs directly from the query string on a plain request, with no form or
        // confirmation step in this code.
        if (Request["action"] == "del")
        {
            delid();
        }

        if (Request["action"] == "flash")
        {
            flash.Visible = true;
            read();
        }
    }
    protected void add_Click(object sender, EventArgs e)
    {
        if (flashname.Text.Trim() == "")
        {
            Response.Write("<script>alert('幻灯片名称不能为空！')</script>");
            return;
        }
        if (imgone.Text.Trim() == "")
        {
            Response.Write("<script>alert('图片不能为空！')</script>");
            return;
        }
        // All six slots are always joined, even empty ones, so the stored value has exactly six
        // fields (for example "a.jpg,b.jpg,,,,"), which readid indexes 0 to 5; a comma inside a
        // value would shift the later fields.
        string img = imgone.Text.Trim() + "," + imgtwo.Text.Trim() + "," + imgthree.Text.Trim() + "," + imgfour.Text.Trim() + "," + imgfive.Text.Trim() + "," + imgsix.Text.Trim();
        string text = titlelone.Text.Trim() + "," + titleltwo.Text.Trim() + "," + titlelthree.Text.Trim() + "," + titlelfour.Text.Trim() + "," + titlelfive.Text.Trim() + "," + titlelsix.Text.Trim();
        string link = linkone.Text.Trim() + "," + linktwo.Text.Trim() + "," + linkthree.Text.Trim() + "," + linkfour.Text.Trim() + "," + linkfive.Text.Trim() + "," + linksix.Text;
        // The checkbox value is concatenated as "True" or "False", the text that readid later
        // hands to bool.Parse; single quotes in text values are doubled.
        string sql = "insert into flash([flashname],[width],[height],[img],[text],[link],[titlel])values('" + flashname.Text.Trim().Replace("'", "''") + "','" + width.Text.Trim().Replace("'", "''") + "','" + height.Text.Trim().Replace("'", "''") + "','" + img.Replace("'", "''") + "','" + text.Replace("'", "''") + "','" + link.Replace("'", "''") + "','" + Notitlel.Checked + "')";
        db.executesql(sql);
        Response.Write("<script>alert('添加成功！！')</script>");
        Response.Write("<script>location.href='flash.aspx?action=flash'</script>");
    }

    protected void read()
    {
        string sql = "select * from flash";
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        // Rows.Count counts the rows bound to the displayed grid page, so zero here means the
        // query returned nothing.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>您还没有制作flash幻灯片！</td></tr></table></td></tr></table>");
            return;
        }
        tj.Text = "共制作了" + GridView1.Rows.Count.ToString() + "个Flash幻灯片,每页显示" + GridView1.PageSize.ToString() + "个,调用标签可以放在任何模板页面中调用";
    }



    protected void delid()
    {
        int id;
        // TryParse leaves id at 0 when the parameter is missing or not numeric, so the statement
        // then targets id 0.
        int.TryParse(Request["id"], out id);
        string sql = "delete  from flash where id=" + id + "";
        db.executesql(sql);
        Response.Write("<script>alert('删除成功！！')</script>");
        Response.Write("<script>location.href='flash.aspx?action=flash'</script>"); 
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (flashname.Text.Trim() == "")
        {
            Response.Write("<script>alert('幻灯片名称不能为空！')</script>");
            return;
        }
        if (imgone.Text.Trim() == "")
        {
            Response.Write("<script>alert('图片不能为空！')</script>");
            return;
        }
        string img = imgone.Text.Trim() + "," + imgtwo.Text.Trim() + "," + imgthree.Text.Trim() + "," + imgfour.Text.Trim() + "," + imgfive.Text.Trim() + "," + imgsix.Text.Trim();
        string text = titlelone.Text.Trim() + "," + titleltwo.Text.Trim() + "," + titlelthree.Text.Trim() + "," + titlelfour.Text.Trim() + "," + titlelfive.Text.Trim() + "," + titlelsix.Text.Trim();
        string link = linkone.Text.Trim() + "," + linktwo.Text.Trim() + "," + linkthree.Text.Trim() + "," + linkfour.Text.Trim() + "," + linkfive.Text.Trim() + "," + linksix.Text;
        // As in delid, a missing or non-numeric id becomes 0 for the update's where clause.
        int id;
        int.TryParse(Request["id"], out id);
        string sql = "update flash set [flashname]='" + flashname.Text.Trim().Replace("'", "''") + "', [width]='" + width.Text.Trim().Replace("'", "''") + "',[height]='" + height.Text.Trim().Replace("'", "''") + "',[img]='" + img.Replace("'", "''") + "',[text]='" + text.Replace("'", "''") + "',[link]='" + link.Replace("'", "''") + "',[titlel]='" + Notitlel.Checked + "' where id=" + id + "";
        db.executesql(sql);
        Response.Write("<script>alert('修改成功！！')</script>");
        Response.Write("<script>location.href='flash.aspx?action=flash'</script>");
    }
    /// <summary>
    /// Fills the shared form controls from one row and is the inverse of the string building in
    /// add_Click and edit_Click.
    /// </summary>
    protected void readid()
    {
        int id;
        int.TryParse(Request["id"], out id);
        string sql = "select * from flash where id=" + id + "";
        System.Data.OleDb.OleDbDataReader sdr = db.readsql(sql);
        sdr.Read();
        flashname.Text = sdr["flashname"].ToString();
        // The column holds the "True" or "False" text written by the add and edit statements.
        Notitlel.Checked = bool.Parse(sdr["titlel"].ToString());
        width.Text = sdr["width"].ToString();
        height.Text = sdr["height"].ToString();
        string img = sdr["img"].ToString();
        string text = sdr["text"].ToString();
        string link = sdr["link"].ToString();
        // Each Split on "a.jpg,b.jpg,,,," yields six items, "a.jpg", "b.jpg" and four empty
        // strings, so empty slots come back as empty boxes.
        imgone.Text = img.Split(',')[0];
        imgtwo.Text = img.Split(',')[1];
        imgthree.Text = img.Split(',')[2];
        imgfour.Text = img.Split(',')[3];
        imgfive.Text = img.Split(',')[4];
        imgsix.Text = img.Split(',')[5];

        titlelone.Text = text.Split(',')[0];
        titleltwo.Text = text.Split(',')[1];
        titlelthree.Text = text.Split(',')[2];
        titlelfour.Text = text.Split(',')[3];
        titlelfive.Text = text.Split(',')[4];
        titlelsix.Text = text.Split(',')[5];

        linkone.Text = link.Split(',')[0];
        linktwo.Text = link.Split(',')[1];
        linkthree.Text = link.Split(',')[2];
        linkfour.Text = link.Split(',')[3];
        linkfive.Text = link.Split(',')[4];
        linksix.Text = link.Split(',')[5];
        // The reader is closed only after every field has been copied into the controls.
        sdr.Close();
    }
}
