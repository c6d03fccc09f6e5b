/*
 * Expands announcement markers in the template held in templethtml into HTML lists of rows from
 * the board table. placard finds each bracketed marker with a regex and splits its comma-separated
 * fields into settings for sort order, row count, header, title length, page number, date spans
 * and list class. It queries the rows whose board_Name equals the session's Class value and writes
 * the generated markup back over the marker. templethtml must be set before placard is called, and
 * the session must hold Class and Language.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using System.Web;
namespace valtaria
{
    public partial class database
    {
        /// <summary>
        /// 解析配置的公告标记
        /// </summary>
        public string templethtml;
        /// <summary>
        /// Rewrites templethtml in place, once for each marker found in the text as it was on
        /// entry.
        /// </summary>
        public void placard()
        {
            string regex = "\\[(公告,[^,]*+,[^,]+,20[\\d]{2}-(0[1-9]|1[0-2])+-([0-2][0-9]|%月[0-9]%日,%月[0-9]%日|[0-3]0),(20[\\d]{2}-(0[1-9]|1[0-2])+-([0-2][0-9]|%月[0-9]%日|[0-3]0),20[\\d]{2}-(0[1-9]|1[0-2])+-([0-2][0-9]|%月[0-9]%日|[0-3]0))?,[^,^\r^\n^\\[^\\]^$]*?,[^,^\r^\n^\\[^\\]^$]*?,[^,^\r^\n^\\[^\\]^$]+,[^,^\r^\n^\\[^\\]^$]*+,[^,^\r^\n^\\[^\\]^$]*+,(True|False)?,(True|False)? *+)\\]";
            // IgnoreCase lets the True/False flags match in any casing, but the later checks
            // compare against "True" exactly, so only that casing turns a date span on.
            Regex reg = new Regex(regex,RegexOptions.IgnoreCase);
            MatchCollection mc = reg.Matches(templethtml);

            foreach (Match m in mc)
            {
                //把分隔标记转换成可读取的参数，并赋值

                string match = m.Value.Substring(m.Value.IndexOf(",") + 1, m.Value.LastIndexOf(",") - m.Value.IndexOf(",") - 1);

                // Each field is read by its position, so fewer than twelve pieces throws
                // IndexOutOfRangeException.
                string data01 = match.Split(',')[0];
                string data02 = match.Split(',')[1];
                string data03 = match.Split(',')[2];
                string data04 = match.Split(',')[3];
                string data05 = match.Split(',')[4];
                string data06 = match.Split(',')[5];
                string data07 = match.Split(',')[6];
                string data08 = match.Split(',')[7];
                string data09 = match.Split(',')[8];
                string data10 = match.Split(',')[9];
                string data11 = match.Split(',')[10];
                string data12 = match.Split(',')[11];
                // The six checks are mutually exclusive, so at most one clause is added; any other
                // value leaves the rows in the provider's default order.
                string order = "";
                if (data04 == "序号升序")
                {
                    order += " order by ordernum asc";
                }
                if (data04 == "序号降序")
                {
                    order += " order by ordernum desc";
                }
                if (data04 == "时间升序")
                {
                    order += " order by board_InTime asc";
                }
                if (data04 == "时间降序")
                {
                    order += " order by board_InTime desc";
                }
                if (data04 == "编号升序")
                {
                    order += " order by board_ID asc";
                }
                if (data04 == "编号降序")
                {
                    order += " order by board_ID desc";
                }
                //读取数据库
                string sqlstr = "select top "
                    + int.Parse(data05)
                    + " * from board where isshow = True and board_Isnotbg = False and board_Name = '"
                    + System.Web.HttpContext.Current.Session["Class"].ToString().Replace("'", "''")
                    + "'" + order;
                OleDbDataReader dr = readsql(sqlstr);
                string head = "";
                // The title and tip divs use data02 and data03 only for this header value;
                // otherwise the list starts bare.
                if (data01 == "提示内容")
                {
                    head = "<div class=\"placard_title\">" + data02
                        + "</div><div class=\"placard_tip\">" + data03
                        + "</div>";
                }
                // data12 supplies the CSS class of the surrounding ul.
                string date = head + "<ul class=\"" + data12 + "\">";
                while (dr.Read())
                {
                    string dates = "";
                    string datee = "";
                    string datesj = "";
                    if (data08 == "True")
                    {
                        dates = "<span class=\"placard_intime\">" + dr["board_InTime"].ToString() + "</span>";
                    }
                    if (data09 == "True")
                    {
                        datee = "<span class=\"placard_endtime\">" + dr["board_EndTime"].ToString() + "</span>";
                    }
                    if (data10 == "不显示")
                    {
                        datesj = "";
                    }
                    // Keeps the text before the first space of the edit time; a value with no
                    // space makes IndexOf return -1 and Substring throw.
                    if (data10 == "日期")
                    {
                        datesj = "<span class=\"placard_time\">"
                            + dr["board_EditTime"].ToString().Substring(0, dr["board_EditTime"].ToString().IndexOf(" "))
                            + "</span>";
                    }
                    // Keeps the text between the first space and the last colon, so "X 14:30:15"
                    // yields "14:30".
                    if (data10 == "时间")
                    {
                        datesj = "<span class=\"placard_time\">"
                            + dr["board_EditTime"].ToString().Substring(dr["board_EditTime"].ToString().IndexOf(" ") + 1,
                                dr["board_EditTime"].ToString().LastIndexOf(":") - dr["board_EditTime"].ToString().IndexOf(" ") - 1)
                            + "</span>";
                    }
                    if (data10 == "日期时间")
                    {
                        datesj = "<span class=\"placard_time\">" + dr["board_EditTime"].ToString() + "</span>";
                    }
                    // These two values link to placard.aspx; every other value links to
                    // board.aspx.
                    if (data02 == "公告" || data02 == "通知")
                    {
                        // Any Language value other than these two adds no item for the row.
                        if (System.Web.HttpContext.Current.Session["Language"].ToString() == "中文")
                        {
                            // PadRight(100) then Remove(n) cuts the title to n characters, padding
                            // with spaces: "Hello" gives "Hel" for n=3 and "Hello   " for n=8. An
                            // n past the padded length throws.
                            date += "<li><a href=\"placard.aspx?id=" + dr["board_ID"]
                                + "&amp;page=" + int.Parse(data07)
                                + "\">" + dr["board_Title"].ToString().PadRight(100).Remove(int.Parse(data06))
                                + "</a>" + dates + datee
                                + " " + datesj + "</li>";
                        }
                        // Rows with an empty English title are skipped in English.
                        if (System.Web.HttpContext.Current.Session["Language"].ToString() == "English"
                            && dr["board_ETitle"].ToString() != "")
                        {
                            date += "<li><a href=\"placard.aspx?id=" + dr["board_ID"]
                                + "&amp;page=" + int.Parse(data07)
                                + "\">" + dr["board_ETitle"].ToString().PadRight(100).Remove(int.Parse(data06))
                                + "</a>" + dates + datee
                                + " " + datesj + "</li>";
                        }
                    }
                    else
                    {
                        if (System.Web.HttpContext.Current.Session["Language"].ToString() == "中文")
                        {
                            date += "<li><a href=\"board.aspx?id=" + dr["board_ID"]
                                + "&amp;page=" + int.Parse(data07)
                                + "\">" + dr["board_Title"].ToString().PadRight(100).Remove(int.Parse(data06))
                                + "</a>" + dates + datee
                                + " " + datesj + "</li>";
                        }
                        if (System.Web.HttpContext.Current.Session["Language"].ToString() == "English"
                            && dr["board_ETitle"].ToString() != "")
                        {
                            date += "<li><a href=\"board.aspx?id=" + dr["board_ID"]
                                + "&amp;page=" + int.Parse(data07)
                                + "\">" + dr["board_ETitle"].ToString().PadRight(100).Remove(int.Parse(data06))
                                + "</a>" + dates + datee
                                + " " + datesj + "</li>";
                        }
                    }
                }
                date += "</ul>";
                // Replace swaps every occurrence of this marker text, so a repeated marker is
                // filled on its first pass and later passes find nothing to replace.
                templethtml = templethtml.Replace(m.Value.ToString(), date);
                // The reader is closed at the end of each match, after its rows have been read.
                dr.Close();
            }
        }
    }
}
