/*
 * Expands product-list tags in the page template held in templethtml into HTML tables of products.
 * For each tag found, product() splits the tag's comma-separated parameters and builds a WHERE and
 * ORDER BY clause from the session's region text, the recommend and hot flags and the sort id. For
 * a non-zero sort it calls readchildsort before using sortcondition. It then runs a TOP-N query
 * through adaptersql and lays the rows out as table cells. Session["diqu"] and Session["language"]
 * must be set and templethtml loaded before the call, and the result is written back into
 * templethtml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Text.RegularExpressions;
using System.Data.Odbc;

//产品前台模块
namespace valtaria
{
    public partial class database
    {
        /// <summary>
        /// Reads and rewrites templethtml, and reuses the fields condition, sortid, table and
        /// sortcondition as scratch state for each tag; condition is cleared only here, once before
        /// the first tag, not per tag.
        /// </summary>
        public void product()
        {
            condition = "";
            // Matches text starting with pr and digits, then a comma, a run free of '>', '@' and
            // double quotes, another comma, and everything up to the first '>'.
            String partten = ("<pr\\d+,[^>@\\x22]+,[^>]+>");
            Regex re = new Regex(partten, RegexOptions.IgnoreCase);
            MatchCollection matches = re.Matches(templethtml);
            foreach (Match NextMatch in matches)
            {
                // The parameters are the text between the first colon and the last ']' of the
                // matched tag, split on commas; fewer than 14 fields makes the indexing below
                // throw IndexOutOfRangeException.
                String[] Agenid = NextMatch.Value.Substring(NextMatch.Value.IndexOf(":") + 1, NextMatch.Value.LastIndexOf("]") - NextMatch.Value.IndexOf(":") - 1).Split(',');
                // Field order: sort id, ordering code, recommend flag, hot flag, row count, items
                // per row, title length, cell width, then picture, price and hits flags, date
                // format code, new-window flag and the table's CSS class.
                String sortstr = Agenid[0];
                String attribute = Agenid[1];
                String recommend = Agenid[2];
                String hot = Agenid[3];
                String strnums = Agenid[4];
                String strRp = Agenid[5];
                String titlelength = Agenid[6];
                String widths = Agenid[7];
                String showpic = Agenid[8];
                String showprice = Agenid[9];
                String showhits = Agenid[10];
                String showdate = Agenid[11];
                String showtarget = Agenid[12];
                String cssname = Agenid[13];

                String extcondition = "";
                // With both flags set, extcondition becomes "tuijian=1 and hot=1"; with only hot
                // set it is " and hot=1".
                if (recommend == "1")
                {
                    extcondition = "tuijian=1";
                }
                if (hot == "1")
                {
                    extcondition += " and hot=1";
                }

                // A sort value of "0" means no sort filter.
                if (sortstr != "0")
                {
                    // Because the fields were split on commas, sortstr holds a single value, and
                    // int.Parse throws FormatException unless it is an integer.
                    sortid = int.Parse(sortstr.ToString());
                    table = "productsort";
                    sortcondition = " and sortid in (" + sortstr + ")";
                    // sortid, table and sortcondition are all set before readchildsort runs, and
                    // sortcondition is read only after it returns.
                    readchildsort();
                    if (extcondition != "")
                    {
                        // The session's region text is the first predicate and the flag filter is
                        // parenthesised; with region text r, recommend on and sort 3, and
                        // sortcondition left as set above, this gives " where r and (tuijian=1)
                        // and sortid in (3)".
                        string[] conditionstr = { " where ", System.Web.HttpContext.Current.Session["diqu"].ToString(), " and (", extcondition, ") ", sortcondition };
                        condition = string.Concat(conditionstr);
                    }
                    else
                    {
                        condition = " where " + System.Web.HttpContext.Current.Session["diqu"].ToString() + " " + sortcondition;
                    }
                }
                else
                {
                    #region
                    // Only the empty filter and the recommend-only filter set condition here; the
                    // Replace of "where" leaves "tuijian=1" unchanged.
                    switch (extcondition)
                    {
                        case "":
                            // Session["diqu"] is inserted as the whole predicate, so its text must
                            // be valid SQL on its own; a missing session value makes ToString
                            // throw NullReferenceException.
                            condition = " where " + System.Web.HttpContext.Current.Session["diqu"].ToString() + "";
                            break;
                        case "tuijian=1":
                            condition = " where " + System.Web.HttpContext.Current.Session["diqu"].ToString() + " and " + extcondition.Replace("where", "");
                            break;
                    }
                    #endregion
                }

                //排序
                if (attribute == "1")
                {
                    // Ordering codes 1 to 6 give newest id, oldest id, most hits, latest addtime,
                    // px ascending, or random order through SQL Server's NEWID(); any other code
                    // adds no ORDER BY.
                    condition += " order by id desc";
                }
                if (attribute == "2")
                {
                    condition += " order by id asc";
                }
                if (attribute == "3")
                {
                    condition += " order by hits desc";
                }
                if (attribute == "4")
                {
                    condition += " order by addtime desc";
                }
                if (attribute == "5")
                {
                    condition += " order by px asc";
                }
                if (attribute == "6")
                {
                    condition += " order by newid()";
                }

                // strnums becomes the TOP count, so "8" yields "select top 8 * from product where
                // ..."; a non-numeric value throws FormatException.
                object[] sqlstr = { "select top ", int.Parse(strnums.ToString()), " * from product", condition, "" };
                String sql = string.Concat(sqlstr);
                DataTable dt = new DataTable();
                // Only the first table of the DataSet returned by adaptersql is used.
                dt = adaptersql(sql).Tables[0]; int count = dt.Rows.Count;

                String showhtml = "<table class='" + cssname + "'>";
                int shownum = 0;
                // numshow is the product count divided by items per row, rounded up: 7 products at
                // 3 per row give 7/3+1 = 3 table rows, 6 give 2; strRp of "0" throws
                // DivideByZeroException.
                int numshow; if (count % int.Parse(strRp) != 0) { numshow = count / int.Parse(strRp) + 1; } else { numshow = count / int.Parse(strRp); }

                for (int line = 0; line < numshow; line++)
                {
                    showhtml += "<tr>";
                    for (int col = 0; col < int.Parse(strRp); col++)
                    {
                        // Slots past the last product in the final table row get no cell.
                        if (shownum < count)
                        {
                            DataRow row = dt.Rows[shownum];
                            String datestr = "";
                            String picstr = "";
                            String pricestr = "";
                            String hitsstr = "";
                            String targetstr = "";

                            if (showdate == "0")
                            {
                                datestr = "";
                            }
                            if (showdate == "1")
                            {
                                // Date code 1 keeps the text of addtime before its first space,
                                // dropping the time part; the layout follows whatever string form
                                // addtime has.
                                datestr = "<span class='date'>" + row["addtime"].ToString().Substring(0, row["addtime"].ToString().IndexOf(" ")) + "</span>";
                            }
                            if (showdate == "2")
                            {
                                // Date code 2 keeps the text between the first hyphen and the last
                                // space, so a year-month-day-then-time value becomes month-day.
                                datestr = "<span class='date'>" + row["addtime"].ToString().Substring(row["addtime"].ToString().IndexOf("-") + 1, row["addtime"].ToString().LastIndexOf(" ") - row["addtime"].ToString().IndexOf("-") - 1) + "</span>";
                            }
                            if (showdate == "3")
                            {
                                // Date code 3 shows the whole addtime text; code 0 or any other
                                // code shows no date.
                                datestr = "<span class='date'>" + row["addtime"].ToString() + "</span>";
                            }

                            if (showprice == "1")
                            {
                                // Price comes from the price column for cn and from enprice for
                                // en, while hits use the same column in both languages.
                                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                                {
                                    pricestr = "<span class='price'>" + row["price"].ToString() + "</span>";
                                }
                                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                                {
                                    pricestr = "<span class='price'>" + row["enprice"].ToString() + "</span>";
                                }
                            }

                            if (showhits == "1")
                            {
                                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                                {
                                    hitsstr = "<span class='hits'>" + row["hits"].ToString() + "</span>";
                                }
                                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                                {
                                    hitsstr = "<span class='hits'>" + row["hits"].ToString() + "</span>";
                                }
                            }

                            if (showtarget == "1")
                            {
                                targetstr = " target='_blank'";
                            }

                            // picstr stays empty unless showpic is "1", leaving only the line
                            // break before the title link.
                            if (showpic == "1")
                            {
                                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                                {
                                    // A request value html of "1" selects static page links built
                                    // from the language directory, "product/", the sort id, the
                                    // product id and kzm; otherwise links go to product_show.aspx
                                    // with the id in the query string.
                                    if (System.Web.HttpContext.Current.Request["html"] == "1")
                                    {
                                        string[] picstrs = { "<a href='", cndirectory, "product/", row["sortid"].ToString(), "/", row["id"].ToString(), "", kzm, "'", targetstr, "><img src='", row["cppic"].ToString(), "' /></a>" };
                                        picstr = string.Concat(picstrs);
                                    }
                                    else
                                    {
                                        string[] picstrs = { "<a href='product_show.aspx?id=", row["id"].ToString(), "'", targetstr, "><img src='", row["cppic"].ToString(), "' /></a>" };
                                        picstr = string.Concat(picstrs);
                                    }
                                }
                                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                                {
                                    if (System.Web.HttpContext.Current.Request["html"] == "1")
                                    {
                                        string[] picstrs = { "<a href='", endirectory, "product/", row["sortid"].ToString(), "/", row["id"].ToString(), "", kzm, "'", targetstr, "><img src='", row["cppic"].ToString(), "' /></a>" };
                                        picstr = string.Concat(picstrs);
                                    }
                                    else
                                    {
                                        string[] picstrs = { "<a href='product_show.aspx?id=", row["id"].ToString(), "'", targetstr, "><img src='", row["cppic"].ToString(), "' /></a>" };
                                        picstr = string.Concat(picstrs);
                                    }
                                }
                            }

                            if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                            {
                                if (System.Web.HttpContext.Current.Request["html"] == "1")
                                {
                                    // Unlike the picture link, the title link leaves the sort id
                                    // out of the static path. PadRight(200).Remove(n) yields
                                    // exactly n characters: "Pump" with n = 10 becomes "Pump" plus
                                    // six spaces, longer titles are cut at n, and an n above both
                                    // 200 and the title's length throws
                                    // ArgumentOutOfRangeException.
                                    string[] cellstr = { showhtml, "<td width='", widths, "'>", picstr, "<br /><a href='", cndirectory, "product/", row["id"].ToString(), "", kzm, "'", targetstr, " title='", row["title"].ToString(), "'>", row["title"].ToString().PadRight(200).Remove(int.Parse(titlelength)), "</a>", pricestr, "", hitsstr, " ", datestr, "</td>" };
                                    showhtml = string.Concat(cellstr);
                                }
                                else
                                {
                                    string[] cellstr = { showhtml, "<td width='", widths, "'>", picstr, "<br /><a href='product_show.aspx?id=", row["id"].ToString(), "'", targetstr, " title='", row["title"].ToString(), "'>", row["title"].ToString().PadRight(200).Remove(int.Parse(titlelength)), "</a>", pricestr, "", hitsstr, " ", datestr, "</td>" };
                                    showhtml = string.Concat(cellstr);
                                }
                            }

                            if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                            {
                                // In English a product gets a cell only if entitle and cppic are
                                // both non-blank, or else its slot stays empty; a language other
                                // than cn or en produces no cells at all.
                                if (row["entitle"].ToString().Trim() != "")
                                {
                                    if (row["cppic"].ToString().Trim() != "")
                                    {
                                        if (System.Web.HttpContext.Current.Request["html"] == "1")
                                        {
                                            string[] cellstr = { showhtml, "<td width='", widths, "'>", picstr, "<br /><a href='", endirectory, "product/", row["id"].ToString(), "", kzm, "'", targetstr, " title='", row["entitle"].ToString(), "'>", row["entitle"].ToString().PadRight(200).Remove(int.Parse(titlelength)), "</a>", pricestr, "", hitsstr, " ", datestr, "</td>" };
                                            showhtml = string.Concat(cellstr);
                                        }
                                        else
                                        {
                                            string[] cellstr = { showhtml, "<td width='", widths, "'>", picstr, "<br /><a href='product_show.aspx?id=", row["id"].ToString(), "'", targetstr, " title='", row["entitle"].ToString(), "'>", row["entitle"].ToString().PadRight(200).Remove(int.Parse(titlelength)), "</a>", pricestr, "", hitsstr, " ", datestr, "</td>" };
                                            showhtml = string.Concat(cellstr);
                                        }
                                    }
                                }
                            }
                        }
                        // shownum advances for every slot, filled or not, so it always indexes the
                        // next data row.
                        shownum++;
                    }
                }
                showhtml += "</tr>";
                showhtml += "</table>";
                // String.Replace swaps every copy of this exact tag text, so identical tags all
                // receive this table; the matches were collected from the template before any
                // replacement, so later identical matches find nothing left to replace.
                templethtml = templethtml.Replace(NextMatch.ToString(), showhtml);
            }
        }
    }


}
