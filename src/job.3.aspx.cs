/*
 * Fills page HTML from database rows picked by the session's jobsiteid. replacecontent reads the
 * jobvalue row for that site and the request's firststep, then swaps {$...} placeholders in
 * contenthtml for that row's columns. The showctitle and showltitle session flags choose which of
 * two fill sets runs. readjob reads the jobsite row for the same site and, when the session's
 * firststep is "1" or "4", builds jobhtml by passing that row's backpicture and template columns
 * to templet. Both methods open a reader through readsql and close it before returning, and both
 * need these session keys to be set.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class job : System.Web.UI.Page
{
    protected void replacecontent()
    {
        int firststep;
        // A missing or non-numeric firststep leaves firststep at 0, so the query then asks for
        // firststep=0 instead of failing.
        int.TryParse(Request["firststep"], out firststep);
        // The pieces are joined in order, so jobsiteid 7 and firststep 2 give "select * from
        // jobvalue where jobsiteid=7 and firststep=2"; an unset Session["jobsiteid"] makes
        // ToString throw.
        string[] a = new string[5] { "select * from jobvalue where jobsiteid=", Session["jobsiteid"].ToString(), " and firststep=", firststep.ToString(), "" };
            string sql = a[0] + a[1] + a[2] + a[3] + a[4];

            System.Data.OleDb.OleDbDataReader myReader = x876598eb8c854e4b.readsql(sql);

            // Only the first returned row is used for every placeholder below.
            myReader.Read();

        // Both flag blocks can run in one call. A placeholder that is already filled is not found
        // again, so when showctitle is "0" its values stay, and {$value23} becomes a single space
        // before the second block can fill it.
        if (HttpContext.Current.Session["showctitle"].ToString() == "0")
        {
            contenthtml = contenthtml.Replace("{$ctitle}", myReader["value1"].ToString());
            contenthtml = contenthtml.Replace("{$value3}", myReader["value3"].ToString());
            contenthtml = contenthtml.Replace("{$email}", myReader["email"].ToString() + yzm);
            contenthtml = contenthtml.Replace("{$value4}", myReader["value4"].ToString());
            contenthtml = contenthtml.Replace("{$value5}", myReader["value5"].ToString());
            contenthtml = contenthtml.Replace("{$value6}", myReader["value6"].ToString());
            contenthtml = contenthtml.Replace("{$value7}", myReader["value7"].ToString());
            contenthtml = contenthtml.Replace("{$value8}", myReader["value8"].ToString());
            contenthtml = contenthtml.Replace("{$value9}", myReader["value9"].ToString());
            contenthtml = contenthtml.Replace("{$value10}", myReader["value10"].ToString());
            contenthtml = contenthtml.Replace("{$value11}", myReader["value11"].ToString());
            contenthtml = contenthtml.Replace("{$value12}", myReader["value12"].ToString());
            contenthtml = contenthtml.Replace("{$value23}", " ");

            // An empty value2 column is replaced by a fixed fallback text, so the placeholder
            // never shows blank.
            if (myReader["value2"].ToString() == "")
            {
                contenthtml = contenthtml.Replace("{$value2}", "保密");
            }
            else
            {
                contenthtml = contenthtml.Replace("{$value2}", myReader["value2"].ToString());
            }
        }

        if (HttpContext.Current.Session["showltitle"].ToString() == "0")
        {
            contenthtml = contenthtml.Replace("{$ctitle}", myReader["value1"].ToString());
            contenthtml = contenthtml.Replace("{$value3}", myReader["value3"].ToString());
            contenthtml = contenthtml.Replace("{$email}", myReader["email"].ToString() + yzm);
            contenthtml = contenthtml.Replace("{$value4}", myReader["value4"].ToString());
            contenthtml = contenthtml.Replace("{$value5}", myReader["value5"].ToString());
            contenthtml = contenthtml.Replace("{$value6}", myReader["value6"].ToString());
            contenthtml = contenthtml.Replace("{$value7}", myReader["value7"].ToString());
            contenthtml = contenthtml.Replace("{$value8}", myReader["value8"].ToString());
            contenthtml = contenthtml.Replace("{$value9}", myReader["value9"].ToString());
            contenthtml = contenthtml.Replace("{$value10}", myReader["value10"].ToString());
            contenthtml = contenthtml.Replace("{$value11}", myReader["value11"].ToString());
            contenthtml = contenthtml.Replace("{$value12}", myReader["value12"].ToString());

            // An empty value23 column likewise gets a fixed fallback text.
            if (myReader["value23"].ToString() == "")
            {
                contenthtml = contenthtml.Replace("{$value23}", "不接收c,v");
            }
            else
            {
                contenthtml = contenthtml.Replace("{$value23}", myReader["value23"].ToString());
            }
        }

        myReader.Close();
    }
    protected void readjob()
    {
        // Uses the same session jobsiteid as replacecontent, so both methods fill from one site's
        // data.
        string sql = "select * from jobsite where jobsiteid=" + Session["jobsiteid"].ToString() + "";

        System.Data.OleDb.OleDbDataReader myReader = x876598eb8c854e4b.readsql(sql);

        myReader.Read();

        // The "4" and "1" branches build jobhtml the same way; any other session firststep value
        // leaves jobhtml unchanged.
        if (HttpContext.Current.Session["firststep"].ToString() == "4")
        {
            jobhtml = x876598eb8c854e4b.templet(

                myReader["backpicture"].ToString(),

                myReader["template"].ToString()

                );
        }

        if (HttpContext.Current.Session["firststep"].ToString() == "1")
        {
            jobhtml = x876598eb8c854e4b.templet(

                myReader["backpicture"].ToString(),

                myReader["template"].ToString()

                );
        }

             myReader.Close();
    
    }

}
