/*
 * Expands {$product(...)} and {$down(...)} tags in the shared templethtml string into HTML tables
 * of records read from the product and down tables. Each method scans the template and splits a
 * tag's fourteen comma-separated arguments. It builds WHERE and ORDER BY text in the shared
 * condition field, runs the query through adaptersql and lays the rows out as a grid with a fixed
 * number of cells per row. When a category is given, it first sets the shared sortid, table and
 * sortcondition fields and calls readchildsort, then reads sortcondition. The session language and
 * the html request value choose between Chinese and English columns, and between static paths
 * built from cndirectory or endirectory plus kzm and .aspx links.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
namespace valtaria
{
    public partial class database
    {
        #region 产品循环表/product/
        /// <summary>
        /// 调用数据库标签,select函数
        /// </summary>
        public void product()
        {
            // Both branches below assign condition for every tag, so this reset only decides the
            // value left in the shared field when the template holds no product tag.
            condition = "";
            // Matches from "{$product(" up to the first "}" after it; the lazy class of
            // non-whitespace or tab characters means a tag whose arguments contain a space or line
            // break is not matched and stays in the page as written. Case is ignored, so
            // "{$PRODUCT(" matches too.
            string mstr = @"(\{\$product\()([\S\t]*?)(\})";
            Regex r = new Regex(mstr, RegexOptions.IgnoreCase);
            // Matches are taken from the template as it stands now; the replacements made inside
            // the loop produce new strings and do not change this collection.
            MatchCollection rlt = r.Matches(templethtml);
            foreach (Match math in rlt)
            {
                // Takes the text between the first "(" and the last ")}" of the match, so
                // "{$product(5,0,...)}" yields "5,0,...". The match must end in ")}"; if it ends
                // in a bare "}", LastIndexOf returns -1, the length goes negative and Substring
                // throws.
                string canshu =math.Value.Substring(math.Value.IndexOf("(") + 1, (math.Value.LastIndexOf(")}") - math.Value.IndexOf("(") - 1));
                // The argument list needs at least fourteen comma-separated fields or the indexing
                // below throws IndexOutOfRangeException; extra fields are ignored. Flags are
                // compared as exact text, so "true" does not count as "True".
                string sortid = canshu.Split(',')[0];//获取第一个参数
                string paixu = canshu.Split(',')[1];//获取第二个参数
                string hot = canshu.Split(',')[2];//获取第三个参数
                string commend = canshu.Split(',')[3];//获取第四个参数
                string listids = canshu.Split(',')[4];//获取第五个参数
                string showlines = canshu.Split(',')[5];//获取第六个参数;
                string targt = canshu.Split(',')[6];//获取第七个参数
                string chars = canshu.Split(',')[7];//获取第八个参数
                string showsortlink = canshu.Split(',')[8];//获取第九个参数
                string showauthor = canshu.Split(',')[9];//获取第十个参数
                string showlooknumber = canshu.Split(',')[10];//获取第十一个参数
                string titles = canshu.Split(',')[11];//获取第十二个参数
                string newopen = canshu.Split(',')[12];//获取第十三个参数
                string classes = canshu.Split(',')[13];//获取第十四个参数
                // hotstr collects optional filters, each ending in "and " so a further test can
                // follow; with both flags set it reads " hot='True' and  commend='True' and ".
                string hotstr = "";
                if (hot == "True")
                {
                    hotstr = " hot='True' and ";
                }
                if (commend == "True")
                {
                    hotstr += " commend='True' and ";
                }
                // A category of "0" means no category filter; any other value must parse as an
                // integer on the next line or int.Parse throws.
                if (sortid != "0")
                {
                    this.sortid = int.Parse(sortid.ToString());
                    // These three shared fields are inputs to readchildsort, so they are set
                    // before the call.
                    this.table = "productsort";
                    this.sortcondition = " sortid=" + sortid + " ";

                    // sortcondition is read only after this call returns, so the WHERE text uses
                    // whatever value readchildsort leaves in that field.
                    readchildsort();

                    if (hotstr == "")
                    {
                        condition = "where " + sortcondition;
                    }
                    else
                    {
                        // hotstr ends in "and", so it joins straight to the category test: with
                        // hot set and sortcondition still " sortid=5 ", the clause reads where
                        // hot='True' and sortid=5.
                        condition = "where " + hotstr + "  " + sortcondition;
                    }
                }
                else
                {
                    // With no category, the trailing "and" is stripped from the flag text. With only hot
                    // set, " hot='True' and " becomes "where  hot='True' ".
                    condition = "where " + Regex.Replace(hotstr, @"and\s*$", "");
                    // With neither flag set the text is only "where ", which would not be valid
                    // SQL, so it is dropped and the query runs without a WHERE clause.
                    if (condition.ToString().Trim() == "where")
                    {
                        condition = "";
                    }
                }

                // paixu picks the sort: 0 and 1 by id, 2 and 3 by sj, 4 and 5 by looknumber,
                // descending then ascending; any other value adds no ORDER BY and leaves row order
                // to the database.
                if (paixu == "0")
                {
                    condition = condition + " order by id desc";
                }
                if (paixu == "1")
                {
                    condition = condition + " order by id asc";
                }
                if (paixu == "2")
                {
                    condition = condition + " order by sj desc";
                }
                if (paixu == "3")
                {
                    condition = condition + " order by sj asc";
                }
                if (paixu == "4")
                {
                    condition = condition + " order by looknumber desc";
                }
                if (paixu == "5")
                {
                    condition = condition + " order by looknumber asc";
                }

                // listids is parsed to an integer before it goes after TOP, so a non-numeric value
                // throws FormatException here; the rest of the statement is the condition text
                // built above.
                string sql = "select top " + int.Parse(listids.ToString()) + " * from product " + condition + "";
                DataTable dt = new DataTable();
                // Only the first table of the returned DataSet is used.
                dt = adaptersql(sql).Tables[0];
                int count = dt.Rows.Count;//记录数据条数

                // classes is written into the <table> tag as it stands, right after "<table ", so
                // it must be attribute text such as class='x', not a bare class name.
                string print = "<table " + classes + " width='100%' cellpadding='3' cellspacing='1' border='0'>";
                // biao is the index of the next record to place; it advances once per grid slot,
                // whether or not a cell is written for it.
                int biao = 0;//数据表中的条数记录

                int rows;
                // Rows are the ceiling of count over cells per row: 7 records with showlines 3
                // give 7/3 = 2 plus 1 for the remainder, so 3 rows. A showlines of "0" throws
                // DivideByZeroException here, and zero records give zero rows.
                if (count % int.Parse(showlines) != 0)
                {
                    rows = count / int.Parse(showlines) + 1;//得到table总共要建几行
                }
                else
                {
                    rows = count / int.Parse(showlines);//得到table总共要建几行
                }
               

                for (int i = 0; i < rows; i++)//生成行
                {
                    print = print + "<tr>";
                    for (int j = 0; j < int.Parse(showlines); j++)//生成列
                    {
                        // Slots past the last record emit nothing, so the last row can be short:
                        // with 7 records at 3 per row it holds one cell.
                        if (biao < count)
                        {
                            string td3 = "";
                            string td2 = "";
                            string td4 = "";
                            string td6 = "";
                            string td5 = "";

                            // titles selects how the text form of sj is shown: 0 not at all, 1 the
                            // part before the first space, 2 the part between the first "-" and
                            // the last space, 3 the whole text.
                            if (titles == "0")
                            {
                                td2 = "";//不显示时间
                            }
                            if (titles == "1")
                            {
                                // Needs a space in the sj text; without one IndexOf returns -1 and
                                // Substring throws.
                                td2 = "&nbsp;&nbsp;<a class='datetime'>" + dt.Rows[biao]["sj"].ToString().Substring(0, dt.Rows[biao]["sj"].ToString().IndexOf(" ")) + "</a>";
                            }
                            if (titles == "2")
                            {
                                // For a value shaped "year-month-day time" this keeps "month-day":
                                // it starts one past the first "-" and stops at the last space,
                                // dropping the year and the time.
                                td2 = "&nbsp;&nbsp;<a class='datetime'>" + dt.Rows[biao]["sj"].ToString().Substring((dt.Rows[biao]["sj"].ToString().IndexOf("-") + 1), (dt.Rows[biao]["sj"].ToString().LastIndexOf(" ") - dt.Rows[biao]["sj"].ToString().IndexOf("-") - 1)) + "</a>";
                            }
                            if (titles == "3")
                            {
                                td2 = "&nbsp;&nbsp;<a class='datetime'>" + dt.Rows[biao]["sj"].ToString() + "</a>";
                            }
                            if (showauthor == "True")
                            {
                                // When neither language test below holds, td4 stays empty even
                                // with showauthor set; the same holds for td5 and the category
                                // link.
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    // The admin name is HTML-encoded before insertion, as are the
                                    // category and item names below; looknumber is written as it
                                    // comes from the row.
                                    td4 = "<td class='edit'><a>发布人&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[biao]["admin"].ToString()) + "</a></td>";
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    td4 = "<td class='edit'><a>post&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[biao]["admin"].ToString()) + "</a></td>";
                                }

                            }
                            if (showlooknumber == "True")
                            {
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    td5 = "<td class='looknumber'><a>阅读次数&nbsp;" + dt.Rows[biao]["looknumber"].ToString() + "</a></td>";
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    td5 = "<td class='looknumber'><a>looknumber&nbsp;" + dt.Rows[biao]["looknumber"].ToString() + "</a></td>";
                                }


                            }
                            // td6 is set before the category link is built because that link
                            // carries it too, so the category link opens in a new window exactly
                            // when the item link does.
                            if (newopen == "1")
                            {
                                td6 = "target='_blank'";//新窗口打开
                            }
                            if (showsortlink == "True")
                            {
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    // With html set to "yes", links point to static paths under
                                    // cndirectory, grouped by category id and ending in kzm;
                                    // otherwise they point to .aspx pages.
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        td3 = "[<a href='/" + cndirectory + "/product/" + dt.Rows[biao]["sortid"].ToString() + "/productsort-" + dt.Rows[biao]["sortid"].ToString() + "" + kzm + "'" + td6 + ">" + HttpUtility.HtmlEncode(dt.Rows[biao]["sortname"].ToString()) + "</a>]";//显示栏目
                                    }
                                    else
                                    {
                                        td3 = "[<a href='productsort-" + dt.Rows[biao]["sortid"].ToString() + ".aspx'" + td6 + ">" + HttpUtility.HtmlEncode(dt.Rows[biao]["sortname"].ToString()) + "</a>]";//显示栏目
                                    }
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        td3 = "[<a href='/" + endirectory + "/product/" + dt.Rows[biao]["sortid"].ToString() + "/productsort-" + dt.Rows[biao]["sortid"].ToString() + "" + kzm + "'" + td6 + ">" + HttpUtility.HtmlEncode(dt.Rows[biao]["ensortname"].ToString()) + "</a>]";//显示栏目
                                    }
                                    else
                                    {
                                        td3 = "[<a href='productsort-" + dt.Rows[biao]["sortid"].ToString() + ".aspx'" + td6 + ">" + HttpUtility.HtmlEncode(dt.Rows[biao]["ensortname"].ToString()) + "</a>]";//显示栏目
                                    }
                                }
                            }
                            // The cell holds the icon from /image/ named by chars, the optional
                            // category link, the name link with td4 and td5 placed inside the same
                            // cell, and then the date in a cell of its own.
                            if (HttpContext.Current.Session["language"] == "cn")
                            {
                                if (HttpContext.Current.Request["html"] == "yes")
                                {
                                    // The link title carries the full name, while the visible text
                                    // is padded to 200 characters and cut at targt: "Widget" with
                                    // targt 4 shows "Widg", with targt 10 "Widget" plus four
                                    // spaces. Cutting happens before HtmlEncode, so no entity is
                                    // split; a targt above the padded length makes Remove throw.
                                    print = print + "<td><img style='border:0px;' src='/image/" + chars + ".gif'/>&nbsp;" + td3 + "<a href='/" + cndirectory + "/product/product-" + dt.Rows[biao]["id"].ToString() + "" + kzm + "'" + td6 + " title=\"" + HttpUtility.HtmlEncode(dt.Rows[biao]["name"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[biao]["name"].ToString().PadRight(200).Remove(int.Parse(targt))) + "</a>" + td4 + "" + td5 + "</td><td>" + td2 + "</td>";
                                }
                                else
                                {
                                    // Without static pages the item link is rooted at "/", while
                                    // the category link above is relative to the current page.
                                    print = print + "<td><img style='border:0px;' src='/image/" + chars + ".gif'/>&nbsp;" + td3 + "<a href='/product-" + dt.Rows[biao]["id"].ToString() + ".aspx'" + td6 + " title=\"" + HttpUtility.HtmlEncode(dt.Rows[biao]["name"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[biao]["name"].ToString().PadRight(200).Remove(int.Parse(targt))) + "</a>" + td4 + "" + td5 + "</td><td>" + td2 + "</td>";
                                }
                            }
                            // English cells are written only when the row has both an English
                            // category name and an English name; otherwise the slot stays empty
                            // yet still uses up its record, so that row has one cell fewer.
                            if (HttpContext.Current.Session["language"] == "en" && dt.Rows[biao]["ensortname"].ToString().Trim() != "" && dt.Rows[biao]["enname"].ToString().Trim() != "")
                            {
                                if (HttpContext.Current.Request["html"] == "yes")
                                {
                                    print = print + "<td><img style='border:0px;' src='/image/" + chars + ".gif'/>&nbsp;" + td3 + "<a href='/" + endirectory + "/product/product-" + dt.Rows[biao]["id"].ToString() + "" + kzm + "'" + td6 + " title=\"" + HttpUtility.HtmlEncode(dt.Rows[biao]["enname"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[biao]["enname"].ToString().PadRight(200).Remove(int.Parse(targt))) + "</a>" + td4 + "" + td5 + "</td><td>" + td2 + "</td>";
                                }
                                else
                                {
                                    print = print + "<td><img style='border:0px;' src='/image/" + chars + ".gif'/>&nbsp;" + td3 + "<a href='/product-" + dt.Rows[biao]["id"].ToString() + ".aspx'" + td6 + " title=\"" + HttpUtility.HtmlEncode(dt.Rows[biao]["enname"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[biao]["enname"].ToString().PadRight(200).Remove(int.Parse(targt))) + "</a>" + td4 + "" + td5 + "</td><td>" + td2 + "</td>";
                                }
                            }
                        }
                        // Runs for every slot, written or skipped, so each record is visited once
                        // and cells follow record order across rows.
                        biao++;
                    }
                }
                print = print + "<tr>";
                print = print + "</table>";
                // String.Replace swaps every occurrence of this exact tag text, so identical tags
                // all get this table; a later identical match then finds nothing to replace,
                // though its query still runs.
                templethtml = templethtml.Replace(math.ToString(), print);//替换
            }

        }
        #endregion

        #region 下载循环表/down/
        /// <summary>
        /// 调用数据库标签,select函数
        /// </summary>
        public void down()
        {
            // As in product, both branches below assign condition for each tag, so this reset only
            // matters when no down tag is present.
            condition = "";
            // Same tag grammar as product, with "$down(" as the prefix: no spaces in the
            // arguments, closing at the first "}".
            string mstr = @"(\{\$down\()([\S\t]*?)(\})";
            Regex r = new Regex(mstr, RegexOptions.IgnoreCase);
            MatchCollection rlt = r.Matches(templethtml);
            foreach (Match math in rlt)
            {
               
                // Argument extraction has the same preconditions as product: the tag ends in ")}"
                // and holds at least fourteen fields in the same order.
                string canshu = math.Value.Substring(math.Value.IndexOf("(") + 1, (math.Value.LastIndexOf(")}") - math.Value.IndexOf("(") - 1));
                string sortid = canshu.Split(',')[0];//获取第一个参数
                string paixu = canshu.Split(',')[1];//获取第二个参数
                string hot = canshu.Split(',')[2];//获取第三个参数
                string commend = canshu.Split(',')[3];//获取第四个参数
                string listids = canshu.Split(',')[4];//获取第五个参数
                string showlines = canshu.Split(',')[5];//获取第六个参数;
                string targt = canshu.Split(',')[6];//获取第七个参数
                string chars = canshu.Split(',')[7];//获取第八个参数
                string showsortlink = canshu.Split(',')[8];//获取第九个参数
                string showauthor = canshu.Split(',')[9];//获取第十个参数
                string showlooknumber = canshu.Split(',')[10];//获取第十一个参数
                string titles = canshu.Split(',')[11];//获取第十二个参数
                string newopen = canshu.Split(',')[12];//获取第十三个参数
                string classes = canshu.Split(',')[13];//获取第十四个参数
                string hotstr = "";
                if (hot == "True")
                {
                    hotstr = " hot='True' and ";
                }
                if (commend == "True")
                {
                    hotstr += " commend='True' and ";
                }
                if (sortid != "0")
                {
                    this.sortid = int.Parse(sortid.ToString());
                    // Here the category table is downsort, and sortcondition has no trailing
                    // space, so with hot set the clause reads where hot='True' and sortid=5 if
                    // readchildsort leaves it unchanged.
                    this.table = "downsort";
                    this.sortcondition = " sortid=" + sortid + "";

                    // sortcondition is again used only as readchildsort leaves it.
                    readchildsort();

                    if (hotstr == "")
                    {
                        condition = "where " + sortcondition;
                    }
                    else
                    {
                        condition = "where " + hotstr + "  " + sortcondition;
                    }
                }
                else
                {
                    // The trailing "and" in the flag text is removed when no category is given, and a
                    // bare "where" is cleared on the next line.
                    condition = "where " + Regex.Replace(hotstr, @"and\s*$", "");
                    if (condition.ToString().Trim() == "where")
                    {
                        condition = "";
                    }
                }

                // Same sort codes as product; values outside 0 to 5 add no ORDER BY.
                if (paixu == "0")
                {
                    condition = condition + " order by id desc";
                }
                if (paixu == "1")
                {
                    condition = condition + " order by id asc";
                }
                if (paixu == "2")
                {
                    condition = condition + " order by sj desc";
                }
                if (paixu == "3")
                {
                    condition = condition + " order by sj asc";
                }
                if (paixu == "4")
                {
                    condition = condition + " order by looknumber desc";
                }
                if (paixu == "5")
                {
                    condition = condition + " order by looknumber asc";
                }

                // Reads from the down table; listids must parse as an integer or this throws
                // FormatException.
                string sql = "select top " + int.Parse(listids.ToString()) + " * from down " + condition + "";
                DataTable dt = new DataTable();
                dt = adaptersql(sql).Tables[0];
                int count = dt.Rows.Count;//记录数据条数

                string print = "<table " + classes + " width='100%' cellpadding='3' cellspacing='1' border='0'>";
                int biao = 0;//数据表中的条数记录

                int rows;
                // Row count rounds up as in product: 10 records at 4 per row give 2 plus 1 for the
                // remainder, so 3 rows; showlines "0" throws.
                if (count % int.Parse(showlines) != 0)
                {
                    rows = count / int.Parse(showlines) + 1;//得到table总共要建几行
                }
                else
                {
                    rows = count / int.Parse(showlines);//得到table总共要建几行
                }
                

                for (int i = 0; i < rows; i++)//生成行
                {
                    print = print + "<tr>";
                    for (int j = 0; j < int.Parse(showlines); j++)//生成列
                    {
                        // Slots past the last record write nothing, so the final row may be short.
                        if (biao < count)
                        {
                            string td3 = "";
                            string td2 = "";
                            string td4 = "";
                            string td6 = "";
                            string td5 = "";
                            // Unlike product, each date choice here builds its own <td>, so the
                            // date becomes a separate cell after the name cell instead of text
                            // inside a wrapper cell.
                            if (titles == "0")
                            {
                                td2 = "";//不显示时间
                            }
                            if (titles == "1")
                            {
                                // Needs a space in the sj text; without one Substring throws.
                                td2 = "<td class='datetime'>" + dt.Rows[biao]["sj"].ToString().Substring(0, dt.Rows[biao]["sj"].ToString().IndexOf(" ")) + "</td>";
                            }
                            if (titles == "2")
                            {
                                // Keeps the text between the first "-" and the last space, as in
                                // product: "year-month-day time" becomes "month-day".
                                td2 = "<td class='datetime'>" + dt.Rows[biao]["sj"].ToString().Substring((dt.Rows[biao]["sj"].ToString().IndexOf("-") + 1), (dt.Rows[biao]["sj"].ToString().LastIndexOf(" ") - dt.Rows[biao]["sj"].ToString().IndexOf("-") - 1)) + "</td>";
                            }
                            if (titles == "3")
                            {
                                td2 = "<td class='datetime'><a class='datetime'>" + dt.Rows[biao]["sj"].ToString() + "</a></td>";
                            }

                            if (showauthor == "True")
                            {
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    td4 = "<td class='edit'><a>发布人&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[biao]["admin"].ToString()) + "</a></td>";
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    td4 = "<td class='edit'><a>post&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[biao]["admin"].ToString()) + "</a></td>";
                                }

                            }
                            if (showlooknumber == "True")
                            {
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    td5 = "<td class='looknumber'><a>阅读次数&nbsp;" + dt.Rows[biao]["looknumber"].ToString() + "</a></td>";
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    td5 = "<td class='looknumber'><a>looknumber&nbsp;" + dt.Rows[biao]["looknumber"].ToString() + "</a></td>";
                                }

                            }
                            // Set before the category link is built because that link includes it.
                            if (newopen == "1")
                            {
                                td6 = "target='_blank'";//新窗口打开
                            }
                            if (showsortlink == "True")
                            {
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    // html "yes" selects static paths under cndirectory ending in
                                    // kzm; any other value selects .aspx pages.
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        td3 = "[<a href='/" + cndirectory + "/down/" + dt.Rows[biao]["sortid"].ToString() + "/downsort-" + dt.Rows[biao]["sortid"].ToString() + "" + kzm + "'" + td6 + ">" + HttpUtility.HtmlEncode(dt.Rows[biao]["sortname"].ToString()) + "</a>]";//显示栏目
                                    }
                                    else
                                    {
                                        td3 = "[<a href='downsort-" + dt.Rows[biao]["sortid"].ToString() + ".aspx'" + td6 + ">" + HttpUtility.HtmlEncode(dt.Rows[biao]["sortname"].ToString()) + "</a>]";//显示栏目
                                    }
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        td3 = "[<a href='/" + endirectory + "/down/" + dt.Rows[biao]["sortid"].ToString() + "/downsort-" + dt.Rows[biao]["sortid"].ToString() + "" + kzm + "'" + td6 + ">" + HttpUtility.HtmlEncode(dt.Rows[biao]["ensortname"].ToString()) + "</a>]";//显示栏目
                                    }
                                    else
                                    {
                                        td3 = "[<a href='downsort-" + dt.Rows[biao]["sortid"].ToString() + ".aspx'" + td6 + ">" + HttpUtility.HtmlEncode(dt.Rows[biao]["ensortname"].ToString()) + "</a>]";//显示栏目
                                    }
                                }
                            }
                            // Cell layout differs from product: the name cell closes right after
                            // its link, and td4, td5 and td2 follow as sibling cells in that
                            // order.
                            if (HttpContext.Current.Session["language"] == "cn")
                            {
                                if (HttpContext.Current.Request["html"] == "yes")
                                {
                                    // The visible name is padded to 200 characters and cut at
                                    // targt before encoding, while the title keeps the full name.
                                    print = print + "<td><img style='border:0px;' src='/image/" + chars + ".gif'/>&nbsp;" + td3 + "<a href='/" + cndirectory + "/down/down-" + dt.Rows[biao]["id"].ToString() + "" + kzm + "'" + td6 + " title=\"" + HttpUtility.HtmlEncode(dt.Rows[biao]["name"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[biao]["name"].ToString().PadRight(200).Remove(int.Parse(targt))) + "</a></td>" + td4 + "" + td5 + "" + td2 + "";
                                }
                                else
                                {
                                    // Without static pages, both the item link and the category
                                    // link are relative to the current page.
                                    print = print + "<td><img style='border:0px;' src='/image/" + chars + ".gif'/>&nbsp;" + td3 + "<a href='down-" + dt.Rows[biao]["id"].ToString() + ".aspx'" + td6 + " title=\"" + HttpUtility.HtmlEncode(dt.Rows[biao]["name"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[biao]["name"].ToString().PadRight(200).Remove(int.Parse(targt))) + "</a></td>" + td4 + "" + td5 + "" + td2 + "";
                                }
                            }
                            // English output needs both an English category name and an English
                            // name on the row; otherwise the slot is left empty but its record is
                            // still used up.
                            if (HttpContext.Current.Session["language"] == "en" && dt.Rows[biao]["ensortname"].ToString().Trim() != "" && dt.Rows[biao]["enname"].ToString().Trim() != "")
                            {
                                if (HttpContext.Current.Request["html"] == "yes")
                                {
                                    print = print + "<td><img style='border:0px;' src='/image/" + chars + ".gif'/>&nbsp;" + td3 + "<a href='/" + endirectory + "/down/down-" + dt.Rows[biao]["id"].ToString() + "" + kzm + "'" + td6 + " title=\"" + HttpUtility.HtmlEncode(dt.Rows[biao]["enname"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[biao]["enname"].ToString().PadRight(200).Remove(int.Parse(targt))) + "</a></td>" + td4 + "" + td5 + "" + td2 + "";
                                }
                                else
                                {
                                    print = print + "<td><img style='border:0px;' src='/image/" + chars + ".gif'/>&nbsp;" + td3 + "<a href='down-" + dt.Rows[biao]["id"].ToString() + ".aspx'" + td6 + " title=\"" + HttpUtility.HtmlEncode(dt.Rows[biao]["enname"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[biao]["enname"].ToString().PadRight(200).Remove(int.Parse(targt))) + "</a></td>" + td4 + "" + td5 + "" + td2 + "";
                                }
                            }
                        }
                        // Advances for every slot, so records stay in order and none is placed
                        // twice.
                        biao++;
                    }
                }
                print = print + "<tr>";
                print = print + "</table>";
                // Replaces every occurrence of this exact tag text, so repeated identical tags are
                // filled in one pass.
                templethtml = templethtml.Replace(math.ToString(), print);//替换
            }
            

        }
        #endregion

    }
}
