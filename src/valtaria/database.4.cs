/*
 * Expands each loop block of the page template in templethtml into generated list markup. down()
 * finds every block between the loop start and loop end comment markers and reads fourteen
 * comma-separated settings from it. It builds a query filter in the shared condition field from
 * the session's level_root value and an optional category id, fetches rows through adaptersql, and
 * lays them out in lines with a fixed number of entries each. Links and labels depend on session
 * and request values and on the class fields cndirectory, endirectory and kzm, and each block is
 * then replaced in templethtml by its output.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using FredCK.FCKeditorV2;
using System.DirectoryServices;
namespace valtaria
{
    public partial class database
    {

        /// <summary>
        /// Rewrites templethtml in place, one loop block at a time, and leaves the last block's
        /// filter in condition; any block with too few, non-numeric or zero settings throws and
        /// stops the expansion.
        /// </summary>
        public void down()
        {
            condition = "";
            // The lazy match stops at the first end marker after a start marker, so blocks are
            // never nested; [\n\s\S] lets a block span lines.
            string pattern = @"<!--循环开始------>(?<value>([\n\s\S]*?))<!--循环结束------>";
            Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);
            // Matches are taken from the string as it is now, so replacing blocks later in the
            // loop does not change which blocks are visited.
            MatchCollection matchs = reg.Matches(templethtml);
            foreach (Match match in matchs)
            {
                // The text taken runs from the second character of the match up to just before the
                // last end marker in it, so the start marker text, minus its first character,
                // comes before the first setting.
                string tempproperty = match.Value.Substring(match.Value.IndexOf("<!--循环开始------>") + 1, match.Value.LastIndexOf("<!--循环结束------>") - match.Value.IndexOf("<!--循环开始------>") - 1);
                // Fourteen settings, indices 0 to 13, are read; a block with fewer comma-separated
                // parts throws IndexOutOfRangeException, and extra parts are ignored.
                string tempfilename = tempproperty.Split(',')[0].ToString();
                string tempstractive = tempproperty.Split(',')[1].ToString();
                string tempsortlinenum = tempproperty.Split(',')[2].ToString();
                string tempsortlinkaddress = tempproperty.Split(',')[3].ToString();
                string tempendproper = tempproperty.Split(',')[4].ToString();
                string temprecordnum = tempproperty.Split(',')[5].ToString();
                string tempdispalylen = tempproperty.Split(',')[6].ToString();
                string temppicdir = tempproperty.Split(',')[7].ToString();
                string temptitledir = tempproperty.Split(',')[8].ToString();
                string tempnewdir = tempproperty.Split(',')[9].ToString();
                string tempogsdir = tempproperty.Split(',')[10].ToString();
                string tempiscn = tempproperty.Split(',')[11].ToString();
                string temparttab = tempproperty.Split(',')[12].ToString();
                string tempnumpage = tempproperty.Split(',')[13].ToString();
                string templevel = "";

                if (tempsortlinenum == "")
                {
                    templevel = "";
                }
                if (tempsortlinkaddress == "")
                {
                    templevel += "";
                }

                if (tempfilename != "")
                {
                    // A non-empty first setting must be an integer, or int.Parse throws
                    // FormatException.
                    sortid = int.Parse(tempfilename.ToString());
                    table = "";
                    sortcondition = "" + tempfilename + "";
                    // readchildsort() runs only after sortid, table and sortcondition have been
                    // set for this block.
                    readchildsort();
                    if (templevel == "")
                    {
                        // Session["level_root"] must be present: ToString() on a missing session
                        // entry throws NullReferenceException.
                        condition = "" + HttpContext.Current.Session["level_root"].ToString() + "" + sortcondition;
                    }
                    else
                    {
                        condition = "" + HttpContext.Current.Session["level_root"].ToString() + "" + templevel + "" + sortcondition;
                    }
                }
                else
                {
                    if (templevel == "")
                    {
                        condition = "" + HttpContext.Current.Session["level_root"].ToString() + "";
                    }
                    else if (templevel == "")
                    {
                        condition = "" + HttpContext.Current.Session["level_root"].ToString() + "" + templevel.Replace("/", "");
                    }
                }

                if (tempstractive == "")
                {
                    condition += "";
                }
                if (tempstractive == "")
                {
                    condition += "";
                }
                if (tempstractive == "")
                {
                    condition += "";
                }
                if (tempstractive == "")
                {
                    condition += "";
                }
                if (tempstractive == "")
                {
                    condition += "";
                }
                if (tempstractive == "")
                {
                    condition += "";
                }

                // The fifth setting must be an integer; the query text is that number followed by
                // the filter in condition.
                string tempsql = "" + int.Parse(tempendproper.ToString()) + "" + condition + "";
                DataTable dtResult = new DataTable();
                // Only the first table of the returned DataSet is used, and every one of its rows
                // is rendered.
                dtResult = adaptersql(tempsql).Tables[0];
                int recordcount = dtResult.Rows.Count;
                string tempstr = "" + tempnumpage + "";
                int rowindex = 0;
                int linecount;
                // Ceiling division gives the number of lines: 7 rows at 3 per line gives 7 % 3 =
                // 1, so 7 / 3 + 1 = 3 lines. A sixth setting of 0 throws DivideByZeroException.
                if (recordcount % int.Parse(temprecordnum) != 0)
                {
                    linecount = recordcount / int.Parse(temprecordnum) + 1;
                }
                else
                {
                    linecount = recordcount / int.Parse(temprecordnum);
                }

                for (int line = 0; line < linecount; line++)
                {
                    tempstr += "";
                    // Each line always loops over the full entry count, even on the last, partly
                    // filled line.
                    for (int col = 0; col < int.Parse(temprecordnum); col++)
                    {
                        // Cells past the last row add nothing, so with 7 rows and 3 per line the
                        // last line holds one entry.
                        if (rowindex < recordcount)
                        {
                            string tempsort = "";
                            string templink = "";
                            string tempnew = "";
                            string tempogs = "";
                            string temppath = "";

                            // These tests each overwrite tempsort, so when more than one matches,
                            // the last one decides the label.
                            if (tempiscn == "")
                            {
                                tempsort = "";
                            }
                            if (tempiscn == "")
                            {
                                // IndexOf returns -1 when the searched text is absent, and
                                // Substring(0, -1) then throws ArgumentOutOfRangeException.
                                tempsort = "" + dtResult.Rows[rowindex][""].ToString().Substring(0, dtResult.Rows[rowindex][""].ToString().IndexOf("")) + "";
                            }
                            if (tempiscn == "")
                            {
                                tempsort = "" + dtResult.Rows[rowindex][""].ToString().Substring(dtResult.Rows[rowindex][""].ToString().IndexOf("") + 1, dtResult.Rows[rowindex][""].ToString().LastIndexOf("") - dtResult.Rows[rowindex][""].ToString().IndexOf("") - 1) + "";
                            }
                            if (tempiscn == "")
                            {
                                tempsort = "" + dtResult.Rows[rowindex][""].ToString() + "";
                            }

                            // The marker text in tempnew is set only when the tenth setting
                            // matches; otherwise it stays empty and adds nothing to the entry.
                            if (tempnewdir == "")
                            {
                                if (HttpContext.Current.Session[""].ToString() == "")
                                {
                                    tempnew = "" + dtResult.Rows[rowindex][""].ToString() + "";
                                }
                                if (HttpContext.Current.Session[""].ToString() == "")
                                {
                                    tempnew = "" + dtResult.Rows[rowindex][""].ToString() + "";
                                }
                            }

                            if (tempogsdir == "")
                            {
                                if (HttpContext.Current.Session[""].ToString() == "")
                                {
                                    tempogs = "" + dtResult.Rows[rowindex][""].ToString() + "";
                                }
                                if (HttpContext.Current.Session[""].ToString() == "")
                                {
                                    tempogs = "" + dtResult.Rows[rowindex][""].ToString() + "";
                                }
                            }

                            // temppath stays empty unless the thirteenth setting matches; it is
                            // inserted into every link built below.
                            if (temparttab == "")
                            {
                                temppath = "";
                            }

                            // Which link form is built depends on a session value and a request
                            // value; when none of the tests match, templink stays empty.
                            if (temptitledir == "")
                            {
                                if (HttpContext.Current.Session[""].ToString() == "")
                                {
                                    if (HttpContext.Current.Request[""] == "")
                                    {
                                        templink = "" + cndirectory + "" + dtResult.Rows[rowindex][""].ToString() + "" + dtResult.Rows[rowindex][""].ToString() + "" + kzm + "" + temppath + "" + dtResult.Rows[rowindex][""].ToString() + "";
                                    }
                                    else
                                    {
                                        templink = "" + dtResult.Rows[rowindex][""].ToString() + "" + temppath + "" + dtResult.Rows[rowindex][""].ToString() + "";
                                    }
                                }
                                if (HttpContext.Current.Session[""].ToString() == "")
                                {
                                    if (HttpContext.Current.Request[""] == "")
                                    {
                                        templink = "" + endirectory + "" + dtResult.Rows[rowindex][""].ToString() + "" + dtResult.Rows[rowindex][""].ToString() + "" + temppath + "" + dtResult.Rows[rowindex][""].ToString() + "";
                                    }
                                    else
                                    {
                                        templink = "" + dtResult.Rows[rowindex][""].ToString() + "" + temppath + "" + dtResult.Rows[rowindex][""].ToString() + "";
                                    }
                                }
                            }

                            if (HttpContext.Current.Session[""].ToString() == "")
                            {
                                if (HttpContext.Current.Request[""] == "")
                                {
                                    // PadRight(200).Remove(n) gives exactly n characters: a title
                                    // "abc" with n = 10 becomes "abc" plus seven spaces, and
                                    // longer titles are cut to n. An n larger than the padded
                                    // string throws ArgumentOutOfRangeException.
                                    tempstr = tempstr + "" + temppicdir + "" + templink + "" + cndirectory + "" + dtResult.Rows[rowindex][""].ToString() + "" + kzm + "" + temppath + "" + dtResult.Rows[rowindex][""].ToString() + "" + dtResult.Rows[rowindex][""].ToString().PadRight(200).Remove(int.Parse(tempdispalylen)) + "" + tempnew + "" + tempogs + "" + tempsort + "";
                                }
                                else
                                {
                                    tempstr = tempstr + "" + temppicdir + "" + templink + "" + dtResult.Rows[rowindex][""].ToString() + "" + temppath + "" + dtResult.Rows[rowindex][""].ToString() + "" + dtResult.Rows[rowindex][""].ToString().PadRight(200).Remove(int.Parse(tempdispalylen)) + "" + tempnew + "" + tempogs + "" + tempsort + "";
                                }
                            }

                            // This form is added only when both checked row values are non-blank
                            // after trimming, so such rows are skipped rather than shown with
                            // empty text.
                            if (HttpContext.Current.Session[""].ToString() == "" && dtResult.Rows[rowindex][""].ToString().Trim() != "" && dtResult.Rows[rowindex][""].ToString().Trim() != "")
                            {
                                if (HttpContext.Current.Request[""] == "")
                                {
                                    tempstr = tempstr + "" + temppicdir + "" + templink + "" + endirectory + "" + dtResult.Rows[rowindex][""].ToString() + "" + kzm + "" + temppath + "" + dtResult.Rows[rowindex][""].ToString() + "" + dtResult.Rows[rowindex][""].ToString().PadRight(200).Remove(int.Parse(tempdispalylen)) + "" + tempnew + "" + tempogs + "" + tempsort + "";
                                }
                                else
                                {
                                    tempstr = tempstr + "" + temppicdir + "" + templink + "" + dtResult.Rows[rowindex][""].ToString() + "" + temppath + "" + dtResult.Rows[rowindex][""].ToString() + "" + dtResult.Rows[rowindex][""].ToString().PadRight(200).Remove(int.Parse(tempdispalylen)) + "" + tempnew + "" + tempogs + "" + tempsort + "";
                                }
                            }
                        }
                        // rowindex advances for every cell, including empty ones past the last
                        // row, so rows keep their order across lines.
                        rowindex++;
                    }
                }
                tempstr += "";
                tempstr += "";
                // Replace swaps every copy of this block's text, so identical blocks are all
                // expanded from the first one's output, and later matches of the same text find
                // nothing left to replace.
                templethtml = templethtml.Replace(match.ToString(), tempstr);
            }
        }
    }


}
