/*
 * Expands every newsload block in templethtml into an HTML list of news links, working inside the
 * shared state of the partial database class. For each regex match it splits a comma-separated
 * parameter string and builds a SQL fragment in the shared field condition from the column,
 * recommend and hot flags and the sort code. It runs a TOP N query through adaptersql and renders
 * each row as spans and anchors. Link targets follow the session language and the makehtml request
 * value. The rendered block then replaces the matched text in templethtml, so templethtml must
 * hold the loaded template before the call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

namespace valtaria
{
    /// <summary>
    /// database 的摘要说明
    /// </summary>
    public partial class database
    {
        /// <summary>
        /// Needs Session["siteid"] and Session["language"] to be set, because they are read with
        /// ToString(); only "cn" and "en" produce item output.
        /// </summary>
        public void news()
        {
            // Cleared once before the loop, not per match, so a later block's condition starts
            // from what the earlier block left.
            condition = "";
            //声明正则表达式
            string patternIf = @"(?<={cyveria.Net:newsload)[\s\S]*?(?=/cyveria.Net})";
            // The lookbehind and lookahead are zero-width, so each match holds only the text
            // between the opening marker and "/cyveria.Net}", not the markers themselves.
            Regex regex = new Regex(patternIf, RegexOptions.IgnoreCase);

            //使用正则表达式模式对象的Matches方法获取匹配代码中标识的数据列表,并保加载到集合Mc中
            MatchCollection Mc = regex.Matches(templethtml);

            //循环遍历匹配代码中的数据
            foreach (Match m in Mc)
            {
                //获取集合Mc中的当前匹配的数据
                string newsloadparameters = m.Value.Substring(m.Value.IndexOf(@""" parameter=""") + 1, m.Value.LastIndexOf(@""" /") - m.Value.IndexOf(@"=""") - 1); ;
                // The string must have at least 14 comma-separated fields, or indexing the Split
                // result throws IndexOutOfRangeException.
                string columnid = newsloadparameters.Split(',')[0];
                string ordertype = newsloadparameters.Split(',')[1];
                string commendtype = newsloadparameters.Split(',')[2];
                string hottype = newsloadparameters.Split(',')[3];
                string recordscount = newsloadparameters.Split(',')[4];
                string linesize = newsloadparameters.Split(',')[5];
                string titlecutlength = newsloadparameters.Split(',')[6];
                string itemstyle = newsloadparameters.Split(',')[7];
                string columnshow = newsloadparameters.Split(',')[8];
                string timeshow = newsloadparameters.Split(',')[9];
                string hitsshow = newsloadparameters.Split(',')[10];
                string picshow = newsloadparameters.Split(',')[11];
                string markshow = newsloadparameters.Split(',')[12];
                string blockstyle = newsloadparameters.Split(',')[13];
                // Recommend alone gives "commend='1'", hot alone gives " and hot='1'", and both
                // give "commend='1' and hot='1'"; the two branches below compare filter against
                // these exact strings.
                string filter = "";
                if (commendtype == "1")
                    filter = "commend='1'";
                if (hottype == "1")
                    filter += " and hot='1'";
                if (columnid != "-1")
                {
                    // Throws FormatException if the column id is not an integer.
                    sortid = int.Parse(columnid.ToString());
                    table = "cyveria_news";
                    sortcondition = "And siteid=" + columnid + " ";
                    // Runs after sortid, table and sortcondition are set, and sortcondition is
                    // read only afterwards, so any change readchildsort makes to it reaches the
                    // query.
                    readchildsort();
                    switch (filter)
                    {
                        case "":
                            // The subquery keeps results to columns whose siteid equals the
                            // current session's site.
                            condition = " and siteid in(select id from cyveria_column where siteid='" + HttpContext.Current.Session["siteid"].ToString() + "') " + sortcondition;
                            break;
                        default:
                            condition = " and siteid in(select id from cyveria_column where siteid='" + HttpContext.Current.Session["siteid"].ToString() + "') and " + filter + " " + sortcondition;
                            break;
                    }
                }
                else
                {
                    // The only filters handled here are none and hot alone; hot alone drops its
                    // leading " and " so the fragment reads "and hot='1'".
                    if (filter == "")
                        condition = " and siteid in(select id from cyveria_column where siteid='" + HttpContext.Current.Session["siteid"].ToString() + "')";
                    else if (filter == " and hot='1'")
                        condition = " and siteid in(select id from cyveria_column where siteid='" + HttpContext.Current.Session["siteid"].ToString() + "') and " + filter.Replace(" and ", "");
                }
                // Sort codes 1 to 6 each append one ORDER BY; any other code leaves the rows in
                // the database's default order.
                if (ordertype == "1")
                    condition += " Order By cast(issuetime as datetime) DESC";
                if (ordertype == "2")
                    condition += " Order By id DESC";
                if (ordertype == "3")
                    condition += " Order By hits DESC";
                if (ordertype == "4")
                    condition += " Order By id ASC";
                if (ordertype == "5")
                    condition += " Order By cast(issuetime as datetime) ASC";
                // newid() gives a fresh GUID per row in SQL Server, so code 6 returns the rows in
                // random order.
                if (ordertype == "6")
                    condition += " Order By newid()";

                // Parsing recordscount before concatenating means a non-numeric count throws here.
                string sql = "SELECT TOP " + int.Parse(recordscount.ToString()) + " * FROM cyveria_news where passed='1' " + condition + "";
                int pagetotalline;
                int pagecounts;
                string content = "";
                DataTable Dt = new DataTable();
                Dt = adaptersql(sql).Tables[0];
                pagetotalline = Dt.Rows.Count;
                content = "<div class=\"" + blockstyle + "\">";
                int index = 0;
                // This is a ceiling division. Seven rows with linesize 3 give 7 % 3 = 1, so 7 / 3
                // + 1 = 3 groups. A linesize of 0 throws DivideByZeroException.
                if (pagetotalline % int.Parse(linesize) != 0)
                    pagecounts = pagetotalline / int.Parse(linesize) + 1;
                else
                    pagecounts = pagetotalline / int.Parse(linesize);
                // Each group only begins with a line break; the inner loop fills up to linesize
                // slots, and slots past the last row write nothing.
                for (int page = 0; page < pagecounts; page++)
                {
                    content += "\r\n";
                    for (int line = 0; line < int.Parse(linesize); line++)
                    {
                        // Guards the last, partly filled group. With 7 rows and linesize 3, index
                        // 7 and 8 in the third group are skipped.
                        if (index < pagetotalline)
                        {
                            string pichtml = "";
                            string linkhtml = "";
                            string timehtml = "";
                            string hitshtml = "";
                            string markhtml = "";
                            if (picshow == "0")
                                pichtml = "";
                            // titlepic holds values separated by "|". For "a.jpg|b.jpg|c", code 1
                            // takes "a.jpg" (before the first bar), code 2 takes "b.jpg" (between
                            // the first and last bar), and code 3 takes the whole string.
                            if (picshow == "1")
                                pichtml = "<img src=\"" + Dt.Rows[index]["titlepic"].ToString().Substring(0, Dt.Rows[index]["titlepic"].ToString().IndexOf("|")) + "\" />";
                            if (picshow == "2")
                                pichtml = "<img src=\"" + Dt.Rows[index]["titlepic"].ToString().Substring(Dt.Rows[index]["titlepic"].ToString().IndexOf("|") + 1, Dt.Rows[index]["titlepic"].ToString().LastIndexOf("|") - Dt.Rows[index]["titlepic"].ToString().IndexOf("|") - 1) + "\" />";
                            if (picshow == "3")
                                pichtml = "<img src=\"" + Dt.Rows[index]["titlepic"].ToString() + "\" />";
                            if (timeshow == "1")
                            {
                                if (HttpContext.Current.Session["language"].ToString() == "cn")
                                {
                                    timehtml = "<span class=\"date\">" + Dt.Rows[index]["issuetime"].ToString() + "</span>";
                                    // This second assignment replaces the first, so Chinese output
                                    // ends up with the same "time" span class as English.
                                    timehtml = "<span class=\"time\">" + Dt.Rows[index]["issuetime"].ToString() + "</span>";
                                }
                                if (HttpContext.Current.Session["language"].ToString() == "en")
                                    timehtml = "<span class=\"time\">" + Dt.Rows[index]["issuetime"].ToString() + "</span>";
                            }
                            if (hitsshow == "1")
                            {
                                if (HttpContext.Current.Session["language"].ToString() == "cn")
                                    hitshtml = "<span class=\"hits\">" + Dt.Rows[index]["hits"].ToString() + "</span>";
                                if (HttpContext.Current.Session["language"].ToString() == "en")
                                    hitshtml = "<span class=\"hits\">" + Dt.Rows[index]["hits"].ToString() + "</span>";
                            }
                            // The class attribute is added to both the column link and the item
                            // link.
                            if (markshow == "1")
                                markhtml = " class=\"new\"";
                            if (columnshow == "1")
                            {
                                if (HttpContext.Current.Session["language"].ToString() == "cn")
                                {
                                    // When makehtml is "1", links point to generated static files
                                    // under cndirectory with kzm as the suffix; otherwise they
                                    // point to the dynamic list.aspx or enlist.aspx page.
                                    if (HttpContext.Current.Request["makehtml"] == "1")
                                        linkhtml = "<a href=\"" + cndirectory + "/" + Dt.Rows[index]["urlpath"].ToString() + "/" + Dt.Rows[index]["sortid"].ToString() + kzm + "\"" + markhtml + ">[" + Dt.Rows[index]["sortname"].ToString() + "]</a>";
                                    else
                                        linkhtml = "<a href=\"list.aspx?id=" + Dt.Rows[index]["sortid"].ToString() + "\"" + markhtml + ">[" + Dt.Rows[index]["sortname"].ToString() + "]</a>";
                                }
                                if (HttpContext.Current.Session["language"].ToString() == "en")
                                {
                                    if (HttpContext.Current.Request["makehtml"] == "1")
                                        linkhtml = "<a href=\"" + cndirectory + "/" + Dt.Rows[index]["urlpath"].ToString() + "/" + Dt.Rows[index]["sortid"].ToString() + kzm + "\"" + markhtml + ">[" + Dt.Rows[index]["ensortname"].ToString() + "]</a>";
                                    else
                                        linkhtml = "<a href=\"enlist.aspx?id=" + Dt.Rows[index]["sortid"].ToString() + "\"" + markhtml + ">[" + Dt.Rows[index]["ensortname"].ToString() + "]</a>";
                                }
                            }
                            if (HttpContext.Current.Session["language"].ToString() == "cn")
                            {
                                // The title text is padded to 200 characters, then cut at
                                // titlecutlength. With "Hello" and 3 it yields "Hel"; with 8 it
                                // yields "Hello" plus three spaces. A cut length beyond the padded
                                // length throws ArgumentOutOfRangeException.
                                if (HttpContext.Current.Request["makehtml"] == "1")
                                    content += "<span class=\"" + itemstyle + "\"></span>" + linkhtml + "<a href=\"" + cndirectory + "/" + Dt.Rows[index]["urlpath"].ToString() + kzm + "\"" + markhtml
                                        + " target=\"" + Dt.Rows[index]["opentype"].ToString() + "\" style=\"color:" + Dt.Rows[index]["topcolor"].ToString()
                                        + "\" title=\"" + HttpUtility.HtmlAttributeEncode(Dt.Rows[index]["title"].ToString()) + "\" rel=\"" + HttpUtility.HtmlAttributeEncode(Dt.Rows[index]["keywords"].ToString()) + "\">"
                                        + HttpUtility.HtmlEncode(Dt.Rows[index]["title"].ToString().PadRight(200).Remove(int.Parse(titlecutlength))) + "</a>" + timehtml + hitshtml + pichtml;
                                else
                                    content += "<span class=\"" + itemstyle + "\"></span>" + linkhtml + "<a href=\"news.aspx?id=" + Dt.Rows[index]["id"].ToString() + "\"" + markhtml
                                        + " target=\"" + Dt.Rows[index]["opentype"].ToString() + "\" style=\"color:" + Dt.Rows[index]["topcolor"].ToString()
                                        + "\" title=\"" + HttpUtility.HtmlAttributeEncode(Dt.Rows[index]["title"].ToString()) + "\" rel=\"" + HttpUtility.HtmlAttributeEncode(Dt.Rows[index]["keywords"].ToString()) + "\">"
                                        + HttpUtility.HtmlEncode(Dt.Rows[index]["title"].ToString().PadRight(200).Remove(int.Parse(titlecutlength))) + "</a>" + timehtml + hitshtml + pichtml;
                            }
                            // English rows with a blank entitle produce nothing, but index still
                            // advances below, so they use up a slot in their group.
                            if (HttpContext.Current.Session["language"].ToString() == "en" && Dt.Rows[index]["entitle"].ToString().Trim() != "")
                            {
                                if (HttpContext.Current.Request["makehtml"] == "1")
                                    content += "<span class=\"" + itemstyle + "\"></span>" + linkhtml + "<a href=\"" + endirectory + "/" + Dt.Rows[index]["urlpath"].ToString() + kzm + "\"" + markhtml
                                        + " target=\"" + Dt.Rows[index]["opentype"].ToString() + "\" style=\"color:" + Dt.Rows[index]["topcolor"].ToString()
                                        + "\" title=\"" + HttpUtility.HtmlAttributeEncode(Dt.Rows[index]["entitle"].ToString()) + "\" rel=\"" + HttpUtility.HtmlAttributeEncode(Dt.Rows[index]["keywords"].ToString()) + "\">"
                                        + HttpUtility.HtmlEncode(Dt.Rows[index]["entitle"].ToString().PadRight(200).Remove(int.Parse(titlecutlength))) + "</a>" + timehtml + hitshtml + pichtml;
                                else
                                    content += "<span class=\"" + itemstyle + "\"></span>" + linkhtml + "<a href=\"ennews.aspx?id=" + Dt.Rows[index]["id"].ToString() + "\"" + markhtml
                                        + " target=\"" + Dt.Rows[index]["opentype"].ToString() + "\" style=\"color:" + Dt.Rows[index]["topcolor"].ToString()
                                        + "\" title=\"" + HttpUtility.HtmlAttributeEncode(Dt.Rows[index]["entitle"].ToString()) + "\" rel=\"" + HttpUtility.HtmlAttributeEncode(Dt.Rows[index]["keywords"].ToString()) + "\">"
                                        + HttpUtility.HtmlEncode(Dt.Rows[index]["entitle"].ToString().PadRight(200).Remove(int.Parse(titlecutlength))) + "</a>" + timehtml + hitshtml + pichtml;
                            }
                        }
                        // Advances on every slot, including skipped ones, so index walks the rows
                        // in query order across groups.
                        index++;
                    }
                }
                content += "</div>";
                content += "\r\n";
                // Replace swaps every occurrence of the matched text. Identical blocks are
                // therefore all filled on the first pass, and later matches with the same text
                // find nothing left to replace.
                templethtml = templethtml.Replace(m.ToString(), content);
            }
        }
    }
}
