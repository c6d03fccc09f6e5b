/*
 * Builds two script-text fragments, selechsort and fastselechsort, from the sortconsole rows whose
 * fatherid equals the session's sortid, taken in sortid order. Both are fields shared across the
 * partial database class. The method gives them a window.location or window.open prefix, appends
 * text for each row, and ends each with a single quote. For every row it also sets the shared
 * sortid and i fields and calls boundsort.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Web.Caching;

namespace valtaria
{
    public partial class database
    {
        protected void selechsortidis()
        {
            string selectsql;
            OleDbDataReader SortDataReader;
            int fatherid;
            // TryParse leaves fatherid at 0 when the session value is not numeric, so the query
            // then selects rows with fatherid 0.
            int.TryParse(HttpContext.Current.Session["sortid"].ToString(), out fatherid);
            // fatherid is an int, so only a number is concatenated into the SQL text.
            selectsql = "select * from sortconsole where fatherid=" + fatherid + " order by sortid";
            SortDataReader = readsql(selectsql);
            // fastselechsort is emptied on each call, but selechsort is assigned only in the two
            // branches below.
            fastselechsort = "";
            if (HttpContext.Current.Session["realip"].ToString() == "localhost")
            {
                fastselechsort += "window.location = '";
                selechsort = "window.location='";
                selechsort += "";
            }
            // When both conditions hold, fastselechsort gets both prefixes, while selechsort keeps
            // only window.open(' because this assignment replaces the earlier value.
            if (HttpContext.Current.Session["sortid"].ToString() == "0")
            {
                fastselechsort += "window.open('";
                selechsort = "window.open('";
                selechsort += "";
            }
            while (SortDataReader.Read())
            {
                if (HttpContext.Current.Session["sortid"].ToString() == "0")
                {
                    // Type "Normal" adds cndirectory and kzm to the URL text. With any other type,
                    // sorteveryurl "a" and sortevery "b" append "/a,'b')\" ".
                    if (HttpContext.Current.Request["type"] == "Normal")
                    {
                        selechsort += " onmouseover=\"T_ShowMenu(this," + SortDataReader["sortid"] + ",120,0)\" onmouseout=\"T_Delay(" + SortDataReader["sortid"] + ",300)\" ";
                        fastselechsort += "/" + cndirectory + "/" + SortDataReader["sorteveryurl"] + ",'" + SortDataReader["sortevery"] + kzm + "',''" + SortDataReader["sortid"] + "')\" ";
                    }
                    else
                    {
                        selechsort += " onmouseover=\"T_ShowMenu(this," + SortDataReader["sortid"] + ",120,0)\" onmouseout=\"T_Delay(" + SortDataReader["sortid"] + ",300)\" ";
                        fastselechsort += "/" + SortDataReader["sorteveryurl"] + ",'" + SortDataReader["sortevery"] + "')\" ";
                    }
                }
                // Trim makes a whitespace-only sortbclass count as blank, so that row adds nothing
                // here.
                if ((HttpContext.Current.Session["userclass"].ToString() == "0") && (SortDataReader["sortbclass"].ToString().Trim() != ""))
                {
                    if (HttpContext.Current.Request["type"] == "Normal")
                    {
                        selechsort += "<!--a href='javascript:void(0);'  onClick=\"" + SortDataReader["sortbclass"] + "\">" + SortDataReader["sortevery"] + "</a>&nbsp;-->";
                        fastselechsort += "/" + endirectory + "/" + SortDataReader["sorteveryurl"] + ",'" + SortDataReader["sortevery"] + kzm + "',''" + SortDataReader["sortid"] + "')\" ";
                    }
                    else
                    {
                        selechsort += "<!--a href='javascript:void(0);'  onClick=\"" + SortDataReader["sortbclass"] + "\">" + SortDataReader["sortevery"] + "</a>&nbsp;-->";
                        fastselechsort += "<!--a href='javascript:void(0);'  onClick=\"" + SortDataReader["sortbclass"] + "\">" + SortDataReader["sortevery"] + "</a>&nbsp;-->";
                    }
                }
                // int.Parse throws on a non-numeric sortid column. sortid and i are set before
                // each boundsort call, so that call works with the current row.
                sortid = int.Parse(SortDataReader["sortid"].ToString());
                i = "";
                boundsort();
            }
            // These quotes close the quote opened by the window.location or window.open prefix.
            selechsort += "'";
            fastselechsort += "'";
            SortDataReader.Close();
            return;
        }
    }
}
