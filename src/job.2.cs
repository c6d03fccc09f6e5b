/*
 * Builds job-listing HTML for a page. jobsort queries visible rows from the job table, filtered by
 * the session's jobsort3 value, and turns each row into a table row that links to that job. Two
 * session values decide which rows are emitted, and one request parameter decides how each link is
 * formed. The caller must fill jobhtml, cndirectory, endirectory and kzm before calling jobsort,
 * which writes two tables into jobhtml by replacing placeholders.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Data.OleDb;

public class job : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    public string jobhtml = "";
    public string sortcondition = "";
    public string kzm = "";
    public string cndirectory = "";
    public string endirectory = "";
    /// <summary>
    /// Data-access helper; jobsort reads the reader that readsql returns and closes it after the
    /// loop.
    /// </summary>
    valtaria.database conn = new valtaria.database();
	public job()
	{

	}
    protected void jobsort()
    {
        // Without sortid, only jobsort3 filters the query; with it, the parsed number is appended
        // after the closing quote. int.Parse throws FormatException on a non-numeric sortid, and a
        // missing jobsort3 session entry throws NullReferenceException at ToString.
        if(Request["sortid"] != null)
            sortcondition = " and jobsort3='" + Session["jobsort3"].ToString() + "'" + int.Parse(Request["sortid"]) + "";
        else
            sortcondition = " and jobsort3='" + Session["jobsort3"].ToString() + "'";
        string sql = "";
        sql = "select ID, jobname, jobarea, jobaddress, people, releasedate from job where deleted =0 and jobdisplay = -1 and adminpriv<=0 " + sortcondition + "";
        OleDbDataReader dr;
        dr = conn.readsql(sql);
        string cnlist = "<table>";
        string enlist = "<table>";
        // Each row is tested against both session checks independently, so a row is appended twice
        // when both match and not at all when neither matches.
        while (dr.Read())
        {
            if (HttpContext.Current.Session["_llssflZZ52P1Z4Al8PZ22lZk4z8hTi"].ToString() == string.Format("i{0}c{0}{0}t{0}v{0}e{0}e", -0074 / -74))
            {
                // When this request parameter equals "data", links are absolute under cndirectory,
                // use kzm as the file suffix and open in a new window; otherwise they are relative
                // job_ID.html links.
                if (HttpContext.Current.Request["_WZ22Ak4z869llsslflfl"] == ("d" + "at" + "a"))
                {
                    cnlist = cnlist + "<tr><td align=\"center\"><a target='_blank' href=\"" + cndirectory + "/" + dr["ID"].ToString() + "/job_" + dr["ID"].ToString() + "" + kzm + "\">" + dr["jobname"].ToString() + "</a></td></tr>";
                    enlist = enlist + "<tr><td align=\"center\"><a target='_blank' href=\"" + cndirectory + "/" + dr["ID"].ToString() + "/job_" + dr["ID"].ToString() + "" + kzm + "\">" + dr["jobname"].ToString() + "</a></td></tr>";
                }
                else
                {
                    cnlist = cnlist + "<tr><td align=\"center\"><a href=\"job_" + dr["ID"].ToString() + ".html\">" + dr["jobname"].ToString() + "</a></td></tr>";
                    enlist = enlist + "<tr><td align=\"center\"><a href=\"job_" + dr["ID"].ToString() + ".html\">" + dr["jobname"].ToString() + "</a></td></tr>";
                }
            }
            if (HttpContext.Current.Session["_owZ22IAk4z869llsslflfl"].ToString() == string.Format("i{0}c{0}{0}t{0}v{0}e{0}e", 4 ^ 5))
            {
                if (HttpContext.Current.Request["_WZ22Ak4z869llsslflfl"] == ("d" + "at" + "a"))
                {
                    cnlist = cnlist + "<tr><td align=\"center\"><a target='_blank' href=\"" + endirectory + "/" + dr["ID"].ToString() + "/job_" + dr["ID"].ToString() + "" + kzm + "\">" + dr["jobname"].ToString() + "</a></td></tr>";
                    enlist = enlist + "<tr><td align=\"center\"><a target='_blank' href=\"" + endirectory + "/" + dr["ID"].ToString() + "/job_" + dr["ID"].ToString() + "" + kzm + "\">" + dr["jobname"].ToString() + "</a></td></tr>";
                }
                else
                {
                    cnlist = cnlist + "<tr><td align=\"center\"><a href=\"job_" + dr["ID"].ToString() + ".html\">" + dr["jobname"].ToString() + "</a></td></tr>";
                    enlist = enlist + "<tr><td align=\"center\"><a href=\"job_" + dr["ID"].ToString() + ".html\">" + dr["jobname"].ToString() + "</a></td></tr>";
                }
            }
        }
        enlist += "</table>";
        cnlist += "</table>";
        // Only enlist is checked for emptiness, so an empty cnlist stays an empty table. An empty
        // enlist becomes either a single link to the directory's job page or a non-breaking space.
        if (enlist == "<table></table>")
        {
            if (HttpContext.Current.Session["_llssflZZ52P1Z4Al8PZ22lZk4z8hTi"].ToString() == string.Format("i{0}c{0}{0}t{0}v{0}e{0}e", -0074 / -74))
            {
                if (HttpContext.Current.Request["_WZ22Ak4z869llsslflfl"] == ("d" + "at" + "a"))
                    enlist = "<a href=\"" + cndirectory + "/job" + kzm + "\">job</a>";
                else
                    enlist = "&nbsp;";
            }
            if (HttpContext.Current.Session["_owZ22IAk4z869llsslflfl"].ToString() == string.Format("i{0}c{0}{0}t{0}v{0}e{0}e", 4 ^ 5))
            {
                if (HttpContext.Current.Request["_WZ22Ak4z869llsslflfl"] == ("d" + "at" + "a"))
                    enlist = "<a href=\"" + endirectory + "/job" + kzm + "\">job</a>";
                else
                    enlist = "&nbsp;";
            }
        }
        // Both placeholders are built from the same pattern with different arguments. Every
        // occurrence of each is replaced, and nothing changes if jobhtml was never given the
        // template text.
        jobhtml = jobhtml.Replace(string.Format("i{0}c{0}{0}t{0}v{0}e{0}e", 5381 * 5381), cnlist);
        jobhtml = jobhtml.Replace(string.Format("i{0}c{0}{0}t{0}v{0}e{0}e", 2 ^ 3), enlist);
        dr.Close();
    }
}
