/*
 * Lists records from the zz table in a paged grid, optionally filtered by crawler name. The action
 * value all shows every record, while baidu and google set zzmc to a user-agent name that is
 * matched against the zzmc column. Page_Load sets the filter before readall builds the query, and
 * each paging postback repeats this from the URL before the page-change handler rebinds.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class admin_zz : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// An empty value means no filter. The field is public, so the page markup can read it.
    /// </summary>
    public string zzmc = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["action"] == "all")
        {
            readall();
            GridView1.Visible = true;
        }
          
        if (Request["action"] == "baidu")
        {
            zzmc = "Baiduspider";
            readall();
            GridView1.Visible = true;
        }
          
        if (Request["action"] == "google")
        {
            zzmc = "Googlebot";
            readall();
            GridView1.Visible = true;
        }
          
    }
      
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
      
    protected void readall()
    {
        string sql;
        if (zzmc != "")
        {
            // zzmc only ever holds one of the two literals set in Page_Load, so the quoted value
            // contains no quote marks.
            sql = "select * from zz where zzmc='" + zzmc.ToString() + "'  order by id desc";
        }
        else
        {
            sql = "select * from zz  order by id desc";
        }
          
        {
            GridView1.DataSource = db.adaptersql(sql);
            GridView1.DataBind();
            // When there are no rows, an empty-state box is written and tj is left unset.
            if (GridView1.Rows.Count == 0)
            {
                Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有蜘蛛访问记录！</td></tr></table></td></tr></table>");
                return;
            }
              
            tj.Text = "";
            // The total comes from a second query over the full result, so it counts every
            // matching record and not only those on the current page.
            tj.Text += "共有" + db.adaptersql(sql).Tables[0].Rows.Count.ToString() + "个记录，每页显示：" + GridView1.PageSize.ToString() + "";
        }
          
    }
    
}
