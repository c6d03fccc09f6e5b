/*
 * Admin page that edits one list's display settings, which are stored as a single comma-separated
 * string in the title column of zd_list. Page_Load first checks a licence result from readurl,
 * then the session values admin, purview and style. With action=modify it shows the edit panel and
 * fills the controls through readnews. savenews_Click rebuilds the string from the controls in a
 * fixed field order and writes it back to the row named by Session["listname"]. readnews splits
 * that string by the same positions, so the two methods must keep the same field order.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public class admin_list : System.Web.UI.Page
{
    /// <summary>
    /// One connection object serves both the update in savenews_Click and the reader in readnews.
    /// </summary>
    valtaria.database conn = new valtaria.database();
    ralbelia.dalvinex ys = new ralbelia.dalvinex();
    /// <summary>
    /// Set to "news" just before each readnews call and appended to the end of that method's query
    /// text.
    /// </summary>
    public string tablee;
    protected Literal actionbt;
    protected DropDownList list;
    protected RadioButton one;
    protected RadioButton two;
    protected RadioButton three;
    protected TextBox width;
    protected TextBox height;
    protected TextBox pagesize;
    protected TextBox col;
    protected TextBox titlel;
    protected DropDownList pic;
    protected Image Image1;
    protected Image Image2;
    protected Image Image3;
    protected Image Image4;
    protected Image Image5;
    protected Image Image6;
    protected Image Image7;
    protected CheckBox sortname;
    protected CheckBox admin;
    protected CheckBox number;
    protected DropDownList sj;
    protected DropDownList open;
    protected TextBox style;
    protected TextBox imgstyle;
    protected Button savenews;
    protected Literal js;
    protected Panel newsproduct;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

        // A result of "no" writes the expiry notice and leaves Page_Load. "test" only writes a
        // notice, and the checks below still run.
        if (ys.readurl("www.vendor.example" + HttpContext.Current.Request.Url.Host.ToString()) == "no")
        {
            Response.Write("授权文件过期，请联系www.vendor.example,QQ10000000");
            Response.Write("<script>alert('授权过期');</script>"); return;
        }
        if (ys.readurl("www.vendor.example" + HttpContext.Current.Request.Url.Host.ToString()) == "test")
        {
            Response.Write("试用版本，请联系www.vendor.example");
            Response.Write("<script>alert('" + Session["admin"].ToString() + "，您使用的是试用版本');</script>");
        }

        // The four session blocks run in order. In the first three, a failing check writes a
        // script and calls Response.End, so later blocks run only if earlier ones pass. Each
        // passing block repeats the same modify setup.
        if (Session["admin"] == null || Session["admin"].ToString() == "")
        {
            Response.Write("<script>alert('您没有登陆！');</script>");
            Response.Write("<script>window.location.href='login.aspx';</script>");
            Response.End();
            return;
        }
        else
        {
            if (Session["style"] == "1000")
            {
                Response.Write("<script>alert('您没有此权限！');window.history.go(-1);</script>");
                Response.End();
                return;
            }
            if (Request["action"] == "modify")
            {
                newsproduct.Visible = true;
                actionbt.Text = "保存修改";
                // An empty width box is taken as a sign that the form has not been filled yet, as
                // on the first GET. On a postback the box holds the posted value, so readnews does
                // not overwrite the user's edits.
                if (width.Text.Trim() == "")
                {
                    tablee = "news";
                    readnews();
                }
            }
        }
        if (Session["purview"] == null || Session["purview"].ToString() == "")
        {
            Response.Write("<script>alert('您没有此权限！');</script>");
            Response.Write("<script>window.history.go(-1);</script>");
            Response.End();
            return;
        }
        else
        {
            if (Session["style"] == "0011")
            {
                Response.Write("<script>alert('您没有此权限！');window.history.go(-1);</script>");
                Response.End();
                return;
            }
            if (Request["action"] == "modify")
            {
                newsproduct.Visible = true;
                actionbt.Text = "保存修改";
                if (width.Text.Trim() == "")
                {
                    tablee = "news";
                    readnews();
                }
            }
        }
        if (Session["style"] == null || Session["style"].ToString() == "")
        {
            Response.Write("<script>alert('您没有此权限！');</script>");
            Response.Write("<script>window.history.go(-1);</script>");
            Response.End();
            return;
        }
        else
        {
            if (Session["purview"] == "0011")
            {
                Response.Write("<script>alert('您没有此权限！');window.history.go(-1);</script>");
                Response.End();
                return;
            }
            if (Request["action"] == "modify")
            {
                newsproduct.Visible = true;
                actionbt.Text = "保存修改";
                if (width.Text.Trim() == "")
                {
                    tablee = "news";
                    readnews();
                }
            }
        }
        // Unlike the earlier blocks, this one returns without Response.End, so the page still
        // renders after the script.
        if (Session["admin"] == null || Session["admin"].ToString() == "")
        {
            Response.Write("<script>alert('您没有登陆！');</script>");
            Response.Write("<script>window.location.href='login.aspx';</script>");
            return;
        }
        else
        {
            if (Session["style"] == "1000")
            {
                Response.Write("<script>alert('您没有此权限！');window.history.go(-1);</script>");
                return;
            }
            if (Request["action"] == "modify")
            {
                newsproduct.Visible = true;
                actionbt.Text = "保存修改";
                if (width.Text.Trim() == "")
                {
                    tablee = "news";
                    readnews();
                }
            }
        }
    }
   
    protected void savenews_Click(object sender, EventArgs e)
    {
        string sss = "";
        string type = "";
        // sss is "news" only when the button shows the modify caption. Otherwise it stays empty,
        // and the update's tablee condition compares against an empty string.
        if (actionbt.Text == "保存修改")
        {
            sss = "news";
        }
        if (actionbt.Text == "保存修改")
        {
            sss = "news";
        }
        if (actionbt.Text == "保存修改")
        {
            sss = "news";
        }
        if (actionbt.Text == "保存修改")
        {
            sss = "news";
        }
        // If no radio button is checked, type stays empty. If several are checked, the last
        // matching one wins.
        if (one.Checked.ToString() == "True")
        {
            type = "default";
        }
        if (two.Checked.ToString() == "True")
        {
            type = "m_5kj_com";
        }
        if (three.Checked.ToString() == "True")
        {
            type = "5kj_com";
        }
        // Field positions: 0 list, 1 type, 2 width, 3 height, 4 pagesize, 5 col, 6 titlel, 7 pic,
        // 8–10 the three checkboxes written as "True"/"False", 11 sj, 12 open, 13 style, 14
        // imgstyle. A comma typed into any text box shifts every later position when the string is
        // read back.
        string title = list.SelectedValue + "," + type + "," + width.Text.Trim() + "," + height.Text.Trim() + "," + pagesize.Text.Trim() + "," + col.Text.Trim() + "," + titlel.Text.Trim() + "," + pic.Text.Trim() + "," + sortname.Checked + "," + admin.Checked + "," + number.Checked + "," + sj.SelectedValue + "," + open.SelectedValue.Trim() + "," + style.Text.Trim() + "," + imgstyle.Text.Trim();
        // Single quotes are doubled in both string values before they are put into the SQL. The
        // row is matched by the current list name and sss.
        conn.executesql("update zd_list set title='" + title.Replace("'", "''") + "' where title='" + Session["listname"].ToString().Replace("'", "''") + "' and tablee='" + sss + "'");
        Response.Write("<script>alert('保存成功');</script>");
        // Reloading with action=modify and an empty width box makes Page_Load call readnews again,
        // so the saved values are shown.
        Response.Write("<script>window.location.href='list.aspx?action=modify&tablee=" + sss + "';</script>");
    }
    /// <summary>
    /// Reads the first returned row and copies split positions 0 through 13 into the controls. The
    /// return of Read is not checked, so an empty result throws on the first field access. A string
    /// with fewer than 14 parts throws IndexOutOfRangeException.
    /// </summary>
    protected void readnews()
    {
        OleDbDataReader rs = conn.readsql("select * from zd_list where title='" + Session["listname"].ToString().Replace("'", "''") + "'" + tablee + "");
        rs.Read();
        list.SelectedValue = rs["title"].ToString().Split(',')[0];
        // The second field picks which radio button is checked and the hint text shown. A value
        // other than the three handled leaves the radios and the hint unchanged.
        if (rs["title"].ToString().Split(',')[1].ToString() == "default")
        {
            one.Checked = true;
            two.Checked = false;
            three.Checked = false;
            js.Text = "图片宽度高度不能为0，如要输出原图，请将图片高，宽设置大于图片约5%，如不知道图片大小，请尽量将数值设置大点";
        }
        if (rs["title"].ToString().Split(',')[1].ToString() == "m_5kj_com")
        {
            one.Checked = false;
            two.Checked = true;
            three.Checked = false;
            js.Text = "图片宽度高度不能为0，如要输出原图，请将图片高，宽设置大于图片约5%，如不知道图片大小，请尽量将数值设置大点";
        }
        if (rs["title"].ToString().Split(',')[1].ToString() == "5kj_com")
        {
            one.Checked = false;
            two.Checked = false;
            three.Checked = true;
            js.Text = "如果您填写正确，还可以选择水印类型";
        }
        width.Text = rs["title"].ToString().Split(',')[2];
        height.Text = rs["title"].ToString().Split(',')[3];
        pagesize.Text = rs["title"].ToString().Split(',')[4];
        col.Text = rs["title"].ToString().Split(',')[5];
        titlel.Text = rs["title"].ToString().Split(',')[6];
        pic.SelectedValue = rs["title"].ToString().Split(',')[7];
        // bool.Parse accepts the "True"/"False" text written by savenews_Click, in any letter
        // case. Any other text throws FormatException.
        sortname.Checked = bool.Parse(rs["title"].ToString().Split(',')[8].ToString());
        admin.Checked = bool.Parse(rs["title"].ToString().Split(',')[9].ToString());
        number.Checked = bool.Parse(rs["title"].ToString().Split(',')[10].ToString());
        sj.SelectedValue = rs["title"].ToString().Split(',')[11];
        open.SelectedValue = rs["title"].ToString().Split(',')[12];
        style.Text = rs["title"].ToString().Split(',')[13];
        // Closing the reader releases it once every field has been copied.
        rs.Close();
    }
}
