/*
 * Admin page for shop orders in the buy table. The action query value picks one of four views: a
 * list of all, pending or shipped orders, an edit panel for one order's state, or a delete. Access
 * needs a logged-in admin whose buy permission from login is not "False", and a key cookie not
 * equal to no. Edits post back to the same URL, so Page_Load re-runs the action branch before the
 * button handler; both edit and delete finish with a script redirect to the full list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class admin_from : System.Web.UI.Page
{
    protected Literal name;
    protected Literal number;
    protected Literal incomeaddress;
    protected Literal incomename;
    protected Literal incomephone;
    protected TextBox explain;
    protected RadioButton no;
    protected RadioButton yes;
    protected Button editfrom;
    protected Panel addedit;
    protected GridView GridView1;
    protected Literal tj;
    protected Panel all;
    protected HtmlForm form1;

    /// <summary>
    /// All queries on this page go through this single helper instance.
    /// </summary>
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.End stops the request here, so no action branch runs for users without the buy
        // permission.
        if (Session["admin"] == null||Session["admin_buy"].ToString()=="False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        // Login leaves key empty; only the value no shows this notice and skips every action.
        if (Request.Cookies["key"].Value.ToString() == "no")
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='" + 350 + "' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            return;
        }
        if (Request["action"]=="all")
        {
            all.Visible = true;
            readall();
        }
        if (Request["action"] == "no")
        {
            all.Visible = true;
            readno();
        }
        if (Request["action"] == "yes")
        {
            all.Visible = true;
            readyes();
        }
        if (Request["action"] == "edit")
        {
            addedit.Visible = true;
            // Literal text survives postback in view state, so the row is loaded only on the first
            // request. On the save postback this is skipped, and the radio the user picked reaches
            // addfrom_Click unchanged.
            if (name.Text.Trim() == "")
            { readid(); }
        }
        if (Request["action"] == "del")
        {
            delid();
        }
    }
    protected void readall()
    {
        string sqlstr = "select * from buy order by id desc";
        GridView1.DataSource = db.adaptersql(sqlstr);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='" + 350 + "' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有订单！</td></tr></table></td></tr></table>");
            return;
        }
        // Rows holds only the current page, so the count shown is at most PageSize when paging
        // applies.
        tj.Text = "共有" + GridView1.Rows.Count.ToString() + "个订单，每页显示" + GridView1.PageSize.ToString() + "条";
    }
    protected void readno()
    {
        // This pending-shipment text must match exactly the string written by addfrom_Click and
        // tested in readid.
        string sqlstr = "select * from buy where state='等待发货！' order by id desc";
        GridView1.DataSource = db.adaptersql(sqlstr);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='" + 350 + "' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有未发货订单！</td></tr></table></td></tr></table>");
            return;
        }
        tj.Text = "共有" + GridView1.Rows.Count.ToString() + "个订单还未发货，每页显示" + GridView1.PageSize.ToString() + "条";
    }
    protected void readyes()
    {
        // Any other state, including 完成 from addfrom_Click, counts as shipped.
        string sqlstr = "select * from buy where state<>'等待发货！' order by id desc";
        GridView1.DataSource = db.adaptersql(sqlstr);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='" + 350 + "' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有已发货订单！</td></tr></table></td></tr></table>");
            return;
        }
        tj.Text = "共有" + GridView1.Rows.Count.ToString() + "个订单已发货，每页显示" + GridView1.PageSize.ToString() + "条";
    }
    protected void readid()
    {
        // A missing id converts to 0, and non-numeric text throws FormatException. With no
        // matching row, Read returns false and the field reads below throw.
        string sqlstr = "select * from buy where id=" + Convert.ToInt32(Request["id"]) + "";
        System.Data.OleDb.OleDbDataReader dr=db.readsql(sqlstr);
        dr.Read();
        name.Text = dr["name"].ToString();
        number.Text = dr["number"].ToString();
        incomeaddress.Text = dr["incomeaddress"].ToString();
        incomename.Text = dr["incomename"].ToString();
        incomephone.Text = dr["incomephone"].ToString();
        explain.Text = dr["explain"].ToString();
        // Pending maps to the no radio; every other state checks yes.
        if (dr["state"].ToString() == "等待发货！")
        {
            no.Checked = true;
        }
        else
        {
            yes.Checked = true;
        }
        dr.Close();
    }
    /// <summary>
    /// Only the state column changes: no checked saves the pending text, otherwise 完成 is saved. The
    /// id comes from the query string, which the postback keeps.
    /// </summary>
    protected void addfrom_Click(object sender, EventArgs e)
    {
        string state;
        if (no.Checked)
        {
            state = "等待发货！";
        }
        else
        {
            state = "完成";
        }
        string sqlstr = "update buy set [state]='" + state + "' where id=" + Convert.ToInt32(Request["id"]) + "";
        db.executesql(sqlstr);
        Response.Write("<script>alert('修改成功！')</script>");
        // Sends the browser back to the full list once the alert is closed.
        Response.Write("<script>window.location.href='from.aspx?action=all'</script>");
    }
    protected void delid()
    {
        // Runs straight from a GET with action=del; the redirect below drops action and id, so
        // refreshing the list cannot repeat the delete.
        string sqlstr = "delete from buy where id=" + Convert.ToInt32(Request["id"]) + "";
        db.executesql(sqlstr);
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='from.aspx?action=all'</script>");
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // DataBind reuses the DataSource that Page_Load set earlier in this same request from the
        // action still in the URL; the PageIndex set here then applies to that bound data.
        GridView1.PageIndex = e.NewPageIndex;
        this.GridView1.DataBind();
    } 
}
