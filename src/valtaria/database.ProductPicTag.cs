/*
 * Expands each {$picproduct(...)} tag in the page template held in templethtml into an HTML grid
 * of product pictures, optionally wrapped in a self-scrolling marquee script. For each tag, the
 * comma-separated arguments become a WHERE and ORDER BY clause on the product table. That query
 * runs through adaptersql, and the rows are laid out pnumber per row. The resulting markup then
 * replaces the tag text in templethtml. The work reads and writes shared members (sortid, table,
 * sortcondition, condition) and also reads cndirectory, endirectory, kzm and the session language.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace valtaria
{
    public partial class database
    {
        /// <summary>
        /// Returns nothing and rewrites templethtml in place, so it needs the template loaded into
        /// that member first.
        /// </summary>
        public void productpic()
        {
            // The lazy body matches non-whitespace or tab characters up to the first "}", so a tag
            // containing a space is not matched and stays in the page untouched.
            string patstr = @"(\{\$picproduct)([\S\t]*?)(\})";
            Regex objPartten = new Regex(patstr,RegexOptions.IgnoreCase);
            MatchCollection mc = objPartten.Matches(this.templethtml);
            // Each match appends "i" to these ids, so the first tag gets producttableonei and the
            // second producttableoneii. This keeps element ids and script variable names distinct
            // when several tags share a page.
            string dividone = "producttableone";
            string dividtwo = "producttabletwo";
            string dividthree = "producttablethree";
            foreach (Match ma in mc)
            {

                try
                {
                    // The suffix grows before any parsing, so a tag that later fails still uses up
                    // its suffix.
                    dividone += "i";
                    dividtwo += "i";
                    dividthree += "i";

                    // Takes the text between the first "(" and the last ")}", so
                    // "{$picproduct(5,0,...)}" yields "5,0,...". Without ")}" the length goes
                    // negative and Substring throws into the catch.
                    string s = ma.Value.Substring(ma.Value.IndexOf("(") + 1, ma.Value.LastIndexOf(")}") - ma.Value.IndexOf("(") - 1);
                    // Seventeen fields are expected. A shorter list throws
                    // IndexOutOfRangeException at the first missing index, and the catch below
                    // handles it. Flag fields are compared with case-sensitive ==, so "true" does
                    // not count as "True".
                    string sortid = s.Split(',')[0];//产品分类id


                    string taxis = s.Split(',')[1];//排序方式(0:产品id降序;1:产品id升序;2:添加时间降序;3:添加时间升序;4:浏览次数降序;5:浏览次数升序)

                    string hotpricture = s.Split(',')[2];//是否只取热销产品(True:是)

                    string recpicture = s.Split(',')[3];//是否只取推荐产品(True:是)

                    string i = s.Split(',')[4];//几条产品数据

                    string pnumber = s.Split(',')[5];//每行多少条数据


                    string titlelength = s.Split(',')[6]; //标题长度



                    string imgwidth = s.Split(',')[7];//图片宽度



                    string imgheight = s.Split(',')[8];//图片高度

                    string newpage = s.Split(',')[9];//是否弹出新窗口(0:否;1:是)



                    string tableborder = s.Split(',')[10]; //表格边框



                    string imgborder = s.Split(',')[11]; //图片边框

                    string jqmove = s.Split(',')[12];//是否开启JS滚动

                    string jqpause = s.Split(',')[13];//JS滚动方向(left,right,up,down)

                    string jqtimes = s.Split(',')[14];//JS滚动速度

                    string jqtable = s.Split(',')[15];//JS滚动区域高度

                    string jqdirection = s.Split(',')[16];//JS滚动区域宽度


                    string commend = "";
                    string hot = "";
                    if (hotpricture == "True")
                    {
                        hot = " and hot='True' ";
                    }
                    if (recpicture == "True")
                    {
                        commend = " and commend='True' ";
                    }

                    // "0" means no category filter. Any other value must parse as an int, and a
                    // non-number throws into the catch.
                    if (sortid != "0")
                    {
                        this.sortid = int.Parse(sortid.ToString());
                        this.table = "productsort";
                        this.sortcondition = "and sortid=" + sortid + "";
                        // sortid, table and sortcondition are set before readchildsort() runs, and
                        // sortcondition is read only after it returns. Whatever that call leaves
                        // in sortcondition is what reaches the WHERE clause.
                        readchildsort();
                        // condition is a class member that each tag overwrites. spic<>'' keeps
                        // only products that have a picture.
                        condition = "where spic<>'' " + hot + commend + " " + sortcondition;
                    }
                    else
                    { condition = "where spic<>''  " + hot + commend + " "; }






                    // A taxis outside 0–5 adds no ORDER BY, so row order is left to the database.
                    if (taxis == "0")
                    {
                        condition += " order by id desc";
                    }
                    if (taxis == "1")
                    {
                        condition += " order by id asc";
                    }
                    if (taxis == "2")
                    {
                        condition += " order by sj desc";
                    }
                    if (taxis == "3")
                    {
                        condition += " order by sj asc";
                    }
                    if (taxis == "4")
                    {
                        condition += " order by looknumber desc";
                    }
                    if (taxis == "5")
                    {
                        condition += " order by looknumber asc";
                    }


                    // The row count comes from field 4 through int.Parse, so a non-numeric value
                    // throws before any query runs.
                    string strsql = "select top " + int.Parse(i.ToString()) + " * from product " + condition + "";
                    DataTable dt = new DataTable();

                    dt = adaptersql(strsql).Tables[0];
                    int count = dt.Rows.Count;
                    string divi = "";
                    // Opens a div that clips to the given width (jqdirection) and height
                    // (jqtable), with an inner cell holding the product table. The matching
                    // closing tags come from template1 further down.
                    if (jqmove == "True")
                    {
                        divi = "<div id=\"" + dividone + "\" style=\"overflow:hidden;width:" + jqdirection + "px; height:" + jqtable + "px;color:#ffffff;\"> <table cellpadding=\"0\" cellspacing=\"0\" border=\"0\"> <tr><td id=\"" + dividtwo + "\" valign=\"top\" align=\"center\">";
                    }
                    string templet = "" + divi + "<table " + tableborder + " width='100%' cellpading='3' cellspacing='1' border='0'>";
                    int cur = 0;
                    int n;
                    // This is ceiling division: 7 products at 3 per row gives 7 % 3 = 1, so n = 2
                    // + 1 = 3 rows. A pnumber of "0" throws DivideByZeroException into the catch,
                    // and an empty result gives n = 0 with no rows.
                    if (count % int.Parse(pnumber) != 0)
                    {
                        n = count / int.Parse(pnumber) + 1;
                    }
                    else
                    {
                        n = count / int.Parse(pnumber);
                    }

                    for (int k = 0; k < n; k++)
                    {
                        templet += "<tr>";
                        // cur advances on every slot, filled or not. Slots past count emit no td,
                        // so in the 7-by-3 example the last row holds a single cell.
                        for (int j = 0; j < int.Parse(pnumber); j++)
                        {
                            if (cur < count)
                            {
                                string target = "";
                                string padding = "";
                                string padding1 = "";
                                // The target attribute goes only on the image link, never on the
                                // title link.
                                if (newpage == "1")
                                {
                                    target = "target='_blank'"; 
                                }
                                // A size of "0" omits that attribute, so the browser uses the
                                // picture's own dimension.
                                if (imgwidth != "0")
                                {
                                    padding = "width='" + imgwidth + "'";
                                }
                                if (imgheight != "0")
                                {
                                    padding1 = "height='" + imgheight + "'";
                                }
                                // With titlelength "0" the cell is just the linked picture to
                                // product-{id}.aspx, whatever the language or html setting.
                                if (titlelength == "0")
                                {
                                    templet = templet + "<td><a href='product-" + dt.Rows[cur]["id"].ToString() + ".aspx' " + target + "><img " + padding + " " + padding1 + " " + imgborder + " src='" + dt.Rows[cur]["spic"].ToString() + "' /></a></td>";
                                }
                                else
                                {
                                    // Otherwise the cell depends on the session language: "cn"
                                    // uses the name column and "en" uses enname. When neither
                                    // comparison holds, no td is appended, yet cur still moves on.
                                    if (HttpContext.Current.Session["language"] == "cn")
                                    {
                                        // html=yes links to a static path under cndirectory ending
                                        // in kzm. Any other value links to the dynamic
                                        // product-{id}.aspx page.
                                        if (HttpContext.Current.Request["html"] == "yes")
                                        {
                                            // PadRight(200).Remove(titlelength) always leaves
                                            // exactly titlelength characters: "Widget" with 4
                                            // gives "Widg", and with 10 gives "Widget" plus four
                                            // spaces. A titlelength beyond the padded length
                                            // throws into the catch.
                                            templet = templet + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/" + cndirectory + "/product/product-" + dt.Rows[cur]["id"].ToString() + ""+ kzm+"' " + target + "><img " + padding + " " + padding1 + " " + imgborder + " src='" + dt.Rows[cur]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='/" + cndirectory + "/product/product-" + dt.Rows[cur]["id"].ToString() +""+ kzm+"'>" + dt.Rows[cur]["name"].ToString().PadRight(200).Remove(int.Parse(titlelength)) + "</a></td></tr></table></td>";
                                        }
                                        else
                                        {
                                            templet = templet + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='product-" + dt.Rows[cur]["id"].ToString() + ".aspx' " + target + "><img " + padding + " " + padding1 + " " + imgborder + " src='" + dt.Rows[cur]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='product-" + dt.Rows[cur]["id"].ToString() + ".aspx'>" + dt.Rows[cur]["name"].ToString().PadRight(200).Remove(int.Parse(titlelength)) + "</a></td></tr></table></td>";
                                        }
                                        
                                    }
                                    // Same layout as the Chinese branch, but the paths use
                                    // endirectory and the title uses enname.
                                    if (HttpContext.Current.Session["language"] == "en")
                                    {
                                        if (HttpContext.Current.Request["html"] == "yes")
                                        {
                                            templet = templet + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/" + endirectory + "/product/product-" + dt.Rows[cur]["id"].ToString() + "" + kzm + "' " + target + "><img " + padding + " " + padding1 + " " + imgborder + " src='" + dt.Rows[cur]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='/" + endirectory + "/product/product-" + dt.Rows[cur]["id"].ToString() + "" + kzm + "'>" + dt.Rows[cur]["enname"].ToString().PadRight(200).Remove(int.Parse(titlelength)) + "</a></td></tr></table></td>";
                                        }
                                        else 
                                        {
                                            templet = templet + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='product-" + dt.Rows[cur]["id"].ToString() + ".aspx' " + target + "><img " + padding + " " + padding1 + " " + imgborder + " src='" + dt.Rows[cur]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='product-" + dt.Rows[cur]["id"].ToString() + ".aspx'>" + dt.Rows[cur]["enname"].ToString().PadRight(200).Remove(int.Parse(titlelength)) + "</a></td></tr></table></td>";
                                        }
                                        
                                    }

                                }
                            }
                            cur++;
                        }
                    }
                    templet += "<tr>";
                    templet += "</table>";
                    string template1 = "";
                    if (jqmove == "True")
                    {
                        // Only these four direction branches close the wrapper markup and open the
                        // script tag. Left and right put the copy cell beside the original, while
                        // up and down put it in a new row below.
                        if (jqpause == "left")
                        {
                            template1 = template1 + "</td><td id=\"" + dividthree + "\" valign=\"top\"></td></tr></table></div>";
                            template1 += "\n<script>";
                            template1 += "\nvar speed" + dividone + "=" + int.Parse(jqtimes) + "//速度数值越大速度越慢 ";
                            // The script uses element ids directly as script variables. Copying
                            // the cell's content into the second cell lets the scroll wrap without
                            // a visible gap.
                            template1 += "\n" + dividthree + ".innerHTML=" + dividtwo + ".innerHTML ";
                            template1 = template1 + "\nfunction Marquee" + dividone + "(){";
                            // Each tick scrolls one pixel. Once scrollLeft has covered the copy's
                            // width, it jumps back by that width: with a copy 600 wide, scrollLeft
                            // 600 returns to 0, which looks identical.
                            template1 += "\nif(" + dividthree + ".offsetWidth-" + dividone + ".scrollLeft<=0)";
                            template1 += "\n" + dividone + ".scrollLeft-=" + dividthree + ".offsetWidth";
                            template1 += "\nelse{";
                            template1 = template1 + "\n" + dividone + ".scrollLeft++";
                            template1 += "\n}";
                            template1 += "\n}";
                        }
                        if (jqpause == "right")
                        {
                            template1 = template1 + "</td><td id=\"" + dividthree + "\" valign=\"top\"></td></tr></table></div>";
                            template1 += "\n<script>";
                            template1 += "\nvar speed" + dividone + "=" + int.Parse(jqtimes) + "//速度数值越大速度越慢 ";
                            template1 += "\n" + dividthree + ".innerHTML=" + dividtwo + ".innerHTML ";
                            template1 = template1 + "\nfunction Marquee" + dividone + "(){";
                            // Scrolling the other way: when scrollLeft reaches 0 it jumps forward
                            // by the copy's width and then keeps decreasing.
                            template1 = template1 + "\nif(" + dividone + ".scrollLeft<=0)";
                            template1 += "\n" + dividone + ".scrollLeft+=" + dividthree + ".offsetWidth";
                            template1 += "\nelse{";
                            template1 = template1 + "\n" + dividone + ".scrollLeft--";
                            template1 += "\n}";
                            template1 += "\n}";
                        }
                        if (jqpause == "up")
                        {
                            template1 = template1 + "</td></tr><tr><td id=\"" + dividthree + "\" valign=\"top\"></td></tr></table></div>";
                            template1 += "\n<script>";
                            template1 += "\nvar speed" + dividone + "=" + int.Parse(jqtimes) + "//速度数值越大速度越慢 ";
                            template1 += "\n" + dividthree + ".innerHTML=" + dividtwo + ".innerHTML ";
                            template1 = template1 + "\nfunction Marquee" + dividone + "(){";
                            // The vertical test measures the original cell's height rather than
                            // the copy's, then steps scrollTop down by the copy's height.
                            template1 += "\nif(" + dividtwo + ".offsetHeight-" + dividone + ".scrollTop<=0)";
                            template1 += "\n" + dividone + ".scrollTop-=" + dividthree + ".offsetHeight";
                            template1 += "\nelse{";
                            template1 = template1 + "\n" + dividone + ".scrollTop++";
                            template1 += "\n}";
                            template1 += "\n}";
                        }
                        if (jqpause == "down")
                        {
                            template1 = template1 + "</td></tr><tr><td id=\"" + dividthree + "\" valign=\"top\"></td></tr></table></div>";
                            template1 += "\n<script>";
                            template1 += "\nvar speed" + dividone + "=" + int.Parse(jqtimes) + "//速度数值越大速度越慢 ";
                            template1 += "\n" + dividthree + ".innerHTML=" + dividtwo + ".innerHTML ";
                            template1 = template1 + "\nfunction Marquee" + dividone + "(){";
                            template1 = template1 + "\nif(" + dividone + ".scrollTop<=0)";
                            template1 += "\n" + dividone + ".scrollTop+=" + dividthree + ".offsetHeight";
                            template1 += "\nelse{";
                            template1 = template1 + "\n" + dividone + ".scrollTop--";
                            template1 += "\n}";
                            template1 += "\n}";
                        }
                        // The tick interval in milliseconds is the parsed jqtimes, so larger
                        // values scroll slower. Hovering clears the timer and leaving starts a new
                        // one under the same variable.
                        template1 += "\nvar MyMar" + dividone + "=setInterval(Marquee" + dividone + ",speed" + dividone + ")";
                        template1 += "\n" + dividone + ".onmouseover=function() {clearInterval(MyMar" + dividone + ")}";
                        template1 += "\n" + dividone + ".onmouseout=function() {MyMar" + dividone + "=setInterval(Marquee" + dividone + ",speed" + dividone + ")}";
                        template1 += "\n</script>";
                    }
                    templet += template1;

                    // Replace swaps every occurrence of this exact tag text. A later identical tag
                    // finds nothing left to replace, although its query still runs.
                    this.templethtml = this.templethtml.Replace(ma.ToString(), templet);
                }
                catch
                {
                    // Any failure in the block (parsing, indexing, the query) writes this message
                    // straight into the response. The tag is left in templethtml and the loop
                    // carries on with the next match.
                    System.Web.HttpContext.Current.Response.Write("<table align='center' style='color:#000000; font-size:16px;font-weight:bold;'><tr><td>产品图片标签调用参数错误！</td></tr></table>");

                }
            }
        }

    }
}
