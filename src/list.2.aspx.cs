/*
 * Lets an administrator view and edit the list display settings for one of four sections (news,
 * product, down, job), chosen by the action query value. Each section's settings live in one row
 * of the data table, named after the section, as one comma-separated string in its values column.
 * Page_Load checks the session and the per-section permission, picks the section, sets actionbt's
 * caption and calls readnews, which splits the string back into the form's controls.
 * savenews_Click maps the caption back to the section name, joins the controls in the same field
 * order and writes the string back, so both methods must keep the same 17 positions.
 */
using System;
using System.Web.UI.WebControls;

public partial class admin_list : System.Web.UI.Page
{
    /// <summary>
    /// Shared database helper for this page: readnews reads through readsql and savenews_Click
    /// writes through executesql.
    /// </summary>
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Row name that readnews loads; Page_Load assigns the section name here right before each
    /// readnews call, so it must be set first.
    /// </summary>
    public string tablee = "";
    protected void Page_Load(object sender, EventArgs e)
    {
                    // Because || and && short-circuit, the admin_news flag is read only when
                    // action is news; for any other action this block only requires an admin
                    // session. Response.End stops the request, so nothing below runs after the
                    // redirect script is written.
                    if (Session["admin"] == null || (Request["action"] == "news" && Session["admin_news"].ToString() == "False"))
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {
            //设置文件状态2010-05-22  VIP
            if (Request.Cookies["key"].Value.ToString() == "no")
            {
                // When the key cookie holds no, only a notice asking for a commercial serial
                // number is written and the method returns, leaving the settings form unfilled.
                Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
                return;

            }
            if (Request["action"] == "news")
            {
                newsproduct.Visible = true;
                // The caption doubles as the section key, because savenews_Click compares it
                // against these exact strings to choose the row to update.
                actionbt.Text = "新闻参数设置";
                // readnews fills width from the stored row, so on a postback the box is no longer
                // empty and the values the user just typed are kept for savenews_Click. If the
                // stored width is itself empty, the form is reloaded on every request.
                if (width.Text.Trim() == "")
                {
                    tablee = "news";
                    readnews();
                }
            }
        }


        // The four blocks repeat the same session, permission and cookie checks and run in
        // sequence. A job request therefore passes the news, product and down blocks first, with
        // only its admin session tested there.
        if (Session["admin"] == null || (Request["action"] == "product" && Session["admin_product"].ToString() == "False"))
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {

            //设置文件状态2010-05-22  VIP
            if (Request.Cookies["key"].Value.ToString() == "no")
            {
                Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
                return;

            }

            if (Request["action"] == "product")
            {
                newsproduct.Visible = true;
                actionbt.Text = "产品参数设置";
                if (width.Text.Trim() == "")
                {
                    tablee = "product";
                    readnews();
                }
            }
        }

        ////管理下载
        if (Session["admin"] == null || (Request["action"] == "down" && Session["admin_down"].ToString() == "False"))
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {

            //设置文件状态2010-05-22  VIP
            if (Request.Cookies["key"].Value.ToString() == "no")
            {
                Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
                return;

            }
            if (Request["action"] == "down")
            {
                newsproduct.Visible = true;
                actionbt.Text = "下载参数设置";
                if (width.Text.Trim() == "")
                {
                    tablee = "down";
                    readnews();
                }
            }
        }

        ////管理招聘

        if (Session["admin"] == null || (Request["action"] == "job" && Session["admin_job"].ToString() == "False"))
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
        if (Request["action"] == "job")
        {
            newsproduct.Visible = true;
            actionbt.Text = "招聘参数设置";
            if (width.Text.Trim() == "")
            {
                tablee = "job";
                readnews();
            }
        }
    }


    /// <summary>
    /// 保存新闻设置
    /// </summary>
    protected void savenews_Click(object sender, EventArgs e)
    {
        // Row name to update; it stays empty if actionbt's caption matches none of the four
        // section captions.
        string bu = "";
        string tp = "";
        if (actionbt.Text == "新闻参数设置")
        {
            bu = "news";
        }
        if (actionbt.Text == "产品参数设置")
        {
            bu = "product";
        }
        if (actionbt.Text == "下载参数设置")
        {
            bu = "down";
        }
        if (actionbt.Text == "招聘参数设置")
        {
            bu = "job";
        }


        // Value for field 1; the checks run in order, so if several were checked the last one
        // wins, and with none checked the field is saved empty.
        if (one.Checked.ToString() == "True")
            tp = "1";
        if (two.Checked.ToString() == "True")
            tp = "2";
        if (three.Checked.ToString() == "True")
            tp = "3";

        // Field order 0 to 16 must match the indices readnews reads. Check boxes are written as
        // True or False, which bool.Parse reads back. For example list 1, layout 2, width 200 and
        // height 150 start the string as 1,2,200,150. Text values must not contain commas, or
        // readnews finds later fields at the wrong index.
        string cont = list.SelectedValue + "," + tp + "," + width.Text.Trim() + "," + height.Text.Trim() + "," + pagesize.Text.Trim() + "," + col.Text.Trim() + "," + titlel.Text.Trim() + "," + pic.Text.Trim() + "," + sortname.Checked + "," + admin.Checked + "," + number.Checked + "," + sj.SelectedValue + "," + open.SelectedValue.Trim() + "," + style.Text.Trim() + "," + imgstyle.Text.Trim() + "," + plzt.SelectedValue.ToString() + "," + plsz.SelectedValue.ToString();
        // Single quotes are doubled so the whole settings string stays one SQL string literal.
        string sql = "update data set [values]='" + cont.Replace("'", "''") + "' where name='" + bu + "'";
        db.executesql(sql);

      Response.Write("<script>alert('设置保存成功！')</script>");
        // Reloads the page for the same section, so Page_Load reads the saved values back into the
        // form.
        Response.Write("<script>location.href='list.aspx?action=" + bu + "'</script>");
    }

    /// <summary>
    /// 读导航中框架的设置列表
    /// </summary>
    protected void readnews()
    {
        // tablee must already hold the section name; Page_Load sets it just before each call.
        string sql = "select * from data where name='" + tablee + "'";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sql);
        // Fields are read from the current row without checking what Read returned.
        dr.Read();
        list.SelectedValue = dr["values"].ToString().Split(',')[0];

        // Field 1 picks the layout: exactly one of the three radio buttons is checked, and a call
        // to the matching client function (wz, wztp or tp) is written into js so it runs when the
        // page renders.
        if (dr["values"].ToString().Split(',')[1].ToString() == "1")
        {
            one.Checked = true;
            two.Checked = false;
            three.Checked = false;
            js.Text = "<script>wz();</script>";
        }
        if (dr["values"].ToString().Split(',')[1].ToString() == "2")
        {
            one.Checked = false;
            two.Checked = true;
            three.Checked = false;
            js.Text = "<script>wztp();</script>";
        }
        if (dr["values"].ToString().Split(',')[1].ToString() == "3")
        {
            one.Checked = false;
            two.Checked = false;
            three.Checked = true;
            js.Text = "<script>tp();</script>";
        }
        width.Text = dr["values"].ToString().Split(',')[2];
        height.Text = dr["values"].ToString().Split(',')[3];
        pagesize.Text = dr["values"].ToString().Split(',')[4];

        col.Text = dr["values"].ToString().Split(',')[5];
        titlel.Text = dr["values"].ToString().Split(',')[6];
        // Setting SelectedValue to a value not among a list's items throws, so stored fields 0, 7,
        // 11, 12, 15 and 16 must match items in their lists.
        pic.SelectedValue = dr["values"].ToString().Split(',')[7];
        // Fields 8 to 10 must be True or False in any letter case, as savenews_Click writes them.
        sortname.Checked = bool.Parse(dr["values"].ToString().Split(',')[8].ToString());
        admin.Checked = bool.Parse(dr["values"].ToString().Split(',')[9].ToString());
        number.Checked = bool.Parse(dr["values"].ToString().Split(',')[10].ToString());
        sj.SelectedValue = dr["values"].ToString().Split(',')[11];
        open.SelectedValue = dr["values"].ToString().Split(',')[12];
        style.Text = dr["values"].ToString().Split(',')[13];
        imgstyle.Text = dr["values"].ToString().Split(',')[14];
        plzt.SelectedValue = dr["values"].ToString().Split(',')[15];
        plsz.SelectedValue = dr["values"].ToString().Split(',')[16];
        // Closes the reader obtained from readsql once all 17 fields have been copied.
        dr.Close();

    }
}
