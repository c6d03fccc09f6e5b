/*
 * Fills a news page's template placeholders and reads its file settings, both keyed by the class
 * id and page number held in session. sort reads the xtsj_news row for session pclassid and ppage
 * with userid 0, and puts its hitnums, remark1 and remark2 into the $BIAOTI$, $ZUOZHE$ and $LY$
 * markers of newshtml. readkzm splits the xtsj_class benchmark column into kzm, cndirectory and
 * endirectory. Both need pclassid set in session before they are called.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using FredCK.FCKeditorV2;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ralbelia;

public partial class news : System.Web.UI.Page
{
    valtaria.database sl = new valtaria.database();
    dalvinex dns = new dalvinex();

    public string yzm = "";

    protected void sort()
    {
        // A missing session key throws NullReferenceException and non-numeric text throws
        // FormatException, before any query runs.
        OleDbDataReader dr = sl.readsql("SELECT hitnums,remark1,remark2,remark3 FROM xtsj_news WHERE classid=" + int.Parse(Session["pclassid"].ToString()) + " AND remark5=" + int.Parse(Session["ppage"].ToString()) + "  AND userid=0");
        // Read's result is not checked, so when no row matches, the field reads below throw
        // InvalidOperationException.
        dr.Read();
        // Each while ends in break and so runs at most once, acting as an if; newsord values other
        // than "0" or "1" leave newshtml unchanged.
        while (System.Web.HttpContext.Current.Session["newsord"].ToString() == "0")
        {
            newshtml = newshtml.Replace("$BIAOTI$", dr["hitnums"].ToString());
            newshtml = newshtml.Replace("$ZUOZHE$", dr["remark1"].ToString());
            newshtml = newshtml.Replace("$LY$", dr["remark2"].ToString());
            break;
        }

        while (System.Web.HttpContext.Current.Session["newsord"].ToString() == "1")
        {
            newshtml = newshtml.Replace("$BIAOTI$", dr["hitnums"].ToString());
            newshtml = newshtml.Replace("$ZUOZHE$", dr["remark1"].ToString());
            newshtml = newshtml.Replace("$LY$", dr["remark2"].ToString());
            break;
        }
        dr.Close();
    }

    protected void readkzm()
    {
        string sql = "SELECT benchmark FROM xtsj_class WHERE classid=" + int.Parse(Session["pclassid"].ToString()) + "";
        OleDbDataReader dr = sl.readsql(sql);
        dr.Read();
        // Example: benchmark ".,.html,cn,en" gives kzm ".html", cndirectory "cn", endirectory
        // "en"; index 0 is ignored, and fewer than four parts throws IndexOutOfRangeException.
        kzm = dr["benchmark"].ToString().Split(',')[1];
        cndirectory = dr["benchmark"].ToString().Split(',')[2];
        endirectory = dr["benchmark"].ToString().Split(',')[3];
        dr.Close();
    }
}
