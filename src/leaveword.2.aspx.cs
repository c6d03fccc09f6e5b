/*
 * Administers the leaveword message table and one settings row behind the same session flag and
 * key cookie gate as the other admin pages, dispatching on action to list, reply to, delete or
 * approve messages, or edit settings. Two independent columns drive the lists. An hfcontent value
 * containing '尚未回复！' marks an unanswered message. Separately, state stays 'no' until shly sets it
 * to 'yes'. Approved rows and the reply-based lists bind to GridView1; rows awaiting approval bind
 * to GridView2. Settings are a single comma-separated string in the values column of the data row
 * named leaveword, written by save_Click and split by readpz.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
public partial class admin_leaveword : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing admin session or an admin_leaveword flag of "False" sends the browser back to
        // adminmain.aspx, and Response.End halts the rest of the page.
        if (Session["admin"] == null || Session["admin_leaveword"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        {
            if (Request.Cookies["key"].Value.ToString() == "no")
            {
                Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            }
            else
            {
                if (Request["action"] == "no")
                {
                    readno();
                    // Each list action makes all visible after filling its grid, even when the
                    // grid came back empty.
                    all.Visible = true;
                }
                if (Request["action"] == "yes")
                {
                    readyes();
                    all.Visible = true;

                }
                if (Request["action"] == "all")
                {
                    readall();
                    all.Visible = true;

                }
                if (Request["action"] == "noall")
                {
                    readnoall();
                    all.Visible = true;

                }
                // readid runs only while titlel is still empty. Once it holds text on a later
                // postback the reload is skipped, so the reply typed into content is not replaced
                // before addhf_Click reads it.
                if (Request["action"] == "edit" && titlel.Text == "")
                {
                    readid();
                    hf.Visible = true;
                }
                if (Request["action"] == "del")
                {
                    delid();
                }
                if (Request["action"] == "pz")
                {
                    pz.Visible = true;
                    // The settings are read into the form only while pagesize is blank, so values
                    // posted by save_Click are not overwritten by the stored ones first.
                    if (pagesize.Text.Trim() == "")
                    {
                        readpz();
                    }                   
                }

                if (Request["action"] == "sh")
                {
                    shly();
                }
            }
        }
        }
/// <summary>
/// Doubles each single quote so the text can sit inside a quoted SQL literal: O'Neil becomes
/// O''Neil, and null becomes an empty string.
/// </summary>
protected string sqlstr(string value)
{
    return value == null ? "" : value.Replace("'", "''");
}
/// <summary>
/// Non-numeric or missing id values fail TryParse and come back as "0".
/// </summary>
protected string sqlid()
{
    int id;
    int.TryParse(Request["id"], out id);
    return id.ToString();
}
protected void readno(){


    // The LIKE with % on both sides treats a message as unanswered whenever '尚未回复！' appears
    // anywhere in hfcontent. readyes uses the exact negation, so the two lists never share a row.
    string sql = "select * from leaveword  where hfcontent like '%尚未回复！%' order by id desc";  //建立SQL语句，并且让表反序按照编号读取内容
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<table align='center' cellpadding='200' style='font-size:12px;color:#ff0000;'><tr><td>没有未回复的留言！</td></tr></table>");
        }
        else
        {
            tj.Text = "共有" + GridView1.Rows.Count.ToString() + "条未回复的留言，每页显示" + GridView1.PageSize.ToString() + "条";
        }
}
protected void readyes()
{
    string sql = "select * from leaveword where not hfcontent like '%尚未回复！%' order by id desc ";  //建立SQL语句，并且让表反序按照编号读取内容
    GridView1.DataSource = db.adaptersql(sql);
    GridView1.DataBind();
    if (GridView1.Rows.Count == 0)
    {
        Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='right'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有回复的留言！</td></tr></table></td></tr></table>");
    }
    else
    {
        tj.Text = "共有" + GridView1.Rows.Count.ToString() + "条得到回复的留言，每页显示" + GridView1.PageSize.ToString() + "条";
    }
    
}
protected void readall()
{
    // Only approved rows (state 'yes') appear here, whatever their reply status.
    string sql = "select * from leaveword where state='yes' order by id desc";  //建立SQL语句，并且让表反序按照编号读取内容
    GridView1.DataSource = db.adaptersql(sql);
    GridView1.DataBind();
    if (GridView1.Rows.Count == 0)
    {
        Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='right'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有留言！</td></tr></table></td></tr></table>");
    }
    else
    {
        tj.Text = "共有" + GridView1.Rows.Count.ToString() + "条得到回复的留言，每页显示" + GridView1.PageSize.ToString() + "条";
    }
}
protected void readnoall()
{
    // Rows still awaiting approval go to GridView2, which GridView2_PageIndexChanging pages. shly
    // removes a row from this list by setting its state to 'yes'.
    string sql = "select * from leaveword where state='no' order by id desc";  //建立SQL语句，并且让表反序按照编号读取内容
    GridView2.DataSource = db.adaptersql(sql);
    GridView2.DataBind();
    if (GridView2.Rows.Count == 0)
    {
        Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='right'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有匿名留言！</td></tr></table></td></tr></table>");
    }
    else
    {
        tj.Text = "共有" + GridView2.Rows.Count.ToString() + "条得到回复的留言，每页显示" + GridView1.PageSize.ToString() + "条";
    }
}
protected void addhf_Click(object sender, EventArgs e)
{
    // A blank reply only raises an alert with no redirect, so the page renders again with its
    // current contents.
    if (content.Value.Trim() == "")
    {
        Response.Write("<script>alert('回复内容不能为空！')</script>");
        return;
    }
    // Stores the reply, the current time in the server culture's default DateTime text and the
    // session admin name. Unless the reply itself contains '尚未回复！', this also takes the row out of
    // readno's match.
    string sql = "update leaveword set [hfcontent]='" + sqlstr(content.Value.Trim()) + "',[hfsj]='" + DateTime.Now.ToString() + "',[hfr]='" + sqlstr(Session["admin"].ToString()) + "' where id=" + sqlid() + "";
    db.executesql(sql);
    Response.Write("<script>alert('回复成功！')</script>");
    Response.Write("<script>location.href='leaveword.aspx?action=all';</script>");
}
protected void readid()
{
    string sql = "select * from leaveword where id=" + sqlid() + "";
    OleDbDataReader drr = db.readsql(sql);
    drr.Read();
    titlel.Text = drr["titlel"].ToString();
    lycontent.Text = drr["content"].ToString();
    sj.Text = drr["sj"].ToString();
    user.Text = drr["user"].ToString();
    // Only an exact '尚未回复！' counts as no reply here and leaves the editor empty; any other stored
    // text is loaded for editing.
    if (drr["hfcontent"].ToString() == "尚未回复！")
    {
        content.Value = "";
    }
    else
    {
        content.Value = drr["hfcontent"].ToString();
    }
    hfsj.Text = drr["hfsj"].ToString();
    hfr.Text = drr["hfr"].ToString();

    // A non-empty hfsj means a reply was already saved, so a call to the client function javehf is
    // emitted into the page.
    if (drr["hfsj"].ToString() != "")
    {
        java.Text = "<script>javehf();</script>";
    }

    drr.Close();
}

protected void delid()
{
    string sql = "delete from leaveword where id=" + sqlid() + "";
    db.executesql(sql);
    Response.Write("<script>alert('删除成功！')</script>");
    // Whatever list the row came from, the browser is sent back to the approved list after the
    // alert.
    Response.Write("<script>location.href='leaveword.aspx?action=all';</script>");
}
protected void save_Click(object sender, EventArgs e)
{
    // Fixes the order as niming value, page size, then table style, for example "1,10,list";
    // readpz reads the same three positions, so neither text box may contain a comma or the
    // positions shift.
    string values = niming.SelectedValue.ToString() + "," + pagesize.Text.Trim() + "," + lytablestyle.Text.Trim() + "";
    string sql = "update data set [values]='" + sqlstr(values) + "' where name='leaveword'";
    db.executesql(sql);
    Response.Write("<script>alert('保存成功！')</script>");
    Response.Write("<script>location.href='leaveword.aspx?action=pz';</script>");
}
protected void readpz()
{
    string sql = "select * from data where name='leaveword'";
    OleDbDataReader drr = db.readsql(sql);
    drr.Read();
    // The stored string is split once for each field: for "1,10,list", index 0 gives "1" to
    // niming, index 1 gives "10" and index 2 gives "list". A string with fewer than three parts
    // makes the index access throw IndexOutOfRangeException.
    niming.SelectedValue = drr["values"].ToString().Split(',')[0];
    pagesize.Text = drr["values"].ToString().Split(',')[1];
    lytablestyle.Text = drr["values"].ToString().Split(',')[2];
    drr.Close();
}
protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
{
    // Works because Page_Load rebound GridView1 for the same action earlier in this postback;
    // DataBind only redraws at the new page.
    GridView1.PageIndex = e.NewPageIndex;
    GridView1.DataBind();
}


protected void GridView2_PageIndexChanging(object sender, GridViewPageEventArgs e)
{
    GridView2.PageIndex = e.NewPageIndex;
    GridView2.DataBind();
}
protected void shly()
{
    // Approval only flips state to 'yes'. The redirect returns to the noall list, where the row no
    // longer appears, and readall now includes it.
    string sql = "update leaveword set [state]='yes' where id=" + sqlid() + "";
    db.executesql(sql);
    Response.Write("<script>alert('审核成功！')</script>");
    Response.Write("<script>window.location.href='leaveword.aspx?action=noall'</script>");
}
}
