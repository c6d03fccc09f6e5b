/*
 * Builds the download category listing for the current user. It queries table_downcategory for
 * rows whose typeidentifier matches the session's users value, optionally narrowed to the titles
 * given in the condition request parameter. Each row is rendered into a table row and an option
 * element. The markup depends on whether the session permission is 学生 (student) or 老师 (teacher)
 * and whether the model parameter is Examine. The results fill the {@listing} and {@kind}
 * placeholders of downhtml, and a single 暂无资料 option replaces an empty option list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class down : System.Web.UI.Page
{
    protected void downsort()
    {
        if (Request["condition"] != null)
        {
            // The closing parenthesis of the IN list comes from sqllist, so the condition value
            // becomes a quoted, comma-separated list.
            sortcondition = "where typeidentifier = '" + sqltext(Session["users"].ToString()) + "' and  title in(" + sqllist(Request["condition"]) + "";
        }
        else
        {
            sortcondition = "where typeidentifier = '" + sqltext(Session["users"].ToString()) + "'";
        }
        string sql = "select *from table_downcategory " + sortcondition + "";
        OleDbDataReader sqlReader = x876598eb8c854e4b.readsql(sql);
        string mulu = "";
        string str = "";
        while (sqlReader.Read())
        {
            // Only the title is HTML-encoded; id, createdate and views are written as read.
            string title = HttpUtility.HtmlEncode(sqlReader["title"].ToString());
            // A permission other than these two values adds no markup for the row.
            if (HttpContext.Current.Session["permissions"].ToString() == "学生")
            {
                if (HttpContext.Current.Request["model"] == "Examine")
                {
                    // Examine mode links each title to downhtml.aspx and appends kzm to the
                    // visible title; the student branch passes cndirectory, the teacher branch
                    // endirectory.
                    mulu += "<tr><td ><a href=downhtml.aspx?name=" + cndirectory + "&id=" + sqlReader["id"].ToString() + ">" + title + "" + kzm + "</a></td><td>" + sqlReader["createdate"].ToString() + "</td></tr>";
                    str += "<option value=downhtml.aspx?name=" + cndirectory + "&id=" + sqlReader["id"].ToString() + ">" + title + "" + kzm + " " + sqlReader["views"].ToString() + "</option>";
                }
                else
                {
                    // Outside Examine mode the option value is the bare id rather than a link.
                    mulu += "<tr><td>" + sqlReader["id"].ToString() + "</td><td>" + title + "</td></tr>";
                    str += "<option value=" + sqlReader["id"].ToString() + ">" + title + "</option>";
                }
            }
            if (HttpContext.Current.Session["permissions"].ToString() == "老师")
            {
                if (HttpContext.Current.Request["model"] == "Examine")
                {
                    mulu += "<tr><td ><a href=downhtml.aspx?name=" + endirectory + "&id=" + sqlReader["id"].ToString() + ">" + title + "" + kzm + "</a></td><td>" + sqlReader["createdate"].ToString() + "</td></tr>";
                    str += "<option value=downhtml.aspx?name=" + endirectory + "&id=" + sqlReader["id"].ToString() + ">" + title + "" + kzm + " " + sqlReader["views"].ToString() + "</option>";
                }
                else
                {
                    mulu += "<tr><td>" + sqlReader["id"].ToString() + "</td><td>" + title + "</td></tr>";
                    str += "<option value=" + sqlReader["id"].ToString() + ">" + title + "</option>";
                }
            }
        }
        str += "\r\n";
        mulu += "\r\n";
        // str is only the appended line break when no option was added, meaning the query returned
        // no rows for a handled permission.
        if (str == "\r\n")
        {
            if (HttpContext.Current.Session["permissions"].ToString() == "学生")
            {
                if (HttpContext.Current.Request["model"] == "Examine")
                {
                    str = "<option value=downhtml.aspx?name=" + cndirectory + "&netfn=" + kzm + ">暂无资料</option>";
                }
                else
                {
                    str = "<option value=0>暂无资料</option>";
                }
            }
            if (HttpContext.Current.Session["permissions"].ToString() == "老师")
            {
                if (HttpContext.Current.Request["model"] == "Examine")
                {
                    str = "<option value=downhtml.aspx?name=" + endirectory + "&netfn=" + kzm + ">暂无资料</option>";
                }
                else
                {
                    str = "<option value=0>暂无资料</option>";
                }
            }
        }
        downhtml = downhtml.Replace("{@listing}", mulu);
        downhtml = downhtml.Replace("{@kind}", str);
        // The reader is closed only after both placeholders have been replaced.
        sqlReader.Close();
    }

    private static string sqltext(string value)
    {
        // Doubles single quotes so an embedded quote is read as part of the SQL literal; null
        // yields an empty string.
        return value == null ? "" : value.Replace("'", "''");
    }

    private static string sqllist(string value)
    {
        // Trailing ')' characters are stripped, then each comma-separated item is trimmed of
        // spaces and single quotes, escaped and re-quoted; for example a, 'b') becomes 'a','b').
        string[] items = value.TrimEnd(')').Split(',');
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = "'" + sqltext(items[i].Trim().Trim('\'')) + "'";
        }
        return string.Join(",", items) + ")";
    }
}
