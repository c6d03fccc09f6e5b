/*
 * Expands two kinds of placeholder tags in the shared templethtml string into generated markup:
 * {$picjob(...)} tags become a grid of linked job pictures, optionally inside a script-driven
 * scrolling box, and {$nflash(...)} tags become a script that writes out an embedded /focus.swf
 * slideshow fed with news pictures, titles and links. Both methods find the tags with a regex over
 * the current template and split the text between the first ( and the last )} on commas into
 * positional settings. From these they build a where clause in the shared condition field,
 * optionally narrowed through readchildsort, then run a select top N query and replace the tag
 * text in templethtml with the result. Any exception while handling one tag is swallowed, so that
 * tag stays in the template unchanged and the loop goes on to the next one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Web.Caching;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace valtaria
{
    public partial class database
    {

        #region  内置将任务清单转成JAVASCRIPT代码
        /// <summary>
        /// Rewrites templethtml in place, so it must run after the template is loaded. The argument
        /// list is positional: 0 sort id, 1 order code, 2 hot, 3 commend, 4 row count, 5 columns, 6
        /// caption length, 7 image width, 8 image height, 9 target, 10 extra attributes, 12 scroll
        /// on, 13 scroll direction, 14 scroll interval, 15 box height, 16 box width. Note that box
        /// height comes before box width.
        /// </summary>
        public void jobpic()
        {
            //匹配规则
            string regexstr = @"(\{\$picjob)([\S\t]*?)(\})";
            // The lazy body stops at the first }, and [\S\t] excludes spaces and newlines, so a
            // tag that contains a space does not match and stays in the page as written.
            Regex regex = new Regex(regexstr, RegexOptions.IgnoreCase);
            // The collection is taken from the template as it is now; later Replace calls build
            // new strings, so they do not disturb the matches being iterated.
            MatchCollection matches = regex.Matches(templethtml);
            //声明变量
            string jobtableone = "jobtableone";
            string jobtabletwo = "jobtabletwo";
            string jobtablethree = "jobtablethree";
            //循环读取匹配
            foreach (Match matche in matches)
            {
                try
                {
                    // One "i" is added per tag, before anything can fail, so every tag gets its
                    // own ids and script names: the first tag uses jobtableonei, the second
                    // jobtableoneii. This keeps two scrolling boxes on one page from sharing
                    // variables.
                    jobtableone += "i";
                    jobtabletwo += "i";
                    jobtablethree += "i";
                    string mystr;
                    // Takes the text between the first ( and the last )}, so
                    // {$picjob(0,2,True,...)} yields 0,2,True,... A tag with fewer than 17 comma
                    // fields throws on the indexing below and is left unexpanded.
                    mystr = matche.Value.Substring(matche.Value.IndexOf("(") + 1, matche.Value.LastIndexOf(")}") - matche.Value.IndexOf("(") - 1);
                    string mysortid = mystr.Split(',')[0];
                    string mypaixun = mystr.Split(',')[1];
                    string myhot = mystr.Split(',')[2];
                    string mycommend = mystr.Split(',')[3];
                    string mycolumn = mystr.Split(',')[5];
                    string myjxnumber = mystr.Split(',')[4];
                    string mylookpic = mystr.Split(',')[6];
                    string mywidth = mystr.Split(',')[7];
                    string myheight = mystr.Split(',')[8];
                    string mytarget = mystr.Split(',')[9];
                    string mystyle = mystr.Split(',')[10];
                    string mymoveoff = mystr.Split(',')[11];
                    string mymovespeed = mystr.Split(',')[14];
                    string mymovebox = mystr.Split(',')[12];
                    string mymovetype = mystr.Split(',')[13];
                    string mymovewidth = mystr.Split(',')[16];
                    string mymoveheight = mystr.Split(',')[15];
                    string myorstr = "";

                    // Only the exact, case-sensitive string True adds a filter; with both flags
                    // True the clause gains and hot='True' and commend='True'.
                    if (myhot == "True")
                    {
                        myorstr = " and hot='True' ";
                    }
                    if (mycommend == "True")
                    {
                        myorstr += " and commend='True' ";
                    }

                    // Sort id 0 means no category filter. Otherwise sortid, table and
                    // sortcondition are set before readchildsort runs, and sortcondition is read
                    // after it, so whatever that call leaves in the field ends up in the where
                    // clause. A non-numeric id throws here and the tag stays unexpanded.
                    if (mysortid != "0")
                    {
                        sortid = int.Parse(mysortid.ToString());
                        table = "jobsort";
                        sortcondition = "and sortid=" + mysortid + "";
                        readchildsort();//找到下级类别一集分类
                        //根据的条件进行查询
                        condition = "where spic<>'' " + myorstr + " " + sortcondition;
                    }
                    else
                    {
                        condition = "where spic<>''  " + myorstr + " ";
                    }
                    // Order codes 0 to 5 pick id, sj or looknumber, each descending then
                    // ascending; any other code adds no order by, leaving row order to the
                    // database.
                    if (mypaixun == "0")
                    {
                        condition = condition + " order by id desc";
                    }
                    if (mypaixun == "1")
                    {
                        condition = condition + " order by id asc";
                    }
                    if (mypaixun == "2")
                    {
                        condition = condition + " order by sj desc";
                    }
                    if (mypaixun == "3")
                    {
                        condition = condition + " order by sj asc";
                    }
                    if (mypaixun == "4")
                    {
                        condition = condition + " order by looknumber desc";
                    }
                    if (mypaixun == "5")
                    {
                        condition = condition + " order by looknumber asc";
                    }

                    // int.Parse forces the top count to a number, so a non-numeric count throws
                    // and the tag is left as is. The first table returned by adaptersql holds the
                    // rows.
                    string sql = "select top " + int.Parse(myjxnumber.ToString()) + " * from job " + condition + "";
                    DataTable myrdsp = new DataTable();
                    myrdsp = adaptersql(sql).Tables[0];
                    int rdspnumber = myrdsp.Rows.Count;
                    //图片轮播方式
                    string twoshow = "";
                    // With scrolling on, the grid opens inside a fixed-size, overflow-hidden div
                    // and a table whose first cell holds the grid; rollbox later closes this cell
                    // and adds the copy cell.
                    if (mymovebox == "True")
                    {
                        twoshow = "<div id=\"" + jobtableone + "\" style=\"overflow:hidden;width:" + mymovewidth + "px; height:" + mymoveheight + "px;color:#ffffff;\"> <table cellpadding=\"0\" cellspacing=\"0\" border=\"0\"> <tr><td id=\"" + jobtabletwo + "\" valign=\"top\" align=\"center\">";
                    }
                    // mystyle is inserted as-is into the table tag and later into each img tag, so
                    // it is expected to be a whole attribute string such as class='x'.
                    string onlyjxhtml = "" + twoshow + "<table " + mystyle + " width='100%' cellpading='3' cellspacing='1' border='0'>";
                    int newi = 0;

                    int iswhile;//外循环
                    // The row count is the ceiling of results over columns: 7 results in 3 columns
                    // gives 7 % 3 = 1, so 7 / 3 + 1 = 3 rows. A column count of 0 throws
                    // DivideByZeroException and the tag is skipped.
                    if (rdspnumber % int.Parse(mycolumn) != 0)
                    {
                        iswhile = rdspnumber / int.Parse(mycolumn) + 1;
                    }
                    else
                    {
                        iswhile = rdspnumber / int.Parse(mycolumn);
                    }

                    for (int k = 0; k < iswhile; k++)
                    {
                        onlyjxhtml = onlyjxhtml + "<tr>";

                        for (int j = 0; j < int.Parse(mycolumn); j++)//内循环
                        {
                            // Slots past the result count write nothing, so with 7 results in 3
                            // columns the third row holds a single td.
                            if (newi < rdspnumber)//小于显示数
                            {
                                string targetstr = "";
                                string widthstr = "";
                                string heightstr = "";
                                // Only target code 1 adds target='_blank'. A width or height of 0
                                // omits that attribute, so the browser uses the image's own size.
                                if (mytarget == "1")
                                {
                                    targetstr = "target='_blank'";
                                }
                                if (mywidth != "0")
                                {
                                    widthstr = "width='" + mywidth + "'";
                                }
                                if (myheight != "0")
                                {
                                    heightstr = "height='" + myheight + "'";
                                }

                                // A caption length of 0 renders a bare linked image, and any other
                                // value renders the image above a centered name link; the two
                                // tests are complementary, so exactly one runs.
                                if (mylookpic == "0")
                                {
                                    onlyjxhtml = onlyjxhtml + "<td><a href='job-" + myrdsp.Rows[newi]["id"] + ".aspx' " + targetstr + "><img " + widthstr + " " + heightstr + " " + mystyle + " src='" + myrdsp.Rows[newi]["spic"] + "' /></a></td>";
                                }
                                if (mylookpic != "0")
                                {
                                    // The cn and en branches are separate tests, and a session
                                    // value matching neither adds no cell for this result while
                                    // newi still advances. cn captions use the name column and en
                                    // captions use enname.
                                    if (System.Web.HttpContext.Current.Session["language"] == "cn")
                                    {
                                        // When the html request value is yes, links are absolute
                                        // paths under the language directory ending in kzm, such
                                        // as /{cndirectory}/job/job-12{kzm}. Otherwise they are
                                        // relative links such as job-12.aspx.
                                        if (System.Web.HttpContext.Current.Request["html"] == "yes")
                                        {
                                            // PadRight(200).Remove(n) cuts or pads the name to
                                            // exactly n characters. With n = 4, Welder becomes
                                            // Weld; with n = 10 it becomes Welder plus four
                                            // spaces. An n above 200 makes Remove throw and leaves
                                            // the tag unexpanded.
                                            onlyjxhtml = onlyjxhtml + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/" + cndirectory + "/job/job-" + myrdsp.Rows[newi]["id"] + "" + kzm + "' " + targetstr + "><img " + widthstr + " " + heightstr + " " + mystyle + " src='" + myrdsp.Rows[newi]["spic"] + "' /></a></td></tr><tr><td align='center'><a href='/" + cndirectory + "/job/job-" + myrdsp.Rows[newi]["id"] + "" + kzm + "'>" + myrdsp.Rows[newi]["name"].ToString().PadRight(200).Remove(int.Parse(mylookpic)) + "</a></td></tr></table></td>";
                                        }
                                        else
                                        {
                                            onlyjxhtml = onlyjxhtml + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='job-" + myrdsp.Rows[newi]["id"] + ".aspx' " + targetstr + "><img " + widthstr + " " + heightstr + " " + mystyle + " src='" + myrdsp.Rows[newi]["spic"] + "' /></a></td></tr><tr><td align='center'><a href='job-" + myrdsp.Rows[newi]["id"] + ".aspx'>" + myrdsp.Rows[newi]["name"].ToString().PadRight(200).Remove(int.Parse(mylookpic)) + "</a></td></tr></table></td>";
                                        }

                                    }
                                    if (System.Web.HttpContext.Current.Session["language"] == "en")
                                    {
                                        if (System.Web.HttpContext.Current.Request["html"] == "yes")
                                        {
                                            onlyjxhtml = onlyjxhtml + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='/" + endirectory + "/job/job-" + myrdsp.Rows[newi]["id"] + "" + kzm + "' " + targetstr + "><img " + widthstr + " " + heightstr + " " + mystyle + " src='" + myrdsp.Rows[newi]["spic"] + "' /></a></td></tr><tr><td align='center'><a href='/" + endirectory + "/job/job-" + myrdsp.Rows[newi]["id"] + "" + kzm + "'>" + myrdsp.Rows[newi]["enname"].ToString().PadRight(200).Remove(int.Parse(mylookpic)) + "</a></td></tr></table></td>";
                                        }
                                        else
                                        {
                                            onlyjxhtml = onlyjxhtml + "<td><table cellpadding='3' cellspacing='1' border='0'><tr><td><a href='job-" + myrdsp.Rows[newi]["id"] + ".aspx' " + targetstr + "><img " + widthstr + " " + heightstr + " " + mystyle + " src='" + myrdsp.Rows[newi]["spic"] + "' /></a></td></tr><tr><td align='center'><a href='job-" + myrdsp.Rows[newi]["id"] + ".aspx'>" + myrdsp.Rows[newi]["enname"].ToString().PadRight(200).Remove(int.Parse(mylookpic)) + "</a></td></tr></table></td>";
                                        }
                                    }
                                }
                            }
                            // newi advances for every slot, filled or not, and is the only index
                            // into myrdsp across rows.
                            newi++;
                        }

                    }
                    onlyjxhtml = onlyjxhtml + "<tr>";
                    onlyjxhtml = onlyjxhtml + "</table>";
                    string rollbox = "";
                    //判断滚动方式
                    if (mymovebox == "True")
                    {
                        // Every direction writes the copy cell and the same script prelude. Left
                        // and right put that cell beside the content in the same row, while up and
                        // down put it in a new row beneath. The script copies the content cell's
                        // innerHTML into it, so the strip looks continuous while it scrolls.
                        if (mymovetype == "left")
                        {
                            rollbox = rollbox + "</td><td id=\"" + jobtablethree + "\" valign=\"top\"></td></tr></table></div>";
                            rollbox = rollbox + "\n<script>";
                            // The speed value is parsed as an integer and later passed as the
                            // setInterval delay in milliseconds; each tick moves the box by one
                            // pixel.
                            rollbox = rollbox + "\nvar speed" + jobtableone + "=" + int.Parse(mymovespeed) + "//速度数值越大速度越慢 ";
                            rollbox = rollbox + "\n" + jobtablethree + ".innerHTML=" + jobtabletwo + ".innerHTML ";
                            rollbox = rollbox + "\nfunction Marquee" + jobtableone + "(){";
                            // In a left scroll, scrollLeft grows by one per tick. Once it reaches
                            // the copy's width, the copy sits exactly where the original started,
                            // so subtracting that width jumps back with no visible change: with a
                            // 600px copy, scrollLeft 600 becomes 0.
                            rollbox = rollbox + "\nif(" + jobtablethree + ".offsetWidth-" + jobtableone + ".scrollLeft<=0)";
                            rollbox = rollbox + "\n" + jobtableone + ".scrollLeft-=" + jobtablethree + ".offsetWidth";
                            rollbox = rollbox + "\nelse{";
                            rollbox = rollbox + "\n" + jobtableone + ".scrollLeft++";
                            rollbox = rollbox + "\n}";
                            rollbox = rollbox + "\n}";
                        }
                        if (mymovetype == "right")
                        {
                            rollbox = rollbox + "</td><td id=\"" + jobtablethree + "\" valign=\"top\"></td></tr></table></div>";
                            rollbox = rollbox + "\n<script>";
                            rollbox = rollbox + "\nvar speed" + jobtableone + "=" + int.Parse(mymovespeed) + "//速度数值越大速度越慢 ";
                            rollbox = rollbox + "\n" + jobtablethree + ".innerHTML=" + jobtabletwo + ".innerHTML ";
                            rollbox = rollbox + "\nfunction Marquee" + jobtableone + "(){";
                            // A right scroll runs the other way: scrollLeft falls by one per tick
                            // and, on reaching 0, jumps forward by the copy's width to the
                            // matching position.
                            rollbox = rollbox + "\nif(" + jobtableone + ".scrollLeft<=0)";
                            rollbox = rollbox + "\n" + jobtableone + ".scrollLeft+=" + jobtablethree + ".offsetWidth";
                            rollbox = rollbox + "\nelse{";
                            rollbox = rollbox + "\n" + jobtableone + ".scrollLeft--";
                            rollbox = rollbox + "\n}";
                            rollbox = rollbox + "\n}";
                        }

                        if (mymovetype == "up")
                        {
                            rollbox = rollbox + "</td></tr><tr><td id=\"" + jobtablethree + "\" valign=\"top\"></td></tr></table></div>";
                            rollbox = rollbox + "\n<script>";
                            rollbox = rollbox + "\nvar speed" + jobtableone + "=" + int.Parse(mymovespeed) + "//速度数值越大速度越慢 ";
                            rollbox = rollbox + "\n" + jobtablethree + ".innerHTML=" + jobtabletwo + ".innerHTML ";
                            rollbox = rollbox + "\nfunction Marquee" + jobtableone + "(){";
                            // An up scroll tests against the content cell's height instead of the
                            // copy's; after the innerHTML copy both cells hold the same markup.
                            rollbox = rollbox + "\nif(" + jobtabletwo + ".offsetHeight-" + jobtableone + ".scrollTop<=0)";
                            rollbox = rollbox + "\n" + jobtableone + ".scrollTop-=" + jobtablethree + ".offsetHeight";
                            rollbox = rollbox + "\nelse{";
                            rollbox = rollbox + "\n" + jobtableone + ".scrollTop++";
                            rollbox = rollbox + "\n}";
                            rollbox = rollbox + "\n}";
                        }
                        if (mymovetype == "down")
                        {
                            rollbox = rollbox + "</td></tr><tr><td id=\"" + jobtablethree + "\" valign=\"top\"></td></tr></table></div>";
                            rollbox = rollbox + "\n<script>";
                            rollbox = rollbox + "\nvar speed" + jobtableone + "=" + int.Parse(mymovespeed) + "//速度数值越大速度越慢 ";
                            rollbox = rollbox + "\n" + jobtablethree + ".innerHTML=" + jobtabletwo + ".innerHTML ";
                            rollbox = rollbox + "\nfunction Marquee" + jobtableone + "(){";
                            // A down scroll mirrors the right scroll: scrollTop falls and wraps
                            // forward by the copy's height when it reaches 0.
                            rollbox = rollbox + "\nif(" + jobtableone + ".scrollTop<=0)";
                            rollbox = rollbox + "\n" + jobtableone + ".scrollTop+=" + jobtablethree + ".offsetHeight";
                            rollbox = rollbox + "\nelse{";
                            rollbox = rollbox + "\n" + jobtableone + ".scrollTop--";
                            rollbox = rollbox + "\n}";
                            rollbox = rollbox + "\n}";
                        }
                        // The timer handle is stored per tag, so mouseover stops only this box's
                        // timer and mouseout starts a fresh one; other boxes keep scrolling.
                        rollbox = rollbox + "\nvar MyMar" + jobtableone + "=setInterval(Marquee" + jobtableone + ",speed" + jobtableone + ")";
                        rollbox = rollbox + "\n" + jobtableone + ".onmouseover=function() {clearInterval(MyMar" + jobtableone + ")}";
                        rollbox = rollbox + "\n" + jobtableone + ".onmouseout=function() {MyMar" + jobtableone + "=setInterval(Marquee" + jobtableone + ",speed" + jobtableone + ")}";
                        rollbox = rollbox + "\n</script>";

                    }

                    //转成滚动HTML
                    onlyjxhtml = onlyjxhtml + rollbox;
                    // Replace swaps every identical copy of the tag text at once. A later
                    // identical match then finds nothing to replace, so all duplicates receive the
                    // first copy's markup and ids.
                    templethtml = templethtml.Replace(matche.ToString(), onlyjxhtml);
                }
                catch { }
            }
        }
        #endregion

        #region  转焦点图片JAVASCRIPT代码
        /// <summary>
        /// Follows the same steps as jobpic but reads news rows and emits a slideshow script. The
        /// positional arguments are 0 sort id, 1 order code, 2 hot, 3 commend, 4 row count, 5
        /// width, 6 height, 7 title length, so a tag needs at least 8 comma fields.
        /// </summary>
        public void newsflash()
        {
            //匹配规则
            string regexstr = @"(\{\$nflash)([\S\t]*?)(\})";
            Regex regex = new Regex(regexstr, RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(templethtml);
            //循环读取匹配

            foreach (Match matche in matches)
            {
                try
                {
                    //读取配置信息
                    string mystr;
                    // {$nflash(0,2,True,False,5,300,200,20)} yields no category filter, order by
                    // sj desc, hot rows only, top 5, a 300 by 200 area, and titles cut to 20
                    // characters.
                    mystr = matche.Value.Substring(matche.Value.IndexOf("(") + 1, matche.Value.LastIndexOf(")}") - matche.Value.IndexOf("(") - 1);
                    string mysortid = mystr.Split(',')[0];
                    string mypaixun = mystr.Split(',')[1];
                    string myhot = mystr.Split(',')[2];
                    string mycommend = mystr.Split(',')[3];
                    string myjxnumber = mystr.Split(',')[4];
                    string mywidth = mystr.Split(',')[5];
                    string myheight = mystr.Split(',')[6];
                    string mystrlength = mystr.Split(',')[7];
                    string myorstr = "";

                    if (myhot == "True")
                    {
                        myorstr = " and hot='True' ";
                    }
                    if (mycommend == "True")
                    {
                        myorstr += " and commend='True' ";
                    }

                    // Same category narrowing as jobpic, but with the newssort table.
                    if (mysortid != "0")
                    {
                        sortid = int.Parse(mysortid.ToString());
                        table = "newssort";
                        sortcondition = "and sortid=" + mysortid + "";
                        readchildsort();//找到下级类别一集分类
                        //根据的条件进行查询
                        condition = "where spic<>'' " + myorstr + " " + sortcondition;
                    }
                    else
                    {
                        condition = "where spic<>'' " + myorstr + " ";
                    }
                    if (mypaixun == "0")
                    {
                        condition = condition + " order by id desc";
                    }
                    if (mypaixun == "1")
                    {
                        condition = condition + " order by id asc";
                    }
                    if (mypaixun == "2")
                    {
                        condition = condition + " order by sj desc";
                    }
                    if (mypaixun == "3")
                    {
                        condition = condition + " order by sj asc";
                    }
                    if (mypaixun == "4")
                    {
                        condition = condition + " order by looknumber desc";
                    }
                    if (mypaixun == "5")
                    {
                        condition = condition + " order by looknumber asc";
                    }

                    // The same query runs twice. The reader supplies the rows written into the
                    // script, and the DataTable supplies only the row count that bounds the joined
                    // lists below.
                    string sql = "select top " + int.Parse(myjxnumber.ToString()) + " * from news " + condition + "";
                    OleDbDataReader adapterrd = readsql(sql);
                    DataTable myrdsp = new DataTable();
                    myrdsp = adaptersql(sql).Tables[0];

                    string scode = "<a target='_self' href='javascript:goUrl()'><span class='f14b'>\n<script type='text/javascript'>";

                    // numberone names the variables for the current row (imgUrl1, imgtext1,
                    // imgLink1, ...). numbertwo runs one ahead and decides whether the next name
                    // joins the lists.
                    int numberone = 1;
                    int numbertwo = 1;

                    // These hold script expressions, not values: with three rows, pics ends as
                    // imgUrl1+"|"+imgUrl2+"|"+imgUrl3, which the browser evaluates into one
                    // pipe-separated string.
                    string imgUrls = "imgUrl1";
                    string imgtexts = "imgtext1";
                    string imgLinks = "imgLink1";
                    while (adapterrd.Read())
                    {
                        if (System.Web.HttpContext.Current.Session["language"] == "cn")
                        {
                            if (System.Web.HttpContext.Current.Request["html"] == "yes")
                            {
                                // Values pass through escapejsvalue because they sit inside
                                // double-quoted script strings. Titles come from titlel (cn) or
                                // entitlel (en) and are cut or padded to the title length as in
                                // jobpic. Links are wrapped in escape() because they travel inside
                                // FlashVars.
                                scode = scode + "\nimgUrl" + numberone + "=\"" + escapejsvalue(adapterrd["spic"].ToString()) + "\";\nimgtext" + numberone + "=\"" + escapejsvalue(adapterrd["titlel"].ToString().PadRight(200).Remove(int.Parse(mystrlength))) + "\";\nimgLink" + numberone + "=escape(\"/" + cndirectory + "/news/news-" + adapterrd["id"].ToString() + "" + kzm + "\");";
                            }
                            else
                            {
                                scode = scode + "\nimgUrl" + numberone + "=\"" + escapejsvalue(adapterrd["spic"].ToString()) + "\";\nimgtext" + numberone + "=\"" + escapejsvalue(adapterrd["titlel"].ToString().PadRight(200).Remove(int.Parse(mystrlength))) + "\";\nimgLink" + numberone + "=escape(\"news-" + adapterrd["id"].ToString() + ".aspx\");";

                            }
                        }
                        if (System.Web.HttpContext.Current.Session["language"] == "en")
                        {
                            if (System.Web.HttpContext.Current.Request["html"] == "yes")
                            {
                                scode = scode + "\nimgUrl" + numberone + "=\"" + escapejsvalue(adapterrd["spic"].ToString()) + "\";\nimgtext" + numberone + "=\"" + escapejsvalue(adapterrd["entitlel"].ToString().PadRight(200).Remove(int.Parse(mystrlength))) + "\";\nimgLink" + numberone + "=escape(\"/" + endirectory + "/news/news-" + adapterrd["id"].ToString() + "" + kzm + "\");";
                            }
                            else
                            {
                                scode = scode + "\nimgUrl" + numberone + "=\"" + escapejsvalue(adapterrd["spic"].ToString()) + "\";\nimgtext" + numberone + "=\"" + escapejsvalue(adapterrd["entitlel"].ToString().PadRight(200).Remove(int.Parse(mystrlength))) + "\";\nimgLink" + numberone + "=escape(\"news-" + adapterrd["id"].ToString() + ".aspx\");";

                            }

                        }
                        numberone++;
                        numbertwo++;
                        // The DataTable's row count stops the lists from naming a variable past
                        // the last row: after the third of three rows, numbertwo is 4 and nothing
                        // is appended. The links list joins with " | ", spaces included, while the
                        // others use a plain |.
                        if (numbertwo <= myrdsp.Rows.Count)//累加路径
                        {
                            imgUrls = imgUrls + "+\"|\"+imgUrl" + numbertwo + "";
                            imgLinks = imgLinks + "+\" | \"+imgLink" + numbertwo + "";
                            imgtexts = imgtexts + "+\"|\"+imgtext" + numbertwo + "";
                        }
                    }
                    string texts;//文字显示高度
                    // A title length of 0 hides the caption strip by giving it 0 height; otherwise
                    // the strip is 16, so a 300 by 200 focus area becomes a movie 216 high.
                    if (mystrlength == "0")
                    {
                        texts = "0";
                    }
                    else
                    {
                        texts = "16";
                    }
                    // Width and height go into the script as written in the tag, so they must be
                    // plain numbers for the sum in swf_height to work.
                    scode = scode + " \nvar focus_width=" + mywidth + " \nvar focus_height=" + myheight + " \nvar text_height=" + texts + " \nvar swf_height = focus_height+text_height";
                    scode = scode + " \nvar pics=" + imgUrls + "";
                    scode = scode + " \nvar links=" + imgLinks + "";
                    scode = scode + " \nvar texts=" + imgtexts + "";
                    // The movie is written both as an object with params and as a nested embed
                    // carrying the same FlashVars and size, so whichever element the browser
                    // handles gets the settings.
                    scode = scode + " \ndocument.write('<object classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"http://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,0,0\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\">');";
                    scode = scode + " \ndocument.write('<param name=\"allowScriptAccess\" value=\"sameDomain\"><param name=\"movie\" value=\"/focus.swf\"><param name=\"quality\" value=\"high\"><param name=\"bgcolor\" value=\"#F0F0F0\">');";
                    scode = scode + " \ndocument.write('<param name=\"menu\" value=\"false\"><param name=wmode value=\"opaque\">');";
                    scode = scode + " \ndocument.write('<param name=\"FlashVars\" value=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\">');";
                    scode = scode + " \ndocument.write('<embed src=\"/focus.swf\" wmode=\"opaque\" FlashVars=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\" menu=\"false\" bgcolor=\"#ffffff\" quality=\"high\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\" allowScriptAccess=\"sameDomain\" type=\"application/x-shockwave-flash\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" />');";
                    scode = scode + " \ndocument.write('</object>');</script></span></a>";
                    // As in jobpic, every identical copy of the tag text is replaced at once.
                    templethtml = templethtml.Replace(matche.ToString(), scode);
                    adapterrd.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Escapes backslashes first, then double quotes, for use inside a double-quoted script
        /// string. The order matters: escaping quotes first would let the next step double the
        /// backslashes it added. With backslashes first, a"b\c becomes a\"b\\c.
        /// </summary>
        private static string escapejsvalue(string value)
        {
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
        #endregion
    }
}
