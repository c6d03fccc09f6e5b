/*
 * Fills the product page's HTML from the database for the signed-in session. replacecontent reads
 * one cpinfo row, chosen by the session's pid and the request's id, and swaps its columns into
 * placeholder tags in contenthtml. readproduct reads the first productinfo row for the session's
 * company name and builds producthtml from its pid and image address through templet. Both methods
 * act only when the session user is userA or userB; for any other user, the HTML fields are left
 * unchanged.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class product : System.Web.UI.Page
{
    protected void replacecontent()
    {
        int id;
        // If id is missing or not a number, TryParse leaves it at 0, so a request with id=abc
        // queries id=0.
        int.TryParse(Request["id"], out id);
        string sq = "select * from cpinfo where pid=" + Session["pid"].ToString() + " and id=" + id.ToString() + "";
        System.Data.OleDb.OleDbDataReader dr = x876598eb8c854e4b.readsql(sq);
        // The result of Read is not checked, so every field read below assumes the query returned
        // a row.
        dr.Read();
        // Each placeholder is replaced at every place it occurs, and most values are HTML-encoded
        // before insertion.
        if ((HttpContext.Current.Session["user"].ToString()) == "userA")
        {
            contenthtml = contenthtml.Replace("<!cpxh>", HttpUtility.HtmlEncode(dr["cpxh"].ToString()));
            contenthtml = contenthtml.Replace("<!sxkl>", HttpUtility.HtmlEncode(dr["sxkl"].ToString()));
            // The cptnzdbj column goes in without encoding, with yzm appended, so any markup it
            // holds is rendered as HTML.
            contenthtml = contenthtml.Replace("<!cpjj>", dr["cptnzdbj"].ToString() + yzm);
            contenthtml = contenthtml.Replace("<!#cN>", HttpUtility.HtmlEncode(dr["companyName"].ToString()));
            contenthtml = contenthtml.Replace("<!#UAddr>", HttpUtility.HtmlEncode(dr["addrinfo"].ToString()));
            contenthtml = contenthtml.Replace("<!#PTel>", HttpUtility.HtmlEncode(dr["arearPhoneCode"].ToString()));
            contenthtml = contenthtml.Replace("<!#tn>", HttpUtility.HtmlEncode(dr["telephoneNumber"].ToString()));
            contenthtml = contenthtml.Replace("<!#mn>", HttpUtility.HtmlEncode(dr["mobileNumber"].ToString()));
            contenthtml = contenthtml.Replace("<!dma>", HttpUtility.HtmlEncode(dr["dma"].ToString()));
            contenthtml = contenthtml.Replace("<!#fax>", HttpUtility.HtmlEncode(dr["faxNumber"].ToString()));
            contenthtml = contenthtml.Replace("<!#conn>", HttpUtility.HtmlEncode(dr["concat"].ToString()));
            contenthtml = contenthtml.Replace("<!#wz>", HttpUtility.HtmlEncode(dr["website"].ToString()));
            contenthtml = contenthtml.Replace("<!#cplb>", HttpUtility.HtmlEncode(dr["cplb"].ToString()));
            // An empty lutext becomes a non-breaking space entity instead of nothing; a non-empty
            // value is inserted as raw markup.
            if (dr["lutext"].ToString() == "")
            {
                contenthtml = contenthtml.Replace("<!#lu>", "&nbsp;");
            }
            else
            {
                contenthtml = contenthtml.Replace("<!#lu>", dr["lutext"].ToString());
            }
            contenthtml = contenthtml.Replace("<!lk>", HttpUtility.HtmlEncode(dr["lk"].ToString() + "@mail.example"));
            contenthtml = contenthtml.Replace("<!cpname>", HttpUtility.HtmlEncode(dr["cpname"].ToString()));
        }
        // This branch fills the same tags as userA's except <!#conn> and <!lk>, so those two tags
        // stay in the HTML for userB.
        if ((System.Web.HttpContext.Current.Session["user"].ToString()) == "userB")
        {
            contenthtml = contenthtml.Replace("<!cpxh>", HttpUtility.HtmlEncode(dr["cpxh"].ToString()));
            contenthtml = contenthtml.Replace("<!sxkl>", HttpUtility.HtmlEncode(dr["sxkl"].ToString()));
            contenthtml = contenthtml.Replace("<!cpjj>", dr["cptnzdbj"].ToString() + yzm);
            contenthtml = contenthtml.Replace("<!#cN>", HttpUtility.HtmlEncode(dr["companyName"].ToString()));
            contenthtml = contenthtml.Replace("<!#UAddr>", HttpUtility.HtmlEncode(dr["addrinfo"].ToString()));
            contenthtml = contenthtml.Replace("<!#PTel>", HttpUtility.HtmlEncode(dr["arearPhoneCode"].ToString()));
            contenthtml = contenthtml.Replace("<!#tn>", HttpUtility.HtmlEncode(dr["telephoneNumber"].ToString()));
            contenthtml = contenthtml.Replace("<!#mn>", HttpUtility.HtmlEncode(dr["mobileNumber"].ToString()));
            contenthtml = contenthtml.Replace("<!dma>", HttpUtility.HtmlEncode(dr["dma"].ToString()));
            contenthtml = contenthtml.Replace("<!#fax>", HttpUtility.HtmlEncode(dr["faxNumber"].ToString()));
            contenthtml = contenthtml.Replace("<!#wz>", HttpUtility.HtmlEncode(dr["website"].ToString()));
            contenthtml = contenthtml.Replace("<!#cplb>", HttpUtility.HtmlEncode(dr["CPLB"].ToString()));
            if (dr["lutext"].ToString() == "")
            {
                contenthtml = contenthtml.Replace("<!#lu>", "&nbsp;");
            }
            else
            {
                contenthtml = contenthtml.Replace("<!#lu>", dr["lutext"].ToString());
            }
            contenthtml = contenthtml.Replace("<!cpname>", HttpUtility.HtmlEncode(dr["cpname"].ToString()));
        }
        // The reader is closed only after both user branches have read from it.
        dr.Close();
    }
    protected void readproduct()
    {
        // Single quotes in the company name are doubled so the value stays inside the SQL literal,
        // for example O'Neil becomes O''Neil.
        string sql = "select  * from productinfo where companyname=" + "'" + Session["cname"].ToString().Replace("'", "''") + "'";
        System.Data.OleDb.OleDbDataReader dr = x876598eb8c854e4b.readsql(sql);
        // Only the first matching row is used; any further products for the company are ignored.
        dr.Read();

        // The userA and userB branches make the same call, so the user check only decides whether
        // producthtml is set at all.
        if ((HttpContext.Current.Session["user"].ToString()) == "userA")
        {
            producthtml = x876598eb8c854e4b.templet(dr["pid"].ToString(), dr["imageAddress"].ToString());
        }
        if ((HttpContext.Current.Session["user"].ToString()) == "userB")
        {
            producthtml = x876598eb8c854e4b.templet(dr["pid"].ToString(), dr["imageAddress"].ToString());
        }
        dr.Close();
    }
}
