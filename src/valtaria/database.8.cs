/*
 * Expands each list marker in the page template into an HTML grid of database records, optionally
 * followed by a scrolling script. For each marker, newspic reads its comma-separated parameters
 * and builds a query condition from them, from session values and, for a directory, from
 * readchildsort. It runs the query through adaptersql, lays the rows out over a set number of
 * columns and writes the result back into templethtml. The method reads and writes the shared
 * fields templethtml, sortid, table, sortcondition and condition, so it must run after templethtml
 * holds the template. Any failure inside one marker leaves that marker's text unchanged in the
 * template.
 */
using System;
using System.Data;
using System.Web;
using System.Text.RegularExpressions;
namespace valtaria
{
    /// <summary>
    /// 基类
    /// </summary>
    public partial class database
    {
        /// <summary>
        /// Rewrites templethtml in place and returns nothing, so callers read the expanded page
        /// from the field afterwards. The parameter variables are declared outside the loop, but
        /// each marker overwrites all seventeen of them before any is used.
        /// </summary>
        public void newspic()
        {
            #region 取参数内容
            string directory = "";//目录
            string ordertype = "";
            string firstflag = "";
            string secondflag = "";
            string counts = "";//取多少条
            string cols = "";//分割多少列
            string substringmember = "";//截取字母
            string imgwidth = "";
            string imgheight = "";
            string openstyle = "";
            string tablestyle = "";
            string cellstyle = "";
            string scroll = "";
            string direction = "";
            string speed = "";
            string scrollstyle1 = "";
            string scrollstyle2 = "";
            string extracondition = "";
            #endregion

            #region 取内容格式
            string command = @"<!--#list(.+?)-->";
            Regex repattern = new Regex(command, RegexOptions.IgnoreCase);
            // The matches are taken once from the template as it stands now, so later replacements
            // in the loop do not change which markers are visited.
            MatchCollection matches = repattern.Matches(templethtml);
            string scrollid = "";
            string scrollid1 = "";
            string scrollid2 = "";
            #endregion
            foreach (Match nextMatchs in matches)
            {
                try
                {
                    scrollid += "";
                    scrollid1 += "";
                    scrollid2 += "";

                    // Takes the text between the first and last occurrence of the delimiter and
                    // splits it on commas. A marker with fewer than seventeen fields makes one of
                    // the indexings below throw, so that marker is skipped.
                    string paramcontent = nextMatchs.Value.Substring(nextMatchs.Value.IndexOf("") + 1, nextMatchs.Value.LastIndexOf("") - nextMatchs.Value.IndexOf("") - 1);
                    string[] vspilt = paramcontent.Split(',');
                    directory = vspilt[0];//目录
                    ordertype = vspilt[1];
                    firstflag = vspilt[2];
                    secondflag = vspilt[3];
                    counts = vspilt[4];//取多少条
                    cols = vspilt[5];//分割多少列
                    substringmember = vspilt[6];//截取字母
                    imgwidth = vspilt[7];
                    imgheight = vspilt[8];
                    openstyle = vspilt[9];
                    tablestyle = vspilt[10];
                    cellstyle = vspilt[11];
                    scroll = vspilt[12];
                    direction = vspilt[13];
                    speed = vspilt[14];
                    scrollstyle1 = vspilt[15];
                    scrollstyle2 = vspilt[16];
                    extracondition = "";

                    if (firstflag == "")
                    {
                        extracondition = "";
                    }
                    if (secondflag == "")
                    {
                        extracondition += "";
                    }
                    if (directory != "")
                    {
                        // The directory field must be an integer, otherwise parsing throws and the
                        // marker is skipped.
                        sortid = int.Parse(directory.ToString());
                        table = "";
                        sortcondition = "" + directory + "";
                        // readchildsort runs after sortid, table and sortcondition are set, and
                        // sortcondition is read only after it returns. Moving the condition build
                        // above this call would use the field's earlier value. If the session has
                        // no value under the key, ToString on null throws and the marker is left
                        // as is.
                        readchildsort();
                        condition = "" + HttpContext.Current.Session[""].ToString() + "" + extracondition + "" + sortcondition;
                    }
                    else
                    {
                        condition = "" + HttpContext.Current.Session[""].ToString() + "" + extracondition + "";
                    }
                    // These are independent ifs, not else-ifs, so every test that matches appends
                    // its clause to the condition, in this order.
                    if (ordertype == "")
                    {
                        condition += "";
                    }
                    if (ordertype == "")
                    {
                        condition += "";
                    }
                    if (ordertype == "")
                    {
                        condition += "";
                    }
                    if (ordertype == "")
                    {
                        condition += "";
                    }
                    if (ordertype == "")
                    {
                        condition += "";
                    }
                    if (ordertype == "")
                    {
                        condition += "";
                    }

                    // The record count is parsed from the fifth field. A non-numeric value throws
                    // before any query runs.
                    string sql = "" + int.Parse(counts.ToString()) + "" + condition + "";
                    DataTable dt = new DataTable();
                    dt = adaptersql(sql).Tables[0];
                    int rowcount = dt.Rows.Count;
                    string scrollhead = "";
                    if (scroll == "")
                    {
                        scrollhead = "" + scrollid + "" + scrollstyle2 + "" + scrollstyle1 + "" + scrollid1 + "";
                    }

                    #region 表格主体
                    string form_standard_leftpart = "" + scrollhead + "" + tablestyle + "";
                    int rowindex = 0;
                    int rows;
                    // The number of table rows is the ceiling of records over columns. For
                    // example, 7 records in 3 columns gives 7 % 3 = 1, so there are 7 / 3 + 1 = 3
                    // rows, and the last row has two empty slots. A column count of zero throws
                    // DivideByZeroException, which is caught, so the marker stays unreplaced. With
                    // no records, rows is 0 and only the surrounding pieces are emitted.
                    if (rowcount % int.Parse(cols) == 0)
                    {
                        rows = rowcount / int.Parse(cols);
                    }
                    else
                    {
                        rows = rowcount / int.Parse(cols) + 1;
                    }
                    for (int i = 0; i < rows; i++)
                    {
                        form_standard_leftpart += "";
                        for (int colindex = 0; colindex < int.Parse(cols); colindex++)
                        {
                            // rowindex counts grid slots, not records. Slots past the last record
                            // add nothing, which is why the final row can be short.
                            if (rowindex < rowcount)
                            {
                                string target = "";
                                string widthattr = "";
                                string heightattr = "";
                                if (openstyle == "")
                                {
                                    target = "";
                                }
                                if (imgwidth != "")
                                {
                                    widthattr = "" + imgwidth + "";
                                }
                                if (imgheight != "")
                                {
                                    heightattr = "" + imgheight + "";
                                }
                                // With the length field matching its test, the cell uses the
                                // record's columns directly. Otherwise one of the two session
                                // tests picks a directory prefix.
                                if (substringmember == "")
                                {
                                    form_standard_leftpart = form_standard_leftpart + "" + dt.Rows[rowindex][""].ToString() + "" + target + "" + widthattr + "" + heightattr + "" + cellstyle + "" + dt.Rows[rowindex][""].ToString() + "";
                                }
                                else
                                {
                                    // The two session tests are separate ifs. If neither matches,
                                    // the cell adds nothing, but rowindex still advances.
                                    if (HttpContext.Current.Session[""].ToString() == "")
                                    {
                                        if (HttpContext.Current.Request[""] == "")
                                        {
                                            // PadRight(200) pads the text to at least 200
                                            // characters, and Remove(n) keeps the first n. For
                                            // example, "abc" with n = 5 gives "abc" plus two
                                            // spaces, so every shown title has the same width. A
                                            // count of 200 or more, or a negative count, can
                                            // throw, and the marker is then skipped.
                                            form_standard_leftpart = form_standard_leftpart + "" + cndirectory + "" + dt.Rows[rowindex][""].ToString() + "" + kzm + "" + target + "" + widthattr + "" + heightattr + "" + cellstyle + "" + dt.Rows[rowindex][""].ToString() + "" + cndirectory + "" + dt.Rows[rowindex][""].ToString() + "" + kzm + "" + dt.Rows[rowindex][""].ToString().PadRight(200).Remove(int.Parse(substringmember)) + "";
                                        }
                                        else
                                        {
                                            form_standard_leftpart = form_standard_leftpart + "" + dt.Rows[rowindex][""].ToString() + "" + target + "" + widthattr + "" + heightattr + "" + cellstyle + "" + dt.Rows[rowindex][""].ToString() + "" + dt.Rows[rowindex][""].ToString() + "" + dt.Rows[rowindex][""].ToString().PadRight(200).Remove(int.Parse(substringmember)) + "";
                                        }
                                    }
                                    if (HttpContext.Current.Session[""].ToString() == "")
                                    {
                                        if (HttpContext.Current.Request[""] == "")
                                        {
                                            form_standard_leftpart = form_standard_leftpart + "" + endirectory + "" + dt.Rows[rowindex][""].ToString() + "" + kzm + "" + target + "" + widthattr + "" + heightattr + "" + cellstyle + "" + dt.Rows[rowindex][""].ToString() + "" + endirectory + "" + dt.Rows[rowindex][""].ToString() + "" + kzm + "" + dt.Rows[rowindex][""].ToString().PadRight(200).Remove(int.Parse(substringmember)) + "";
                                        }
                                        else
                                        {
                                            form_standard_leftpart = form_standard_leftpart + "" + dt.Rows[rowindex][""].ToString() + "" + target + "" + widthattr + "" + heightattr + "" + cellstyle + "" + dt.Rows[rowindex][""].ToString() + "" + dt.Rows[rowindex][""].ToString() + "" + dt.Rows[rowindex][""].ToString().PadRight(200).Remove(int.Parse(substringmember)) + "";
                                        }
                                    }
                                }
                            }
                            // This increments once per slot, including empty ones, so the records
                            // fill the grid left to right, then top to bottom.
                            rowindex++;
                        }
                    }
                    form_standard_leftpart += "";
                    form_standard_leftpart += "";
                    #endregion

                    string script = "";
                    // The script is built only when the scroll field matches. Each matching
                    // direction branch parses speed, so a non-numeric speed fails only when one of
                    // those branches runs.
                    if (scroll == "")
                    {
                        if (direction == "")
                        {
                            script = script + "" + scrollid2 + "";
                            script += "";
                            script = script + "" + scrollid + "" + int.Parse(speed) + "";
                            script = script + "" + scrollid2 + "" + scrollid1 + "";
                            script = script + "" + scrollid + "";
                            script = script + "" + scrollid2 + "" + scrollid + "";
                            script = script + "" + scrollid + "" + scrollid2 + "";
                            script += "";
                            script = script + "" + scrollid + "";
                            script += "";
                            script += "";
                        }
                        if (direction == "")
                        {
                            script = script + "" + scrollid2 + "";
                            script += "";
                            script = script + "" + scrollid + "" + int.Parse(speed) + "";
                            script = script + "" + scrollid2 + "" + scrollid1 + "";
                            script = script + "" + scrollid + "";
                            script = script + "" + scrollid + "";
                            script = script + "" + scrollid + "" + scrollid2 + "";
                            script += "";
                            script = script + "" + scrollid + "";
                            script += "";
                            script += "";
                        }
                        if (direction == "")
                        {
                            script = script + "" + scrollid2 + "";
                            script += "";
                            script = script + "" + scrollid + "" + int.Parse(speed) + "";
                            script = script + "" + scrollid2 + "" + scrollid1 + "";
                            script = script + "" + scrollid + "";
                            script = script + "" + scrollid1 + "" + scrollid + "";
                            script = script + "" + scrollid + "" + scrollid2 + "";
                            script += "";
                            script = script + "" + scrollid + "";
                            script += "";
                            script += "";
                        }
                        if (direction == "")
                        {
                            script = script + "" + scrollid2 + "";
                            script += "";
                            script = script + "" + scrollid + "" + int.Parse(speed) + "";
                            script = script + "" + scrollid2 + "" + scrollid1 + "";
                            script = script + "" + scrollid + "";
                            script = script + "" + scrollid + "";
                            script = script + "" + scrollid + "" + scrollid2 + "";
                            script += "";
                            script = script + "" + scrollid + "";
                            script += "";
                            script += "";
                        }
                        // These lines are added whichever direction branches ran, as long as
                        // scrolling is on.
                        script = script + "" + scrollid + "" + scrollid + "" + scrollid + "";
                        script = script + "" + scrollid + "" + scrollid + "";
                        script = script + "" + scrollid + "" + scrollid + "" + scrollid + "" + scrollid + "";
                        script += "";
                    }
                    form_standard_leftpart += script;

                    // Replace swaps every occurrence of this exact marker text. Identical markers
                    // therefore all receive this output, and later matches with the same text find
                    // nothing left to replace.
                    templethtml = templethtml.Replace(nextMatchs.ToString(), form_standard_leftpart);
                }
                catch
                {
                }
            }
        }
    }
}
