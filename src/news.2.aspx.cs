/*
 * Builds the current user's news listing and places it into the page template. It reads news rows
 * filtered by the session uid, and also by sort when a sort parameter is given. Each title is
 * rendered twice, once as a list item and once as a title block, then substituted into the
 * {newslist} and {newsblock} placeholders of newshtml. Link targets depend on Session["class"]
 * ("cn" or "en") and on whether Request["html"] is "1". Session["uid"], Session["class"] and the
 * newshtml template must be set before the call.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using valtaria;


public partial class news : System.Web.UI.Page
{
    protected void newssort()
    {

        // Without a sort parameter, the query filters by the session uid only.
        if (Request["sort"] == null)
        {
            sortcondition = "and uid=" + Session["uid"].ToString() + "";
        }
        else
        {
            string sortid = Request["sort"];
            long sortnumber;
            // A non-numeric sort value is replaced by "0", so "abc" queries sort=0. This keeps
            // only digit strings in the SQL text.
            if (!long.TryParse(sortid, out sortnumber))
            {
                sortid = "0";
            }
            sortcondition = "and uid=" + Session["uid"].ToString() + " and sort=" + sortid + "";
        }

        // The "where 1=1" lets sortcondition always start with "and".
        string sql = "select * from news where 1=1 " + sortcondition + "";
        OleDbDataReader reader = x876598eb8c854e4b.readsql(sql);

        string newslist = "<ul class=newslist>";
        string newsblock = "<ul class=newsblock>";
        while (reader.Read())
        {
            // Rows are rendered only when class is "cn" or "en". For any other value both lists
            // stay empty.
            if (System.Web.HttpContext.Current.Session["class"].ToString() == "cn")
            {
                // With html=1, links point to a static path of language directory, date and uid,
                // followed by kzm. Otherwise they point to shownews.aspx by uid.
                if (System.Web.HttpContext.Current.Request["html"] == "1")
                {
                    newslist += "<li><a href=" + cndirectory + "/" + reader["date"].ToString() + "/" + reader["uid"].ToString() + "" + kzm + ">" + HttpUtility.HtmlEncode(reader["title"].ToString()) + "</a></li>";
                    newsblock += "<div class=newstitle><p><a href=" + cndirectory + "/" + reader["date"].ToString() + "/" + reader["uid"].ToString() + "" + kzm + ">" + HttpUtility.HtmlEncode(reader["title"].ToString()) + "</a></p></div>";
                }
                else
                {
                    newslist += "<li><a href=shownews.aspx?uid=" + reader["uid"].ToString() + ">" + HttpUtility.HtmlEncode(reader["title"].ToString()) + "</a></li>";
                    newsblock += "<div class=newstitle><p><a href=shownews.aspx?uid=" + reader["uid"].ToString() + ">" + HttpUtility.HtmlEncode(reader["title"].ToString()) + "</a></p></div>";
                }
            }

            if (System.Web.HttpContext.Current.Session["class"].ToString() == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "1")
                {
                    newslist += "<li><a href=" + endirectory + "/" + reader["date"].ToString() + "/" + reader["uid"].ToString() + "" + kzm + ">" + HttpUtility.HtmlEncode(reader["title"].ToString()) + "</a></li>";
                    newsblock += "<div class=newstitle><p><a href=" + endirectory + "/" + reader["date"].ToString() + "/" + reader["uid"].ToString() + "" + kzm + ">" + HttpUtility.HtmlEncode(reader["title"].ToString()) + "</a></p></div>";
                }
                else
                {
                    newslist += "<li><a href=shownews.aspx?uid=" + reader["uid"].ToString() + ">" + HttpUtility.HtmlEncode(reader["title"].ToString()) + "</a></li>";
                    newsblock += "<div class=newstitle><p><a href=shownews.aspx?uid=" + reader["uid"].ToString() + ">" + HttpUtility.HtmlEncode(reader["title"].ToString()) + "</a></p></div>";
                }
            }
        }

        newsblock += "</ul>";
        newslist += "</ul>";

        // Only the block output gets placeholder text when no rows matched. The list keeps its
        // empty ul tags.
        if (newsblock == "<ul class=newsblock></ul>")
        {
            if (System.Web.HttpContext.Current.Session["class"].ToString() == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "1")
                {
                    newsblock = "<a href=" + cndirectory + "/index" + kzm + ">暂无新闻</a>";
                }
                else
                {
                    newsblock = "暂无新闻";
                }
            }

            if (System.Web.HttpContext.Current.Session["class"].ToString() == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "1")
                {
                    newsblock = "<a href=" + endirectory + "/index" + kzm + ">No news</a>";
                }
                else
                {
                    newsblock = "No news";
                }
            }
        }

        newshtml = newshtml.Replace("{newslist}", newslist);
        newshtml = newshtml.Replace("{newsblock}", newsblock);
        // The reader stays open until both placeholders are replaced.
        reader.Close();
    }
}
