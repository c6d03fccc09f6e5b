/*
 * Fills the sort drop-down with the picsort category tree and, when sc is clicked, writes a
 * download link into DownloadList for every pic row in the chosen category, optionally filtered by
 * sx. readsort reads the top-level rows and chlid recurses into their children. Both share the
 * sortid and SortIndent fields while they walk the tree.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class PicDownloadPage : System.Web.UI.Page
{
    public int sortid = 0;
    public string SortIndent = "";

    valtaria.database db = new valtaria.database();






    protected void Page_Load(object sender, EventArgs e)
    {
        // SelectedValue is empty only while the list has no items, so the tree is loaded once
        // rather than appended again on later requests.
        if (sort.SelectedValue.ToString() == "")
        {
            readsort();//读取分类
        }
    }
    /// <summary>
    /// 读取分类树状
    /// </summary>
    protected void readsort()
    {
        string readnewssortsql = "select * from picsort where attributeid=0";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(readnewssortsql);
        while (dr.Read())
        {
            sort.Items.Add(new ListItem(dr["name"].ToString(), dr["id"].ToString()));
            // chlid reads both fields, so they are set before the call; the indent restarts empty
            // for each top-level row.
            sortid = int.Parse(dr["id"].ToString());
            SortIndent = "";
            chlid();//读取子分类栏目

        }
        dr.Close();
    }

    /// <summary>
    /// 读取子分类栏目
    /// </summary>
    protected void chlid()
    {
        int att = 0;
        string ii = "";
        string sqlstr = "select * from picsort where attributeid=" + sortid + "";
        System.Data.OleDb.OleDbDataReader dr = db.readsql(sqlstr);
        while (dr.Read())
        {
            // The first child always differs from att's starting 0 and gets two more full-width
            // spaces; later siblings reset to ii, which undoes any deeper indent left by the
            // recursive call. With B and C under A and D under B, B and C get two spaces and D
            // gets four.
            if (int.Parse(dr["attributeid"].ToString()) != att)
            {
                SortIndent = SortIndent + "　　";
            }
            else
            {
                SortIndent = ii;
            }
            sort.Items.Add(new ListItem(SortIndent + "|－" + dr["name"].ToString(), dr["id"].ToString()));
            sortid = int.Parse(dr["id"].ToString());
            att = int.Parse(dr["attributeid"].ToString());
            ii = SortIndent;
            chlid();

        }
        dr.Close();

    }
    protected void sc_Click(object sender, EventArgs e)
    {

        DownloadList.Text = "";
        string sqlstr = "";
        int selectedsortid;
        int.TryParse(sort.SelectedValue.Trim(), out selectedsortid);
        if (SizeDropDown.SelectedItem.Text.ToString() == "全部尺寸")
        {
            // The all-sizes item adds no sx filter; any other choice has its quotes doubled.
            sqlstr = "select spic from pic where sortid=" + selectedsortid + "";
        }
        else
        {
            sqlstr = "select spic from pic where sortid=" + selectedsortid + " and sx='" + SizeDropDown.SelectedValue.Trim().Replace("'", "''") + "'";
        }
        System.Data.OleDb.OleDbDataReader dr1 = db.readsql(sqlstr);
        DownloadList.Text = DownloadList.Text + "<table align=\"center\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;font-weight:bold;\"><tr><td>共生成" + db.adaptersql(sqlstr).Tables[0].Rows.Count.ToString() + "个图片下载地址</td></tr></table>";
        while (dr1.Read())
        {
            // Every lowercase s in spic becomes b in the link, so /UpFile/s1.jpg becomes
            // /UpFile/b1.jpg; the shown text also drops the slash of a lowercase /upfile/ so it
            // does not double after the host.
            DownloadList.Text = DownloadList.Text + "<table align=\"center;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr ><td>下载地址：</td><td><a href=\"http://" + HttpContext.Current.Request.Url.Host.ToString() + "" + dr1["spic"].ToString().Replace("s", "b").ToString() + "\" target=\"_blank\">http://" + HttpContext.Current.Request.Url.Host.ToString() + "/" + dr1["spic"].ToString().Replace("s", "b").ToString().Replace("/upfile/", "upfile/") + "</a></td></tr></table>";
        }
        DownloadList.Text = DownloadList.Text + "<table class=\"sc\" align=\"center\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;underline;color:#000000;font-weight:bold;\"><tr><td>生成完成</td></tr></table>\n";

        Response.Write("<script>sf();</script>");

        dr1.Close();

    }
}
