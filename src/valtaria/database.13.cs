/*
 * Fills product-flash placeholders in the page template held in templethtml. productflash finds
 * each 【*…*】 block and reads comma-separated settings from it. It builds a where clause from the
 * session's template value and an optional sort id, queries productflashclass, and joins row
 * images, links and ids into a string that replaces the block. Fields shared across the partial
 * class carry the state: sortid, table and sortcondition are set before readchildsort is called,
 * and condition and templethtml are rewritten in place.
 */
using System;
using System.Web;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;



namespace valtaria
{
    #region operationXml
    public partial class database
    {

        /// <summary>
        /// Each placeholder is handled inside its own try, so one bad block does not stop the
        /// others.
        /// </summary>
        public void productflash()
        {

            // Matches a full-width 【* … *】 block whose body holds no further 【, so adjacent blocks
            // match separately.
            string str = @"\【\*(.[^【]*)\*\】";
            Regex reg = new Regex(str, RegexOptions.IgnoreCase);
            MatchCollection mc = reg.Matches(templethtml);
            foreach (Match m in mc)
            {
                try
                {
                    // Takes the text from just after the first character of the first "//" to just
                    // before the last backslash; with no backslash the length goes negative,
                    // Substring throws and the block is skipped.
                    string tem = m.Value.Substring(m.Value.IndexOf("//") + 1, m.Value.LastIndexOf("\\") - m.Value.IndexOf("//") - 1);
                    // The eight settings are read by position; fewer than eight fields throws
                    // IndexOutOfRangeException, which the catch below absorbs.
                    string[] arraystr = tem.Split(',');
                    string sortstr = arraystr[0];
                    string spnstr1 = arraystr[1];
                    string flagstr1 = arraystr[2];
                    string flagstr2 = arraystr[3];
                    string span = arraystr[4];
                    string param1 = arraystr[5];
                    string param2 = arraystr[6];
                    string spnstr2 = arraystr[7];
                    string filter = "";
                    if (flagstr1 == "")
                    {
                        filter = "";
                    }
                    if (flagstr2 == "")
                    {
                        filter += "";
                    }
                    if (sortstr != "")
                    {
                        // A non-numeric sort id throws here and skips the block. sortcondition is
                        // set before readchildsort runs and read after it, so whatever that call
                        // leaves in it goes into condition.
                        sortid = int.Parse(sortstr.ToString());
                        table = "t_product";
                        sortcondition = "productflash_sortId=" + sortstr + "";
                        readchildsort();
                        // A missing Session["template"] is null, so ToString throws and the block
                        // is skipped.
                        condition = "productflash_notice=" + HttpContext.Current.Session["template"].ToString() + "" + filter + "" + sortcondition;
                    }
                    else
                    {
                        condition = "productflash_notice=" + HttpContext.Current.Session["template"].ToString() + "" + filter + "";
                    }
                    if (spnstr1 == "")
                    {
                        condition += "";
                    }
                    if (spnstr1 == "")
                    {
                        condition += "";
                    }
                    if (spnstr1 == "")
                    {
                        condition += "";
                    }
                    if (spnstr1 == "")
                    {
                        condition += "";
                    }
                    if (spnstr1 == "")
                    {
                        condition += "";
                    }
                    if (spnstr1 == "")
                    {
                        condition += "";
                    }
                    // span becomes the TOP row limit, for example "6" gives select top 6; a
                    // non-numeric span skips the block.
                    string SqlConnstring = "select top " + (int.Parse(span.ToString())) + " * from productflashclass where " + condition + "";
                    OleDbDataReader sqldr = readsql(SqlConnstring);
                    DataTable ldt = new DataTable();
                    // The same query runs a second time into a DataTable, which the loop uses only
                    // for its row count.
                    ldt = adaptersql(SqlConnstring).Tables[0];
                    string style = "";
                    int num = 1;
                    int iik = 1;
                    string streamSWF = "";
                    string streamJPG = "";
                    string stream = "";
                    while (sqldr.Read())
                    {
                        if (HttpContext.Current.Session[""].ToString() == "")
                        {
                            if (HttpContext.Current.Request[""] == "")
                            {
                                // The URL is padded to 200 characters and then cut to spnstr2
                                // characters. With spnstr2 "30", a 10-character URL gains 20
                                // spaces; a cut length above both 200 and the URL length makes
                                // Remove throw.
                                style = style + "" + num + "" + sqldr["productflash_streamJPG"].ToString() + "" + num + "" + sqldr["productflash_url"].ToString().PadRight(200).Remove(int.Parse(spnstr2)) + "" + num + "" + cndirectory + "" + sqldr["productflash_id"].ToString() + "" + kzm + "";
                            }
                            else
                            {
                                style = style + "" + num + "" + sqldr["productflash_streamJPG"].ToString() + "" + num + "" + sqldr["productflash_url"].ToString().PadRight(200).Remove(int.Parse(spnstr2)) + "" + num + "" + sqldr["productflash_id"].ToString() + "";
                            }
                        }
                        if (HttpContext.Current.Session[""].ToString() == "")
                        {
                            if (HttpContext.Current.Request[""] == "")
                            {
                                style = style + "" + num + "" + sqldr["productflash_streamJPG"].ToString() + "" + num + "" + sqldr["productflash_url"].ToString().PadRight(200).Remove(int.Parse(spnstr2)) + "" + num + "" + endirectory + "" + sqldr["productflash_id"].ToString() + "" + kzm + "";
                            }
                            else
                            {
                                style = style + "" + num + "" + sqldr["productflash_streamJPG"].ToString() + "" + num + "" + sqldr["productflash_url"].ToString().PadRight(200).Remove(int.Parse(spnstr2)) + "" + num + "" + sqldr["productflash_id"].ToString() + "";
                            }
                        }
                        num = num + 1;
                        // iik runs one ahead of the row just read, so stream fragments are added
                        // for every row but the last: with 3 rows iik becomes 2, 3, 4 and only 2
                        // and 3 pass.
                        iik++;
                        if (iik <= ldt.Rows.Count)
                        {
                            streamSWF = streamSWF + "" + iik + "";
                            stream = stream + "" + iik + "";
                            streamJPG = streamJPG + "" + iik + "";
                        }
                    }
                    string flashstyle;
                    if (spnstr2 == "")
                    {
                        flashstyle = "";
                    }
                    else
                    {
                        flashstyle = "";
                    }
                    // Settings 5 and 6 and the accumulated stream strings follow all the per-row
                    // entries.
                    style = style + "" + param1 + "" + param2 + "" + flashstyle + "";
                    style = style + "" + streamSWF + "";
                    style = style + "" + stream + "";
                    style = style + "" + streamJPG + "";
                    style += "";
                    style += "";
                    style += "";
                    style += "";
                    style += "";
                    style += "";

                    // Replace swaps every identical copy of this block in the template, not only
                    // this match.
                    templethtml = templethtml.Replace(m.ToString(), style);
                    sqldr.Close();
                }
                catch
                {

                    // A failed block stays unreplaced in templethtml.
                    continue;
                }

            }
        }

    }

    #endregion


}
