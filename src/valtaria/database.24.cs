/*
 * Builds category navigation links from a tree stored in exin_sortview and fills count
 * placeholders in a page template. listviewcnshow walks the tree depth-first for the session
 * folder. For each row it moves the shared sortid field to that row and calls itself, appending
 * anchor markup to selechsort and fastselechsort along the way, with indentation built up in i.
 * listviewmashow runs counting queries filtered by session values and writes the results into
 * templethtml by string replacement. Both read Session["folder"] or Session["GROUP"] with
 * ToString(), so those values must be set before either method runs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace valtaria
{
    public partial class database
    {
        protected void listviewcnshow()
        {
            int pages = 0;
            String sortname = "";
            // Only the session folder is quote-escaped. sortid is concatenated directly, and rows
            // come back in sortnum order.
            String sql = "select * from exin_sortview where  disable=0 and  folder='" + HttpContext.Current.Session["folder"].ToString().Replace("'", "''") + "' and parentid=" + sortid + " order by sortnum asc";
            OleDbDataReader readers = readsql(sql);
            while (readers.Read())
            {
                // If a row's pages differs from the previous sibling's (0 before the first
                // sibling), two more non-breaking spaces go onto i. If it matches, i is reset to
                // sortname, which undoes what deeper recursion added. Example: sibling A with
                // pages 1 adds one indent and saves it, A's children extend i, and sibling B with
                // pages 1 restores A's indent.
                if (int.Parse(readers["pages"].ToString()) != pages)
                {
                    i += "&nbsp;&nbsp;";
                }
                else
                {
                    i = sortname;
                }
                if (HttpContext.Current.Session["GROUP"].ToString() == "ADMIN")
                {
                    if (HttpContext.Current.Request["fast"] == "true")
                    {
                        // Fast mode makes the fast link point under cndirectory, carrying the
                        // english column, kzm, i and the sort name in the query string.
                        selechsort += "<a href=\"datalist.aspx?sortid=" + readers["sortid"].ToString() + "\" >" + i + "" + readers["sortname"] + "</a><br>";
                        fastselechsort += "<a href=\"" + cndirectory + "datalist.aspx?sortid=" + readers["sortid"].ToString() + "&kzm=" + readers["english"].ToString() + "&showtype=" + kzm + "&Google=" + i + "&sortname=" + readers["sortname"] + "\" >Web ADD</a><br>";
                    }
                    else
                    {
                        selechsort += "<a href=\"datalist.aspx?sortid=" + readers["sortid"].ToString() + "\" >" + i + "" + readers["sortname"] + "</a><br>";
                        fastselechsort += "<a href=\"datalist.aspx?sortid=" + readers["sortid"].ToString() + "\" >" + i + "" + readers["sortname"] + "</a><br>";
                    }
                }
                // Admin rows with a non-empty parentid get a second pair of links. In fast mode,
                // that fast link uses endirectory and is labelled Add Pages.
                if (HttpContext.Current.Session["GROUP"].ToString() == "ADMIN")
                {
                    if (readers["parentid"].ToString().Trim() != "")
                    {
                        if (HttpContext.Current.Request["fast"] != "true")
                        {
                            selechsort += "<a href=\"datalist.aspx?sortid=" + readers["sortid"].ToString() + "\" >" + i + "" + readers["sortname"] + "</a><br>";
                            fastselechsort += "<a href=\"datalist.aspx?sortid=" + readers["sortid"].ToString() + "\" >" + i + "" + readers["sortname"] + "</a><br>";
                        }
                        else
                        {
                            selechsort += "<a href=\"datalist.aspx?sortid=" + readers["sortid"].ToString() + "\" >" + i + "" + readers["sortname"] + "</a><br>";
                            fastselechsort += "<a href=\"" + endirectory + "datalist.aspx?sortid=" + readers["sortid"].ToString() + "&kzm=" + readers["english"].ToString() + "&showtype=" + kzm + "&Google=" + i + "&sortname=" + readers["sortname"] + "\" >Add Pages</a><br>";
                        }
                    }
                }
                // sortid is moved to this row before recursing, so the nested call lists this
                // row's children. Each level keeps its own reader open until its loop ends.
                sortid = int.Parse(readers["sortid"].ToString());
                pages = int.Parse(readers["pages"].ToString());
                sortname = i;
                listviewcnshow();
            }
            readers.Close();
        }

        protected void listviewmashow()
        {
            int b;
            int docs;
            string sql = "";
            // b is the number of used rows for the session group, and it is written into the
            // {$exin_power} placeholder.
            b = adaptersql("select * from used where groupname='" + HttpContext.Current.Session["GROUP"].ToString().Replace("'", "''") + "'").Tables[0].Rows.Count;
            templethtml = templethtml.Replace("{$exin_power}", b.ToString());
            // Both counting queries are scoped to the session folder with quotes doubled. Each
            // placeholder receives the Rows.Count of the returned table.
            sql = "select count(*) as total from exin_data where folder='" + HttpContext.Current.Session["folder"].ToString().Replace("'", "''") + "'";
            docs = adaptersql(sql).Tables[0].Rows.Count;
            templethtml = templethtml.Replace("{exin_language01}", docs.ToString());
            sql = "select count(*) as total from exin_userinfo where folder='" + HttpContext.Current.Session["folder"].ToString().Replace("'", "''") + "'";
            docs = adaptersql(sql).Tables[0].Rows.Count;
            templethtml = templethtml.Replace("{exin_language02}", docs.ToString());
        }
    }
}
