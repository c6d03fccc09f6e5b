/*
 * Expands every {$picdown(...)} tag in the shared templethtml into an HTML grid of download
 * pictures. Each tag's 17 comma-separated settings choose the category, filters, sort order, row
 * count, columns, title length, image size and link style. The code builds a where/order clause in
 * the shared condition field, fetches rows through adaptersql, and lays them out as table cells.
 * When scrolling is on, it also wraps the grid in a clipped div and adds a script that moves it.
 * The finished markup then replaces the tag text in templethtml.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Data.SqlTypes;
using System.Web;
using System.Net.Mail;
using System.Web.Security;
using System.Web.UI;
using System.Resources;
using System.Web.Configuration;
using System.Collections.Generic;
using FredCK.FCKeditorV2;
namespace valtaria
{
    public partial class database
    {
        //读取图片下载列表
        public void downpic()
        {
            // Matches "{$picdown" followed by the fewest non-whitespace or tab characters up to
            // the first "}", so tag settings cannot contain spaces.
            string str = @"(\{\$picdown)([\S\t]*?)(\})";
            Regex r = new Regex(str, RegexOptions.IgnoreCase);
            MatchCollection m = r.Matches(templethtml);
            // These three base ids get one more "i" for each tag, so the first tag uses
            // downtableonei and the second downtableoneii, keeping element and script names unique
            // when a page has several scrolling lists.
            string downtableone = "downtableone";
            string downtabletwo = "downtabletwo";
            string downtablethree = "downtablethree";
            foreach (Match a in m)
            {

                downtableone += "i";
                downtabletwo += "i";
                downtablethree += "i";
                // Takes the text between the first "(" and the last ")}", so "{$picdown(0,0,...)}"
                // yields "0,0,...".
                string ab = a.Value.Substring(a.Value.IndexOf("(") + 1, a.Value.LastIndexOf(")}") - a.Value.IndexOf("(") - 1);
                // Fields are read by position 0 to 16; a tag with fewer than 17 fields throws
                // IndexOutOfRangeException on the first missing index.
                string sortid = ab.Split(new char[] { ',' })[0];
                string ordertype = ab.Split(new char[] { ',' })[1];
                string picdowntype = ab.Split(new char[] { ',' })[2];
                string commendtype = ab.Split(new char[] { ',' })[3];
                string shownumber = ab.Split(new char[] { ',' })[4];	//显示的下载数量
                string filldn = ab.Split(new char[] { ',' })[5];		//一排显示的下载数量
                string catalog = ab.Split(new char[] { ',' })[6];	//标题长度，0:只显示图片
                string imgwidth = ab.Split(new char[] { ',' })[7];	//图片宽度
                string imgheight = ab.Split(new char[] { ',' })[8];	//图片高度
                string method = ab.Split(new char[] { ',' })[9];	//打开方式1新窗口
                string parameter = ab.Split(new char[] { ',' })[10];		//参数
                string border = ab.Split(new char[] { ',' })[11];	//边框
                string playstyle = ab.Split(new char[] { ',' })[12];		//是否滚动
                string picvalign = ab.Split(new char[] { ',' })[13];		//滚动方向
                string picvalue = ab.Split(new char[] { ',' })[14];			//翻页速率
                string pichieght = ab.Split(new char[] { ',' })[15];		//容器高度
                string piclwidth = ab.Split(new char[] { ',' })[16];		//容器宽度
                string condition1 = "";
                // The flags must be exactly "True" (case-sensitive); any other text adds no
                // filter.
                if (picdowntype == "True")
                {
                    condition1 = " and hot='True' ";
                }
                if (commendtype == "True")
                {
                    condition1 += " and commend='True' ";
                }
                // A sortid of "0" means all categories; otherwise the category filter applies.
                if (sortid != "0")
                {
                    // The shared sortid, table and sortcondition fields are set before
                    // readchildsort() runs, and sortcondition is read only after that call, so
                    // whatever the call leaves in it is what filters the query.
                    this.sortid = int.Parse(sortid.ToString());
                    table = "downsort";
                    sortcondition = "and sortid=" + sortid + "";
                    readchildsort();
                    // spic<>'' keeps only downloads that have a picture, since every cell shows
                    // one.
                    condition = "where spic<>'' " + condition1 + " " + sortcondition;
                }
                else
                {
                    condition = "where spic<>''  " + condition1 + " ";
                }
                // Codes 0–5 sort by id, sj or looknumber, descending or ascending; any other code
                // adds no order by clause.
                if (ordertype == "0")
                {
                    condition += " order by id desc";
                }
                if (ordertype == "1")
                {

                    condition += " order by id asc";
                }
                if (ordertype == "2")
                {

                    condition += " order by sj desc";
                }
                if (ordertype == "3")
                {

                    condition += " order by sj asc";
                }
                if (ordertype == "4")
                {

                    condition += " order by looknumber desc";
                }
                if (ordertype == "5")
                {

                    condition += " order by looknumber asc";
                }
                // int.Parse makes a non-numeric count throw instead of reaching SQL; for example
                // shownumber "8" gives "select top 8 * from down where ...".
                string sqlone = "select top " + int.Parse(shownumber.ToString()) + " * from down " + condition + "";
                DataTable dt = new DataTable();
                dt = adaptersql(sqlone).Tables[0];
                //取得记录数
                int num = dt.Rows.Count;
                //是否滚动
                string downtablefour = "";
                if (playstyle == "True")
                {
                    // Opens the clipped scrolling box and the cell downtabletwo that holds the
                    // grid; the matching closing tags come from the direction branches further
                    // down.
                    downtablefour = "<div id=\"" + downtableone + "\" style=\"overflow:hidden;width:" + piclwidth + "px; height:" + pichieght + "px;color:#ffffff;\"> <table cellpadding=\"0\" cellspacing=\"0\" border=\"0\"> <tr><td id=\"" + downtabletwo + "\" valign=\"top\" align=\"center\">";
                }

                // parameter is placed as written into the table tag, so a tag can add any
                // attributes of its own.
                string downfilldn = "" + downtablefour + "<table " + parameter + " width='100%' cellpading='3' cellspacing='1' border='0'>";
                int downindex = 0;//记录数


                //行数
                int downtrnumber;
                // Ceiling division gives the number of rows, for example 7 records with 3 per row
                // gives 7/3 = 2 plus 1 for the remainder, so 3 rows. A filldn of "0" throws
                // DivideByZeroException.
                if (num % int.Parse(filldn) != 0)
                {
                    downtrnumber = (num / int.Parse(filldn)) + 1;
                }
                else
                {
                    downtrnumber = num / int.Parse(filldn);
                }

                for (int c = 0; c < downtrnumber; c++)
                {
                    downfilldn += "<tr>";
                    for (int tdi = 0; tdi < int.Parse(filldn); tdi++)
                    {
                        // Positions past the last record get no cell, so the last row can be
                        // shorter than filldn cells.
                        if (downindex < num)
                        {
                            string target = "";
                            string imgw = "";
                            string imgh = "";
                            if (method == "1")
                            {
                                target = "target='_blank'";
                            }
                            // A width or height of "0" omits that attribute, so the browser uses
                            // the image's own size on that side.
                            if (imgwidth != "0")
                            {
                                imgw = "width='" + imgwidth + "'";
                            }
                            if (imgheight != "0")
                            {
                                imgh = "height='" + imgheight + "'";
                            }
                            // A title length of 0 gives an image-only cell linking to
                            // down-{id}.aspx.
                            if (catalog == "0")
                            {
                                downfilldn = downfilldn + "<td><a href='down-" + dt.Rows[downindex]["id"].ToString() + ".aspx' " + target + "><img " + imgw + " " + imgh + " " + border + " src='" + dt.Rows[downindex]["spic"].ToString() + "' /></a></td>";

                            }
                            else
                            {

                                // The cn branch uses the name column and cndirectory; the en
                                // branch uses enname and endirectory. For any other language, a
                                // titled cell is not written for that record.
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    // With html=yes in the request, links point to the static page
                                    // /{directory}/down/down-{id}{kzm}; otherwise they point to
                                    // the dynamic down-{id}.aspx.
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        // PadRight(200) pads the title so Remove(catalog) can cut
                                        // it to exactly catalog characters even when it is
                                        // shorter. For example, "abc" with catalog 10 becomes
                                        // "abc" plus 7 spaces. A catalog above 200 throws.
                                        downfilldn = downfilldn + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/" + cndirectory + "/down/down-" + dt.Rows[downindex]["id"].ToString() + "" + kzm + "' " + target + "><img " + imgw + " " + imgh + " " + border + " src='" + dt.Rows[downindex]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='/" + cndirectory + "/down/down-" + dt.Rows[downindex]["id"].ToString() + "" + kzm + "'>" + dt.Rows[downindex]["name"].ToString().PadRight(200).Remove(int.Parse(catalog)) + "</a></td></tr></table></td>";

                                    }
                                    else
                                    {
                                        downfilldn = downfilldn + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='down-" + dt.Rows[downindex]["id"].ToString() + ".aspx' " + target + "><img " + imgw + " " + imgh + " " + border + " src='" + dt.Rows[downindex]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='down-" + dt.Rows[downindex]["id"].ToString() + ".aspx'>" + dt.Rows[downindex]["name"].ToString().PadRight(200).Remove(int.Parse(catalog)) + "</a></td></tr></table></td>";

                                    }
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        downfilldn = downfilldn + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/" + endirectory + "/down/down-" + dt.Rows[downindex]["id"].ToString() + "" + kzm + "' " + target + "><img " + imgw + " " + imgh + " " + border + " src='" + dt.Rows[downindex]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='/" + endirectory + "/down/down-" + dt.Rows[downindex]["id"].ToString() + "" + kzm + "'>" + dt.Rows[downindex]["enname"].ToString().PadRight(200).Remove(int.Parse(catalog)) + "</a></td></tr></table></td>";

                                    }
                                    else
                                    {
                                        downfilldn = downfilldn + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='down-" + dt.Rows[downindex]["id"].ToString() + ".aspx' " + target + "><img " + imgw + " " + imgh + " " + border + " src='" + dt.Rows[downindex]["spic"].ToString() + "' /></a></td></tr><tr><td align='center'><a href='down-" + dt.Rows[downindex]["id"].ToString() + ".aspx'>" + dt.Rows[downindex]["enname"].ToString().PadRight(200).Remove(int.Parse(catalog)) + "</a></td></tr></table></td>";

                                    }
                                }
                            }
                        }

                        // The index advances for every position, filled or not, so it stays equal
                        // to row × filldn + column.
                        downindex++;
                    }
                }
                downfilldn = downfilldn + "<tr>";
                downfilldn = downfilldn + "</table>";
                string playstyles = "";
                //滚动图片
                if (playstyle == "True")
                {
                    //判断滚动方向
                    if (picvalign == "left")
                    {
                        // Closes the grid cell and adds an empty cell downtablethree beside it
                        // (below it for up and down). The script fills that cell with a copy of
                        // the grid so the strip looks unbroken while it wraps.
                        playstyles = playstyles + "</td><td id=\"" + downtablethree + "\" valign=\"top\"></td></tr></table></div>";
                        playstyles += "\n<script>";
                        // picvalue is the setInterval delay in milliseconds, so a larger value
                        // moves the strip more slowly.
                        playstyles += "\nvar speed" + downtableone + "=" + int.Parse(picvalue) + "//速度数值越大速度越慢 ";
                        // The script reaches elements through their id names as global variables,
                        // which is why the ids built above must be unique on the page.
                        playstyles = playstyles + "\n" + downtablethree + ".innerHTML=" + downtabletwo + ".innerHTML ";
                        playstyles = playstyles + "\nfunction Marquee" + downtableone + "(){";
                        // Moving left, scrollLeft grows by 1 each tick; once it has passed the
                        // width of the copy, it jumps back by that width, so the copy sits where
                        // the original started.
                        playstyles = playstyles + "\nif(" + downtablethree + ".offsetWidth-" + downtableone + ".scrollLeft<=0)";
                        playstyles = playstyles + "\n" + downtableone + ".scrollLeft-=" + downtablethree + ".offsetWidth";
                        playstyles += "\nelse{";
                        playstyles = playstyles + "\n" + downtableone + ".scrollLeft++";
                        playstyles += "\n}";
                        playstyles += "\n}";
                    }
                    //判断滚动方向
                    if (picvalign == "right")
                    {
                        playstyles = playstyles + "</td><td id=\"" + downtablethree + "\" valign=\"top\"></td></tr></table></div>";
                        playstyles += "\n<script>";
                        playstyles += "\nvar speed" + downtableone + "=" + int.Parse(picvalue) + "//速度数值越大速度越慢 ";
                        playstyles = playstyles + "\n" + downtablethree + ".innerHTML=" + downtabletwo + ".innerHTML ";
                        playstyles = playstyles + "\nfunction Marquee" + downtableone + "(){";
                        // Moving right runs the other way: scrollLeft shrinks by 1, and at 0 it
                        // jumps forward by the copy's width.
                        playstyles = playstyles + "\nif(" + downtableone + ".scrollLeft<=0)";
                        playstyles = playstyles + "\n" + downtableone + ".scrollLeft+=" + downtablethree + ".offsetWidth";
                        playstyles += "\nelse{";
                        playstyles = playstyles + "\n" + downtableone + ".scrollLeft--";
                        playstyles += "\n}";
                        playstyles += "\n}";
                    }
                    //判断滚动方向
                    if (picvalign == "up")
                    {
                        playstyles = playstyles + "</td></tr><tr><td id=\"" + downtablethree + "\" valign=\"top\"></td></tr></table></div>";
                        playstyles += "\n<script>";
                        playstyles += "\nvar speed" + downtableone + "=" + int.Parse(picvalue) + "//速度数值越大速度越慢 ";
                        playstyles = playstyles + "\n" + downtablethree + ".innerHTML=" + downtabletwo + ".innerHTML ";
                        playstyles = playstyles + "\nfunction Marquee" + downtableone + "(){";
                        // Moving up works like moving left, using heights and scrollTop, but tests
                        // against the original cell downtabletwo.
                        playstyles = playstyles + "\nif(" + downtabletwo + ".offsetHeight-" + downtableone + ".scrollTop<=0)";
                        playstyles = playstyles + "\n" + downtableone + ".scrollTop-=" + downtablethree + ".offsetHeight";
                        playstyles += "\nelse{";
                        playstyles = playstyles + "\n" + downtableone + ".scrollTop++";
                        playstyles += "\n}";
                        playstyles += "\n}";
                    }
                    //判断滚动方向
                    if (picvalign == "down")
                    {
                        playstyles = playstyles + "</td></tr><tr><td id=\"" + downtablethree + "\" valign=\"top\"></td></tr></table></div>";
                        playstyles += "\n<script>";
                        playstyles += "\nvar speed" + downtableone + "=" + int.Parse(picvalue) + "//速度数值越大速度越慢 ";
                        playstyles = playstyles + "\n" + downtablethree + ".innerHTML=" + downtabletwo + ".innerHTML ";
                        playstyles = playstyles + "\nfunction Marquee" + downtableone + "(){";
                        // Moving down mirrors moving right on the vertical axis.
                        playstyles = playstyles + "\nif(" + downtableone + ".scrollTop<=0)";
                        playstyles = playstyles + "\n" + downtableone + ".scrollTop+=" + downtablethree + ".offsetHeight";
                        playstyles += "\nelse{";
                        playstyles = playstyles + "\n" + downtableone + ".scrollTop--";
                        playstyles += "\n}";
                        playstyles += "\n}";
                    }

                    // Starts the timer and keeps its handle in MyMar plus the id, so the mouseover
                    // handler can stop the same timer.
                    playstyles = playstyles + "\nvar MyMar" + downtableone + "=setInterval(Marquee" + downtableone + ",speed" + downtableone + ")";
                    // Hovering over the box pauses scrolling, and leaving it starts a new timer
                    // with the same delay.
                    playstyles = playstyles + "\n" + downtableone + ".onmouseover=function() {clearInterval(MyMar" + downtableone + ")}";
                    playstyles = playstyles + "\n" + downtableone + ".onmouseout=function() {MyMar" + downtableone + "=setInterval(Marquee" + downtableone + ",speed" + downtableone + ")}";
                    playstyles += "\n</script>";
                }

                downfilldn = downfilldn + playstyles;
                // Replace swaps every occurrence of this exact tag text, so a later identical tag
                // is already replaced when its own match is reached.
                templethtml = templethtml.Replace(a.ToString(), downfilldn);
            }
        }


    }
}
