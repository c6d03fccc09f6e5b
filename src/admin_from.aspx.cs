/*
 * After checking the request host with dns.readurl and the session login flags, the page lists the
 * signed-in user's jobfrom rows in GridView1, shows one row in the edit panel, updates that row's
 * yesno value, or deletes a row. The mode, action and delete query values are tested
 * independently, so one request can run more than one of these. Every query is limited to
 * Session["username"], with single quotes doubled. Results and errors reach the browser as script
 * alerts and redirects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls; 
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class admin_from : System.Web.UI.Page,System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// This one helper runs both the reader queries and the adapter queries.
    /// </summary>
    valtaria.database  sql = new valtaria.database();
    ralbelia.dalvinex dns = new ralbelia.dalvinex();//域名解析接口
    protected void Page_Load(object sender, EventArgs e)
    {
        // The host is appended to ifdns. A "no" answer stops the page before the login checks run,
        // and any other answer continues.
        if(dns.readurl(ralbelia.dalvinex.ifdns + Context.Request.Url.Host.ToString()) == "no")
        {
            Response.Write("<script>alert('域名未授权');</script>");
            Response.Write("<script>window.location.href='error_dns.aspx';</script>");
            return;
        }
        // This check runs before the login checks below.
        if(dns.readurl(ralbelia.dalvinex.code + Context.Request.Url.Host.ToString()) == "yes")
        {
            Response.Write("<br />");
            Response.Write("您以后台管理员" + Session["username"].ToString()+ "已登录！");
        }
        #region 验证登录权限
        // Each failed check writes a redirect script and returns, so none of the data code runs
        // for a visitor who is not logged in.
        if ((Session["adminlogin"] == null) || (Session["adminlogin"].ToString() == "no"))
        {
            Response.Write("<script>alert('请先登录');</script>");
            Response.Write("<script>window.location.href='../user_login.aspx';</script>");
            return;
        }
        if ((Session["login"] == null) || (Session["username"] == null))
        {
            Response.Write("<script>alert('请先登录');</script>");
            Response.Write("<script>window.location.href='../user_login.aspx';</script>");
            return;
        }
        if (Session["login"].ToString() == "no")
        {
            Response.Write("<script>window.location.href='../user_login.aspx';</script>");
            return;
        }
        #endregion
        // A missing or unknown mode value leaves the grid unbound.
        if (Request["mode"] == "all")
        {
            all.Visible = true;
            readall();
        }
        if (Request["mode"] == "no")
        {
            all.Visible = true;
            readno();
        }
        if (Request["mode"] == "yes")
        {
            all.Visible = true;
            readyes();
        }
        if (Request["action"] == "edit")
        {
            addedit.Visible = true;
            // The record is loaded only while the name literal is empty, so it is not reloaded
            // once it has been filled.
            if (name.Text.Trim() == "")
            {
                readid();
            }
        }
        // Deletion is checked separately from action and mode, so it can run in the same request
        // as a listing.
        if (Request["delete"] == "1")
        {
            delid();
        }
    }
    //表格显示
    protected void readall()
    {
        string sqlstr = "select * from jobfrom where username ='" + Session["username"].ToString().Replace("'", "''") + "' order by modtime desc";//读取所有时间段
        GridView1.DataSource = sql.adaptersql(sqlstr);
        GridView1.DataBind();
        // The footer text is set only when at least one row was bound.
        if (GridView1.Rows.Count != 0)
        {
            tj.Text = "共" + GridView1.Rows.Count + "条相关记录，共" + GridView1.PageCount + "页";
        }
        else
        {
            // Unlike readno and readyes, an empty result shows only an alert and does not
            // redirect.
            Response.Write("<script>alert('无相关记录');</script>");
            return;
        }
    }
    //查询未完成交接者
    protected void readno()
    {
        string sqlstr = "select * from jobfrom where username ='" + Session["username"].ToString().Replace("'", "''") + "' and yesno ='no' order by modtime desc";//读取未签到
        GridView1.DataSource = sql.adaptersql(sqlstr);
        GridView1.DataBind();
        if (GridView1.Rows.Count != 0)
        {
            tj.Text = "共" + GridView1.Rows.Count + "条相关记录，共" + GridView1.PageCount + "页";
        }
        else
        {
            // This redirects to the page with no mode, so the grid stays hidden.
            Response.Write("<script>alert('无未完成交接记录');window.location.href='admin_from.aspx';</script>");
        }
    }
    //查询完成交接者
    protected void readyes()
    {
        string sqlstr = "select * from jobfrom where username ='" + Session["username"].ToString().Replace("'", "''") + "' and yesno ='yes' order by modtime desc";//读取取签到
        GridView1.DataSource = sql.adaptersql(sqlstr);
        GridView1.DataBind();
        if (GridView1.Rows.Count != 0)
        {
            tj.Text = "共" + GridView1.Rows.Count + "条相关记录，共" + GridView1.PageCount + "页";
        }
        else
        {
            Response.Write("<script>alert('无已完成交接记录');window.location.href='admin_from.aspx';</script>");
        }
    }
    //编辑记录
    protected void readid()
    {
        int id;
        // A missing or non-numeric id leaves id at 0, and the query then looks for row 0.
        int.TryParse(Request["id"], out id);
        // Matching on both username and id keeps the lookup to the current user's own rows.
        string sqlstr = "select * from jobfrom where username ='" + Session["username"].ToString().Replace("'", "''") + "' and id =" + id + "";
        OleDbDataReader dr = sql.readsql(sqlstr);
        dr.Read();
        // The literals get HTML-encoded text, while explain is copied into the TextBox unencoded.
        name.Text = HttpUtility.HtmlEncode(dr["realname"].ToString());
        number.Text = HttpUtility.HtmlEncode(dr["jobnumber"].ToString());
        incomeaddress.Text = HttpUtility.HtmlEncode(dr["incomeaddress"].ToString());
        incomename.Text = HttpUtility.HtmlEncode(dr["username"].ToString());
        incomephone.Text = HttpUtility.HtmlEncode(dr["phone"].ToString());
        explain.Text = dr["explain"].ToString();
        // Any stored value other than "no" selects the yes option.
        if (dr["yesno"].ToString() == "no")
        {
            no.Checked = true;
        }
        else
        {
            yes.Checked = true;
        }
        dr.Close();
    }
    protected void addfrom_Click(object sender, EventArgs e)
    {
        string isno = "";
        // Only yesno is written back. isno is always one of two fixed strings, so it needs no
        // escaping.
        if (no.Checked)
        { isno = "no"; }
        else
        { isno = "yes"; }
        int id;
        int.TryParse(Request["id"], out id);
        string sqlstr = "update jobfrom set yesno = '" + isno + "' where username ='" + Session["username"].ToString().Replace("'", "''") + "' and id =" + id + "";
        sql.executesql(sqlstr);
        Response.Write("<script>alert('修改成功');</script>");
        // The browser returns to the page that linked here.
        Response.Write("<script>window.location.href=document.referrer;</script>");
    }
    //删除记录
    protected void delid()
    {
        int id;
        int.TryParse(Request["id"], out id);
        // As in readid, an unparsable id becomes 0, and the username condition limits deletion to
        // the user's own rows.
        string sqlstr = "delete from jobfrom where username ='" + Session["username"].ToString().Replace("'", "''") + "' and id =" + id + "";
        sql.executesql(sqlstr);
        Response.Write("<script>alert('删除成功')</script>");
        Response.Write("<script>window.location.href=document.referrer;</script>");
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Page_Load runs before this event, so when mode is in the URL the data source has already
        // been set for this request. This handler only moves the page index and rebinds.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
}
