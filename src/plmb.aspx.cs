/*
 * Page that runs batch SQL changes from three comma-separated text boxes. Page_Load sends visitors
 * with no "userName" session value to login.aspx. add_Click checks that each box is non-empty,
 * splits all three on commas and pairs entries by position. For each non-blank entry of the lj
 * list it builds one UPDATE-then-DELETE batch and runs it through db.executesql, then writes a
 * success alert that also closes the window.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.DirectoryServices;

public partial class system_plmb : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with one argument ends the response, so nothing else in the request
        // runs for users without a session.
        if (Session["userName"] == null)
        {
            Response.Redirect("login.aspx");
        }
    }
    protected void add_Click(object sender, EventArgs e)
    {
        // Each failed check writes an alert-and-close script and returns before any SQL is built
        // or run.
        if (mc.Text.Trim() == "")
        {
            Response.Write("<script type='text/javascript' language='javascript'>alert('请输入名称！');window.close();</script>");
            return;
        }
        if (ylt.Text.Trim() == "")
        {
            Response.Write("<script type='text/javascript' language='javascript'>alert('请输入原来线路！');window.close();</script>");
            return;
        }
        if (lj.Text.Trim() == "")
        {
            Response.Write("<script type='text/javascript' language='javascript'>alert('请输入线路！');window.close();</script>");
            return;
        }
        // Entries are matched by index. For example, lj "a,b", mc "x,y" and ylt "p,q" give one
        // batch for (a,x,p) and one for (b,y,q).
        string[] one = ylt.Text.ToString().Split(',');
        string[] two = mc.Text.ToString().Split(',');
        string[] three = lj.Text.ToString().Split(',');
        for (int three_c = 0; three_c < three.Length; three_c++)
        {
            // Blank entries, such as the one after a trailing comma in "a,b,", produce no
            // statement.
            if (three[three_c].ToString().Trim() == "")
            { continue; }
            string line = SqlText(three[three_c].ToString());
            // The 53 pieces join into an UPDATE on fn_fp_xlsz filtered on lulx, followed by a
            // DELETE from xlsz filtered on the paired ylt entry.
            string[] a = new string[53];
            a[0] = "update [fn_fp_xlsz] with(UPDLOCK) set [lulx]='";
            a[1] = SqlText(two[three_c].ToString());
            a[2] = " ";
            a[3] = line;
            a[4] = ",";
            a[5] = line;
            a[6] = " ";
            a[7] = line;
            a[8] = ",";
            a[9] = line;
            a[10] = " ";
            a[11] = line;
            a[12] = ",";
            a[13] = line;
            a[14] = " ";
            a[15] = line;
            a[16] = ",";
            a[17] = line;
            a[18] = " ";
            a[19] = line;
            a[20] = "  ";
            a[21] = line;
            a[22] = ",";
            a[23] = line;
            a[24] = "[dl]=";
            a[25] = line;
            a[26] = ",";
            a[27] = line;
            a[28] = " [cd]=";
            a[29] = line;
            a[30] = ",[mfdj]=";
            a[31] = line;
            a[32] = ",[yhj]=";
            a[33] = line;
            a[34] = ",[fxjsfy]=";
            a[35] = line;
            a[36] = ",[cjbf]=";
            a[37] = line;
            a[38] = ",[cjbfbl]=";
            a[39] = line;
            a[40] = ",[bzjg]=";
            a[41] = line;
            a[42] = ",[ylt]=";
            a[43] = line;
            a[44] = ",[xzlx]=";
            a[45] = line;
            a[46] = ",[blt]=";
            a[47] = line;
            a[48] = " where [lulx]='";
            a[49] = line;
            a[50] = "' delete xlsz where mc='";
            a[51] = SqlText(one[three_c].ToString());
            a[52] = "'";
            // Both statements go to the database in a single executesql call.
            string sql = String.Concat(a);
            db.executesql(sql);
        }
        // This is written once after the loop, however many entries were processed.
        Response.Write("<script type='text/javascript' language='javascript'>alert('修改成功！');window.close(); </script>");
    }
    /// <summary>
    /// Doubles single quotes so a value fits inside a quoted SQL literal, for example O'Neil
    /// becomes O''Neil.
    /// </summary>
    private static string SqlText(string value)
    {
        return value.Replace("'", "''");
    }
}
