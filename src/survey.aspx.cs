/*
 * Serves an admin page that edits up to six pairs of text values held in consecutive rows of
 * tbsitetable, or soft-deletes that site. Page_Load first passes the request host to
 * domainCheck.readurl twice to decide whether the domain is unrecorded or on trial, then checks
 * the session login and power values. Only when every check passes does it set accessGranted,
 * which save_Click and cs_Click read. ASP.NET runs Page_Load before postback click handlers, so
 * the flag is set in time. The textboxes are filled on first load, and their posted values are
 * written back on save.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using valtaria;
using ralbelia;

/// <summary>
/// Implements IRequiresSessionState so Session is usable for the userid, datag and power checks.
/// </summary>
public class admin_survey : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// The twelve boxes form six pairs (t/ent, tt/entt and so on); in each pair the first box holds
    /// column f16 and the en-prefixed box holds f17 of one row.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox t;
    protected System.Web.UI.WebControls.TextBox ent;
    protected System.Web.UI.WebControls.TextBox tt;
    protected System.Web.UI.WebControls.TextBox entt;
    protected System.Web.UI.WebControls.TextBox ttt;
    protected System.Web.UI.WebControls.TextBox enttt;
    protected System.Web.UI.WebControls.TextBox tttt;
    protected System.Web.UI.WebControls.TextBox entttt;
    protected System.Web.UI.WebControls.TextBox ttttt;
    protected System.Web.UI.WebControls.TextBox enttttt;
    protected System.Web.UI.WebControls.TextBox tttttt;
    protected System.Web.UI.WebControls.TextBox entttttt;
    protected System.Web.UI.WebControls.Button save;
    protected System.Web.UI.WebControls.Button cs;
    protected System.Web.UI.WebControls.Panel addedit;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// 声明一个类的对象为 siteData
    /// </summary>
    valtaria.database siteData = new valtaria.database();
    /// <summary>
    /// 声明一个类的对象为 domainCheck
    /// </summary>
    ralbelia.dalvinex domainCheck = new ralbelia.dalvinex();
    /// <summary>
    /// 页面加载时的域名、登录和权限检查是否全部通过
    /// </summary>
    bool accessGranted = false;
    /// <summary>
    /// 页面加载事件
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Stops the page when the remote lookup reports the host as an unrecorded domain;
        // accessGranted then stays false, so both click handlers do nothing.
        if (domainCheck.readurl("https://www.license-server.example/dns/n.aspx?u=" + HttpContext.Current.Request.Url.Host.ToString()) == "没有记录的域名")
        {
            Response.Write("<script>alert('没有记录的域名')</script>");
            Response.Write("<script>location='https://www.license-server.example'</script>");
            return;
        }
        if (domainCheck.readurl("https://www.license-server.example/dns/t.aspx?u=" + HttpContext.Current.Request.Url.Host.ToString()) == "试用域名")
        {
            Response.Write("<script>alert('试用版')</script>");
            // In trial mode the page still continues, and the datag session value is written into
            // a div.
            Response.Write("<div>" + Session["datag"].ToString() + "</div>");
        }
        // A missing or empty userid sends the whole browser window, not just a frame, to
        // login.aspx.
        if (Session["userid"] == null || Session["userid"].ToString() == "")
        {
            Response.Write("<script>alert('请先登录')</script>");
            Response.Write("<script>top.location='login.aspx'</script>");
            return;
        }
        if (Session["datag"] == null || Session["power"] == null)
        {
            Response.Write("<script>alert('登录超时，请重新登录')</script>");
            Response.Write("<script>top.location='login.aspx'</script>");
            return;
        }
        // A power value of "0" means no permission; the page shows the alert but is not
        // redirected.
        if (Session["power"].ToString() == "0")
        {
            Response.Write("<script>alert('没有权限')</script>");
            return;
        }
        accessGranted = true;
        // On a postback t carries the posted text, so returning here keeps the user's edits from
        // being overwritten before save_Click reads them.
        if (t.Text.Trim() != "")
        {
            return;
        }
        // Doubling single quotes keeps the datag value inside its SQL string literal, and rows
        // whose f14 is 'delete' are excluded.
        string siteSql = "select * from tbsitetable where f2='" + Session["datag"].ToString().Replace("'", "''") + "' and f14<>'delete'";
        OleDbDataReader siteReader = siteData.readsql(siteSql);
        siteReader.Read();
        string marker = "";
        // int.Parse throws if f13 or f15 is not an integer string.
        int siteIndex = int.Parse(siteReader["f13"].ToString());
        // The loop covers indices from f13 up to, but not including, f15+7. For example, f13=10
        // and f15=10 visit 10 through 16, which is seven rows.
        while (siteIndex < int.Parse(siteReader["f15"].ToString()) + 7)
        {
            // The marker gains one "1" per pass, so passes one to six each match exactly one
            // branch. Any later pass matches none and fills no box.
            marker += "1";
            // Each index is fetched with its own query on f13 alone, without the datag filter.
            string rowSql = "select * from tbsitetable where f13=" + siteIndex + "";
            OleDbDataReader rowReader = siteData.readsql(rowSql);
            rowReader.Read();
            if (marker == "1")
            {
                t.Text = rowReader["f16"].ToString();
                ent.Text = rowReader["f17"].ToString();
            }
            if (marker == "11")
            {
                tt.Text = rowReader["f16"].ToString();
                entt.Text = rowReader["f17"].ToString();
            }
            if (marker == "111")
            {
                ttt.Text = rowReader["f16"].ToString();
                enttt.Text = rowReader["f17"].ToString();
            }
            if (marker == "1111")
            {
                tttt.Text = rowReader["f16"].ToString();
                entttt.Text = rowReader["f17"].ToString();
            }
            if (marker == "11111")
            {
                ttttt.Text = rowReader["f16"].ToString();
                enttttt.Text = rowReader["f17"].ToString();
            }
            if (marker == "111111")
            {
                tttttt.Text = rowReader["f16"].ToString();
                entttttt.Text = rowReader["f17"].ToString();
            }
            // Each row reader is closed before the next query opens another.
            rowReader.Close();
            siteIndex++;
        }
        siteReader.Close();
    }
    /// <summary>
    /// 保存按钮
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    protected void save_Click(object sender, EventArgs e)
    {
        if (!accessGranted)
        {
            return;
        }
        string siteSql = "select * from tbsitetable where f2='" + Session["datag"].ToString().Replace("'", "''") + "' and f14<>'delete'";
        OleDbDataReader siteReader = siteData.readsql(siteSql);
        siteReader.Read();
        string marker = "";
        string siteName = "";
        string sitePassword = "";
        // The save loop runs from the site row's f2 value up to f4+7. It pairs each pass with one
        // textbox pair by the same growing marker.
        int siteIndex = int.Parse(siteReader["f2"].ToString());
        for (; siteIndex < int.Parse(siteReader["f4"].ToString()) + 7; siteIndex++)
        {
            marker += "1";
            if (marker == "1")
            {
                siteName = t.Text.Trim();
                sitePassword = ent.Text.Trim();
            }
            if (marker == "11")
            {
                siteName = tt.Text.Trim();
                sitePassword = entt.Text.Trim();
            }
            if (marker == "111")
            {
                siteName = ttt.Text.Trim();
                sitePassword = enttt.Text.Trim();
            }
            if (marker == "1111")
            {
                siteName = tttt.Text.Trim();
                sitePassword = entttt.Text.Trim();
            }
            if (marker == "11111")
            {
                siteName = ttttt.Text.Trim();
                sitePassword = enttttt.Text.Trim();
            }
            if (marker == "111111")
            {
                siteName = tttttt.Text.Trim();
                sitePassword = entttttt.Text.Trim();
            }
            // Each pass updates f16 and f17 of the row whose f2 matches the session datag and
            // whose f13 equals the current index. Passes beyond the sixth reuse the sixth pair's
            // values, because no branch resets them.
            string updateSql = "update tbsitetable set f16='" + siteName.Replace("'", "''") + "',f17='" + sitePassword.Replace("'", "''") + "' where f2='" + Session["datag"].ToString().Replace("'", "''") + "' and f13=" + siteIndex + "";
            siteData.executesql(updateSql);
        }
        siteReader.Close();
        // After saving, a script sends the browser to login.aspx with data=1.
        Response.Write("<script>location='login.aspx?data=1'</script>");
    }
    /// <summary>
    /// 删除站点事件
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">EventArgs</param>
    protected void cs_Click(object sender, EventArgs e)
    {
        if (!accessGranted)
        {
            return;
        }
        // Marks every row of this datag with f14='delete' rather than removing it, which hides
        // them from Page_Load's query.
        string deleteSql = "update tbsitetable set f14='delete' where f2='" + Session["datag"].ToString().Replace("'", "''") + "'";
        siteData.executesql(deleteSql);
        Response.Write("<script>location='login.aspx'</script>");
    }

    /// <summary>
    /// 获取 Profile
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        // Casts the context profile to DefaultProfile; the cast throws if the profile is of
        // another type.
        get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }
    /// <summary>
    /// 获取 ApplicationInstance
    /// </summary>
    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
}
