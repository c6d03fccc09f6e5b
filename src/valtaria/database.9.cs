/*
 * Expands each food tag found in the shared templethtml field into listing markup built from a
 * database query. For every tag, the comma-separated settings between its first { and last }
 * supply an id, sort and flag values, a row limit, a column count, a title length, width and
 * height values, CSS classes and paging options. These settings are folded into the shared
 * condition field and turned into SQL, which adaptersql runs. The returned rows are laid out in
 * groups of rowsize, an optional pager is appended, and the result replaces the tag text in
 * templethtml. If one tag fails, "Internal ERROR" is written to the response and the loop moves on
 * to the next tag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Drawing.Drawing2D;
using System.Web.SessionState;
using System.DirectoryServices;

namespace valtaria{
    public partial class database
    {
        /// <summary>
        /// Reads and rewrites templethtml in place, so it must run after that field holds the
        /// template text. It also overwrites the shared fields sortid, table, sortcondition and
        /// condition for every tag it processes.
        /// </summary>
        public void productpic()
        {
            // Matches an opening food tag with optional attributes and a closing tag found by
            // backreference, capturing the body lazily. The inline (?is) flags let the body span
            // lines.
            string patternB = @"(?is)<(?<TAG>food)((?:\s+(?<ATT>[^""'<>\s]+(\s*=\s*(?:""[^""]*""|'[^']*'))?))*)\s*>(?<INNER>.*?)</\k<TAG>\s*>";
            Regex ContentB = new Regex(patternB, RegexOptions.IgnoreCase);
            // The collection is built from the string held in templethtml at this moment, so
            // reassigning the field inside the loop does not change which tags are visited.
            MatchCollection mcsB = ContentB.Matches(templethtml);
            string sb = "";
            string pagename = "";
            string pageurl = "";

            //开始循环
            foreach (Match mB in mcsB)
            {
                // Each tag gets its own try block, so one bad tag does not stop the tags after it.
                try
                {
                    sb += "";
                    pagename += "";
                    pageurl += "";
                    // Takes the text strictly between the first { and the last }, so "{5,a,b}"
                    // gives "5,a,b". If the braces are missing, the computed length is negative
                    // and Substring throws.
                    string datainf = mB.Value.Substring(mB.Value.IndexOf("{") + 1, mB.Value.LastIndexOf("}") - mB.Value.IndexOf("{") - 1);

                    // Fields are read by position 0 to 16. With fewer than 17 fields, the indexing
                    // throws; extra fields are ignored. A comma inside a value shifts every later
                    // field.
                    string catid = datainf.Split(',')[0];
                    string sqlsort = datainf.Split(',')[1];
                    string newflag = datainf.Split(',')[2];
                    string hotflag = datainf.Split(',')[3];
                    string topnum = datainf.Split(',')[4];
                    string rowsize = datainf.Split(',')[5];
                    string titlelen = datainf.Split(',')[6];
                    string widthvalue = datainf.Split(',')[7];
                    string heightvalue = datainf.Split(',')[8];
                    string blankflag = datainf.Split(',')[9];
                    string listclass = datainf.Split(',')[10];
                    string itemclass = datainf.Split(',')[11];
                    string pageflag = datainf.Split(',')[12];
                    string pagestyle = datainf.Split(',')[13];
                    string currentpage = datainf.Split(',')[14];
                    string headtitle = datainf.Split(',')[15];
                    string headlink = datainf.Split(',')[16];

                    // The two flag checks are independent, so at can receive text from both.
                    string at = "";
                    if (newflag == "")
                    {
                        at = "";
                    }
                    if (hotflag == "")
                    {
                        at += "";
                    }

                    // catid must parse as an int, or the catch handles it. sortid, table and
                    // sortcondition are set before readchildsort() is called, and sortcondition is
                    // read again after that call.
                    if (catid != "")
                    {
                        sortid = int.Parse(catid.ToString());
                        table = "";
                        sortcondition = "" + catid + "";
                        readchildsort();
                        // If the session entry is missing, ToString throws and the tag is left
                        // unreplaced.
                        condition = "" + HttpContext.Current.Session[""].ToString() + "" + at + "" + sortcondition;
                    }
                    else
                    {
                        condition = "" + HttpContext.Current.Session[""].ToString() + "" + at + "";
                    }

                    // Each sqlsort test is separate, so every matching literal appends its own
                    // text to condition.
                    if (sqlsort == "")
                    {
                        condition += "";
                    }
                    if (sqlsort == "")
                    {
                        condition += "";
                    }
                    if (sqlsort == "")
                    {
                        condition += "";
                    }
                    if (sqlsort == "")
                    {
                        condition += "";
                    }
                    if (sqlsort == "")
                    {
                        condition += "";
                    }
                    if (sqlsort == "")
                    {
                        condition += "";
                    }

                    // topnum must be an integer, or parsing throws before any query runs.
                    string sql = "" + int.Parse(topnum.ToString()) + "" + condition + "";
                    DataTable dt = new DataTable();
                    dt = adaptersql(sql).Tables[0];

                    int rsTotal = dt.Rows.Count;

                    string head = "";
                    if (pageflag == "")
                    {
                        head = "" + sb + "" + headlink + "" + headtitle + "" + pagename + "";
                    }
                    string clist = "" + head + "" + listclass + "";

                    int rownum = 0;
                    int groupcount;
                    // This is a ceiling division. For example, 7 rows with rowsize 3 gives 7 % 3 =
                    // 1, so 7 / 3 + 1 = 3 groups. A rowsize of 0 throws DivideByZeroException.
                    // With zero rows, only the head, the listclass text and the closing text are
                    // emitted.
                    if (rsTotal % int.Parse(rowsize) == 0)
                    {
                        groupcount = rsTotal / int.Parse(rowsize);
                    }
                    else
                    {
                        groupcount = rsTotal / int.Parse(rowsize) + 1;
                    }

                    for (int group = 0; group < groupcount; group++)
                    {
                        clist += "";
                        // Every group runs rowsize cells. In the last group, cells past rsTotal
                        // add nothing, because the row guard below skips them.
                        for (int col = 0; col < int.Parse(rowsize); col++)
                        {
                            if (rownum < rsTotal)
                            {
                                string blankattr = "";
                                string widthattr = "";
                                string heightattr = "";
                                if (blankflag == "")
                                {
                                    blankattr = "";
                                }
                                // Width and height text is added only when a value was given in
                                // the tag.
                                if (widthvalue != "")
                                {
                                    widthattr = "" + widthvalue + "";
                                }
                                if (heightvalue != "")
                                {
                                    heightattr = "" + heightvalue + "";
                                }

                                // One branch builds the item without a truncated title; the other
                                // branch truncates the title to titlelen.
                                if (titlelen == "")
                                {
                                    clist += "" + dt.Rows[rownum][""].ToString() + "" + blankattr + "" + widthattr + "" + heightattr + "" + itemclass + "" + dt.Rows[rownum][""].ToString() + "";
                                }
                                else
                                {
                                    // The two session checks are independent, so an item is
                                    // appended once for each check that matches.
                                    if (HttpContext.Current.Session[""].ToString() == "")
                                    {
                                        // When the request's template parameter is "admin", the
                                        // markup also includes cndirectory and kzm around a row
                                        // value.
                                        if (HttpContext.Current.Request["template"] == "admin")
                                        {
                                            // PadRight(200) pads the title to at least 200
                                            // characters, and Remove(titlelen) then keeps the
                                            // first titlelen characters. For example, "Lamp" with
                                            // titlelen 6 becomes "Lamp" plus two spaces. A
                                            // titlelen beyond the padded length makes Remove
                                            // throw.
                                            clist += "" + cndirectory + "" + dt.Rows[rownum][""].ToString() + "" + kzm + "" + blankattr + "" + widthattr + "" + heightattr + "" + itemclass + "" + dt.Rows[rownum][""].ToString() + "" + cndirectory + "" + dt.Rows[rownum][""].ToString() + "" + kzm + "" + dt.Rows[rownum][""].ToString().PadRight(200).Remove(int.Parse(titlelen)) + "";
                                        }
                                        else
                                        {
                                            clist += "" + dt.Rows[rownum][""].ToString() + "" + blankattr + "" + widthattr + "" + heightattr + "" + itemclass + "" + dt.Rows[rownum][""].ToString() + "" + dt.Rows[rownum][""].ToString() + "" + dt.Rows[rownum][""].ToString().PadRight(200).Remove(int.Parse(titlelen)) + "";
                                        }
                                    }
                                    if (HttpContext.Current.Session[""].ToString() == "")
                                    {
                                        if (HttpContext.Current.Request["template"] == "admin")
                                        {
                                            // This is the same layout as the branch above, but it
                                            // uses endirectory in place of cndirectory.
                                            clist += "" + endirectory + "" + dt.Rows[rownum][""].ToString() + "" + kzm + "" + blankattr + "" + widthattr + "" + heightattr + "" + itemclass + "" + dt.Rows[rownum][""].ToString() + "" + endirectory + "" + dt.Rows[rownum][""].ToString() + "" + kzm + "" + dt.Rows[rownum][""].ToString().PadRight(200).Remove(int.Parse(titlelen)) + "";
                                        }
                                        else
                                        {
                                            clist += "" + dt.Rows[rownum][""].ToString() + "" + blankattr + "" + widthattr + "" + heightattr + "" + itemclass + "" + dt.Rows[rownum][""].ToString() + "" + dt.Rows[rownum][""].ToString() + "" + dt.Rows[rownum][""].ToString().PadRight(200).Remove(int.Parse(titlelen)) + "";
                                        }
                                    }
                                }
                            }
                            // rownum advances on every cell, including skipped ones. That keeps it
                            // aligned with group * rowsize + col.
                            rownum++;
                        }
                    }
                    clist += "";
                    clist += "";

                    string pager = "";
                    // The pager is built only under the pageflag test, and each pagestyle block
                    // that matches appends its own variant.
                    if (pageflag == "")
                    {
                        if (pagestyle == "")
                        {
                            pager += "" + pageurl + "";
                            pager += "";
                            // currentpage must be an integer. If it is not, parsing throws here,
                            // after the list is built but before the replacement, so the tag stays
                            // in the template.
                            pager += "" + sb + "" + int.Parse(currentpage) + "";
                            pager += "" + pageurl + "" + pagename + "";
                            pager += "" + sb + "";
                            pager += "" + pageurl + "" + sb + "";
                            pager += "" + sb + "" + pageurl + "";
                            pager += "";
                            pager += "" + sb + "";
                            pager += "";
                            pager += "";
                        }
                        if (pagestyle == "")
                        {
                            pager += "" + pageurl + "";
                            pager += "";
                            pager += "" + sb + "" + int.Parse(currentpage) + "";
                            pager += "" + pageurl + "" + pagename + "";
                            pager += "" + sb + "";
                            pager += "" + sb + "";
                            pager += "" + sb + "" + pageurl + "";
                            pager += "";
                            pager += "" + sb + "";
                            pager += "";
                            pager += "";
                        }
                        if (pagestyle == "")
                        {
                            pager += "" + pageurl + "";
                            pager += "";
                            pager += "" + sb + "" + int.Parse(currentpage) + "";
                            pager += "" + pageurl + "" + pagename + "";
                            pager += "" + sb + "";
                            pager += "" + pagename + "" + sb + "";
                            pager += "" + sb + "" + pageurl + "";
                            pager += "";
                            pager += "" + sb + "";
                            pager += "";
                            pager += "";
                        }
                        if (pagestyle == "")
                        {
                            pager += "" + pageurl + "";
                            pager += "";
                            pager += "" + sb + "" + int.Parse(currentpage) + "";
                            pager += "" + pageurl + "" + pagename + "";
                            pager += "" + sb + "";
                            pager += "" + sb + "";
                            pager += "" + sb + "" + pageurl + "";
                            pager += "";
                            pager += "" + sb + "";
                            pager += "";
                            pager += "";
                        }
                        // These closing segments are appended whatever pagestyle is.
                        pager += "" + sb + "" + sb + "" + sb + "";
                        pager += "" + sb + "" + sb + "";
                        pager += "" + sb + "" + sb + "" + sb + "" + sb + "";
                        pager += "";
                    }

                    clist += pager;
                    // Replace swaps every copy of this exact tag text. An identical tag later in
                    // the collection still runs its query, but then finds nothing left to replace.
                    templethtml = templethtml.Replace(mB.ToString(), clist);
                }
                catch
                {
                    // The message is written straight to the response once for each failed tag,
                    // and that tag's markup remains in templethtml as it was.
                    HttpContext.Current.Response.Write("Internal ERROR");

                }
            }
        }
    }
}
