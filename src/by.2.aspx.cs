/*
 * Serves an admin page over the buy table of orders. Page_Load first requires a session admin
 * whose admin_buy flag is not "False" and a key cookie that is not "no". It then dispatches on the
 * action query value to list all, pending or shipped orders, load one order for editing, or delete
 * one. Listing methods bind GridView1 from db.adaptersql, and paging rebinds the DataSource that
 * Page_Load assigned earlier in the same request. Order status is a two-way split on the literal
 * '等待发货！': readno matches it, readyes takes every other value, and editfrom_Click writes either it
 * or '完成'.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class admin_by : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.End stops the request after the alert and redirect script are written, so no
        // listing or edit code runs without the admin_buy right.
        if (Session["admin"] == null || Session["admin_buy"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {
            // A key cookie of exactly "no" replaces every action with the notice table; any other
            // value lets the action dispatch below run.
            if (Request.Cookies["key"].Value.ToString() == "no")
            {
                Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            }
            else
            {
                // These are separate ifs rather than else-ifs, but each compares against a
                // different literal, so at most one branch runs per request.
                if (Request["action"] == "all")
                {
                    readall();
                }
                if (Request["action"] == "no")
                {
                    readno();
                }
                if (Request["action"] == "yes")
                {
                    readyes();
                }
                if (Request["action"] == "edit")
                {
                    addedit.Visible = true;
                    // Loading only while name is blank means the first request fills the form from
                    // the database. On the save postback name already holds text, so readid is
                    // skipped and the edited values stay in place for editfrom_Click.
                    if (name.Text.Trim() == "")
                    {
                        readid();
                    }

                }
                if (Request["action"] == "del")
                {
                    delid();
                }
            }
        }
    }
    /// <summary>
    /// Reduces the id query value to an integer string: "42" gives "42", while a missing or
    /// non-numeric value such as "12abc" fails TryParse, leaves id at 0 and produces "0".
    /// </summary>
    protected string sqlid()
    {
        int id;
        int.TryParse(Request["id"], out id);
        return id.ToString();
    }
    protected void readall()
    {

        string sql = "select * from buy order by id desc";  //建立SQL语句，并且让表反序按照编号读取内容
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        // With no rows, the notice table is written straight into the response and all stays
        // hidden; otherwise the count text is filled and all is shown.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有订单！</td></tr></table></td></tr></table>");
        }
        else
        {
            tj.Text = "共有" + GridView1.Rows.Count.ToString() + "个订单，每页显示" + GridView1.PageSize.ToString() + "条";
            all.Visible = true;
        }    
    }
    protected void readno()
    {

        string sql = "select * from buy where state='等待发货！' order by id desc";  //建立SQL语句，并且让表反序按照编号读取内容
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有未发货订单！</td></tr></table></td></tr></table>");
        }
        else
        {
            tj.Text = "共有" + GridView1.Rows.Count.ToString() + "个订单还未发货，每页显示" + GridView1.PageSize.ToString() + "条";
            all.Visible = true;
        }
       
    }
    protected void readyes()
    {

        string sql = "select * from buy where state<>'等待发货！' order by id desc";  //建立SQL语句，并且让表反序按照编号读取内容
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有已发货订单！</td></tr></table></td></tr></table>");
        }
        else
        {
            tj.Text = "共有" + GridView1.Rows.Count.ToString() + "个订单已发货，每页显示" + GridView1.PageSize.ToString() + "条";
            all.Visible = true;
        }
        
    }
    protected void readid()
    {
        string sql = "select * from buy where id=" + sqlid() + "";
        OleDbDataReader drr = db.readsql(sql);
        drr.Read();
        name.Text=drr["name"].ToString();
        number.Text=drr["number"].ToString();
        incomeaddress.Text=drr["incomeaddress"].ToString();
        incomename.Text=drr["incomename"].ToString();
        incomephone.Text=drr["incomephone"].ToString();
        explain.Text=drr["explain"].ToString();
        // Only an exact match on '等待发货！' selects the pending choice; any other stored state,
        // including '完成', checks yes, mirroring the readno/readyes split.
        if (drr["state"].ToString() == "等待发货！")
        {
            no.Checked = true;
        }
        else
        {
            yes.Checked = true;
        }
        drr.Close();

    }
    protected void delid()
    {
        string sql = "delete from buy where id=" + sqlid() + "";
        db.executesql(sql);
        // The browser shows the alert and then navigates to the all list; the server does not end
        // the response, so the rest of the page still renders underneath.
        Response.Write("<script>alert('删除成功！')</script>");
        Response.Write("<script>window.location.href='by.aspx?action=all'</script>");
    }
   
protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
{
    // Page_Load has already set GridView1's DataSource in this same postback, because the action
    // query value is still present, so DataBind only redraws at the new page index.
    GridView1.PageIndex = e.NewPageIndex;
    GridView1.DataBind();
}
protected void editfrom_Click(object sender,EventArgs e){
    // s takes '等待发货！' when the pending choice is checked and '完成' otherwise, the two values the
    // list filters split on. Only the state column is written; the other fields that readid filled
    // are not saved.
    string s = "";
    if (no.Checked)
    {
        s = "等待发货！";
    }
    else
    {
        s = "完成";
 }

    string sql = "update buy set [state]='"+s+"' where id="+sqlid()+"";
    db.executesql(sql);
    Response.Write("<script>alert('修改成功！')</script>");
    Response.Write("<script>window.location.href='by.aspx?action=all'</script>");
}
}
