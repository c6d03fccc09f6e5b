/*
 * Expands each job tag in templethtml into generated HTML built from database rows. A regular
 * expression finds every tag, and the bracketed part of each tag is split on commas into seventeen
 * positional settings. From these the method builds the shared condition field, calling
 * readchildsort when a category id is given, and runs the query through adaptersql. It then
 * renders the rows in blocks of pagesize items, optionally adds paging markup, and replaces the
 * tag text in templethtml. Any exception while handling one tag is swallowed, so that tag stays as
 * written and the loop moves on to the next.
 */
using System;using System.Text.RegularExpressions;using System.Data;using System.Configuration;using System.Collections;using System.Web;using System.Web.Security;using System.Web.UI;using System.Web.UI.WebControls;using System.Web.UI.WebControls.WebParts;using System.Web.UI.HtmlControls;using System.Text;using System.Data.SqlClient;using System.Collections.Generic;using System.Security.Cryptography;using System.Web.Caching;using System.DirectoryServices;
using System.Xml.Serialization;
using System.Drawing.Imaging;
namespace valtaria{public partial class database{
public void jobpic()
{
    // Because "job{0,1}" makes only the final b optional, both "{job[" and "{jo[" open a tag, and
    // "{/job}" or "{/jo}" close it. Both groups are lazy, so a tag ends at its first closing
    // marker. Without RegexOptions.Singleline the dot does not match a newline, so a tag that
    // spans lines is never matched.
    String pattern1 = @"\{job{0,1}\[(.*?)\}(.*?)\{\/job{0,1}\}";
    Regex reg1 = new Regex(pattern1, RegexOptions.IgnoreCase);
    // The matches are collected once, before any replacement, so later changes to templethtml do
    // not change which tags are visited.
    MatchCollection matches1 = reg1.Matches(templethtml);
    String newline = "";
    String indent = "";
    String indent2 = "";
    foreach (Match match1 in matches1)
    {
        try
        {
            // These three are declared outside the loop and appended to rather than reset, so
            // their content carries over from one tag to the next.
            newline = newline + "";
            indent = indent + "";
            indent2 = indent2 + "";
            //所写的模板定义
            String b = match1.Value.Substring(match1.Value.IndexOf(@"{job[") + 1, match1.Value.LastIndexOf(@"]}") - match1.Value.IndexOf(@"{job[") - 1);
            // Every index below re-splits b. A tag with fewer than seventeen fields throws
            // IndexOutOfRangeException, which the catch swallows.
            String classid = b.Split(',')[0];
            String sorttype = b.Split(',')[1];
            String filter1 = b.Split(',')[2];
            String filter2 = b.Split(',')[3];
            String topnum = b.Split(',')[4];
            String pagesize = b.Split(',')[5];
            String titlelength = b.Split(',')[6];
            String attr1 = b.Split(',')[7];
            String attr2 = b.Split(',')[8];
            String attr3 = b.Split(',')[9];
            String boxid = b.Split(',')[10];
            String linkprefix = b.Split(',')[11];
            String havepage = b.Split(',')[12];
            String pagestyle = b.Split(',')[13];
            String num = b.Split(',')[14];
            String routes = b.Split(',')[15];
            String page2 = b.Split(',')[16];

            String sqltemp = "";
            // The two filter flags each decide whether a fragment is added to sqltemp, which is
            // then embedded in condition.
            if (filter1 == "")
            {
                sqltemp = "";
            }
            if (filter2 == "")
            {
                sqltemp = sqltemp + "";
            }

            if (classid == "")
            {
                // Session[...].ToString() throws if the session entry is missing, and the catch
                // then leaves this tag unexpanded.
                condition = "" + System.Web.HttpContext.Current.Session[""].ToString() + "" + sqltemp + "";
            }
            else
            {
                // A non-numeric classid throws FormatException here. sortid, table and
                // sortcondition are set before readchildsort runs, and sortcondition is read again
                // after it returns.
                sortid = int.Parse(classid.ToString());
                table = "";
                sortcondition = "" + classid + "";
                readchildsort();
                condition = "" + System.Web.HttpContext.Current.Session[""].ToString() + "" + sqltemp + "" + sortcondition;
            }

            // These are independent ifs, so every test that holds appends its fragment to
            // condition, in this order.
            if (sorttype == "")
            {
                condition = condition + "";
            }
            if (sorttype == "")
            {
                condition = condition + "";
            }
            if (sorttype == "")
            {
                condition = condition + "";
            }
            if (sorttype == "")
            {
                condition = condition + "";
            }
            if (sorttype == "")
            {
                condition = condition + "";
            }
            if (sorttype == "")
            {
                condition = condition + "";
            }

            // topnum must parse as an int, or the tag is skipped through the catch.
            String sql = "" + int.Parse(topnum.ToString()) + "" + condition + "";
            DataTable result = new DataTable();
            // Only the first table of the returned DataSet is used.
            result = adaptersql(sql).Tables[0];
            Int32 count = result.Rows.Count;//条数

            String script = "";
            if (havepage == "")
            {
                script = "" + newline + "" + page2 + "" + routes + "" + indent + "";
            }

            String html = "" + script + "" + boxid + "";
            int row = 0;
            int a = 0;//当前块的size
            // Ceiling division gives the number of blocks. For example, 23 rows with a pagesize of
            // 10 give 23/10 = 2 plus 1 for the remainder, so 3 blocks. Zero rows give 0 blocks,
            // and a pagesize of 0 throws DivideByZeroException.
            if (count % int.Parse(pagesize) == 0)
            {
                a = count / int.Parse(pagesize);
            }
            else
            {
                a = count / int.Parse(pagesize) + 1;
            }

            for (int i = 0; i < a; i++)
            {
                html = html + "";
                // row is incremented even after the rows run out, so the last block just skips its
                // unused slots. With 23 rows and a pagesize of 10, the third block emits rows 20
                // to 22 and skips j = 3 to 9.
                for (int j = 0; j < int.Parse(pagesize); j++)
                {
                    if (row < count)
                    {
                        String part1 = "";
                        String part2 = "";
                        String part3 = "";
                        // part1 to part3 are optional attribute fragments placed into each item's
                        // markup.
                        if (attr3 == "")
                        {
                            part1 = "";
                        }
                        if (attr1 != "")
                        {
                            part2 = "" + attr1 + "";
                        }
                        if (attr2 != "")
                        {
                            part3 = "" + attr2 + "";
                        }

                        if (titlelength == "")
                        {
                            // This branch uses the full row values with no title truncation.
                            html = html + "" + result.Rows[row][""].ToString() + "" + part1 + "" + part2 + "" + part3 + "" + linkprefix + "" + result.Rows[row][""].ToString() + "";
                        }
                        else
                        {
                            // This check and the one at 152 are separate ifs, so each one that
                            // holds appends its own item. The Request value chooses between a link
                            // built from cndirectory, the row value and kzm, and the bare row
                            // value.
                            if (System.Web.HttpContext.Current.Session[""].ToString() == "")
                            {
                                if (System.Web.HttpContext.Current.Request[""] == "")
                                {
                                    // PadRight(200) followed by Remove(n) keeps the first n
                                    // characters and pads short titles with spaces. "Hello" with n
                                    // = 3 gives "Hel", and with n = 8 gives "Hello" plus three
                                    // spaces. An n larger than the padded length, or a negative n,
                                    // throws.
                                    html = html + "" + cndirectory + "" + result.Rows[row][""].ToString() + kzm + "" + part1 + "" + part2 + "" + part3 + "" + linkprefix + "" + result.Rows[row][""].ToString() + "" + cndirectory + "" + result.Rows[row][""].ToString() + kzm + "" + result.Rows[row]["title"].ToString().PadRight(200).Remove(int.Parse(titlelength)) + "";
                                }
                                else
                                {
                                    html = html + "" + result.Rows[row][""].ToString() + "" + part1 + "" + part2 + "" + part3 + "" + linkprefix + "" + result.Rows[row][""].ToString() + "" + result.Rows[row][""].ToString() + "" + result.Rows[row]["title"].ToString().PadRight(200).Remove(int.Parse(titlelength)) + "";
                                }
                            }
                            // This is the endirectory counterpart of the block above and follows
                            // the same Request choice.
                            if (System.Web.HttpContext.Current.Session[""].ToString() == "")
                            {
                                if (System.Web.HttpContext.Current.Request[""] == "")
                                {
                                    html = html + "" + endirectory + "" + result.Rows[row][""].ToString() + kzm + "" + part1 + "" + part2 + "" + part3 + "" + linkprefix + "" + result.Rows[row][""].ToString() + "" + endirectory + "" + result.Rows[row][""].ToString() + kzm + "" + result.Rows[row]["title"].ToString().PadRight(200).Remove(int.Parse(titlelength)) + "";
                                }
                                else
                                {
                                    html = html + "" + result.Rows[row][""].ToString() + "" + part1 + "" + part2 + "" + part3 + "" + linkprefix + "" + result.Rows[row][""].ToString() + "" + result.Rows[row][""].ToString() + "" + result.Rows[row]["title"].ToString().PadRight(200).Remove(int.Parse(titlelength)) + "";
                                }
                            }
                        }
                    }
                    row++;
                }
            }
            // These lines close the markup opened for the item blocks.
            html = html + "";
            html = html + "";

            String pagehtml = "";
            // Paging markup is produced only when this havepage test holds, the same test that
            // added script at 95.
            if (havepage == "")
            {
                if (pagestyle == "")
                {
                    pagehtml = pagehtml + "" + indent2 + "";
                    pagehtml = pagehtml + "";
                    // num must parse as an int. Each pagestyle test that holds appends its own
                    // variant.
                    pagehtml = pagehtml + "" + newline + "" + int.Parse(num) + "";
                    pagehtml = pagehtml + "" + indent2 + "" + indent + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "" + indent2 + "" + newline + "";
                    pagehtml = pagehtml + "" + newline + "" + indent2 + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "";
                }
                if (pagestyle == "")
                {
                    pagehtml = pagehtml + "" + indent2 + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "" + newline + "" + int.Parse(num) + "";
                    pagehtml = pagehtml + "" + indent2 + "" + indent + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "" + newline + "" + indent2 + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "";
                }
                if (pagestyle == "")
                {
                    pagehtml = pagehtml + "" + indent2 + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "" + newline + "" + int.Parse(num) + "";
                    pagehtml = pagehtml + "" + indent2 + "" + indent + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "" + indent + "" + newline + "";
                    pagehtml = pagehtml + "" + newline + "" + indent2 + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "";
                }
                if (pagestyle == "")
                {
                    pagehtml = pagehtml + "" + indent2 + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "" + newline + "" + int.Parse(num) + "";
                    pagehtml = pagehtml + "" + indent2 + "" + indent + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "" + newline + "" + indent2 + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "" + newline + "";
                    pagehtml = pagehtml + "";
                    pagehtml = pagehtml + "";
                }
                // This tail is appended whenever the havepage test holds, whichever pagestyle was
                // chosen.
                pagehtml = pagehtml + "" + newline + "" + newline + "" + newline + "";
                pagehtml = pagehtml + "" + newline + "" + newline + "";
                pagehtml = pagehtml + "" + newline + "" + newline + "" + newline + "" + newline + "";
                pagehtml = pagehtml + "";
            }
            html = html + pagehtml;
            // Replace swaps every occurrence of this exact tag text, not only this match. A
            // duplicate tag later in the collection finds nothing left to replace, but it still
            // runs its query.
            templethtml = templethtml.Replace(match1.ToString(), html);
        }
        catch
        {

        }
    }
}
}}
