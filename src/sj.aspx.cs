/*
 * Lists upper accounts for sessions whose "kaihu" entry is present and not "ok". When
 * indexsj=main, readzf fills GridView1 with each account's count of linked lower accounts and
 * their summed balance. Rows are filtered by Session["sjkaihu"], and the jl panel is then shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using valtaria;
public partial class system_sj : System.Web.UI.Page
{
    protected GridView GridView1;
    protected Panel jl;
    protected Literal tj;
    protected HtmlForm form1;

    database aa = new database();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["kaihu"] == null)
        {
            Response.Redirect("../index.aspx");
            return;
        }
        else if (Session["kaihu"].ToString() == "ok")
        {
            // Sessions whose "kaihu" value is exactly "ok" get an alert, and the window is closed.
            Response.Write("<script language=javascript>alert('您无此权限！');window.close();</script>");
            return;
        }
        if (Request["indexsj"] == "main")
            {
                readzf();
                jl.Visible = true;
            }
    }

    protected void readzf()
    {
        // Because of the INNER JOIN, upper accounts with no lower rows are left out. Doubling
        // single quotes keeps the session value inside the string literal, so O'B becomes O''B. A
        // null "sjkaihu" entry makes ToString throw.
        string ee = "SELECT tb_1上级账号.id, tb_1上级账号.创史账号,tb_1上级账号.姓名, COUNT(tb_2下级账号.日期) AS 已开户数,SUM(tb_2下级账号.总余额) AS 开户总金额 FROM            tb_1上级账号 INNER JOIN tb_2下级账号 ON tb_1上级账号.创史账号 = tb_2下级账号.上级账号 WHERE(tb_1上级账号.是否空仓 = 'yes') and (tb_1上级账号.归属 = '" + Session["sjkaihu"].ToString().Replace("'", "''") + "') GROUP BY tb_1上级账号.id, tb_1上级账号.创史账号, tb_1上级账号.姓名,tb_1上级账号.是否空仓";
        GridView1.DataSource = aa.adaptersql(ee);
        GridView1.DataBind();
        if (GridView1.Rows.Count != 0)
        {
            // The total runs the query a second time and counts that table's rows, while the
            // per-page figure is GridView1.PageSize.
            tj.Text = "<br /><br />&nbsp;本次查询到创史账户共有&nbsp;" + aa.adaptersql(ee).Tables[0].Rows.Count.ToString() + "&nbsp;个,本页面显示" + GridView1.PageSize.ToString() + "个!<br />";
        }
        else
        {
            // An empty first page of results means the query matched nothing, so the user is
            // alerted and the window closes.
            Response.Write("<script>alert('您无管理数据！');window.close();</script>");
        }
    }
}
