/*
 * Expands each {$picarticle(...)} placeholder found in templethtml into HTML for a grid of news
 * pictures. For each match it splits the bracketed parameters on commas and builds a WHERE and
 * ORDER BY clause for news rows with a non-empty spic. It runs the query through adaptersql and
 * lays the rows out in table cells, and can wrap the table in a scrolling div driven by inline
 * script. The method shares the sortid, table, sortcondition and condition fields with
 * readchildsort and the query step. Any exception while handling one placeholder is swallowed,
 * which leaves that placeholder's text in templethtml.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace valtaria
{
    public partial class database
    {
        public void newspic()
        {
            // Matches "{$picarticle" followed lazily by non-space characters or tabs up to the
            // first "}", so a placeholder that contains a space is never matched.
            string word = "(\\{\\$picarticle)([\\S\\t]*?)(\\})";
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(word, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.MatchCollection mc;
            mc = re.Matches(templethtml);
            string cs, idopendiv, idzjdiv;
            cs = "newstableone";
            idopendiv = "newstabletwo";
            idzjdiv = "newstablethree";
            foreach (System.Text.RegularExpressions.Match sm in mc)
            {
                try
                {

                    // Each match adds one more "i" to all three ids, so every placeholder gets its
                    // own element ids and script names. For example, the first match uses
                    // newstableonei and the second uses newstableoneii.
                    cs += "i";
                    idopendiv += "i";
                    idzjdiv += "i";
                    // Takes the text between the first "(" and the last ")}". For example,
                    // "{$picarticle(3,0,...)}" gives "3,0,...". If ")}" is missing, the length is
                    // negative, and the exception goes to the catch.
                    string yy = sm.Value.Substring((sm.Value.IndexOf("(") + 1), (sm.Value.LastIndexOf(")}") - sm.Value.IndexOf("(") - 1));
                    // Parameters are read by position: 0 sort, 1 order code, 2 hot, 3 commend, 4
                    // row count, 5 columns, 6 title length, 7 and 8 image size, and 9 target. The
                    // rest are 10 table attributes, 11 img attributes, 12 scroll flag, 13
                    // direction, 14 interval, and 15 and 16 box size. Fewer than 17 fields throws,
                    // and the placeholder is skipped.
                    string sortid = yy.Split(',')[0];
                    string sortorderby = yy.Split(',')[1];
                    string commend = yy.Split(',')[3];
                    string hot = yy.Split(',')[2];
                    string shownum = yy.Split(',')[4];
                    string hnum = yy.Split(',')[9];
                    string titlelen = yy.Split(',')[6];
                    string imgwidth = yy.Split(',')[7];
                    string imgheight = yy.Split(',')[8];
                    string hrefway = yy.Split(',')[5];
                    string contfielt = yy.Split(',')[10];
                    string pas = yy.Split(',')[11];
                    string startspeed = yy.Split(',')[14];
                    string onposition = yy.Split(',')[13];
                    string opensqe = yy.Split(',')[12];
                    string mheight = yy.Split(',')[15];
                    string mwidth = yy.Split(',')[16];

                    string newstitlecond;
                    newstitlecond = "";

                    // The flags match only the exact text "True", so "true" or "1" adds no filter.
                    if (hot == "True")
                    {
                        newstitlecond = " and hot='True' ";
                    }
                    if (commend == "True")
                    {
                        newstitlecond += " and commend='True' ";
                    }



                    // A sort id other than "0" sets the sortid, table and sortcondition fields
                    // before readchildsort runs. sortcondition is read into the WHERE clause only
                    // after readchildsort returns.
                    if (sortid != "0")
                    {
                        this.sortid = int.Parse(sortid.ToString());
                        table = "newssort";
                        sortcondition = "and sortid=" + sortid + "";
                        readchildsort();

                        condition = "where spic<>'' " + newstitlecond + " " + sortcondition + "";
                    }
                    else
                    {
                        condition = "where spic<>''  " + newstitlecond + " ";
                    }

                    // Order codes 0 to 5 pick id, sj or looknumber, each descending then
                    // ascending. Any other code leaves the rows unordered.
                    if (sortorderby == "0")
                    {
                        condition += " order by id desc";
                    }
                    if (sortorderby == "1")
                    {
                        condition += " order by id asc";
                    }
                    if (sortorderby == "2")
                    {
                        condition += " order by sj desc";
                    }
                    if (sortorderby == "3")
                    {
                        condition += " order by sj asc";
                    }
                    if (sortorderby == "4")
                    {
                        condition += " order by looknumber desc";
                    }
                    if (sortorderby == "5")
                    {
                        condition += " order by looknumber asc";
                    }

                    string sqlstring;
                    // int.Parse makes the TOP count numeric, so text that is not a number throws
                    // before the query runs.
                    sqlstring = "select top " + int.Parse(shownum.ToString()) + " * from news " + condition + "";


                    DataTable dr = new DataTable();
                    dr = adaptersql(sqlstring).Tables[0];

                    // drcount is the number of rows actually returned, which can be fewer than the
                    // requested count.
                    int drcount = dr.Rows.Count;


                    string openstring;
                    openstring = "";

                    // In scroll mode the grid sits inside a fixed-size div with hidden overflow.
                    // The grid goes in the idopendiv cell, and the closing part adds a second cell
                    // that receives a copy of it.
                    if (opensqe == "True")
                    {
                        openstring = "" +
                            "<div id=\"" + cs + "\" style=\"overflow:hidden;width:" + mwidth + "px; height:" + mheight + "px;color:#ffffff;\"> <table cellpadding=\"0\" cellspacing=\"0\" border=\"0\"> <tr><td id=\"" + idopendiv + "\" valign=\"top\" align=\"center\">";
                    }



                    string newsstring;
                    newsstring = "" + openstring + "<table " + contfielt + " width='100%' cellpading='3' cellspacing='1' border='0'>";


                    int x = 0;


                    int newstitlez;

                    // Rounds the number of rows up. For example, 10 items in 4 columns gives 10 /
                    // 4 = 2 with a remainder, so 3 rows. A column count of 0 throws
                    // DivideByZeroException.
                    if (drcount % int.Parse(hrefway) != 0)
                    {
                        newstitlez = (drcount / int.Parse(hrefway)) + 1;
                    }
                    else
                    {
                        newstitlez = (drcount / int.Parse(hrefway));
                    }


                    for (int newstitlei = 0; newstitlei < newstitlez; newstitlei++)
                    {
                        newsstring += "<tr>";

                        for (int newstitlej = 0; newstitlej < int.Parse(hrefway); newstitlej++)
                        {

                            // Slots past the last row of data get no cell. With 10 items and 4
                            // columns, the third row holds only 2 cells.
                            if (x < drcount)
                            {
                                string targetstring;
                                string imgwidthstring;
                                string imgheightstring;

                                targetstring = "";
                                imgwidthstring = "";
                                imgheightstring = "";

                                // Only a parameter value of exactly "1" opens the links in a new
                                // window.
                                if (hnum == "1")
                                {
                                    targetstring = "target='_blank'";
                                }


                                // A value of "0" for width or height leaves that attribute out, so
                                // the browser uses the image's own size on that axis.
                                if (imgwidth != "0")
                                {
                                    imgwidthstring = "width='" + imgwidth + "'";
                                }



                                if (imgheight != "0")
                                {
                                    imgheightstring = "height='" + imgheight + "'";
                                }



                                // A title length of "0" renders only the linked image, with a
                                // relative news-{id}.aspx link.
                                if (titlelen == "0")
                                {
                                    newsstring += "<td><a href='news-" + dr.Rows[x]["id"].ToString() + ".aspx' " + targetstring + "><img " + imgwidthstring + " " + imgheightstring + " " + pas + " src='" + dr.Rows[x]["spic"].ToString() + "' /></a></td>";
                                }
                                else
                                {

                                    // The Chinese and English branches differ only in their title
                                    // column and their directory. When the session language
                                    // matches neither, the item adds no cell, but x still
                                    // advances.
                                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                                    {
                                        //中文中文中文中文中文中文中文中文中文中文中文中文中文中文

                                        if (System.Web.HttpContext.Current.Request["html"] == "yes")
                                        {
                                            // PadRight(200) followed by Remove(titlelen) sets the
                                            // title to exactly titlelen characters. For example,
                                            // "Harbor news" with a length of 5 becomes "Harbo",
                                            // and with 20 it gets 9 trailing spaces. A length over
                                            // 200 throws if the title is shorter than that length.
                                            // The title is HTML-encoded after it is cut.
                                            newsstring += "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/" + cndirectory + "/news/news-" + dr.Rows[x]["id"].ToString() + "" + kzm + "' " + targetstring + "><img " + imgwidthstring + " " + imgheightstring + " " + pas + " src='" + dr.Rows[x]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='/" + cndirectory + "/news/news-" + dr.Rows[x]["id"].ToString() + "" + kzm + "'>" + HttpUtility.HtmlEncode(dr.Rows[x]["titlel"].ToString().PadRight(200).Remove(int.Parse(titlelen))) + "</a></td></tr></table></td>";

                                        }
                                        else
                                        {
                                            newsstring += "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/news-" + dr.Rows[x]["id"].ToString() + ".aspx' " + targetstring + "><img " + imgwidthstring + " " + imgheightstring + " " + pas + " src='" + dr.Rows[x]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='news-" + dr.Rows[x]["id"].ToString() + ".aspx'>" + HttpUtility.HtmlEncode(dr.Rows[x]["titlel"].ToString().PadRight(200).Remove(int.Parse(titlelen))) + "</a></td></tr></table></td>";
                                        }

                                    }

                                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                                    {
                                        //英文英文英文英文英文英文英文英文英文英文英文英文英文英文

                                        if (System.Web.HttpContext.Current.Request["html"] == "yes")
                                        {
                                            // The same layout uses entitlel and endirectory for
                                            // English pages.
                                            newsstring += "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/" + endirectory + "/news/news-" + dr.Rows[x]["id"].ToString() + "" + kzm + "' " + targetstring + "><img " + imgwidthstring + " " + imgheightstring + " " + pas + " src='" + dr.Rows[x]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='/" + endirectory + "/news/news-" + dr.Rows[x]["id"].ToString() + "" + kzm + "'>" + HttpUtility.HtmlEncode(dr.Rows[x]["entitlel"].ToString().PadRight(200).Remove(int.Parse(titlelen))) + "</a></td></tr></table></td>";

                                        }
                                        else
                                        {
                                            newsstring += "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/news-" + dr.Rows[x]["id"].ToString() + ".aspx' " + targetstring + "><img " + imgwidthstring + " " + imgheightstring + " " + pas + " src='" + dr.Rows[x]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='news-" + dr.Rows[x]["id"].ToString() + ".aspx'>" + HttpUtility.HtmlEncode(dr.Rows[x]["entitlel"].ToString().PadRight(200).Remove(int.Parse(titlelen))) + "</a></td></tr></table></td>";
                                        }

                                    }

                                }


                            }


                            // x advances for every slot, including empty ones, so row x of the
                            // data always lines up with the cell's position in reading order.
                            x++;

                        }

                    }

                    newsstring += "<tr>";

                    newsstring += "</table>";




                    string closestring;
                    closestring = "";

                    // The idzjdiv cell is filled at runtime with a copy of idopendiv's content, so
                    // the content appears twice and the scroll can wrap without a gap. Left and
                    // right put the copy in the same row, and up and down put it in a new row.
                    if (opensqe == "True")
                    {
                        if (onposition == "left")
                        {
                            closestring += "</td><td id=\"" + idzjdiv + "\" valign=\"top\"></td></tr></table></div>";
                            closestring += "\n<script>";
                            // int.Parse keeps the interval numeric in the script. It is the
                            // setInterval delay in milliseconds, so a larger value scrolls more
                            // slowly.
                            closestring += "\nvar speed" + cs + "=" + int.Parse(startspeed) + "//速度数值越大速度越慢 ";
                            closestring += "\n" + idzjdiv + ".innerHTML=" + idopendiv + ".innerHTML ";
                            closestring += "\nfunction Marquee" + cs + "(){";
                            // Scrolls left one pixel per tick. Once scrollLeft reaches the copy's
                            // width, the view is exactly on the copy, and the function jumps back
                            // by that width so it shows the identical original.
                            closestring += "\nif(" + idzjdiv + ".offsetWidth-" + cs + ".scrollLeft<=0)";
                            closestring += "\n" + cs + ".scrollLeft-=" + idzjdiv + ".offsetWidth";
                            closestring += "\nelse{";
                            closestring += "\n" + cs + ".scrollLeft++";
                            closestring += "\n}";
                            closestring += "\n}";
                        }
                        if (onposition == "right")
                        {
                            closestring += "</td><td id=\"" + idzjdiv + "\" valign=\"top\"></td></tr></table></div>";
                            closestring += "\n<script>";
                            closestring += "\nvar speed" + cs + "=" + int.Parse(startspeed) + "//速度数值越大速度越慢 ";
                            closestring += "\n" + idzjdiv + ".innerHTML=" + idopendiv + ".innerHTML ";
                            closestring += "\nfunction Marquee" + cs + "(){";
                            // Scrolls the other way: at scrollLeft 0 it jumps forward by the
                            // copy's width, then decreases by one pixel per tick.
                            closestring += "\nif(" + cs + ".scrollLeft<=0)";
                            closestring += "\n" + cs + ".scrollLeft+=" + idzjdiv + ".offsetWidth";
                            closestring += "\nelse{";
                            closestring += "\n" + cs + ".scrollLeft--";
                            closestring += "\n}";
                            closestring += "\n}";
                        }
                        if (onposition == "up")
                        {
                            closestring += "</td></tr><tr><td id=\"" + idzjdiv + "\" valign=\"top\"></td></tr></table></div>";
                            closestring += "\n<script>";
                            closestring += "\nvar speed" + cs + "=" + int.Parse(startspeed) + "//速度数值越大速度越慢 ";
                            closestring += "\n" + idzjdiv + ".innerHTML=" + idopendiv + ".innerHTML ";
                            closestring += "\nfunction Marquee" + cs + "(){";
                            // The vertical check compares against the original cell's height,
                            // whereas the horizontal left check uses the copy's width.
                            closestring += "\nif(" + idopendiv + ".offsetHeight-" + cs + ".scrollTop<=0)";
                            closestring += "\n" + cs + ".scrollTop-=" + idzjdiv + ".offsetHeight";
                            closestring += "\nelse{";
                            closestring += "\n" + cs + ".scrollTop++";
                            closestring += "\n}";
                            closestring += "\n}";
                        }
                        if (onposition == "down")
                        {
                            closestring += "</td></tr><tr><td id=\"" + idzjdiv + "\" valign=\"top\"></td></tr></table></div>";
                            closestring += "\n<script>";
                            closestring += "\nvar speed" + cs + "=" + int.Parse(startspeed) + "//速度数值越大速度越慢 ";
                            closestring += "\n" + idzjdiv + ".innerHTML=" + idopendiv + ".innerHTML ";
                            closestring += "\nfunction Marquee" + cs + "(){";
                            // Scrolls downward by starting at the copy's offset and decreasing
                            // scrollTop, the vertical mirror of the right case.
                            closestring += "\nif(" + cs + ".scrollTop<=0)";
                            closestring += "\n" + cs + ".scrollTop+=" + idzjdiv + ".offsetHeight";
                            closestring += "\nelse{";
                            closestring += "\n" + cs + ".scrollTop--";
                            closestring += "\n}";
                            closestring += "\n}";
                        }

                        // The timer handle is stored per placeholder so that the hover handlers
                        // can stop and restart only this scroller.
                        closestring += "\nvar MyMar" + cs + "=setInterval(Marquee" + cs + ",speed" + cs + ")";

                        // Hovering pauses the scroll, and leaving the box starts a new interval
                        // from the current scroll position.
                        closestring += "\n" + cs + ".onmouseover=function() {clearInterval(MyMar" + cs + ")}";
                        closestring += "\n" + cs + ".onmouseout=function() {MyMar" + cs + "=setInterval(Marquee" + cs + ",speed" + cs + ")}";
                        closestring += "\n</script>";
                    }


                    newsstring += closestring;


                    // Replace swaps every occurrence of this exact placeholder text. Identical
                    // placeholders therefore all get the first rendering, and later matches with
                    // the same text still run their query but find nothing left to replace.
                    templethtml = templethtml.Replace(sm.ToString(), newsstring);

                }
                catch { }
            }


        }
    }
}
