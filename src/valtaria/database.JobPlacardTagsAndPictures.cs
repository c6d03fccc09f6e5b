/*
 * Expands two kinds of template tags in the shared templethtml string into HTML lists, and makes
 * new picture files from uploaded ones. job and placard each find every tag of their kind and read
 * a comma-separated parameter list from between the parentheses. Each then queries the job or
 * placard table and replaces the tag text with a built table. job relies on readchildsort, which
 * recursively appends nested sub-category ids to the shared sortcondition field, so table, sortid
 * and sortcondition must be set before it is called. makepic, makewaterfont and makewaterpic read
 * the comma-separated values of the picwater row, load a file resolved through Server.MapPath,
 * write a new file into UpFile and return its site path; downpic fetches a remote picture into
 * UpFile.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net;
namespace valtaria
{
      public partial class database
      {
        #region 函数
        #region 调用就业资讯信息
        public void job()
        {
            // condition is a shared field; every tag below assigns it afresh before the query, in
            // both the category and no-category branches.
            condition = "";
            // Matches "{$job(" then the shortest run of non-space characters or tabs up to the
            // first "}". A tag's parameters therefore cannot contain spaces, and a keystyle
            // written with a space leaves the tag unmatched and untouched.
            string  powerjob = "(\\{\\$job\\()([\\S\\t]*?)(\\})";//正则表达式
            Regex  Regexpowerjob = new Regex(powerjob, RegexOptions.IgnoreCase);//取得匹配项字符串
            MatchCollection jobs = Regexpowerjob.Matches(templethtml);
            foreach (Match jobmatch in jobs)//开始分布取出匹配项,做为输出到目标字符串的变量
            {
                // Any failure while building one tag is swallowed: a missing parameter, a failed
                // parse or a query error. That tag then stays in the template unchanged and the
                // loop moves on to the next one.
                try
                {
                    // keyOut is the text between the first "(" and the last ")}". For example,
                    // "{$job(3,0,True,False,10,2,20,1,True,False,False,1,1,class='x')}" yields
                    // fourteen values, indexes 0 to 13. If any index is missing, Split throws and
                    // the tag is skipped.
                    string keyOut = jobmatch.Value.Substring(jobmatch.Value.IndexOf("(") + 1, jobmatch.Value.LastIndexOf(")}") - jobmatch.Value.IndexOf("(") - 1);
                    string sortname = keyOut.Split(',')[0];//取得栏目号
                    string order = keyOut.Split(',')[1];//取得显示排序
                    string hot = keyOut.Split(',')[2];//取得是否属于热门
                    string commend = keyOut.Split(',')[3];//取得是否属于推荐
                    string titlenumber = keyOut.Split(',')[4];//取得标题读取数
                    string trnumber = keyOut.Split(',')[5];//取得一行个数
                    string titlelongnumber = keyOut.Split(',')[6];//取得标题长度
                    string titleimageno = keyOut.Split(',')[7];//取得文件后缀
                    string classshow = keyOut.Split(',')[8];//取得是否显示类别
                    // Index 10 is read before index 9. Index 9 controls the poster cell and index
                    // 10 controls the read-count cell.
                    string looknumbershow = keyOut.Split(',')[10];//取得是否显示阅读次数
                    string admin = keyOut.Split(',')[9];//取得是否显示发布人
                    string datetime = keyOut.Split(',')[11];//取得是否显示时间
                    string classshowlink = keyOut.Split(',')[12];//取得是否新窗口
                    string keystyle = keyOut.Split(',')[13];//取得格式样式
                    string jobcondition = "";
                    // The flags must equal "True" exactly, case included. Each flag adds a clause
                    // ending in "and", which is later either joined to the category clause or
                    // stripped.
                    if (hot == "True")//取得是否属于热门
                    {
                        jobcondition = " hot='True' and ";
                    }
                    if (commend == "True")//取得是否属于推荐
                    {
                        jobcondition = jobcondition + " commend='True' and ";
                    }
                    // A sortname of "0" means all categories. Otherwise the query covers the
                    // category and all its descendants: category 5 with children 8 and 9 yields "
                    // sortid=5 or sortid=8 or sortid=9". A non-numeric id makes int.Parse throw
                    // and ends this tag.
                    if (sortname != "0")//查询栏目
                    {
                        sortid = int.Parse(sortname.ToString());
                        // readchildsort reads table and sortid and extends sortcondition, so these
                        // assignments must come before the call. Afterwards sortid holds the last
                        // descendant visited, not the requested category.
                        table = "jobsort";
                        sortcondition = " sortid=" + sortname + "";
                        readchildsort(); //读子栏目

                        if (jobcondition == "")
                        {
                            condition = "where " + sortcondition;
                        }
                        else
                        {
                            condition = "where " + jobcondition + "  " + sortcondition;
                        }
                    }
                    else
                    {
                        // Without a category, the trailing "and" is removed: hot alone gives
                        // "where  hot='True' ". With neither flag only "where " remains, and the
                        // next check turns that into an empty string so the query has no where
                        // clause.
                        condition = "where " + Regex.Replace(jobcondition, @"and\s*$", "");
                        if (condition.ToString().Trim() == "where")
                        {
                            condition = "";
                        }
                    }
                    // Order codes: 0 and 1 sort by id descending and ascending, 2 and 3 by sj, 4
                    // and 5 by looknumber. Any other value adds no order by.
                    if (order == "0")//显示排序
                    {
                        condition = condition + " order by id desc";
                    }
                    if (order == "1")
                    {
                        condition = condition + " order by id asc";
                    }
                    if (order == "2")
                    {
                        condition = condition + " order by sj desc";
                    }
                    if (order == "3")
                    {
                        condition = condition + " order by sj asc";
                    }
                    if (order == "4")
                    {
                        condition = condition + " order by looknumber desc";
                    }
                    if (order == "5")
                    {
                        condition = condition + " order by looknumber asc";
                    }
                    // titlenumber becomes the TOP count. int.Parse means only an integer reaches
                    // the SQL text; a non-number throws and abandons the tag.
                    string sqlcommend = "select top " + int.Parse(titlenumber.ToString()) + " * from job " + condition +"";
                    DataTable dt = new DataTable();
                    dt = adaptersql(sqlcommend).Tables[0];
                    int T = dt.Rows.Count;
                    string N = "<table " + keystyle + " width='100%' cellpadding='3' cellspacing='1' border='0'>";
                    int Rows = 0;
                    int Rows2;
                    // Rows2 is the number of table rows, rounded up. With T=7 records and
                    // trnumber=3 per row, 7%3=1, so 7/3+1 = 3 rows. A trnumber of "0" divides by
                    // zero and the tag is skipped.
                    if (T % int.Parse(trnumber) != 0)
                    {
                        Rows2 = (T / int.Parse(trnumber)) + 1;
                    }
                    else
                    {
                        Rows2 = T / int.Parse(trnumber);
                    }

                   // Rows is a running record index across all cells and advances for every cell
                   // slot. The Rows<T check leaves the trailing slots of the last row empty, for
                   // example two of the nine slots in the 7-record case.
                   for (int i = 0; i < Rows2; i++)
                    {
                        N = N + "<tr>";
                        for (int j = 0; j < int.Parse(trnumber); j++)
                        {
                            if (Rows < T)
                            {
                                string Showsj = "", explain = "", SHOWadmin = "", ShowLooknumber = "", ShowOther = "";
                                // datetime picks how the text of sj is shown: 0 shows nothing, 1
                                // shows everything before the first space, 2 shows from after the
                                // first hyphen to before the last space, and 3 shows the full
                                // text. For text shaped like "yyyy-M-d H:mm:ss", mode 1 keeps
                                // "yyyy-M-d" and mode 2 keeps "M-d". If the text lacks the space
                                // or hyphen, Substring throws and the tag ends.
                                if (datetime == "0")
                                {
                                    Showsj = "";
                                }
                                if (datetime == "1")
                                {
                                    Showsj = "<td class='datetime'>" + dt.Rows[Rows]["sj"].ToString().Substring(0, dt.Rows[Rows]["sj"].ToString().IndexOf(" ")) + "</td>";
                                }
                                if (datetime == "2")
                                {
                                    Showsj = "<td class='datetime'>" + dt.Rows[Rows]["sj"].ToString().Substring(dt.Rows[Rows]["sj"].ToString().IndexOf("-") + 1, dt.Rows[Rows]["sj"].ToString().LastIndexOf(" ") - dt.Rows[Rows]["sj"].ToString().IndexOf("-") - 1) + "</td>";
                                }
                                if (datetime == "3")
                                {//显示格式
                                    Showsj = "<td class='datetime'><a class='datetime'>" + dt.Rows[Rows]["sj"].ToString() + "</a></td>";
                                }
                                //判断是否显示发布人操作
                                if (admin == "True")
                                {
                                    // The poster and read-count cells are filled only inside the
                                    // cn and en branches. Any other session language leaves them
                                    // empty.
                                    if (HttpContext.Current.Session["language"] == "cn")
                                    {
                                        SHOWadmin = "<td class='edit'><a>发布人&nbsp;" + dt.Rows[Rows]["admin"].ToString() + "</a></td>";
                                    }
                                    if (HttpContext.Current.Session["language"] == "en")
                                    {
                                        SHOWadmin = "<td class='edit'><a>post&nbsp;" + dt.Rows[Rows]["admin"].ToString() + "</a></td>";
                                    }
                                }

                                //判断是否显示阅读次数操作
                                if (looknumbershow == "True")
                                {
                                    if (HttpContext.Current.Session["language"] == "cn")
                                    {
                                        ShowLooknumber = "<td class='looknumber'><a>阅读次数&nbsp;" + dt.Rows[Rows]["looknumber"].ToString() + "</a></td>";

                                    }
                                    if (HttpContext.Current.Session["language"] == "en")
                                    {
                                        ShowLooknumber = "<td class='looknumber'><a>looknumber&nbsp;" + dt.Rows[Rows]["looknumber"].ToString() + "</a></td>";

                                    }
                                }

                                //新窗口显示
                                if (classshowlink == "1")
                                {
                                    // ShowOther is spliced directly after the closing quote of
                                    // each href. It must therefore be set before both the category
                                    // link and the title link are built; classshowlink "1" opens
                                    // both in a new window.
                                    ShowOther = "target='_blank'";
                                }
                                ////判断是否显示类别操作
                                if (classshow == "True")
                                {
                                    if (HttpContext.Current.Session["language"] == "cn")
                                    {
                                        // A request value html of "yes" switches to static-page
                                        // links under the language directory, ending in kzm, such
                                        // as "/" + cndirectory + "/job/5/jobsort-5" + kzm.
                                        // Otherwise the link is the relative "jobsort-5.aspx".
                                        if (HttpContext.Current.Request["html"] == "yes")
                                        {
                                            explain = "[<a href='/" + cndirectory + "/job/" + dt.Rows[Rows]["sortid"].ToString() + "/jobsort-" + dt.Rows[Rows]["sortid"].ToString() + "" + kzm + "'" + ShowOther + ">" + dt.Rows[Rows]["sortname"].ToString() + "</a>]";

                                        }
                                        else
                                        {
                                            explain = "[<a href='jobsort-" + dt.Rows[Rows]["sortid"].ToString() + ".aspx'" + ShowOther + ">" + dt.Rows[Rows]["sortname"].ToString() + "</a>]";

                                        }
                                    }
                                    if (HttpContext.Current.Session["language"] == "en")
                                    {
                                        if (HttpContext.Current.Request["html"] == "yes")
                                        {
                                            explain = "[<a href='/" + endirectory + "/job/" + dt.Rows[Rows]["sortid"].ToString() + "/jobsort-" + dt.Rows[Rows]["sortid"].ToString() + "" + kzm + "'" + ShowOther + ">" + dt.Rows[Rows]["ensortname"].ToString() + "</a>]";

                                        }
                                        else
                                        {
                                            explain = "[<a href='jobsort-" + dt.Rows[Rows]["sortid"].ToString() + ".aspx'" + ShowOther + ">" + dt.Rows[Rows]["ensortname"].ToString() + "</a>]";
                                        }
                                    }

                                }


                                // The title cell comes after the category link and before the
                                // poster, read-count and date cells, so one record can take up to
                                // four cells in the row.
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        // The visible title is cut or padded to exactly
                                        // titlelongnumber characters. PadRight(200) followed by
                                        // Remove(n) keeps the first n, so "Engineer" with n=10
                                        // gains two trailing spaces. An n above 200 throws and
                                        // ends the tag. The full name goes into the title
                                        // attribute.
                                        N = N +"<td><img style='border:0px;' src='/image/" + titleimageno + ".gif'/>&nbsp;" + explain + "<a href='/" + cndirectory + "/job/job-" + dt.Rows[Rows]["id"].ToString() + "" + kzm + "'" + ShowOther + " title=" + dt.Rows[Rows]["name"].ToString() + ">" + dt.Rows[Rows]["name"].ToString().PadRight(200).Remove(int.Parse(titlelongnumber)) + "</a></td>" + SHOWadmin + "" + ShowLooknumber + "" + Showsj + "";
                                        

                                    }
                                    else
                                    {
                                        N = N + "<td><img style='border:0px;' src='/image/" + titleimageno + ".gif'/>&nbsp;" + explain + "<a href='job-" + dt.Rows[Rows]["id"].ToString() + ".aspx'" + ShowOther + " title=" + dt.Rows[Rows]["name"].ToString() + ">" + dt.Rows[Rows]["name"].ToString().PadRight(200).Remove(int.Parse(titlelongnumber)) + "</a></td>" + SHOWadmin + "" + ShowLooknumber + "" + Showsj + "";

                                    }
                                }

                                // An English cell is written only when the record has both an
                                // English category name and an English job name. Otherwise the
                                // slot gets no cell, but Rows still advances.
                                if (HttpContext.Current.Session["language"] == "en" && dt.Rows[Rows]["ensortname"].ToString().Trim() != "" && dt.Rows[Rows]["enname"].ToString().Trim() != "")
                                {
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        N = N + "<td><img style='border:0px;' src='/image/" + titleimageno + ".gif'/>&nbsp;" + explain + "<a href='/" + endirectory + "/job/job-" + dt.Rows[Rows]["id"].ToString() + "" + kzm + "'" + ShowOther + " title=" + dt.Rows[Rows]["enname"].ToString() + ">" + dt.Rows[Rows]["enname"].ToString().PadRight(200).Remove(int.Parse(titlelongnumber)) + "</a></td>" + SHOWadmin + "" + ShowLooknumber + "" + Showsj + "";


                                    }
                                    else
                                    {
                                        N = N +"<td><img style='border:0px;' src='/image/" + titleimageno + ".gif'/>&nbsp;" + explain + "<a href='job-" + dt.Rows[Rows]["id"].ToString() + ".aspx'" + ShowOther + " title=" + dt.Rows[Rows]["enname"].ToString() + ">" + dt.Rows[Rows]["enname"].ToString().PadRight(200).Remove(int.Parse(titlelongnumber)) + "</a></td>" + SHOWadmin + "" + ShowLooknumber + "" + Showsj + "";

                                    }

                                }


                            }
                            Rows++;
                        }
                    }
                    N = N + "<tr>";
                    N = N + "</table>";
                    // Replace swaps every occurrence of this exact tag text, so repeated identical
                    // tags are all filled on the first match.
                    templethtml = templethtml.Replace(jobmatch.ToString(), N);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region 公告
        public void placard()
        {
            // Uses the same tag grammar as job: "{$placard(" up to the first "}", with no spaces.
            // There is no try/catch here, so a malformed tag or a failed parse throws out of
            // placard and leaves the remaining placard tags unprocessed.
            string placardstr = "(\\{\\$placard\\()([\\S\\t]*?)(\\})";//正则表达式
            Regex Regexplacardstr = new Regex(placardstr, RegexOptions.IgnoreCase);//取得匹配项字符串
            MatchCollection placards = Regexplacardstr.Matches(templethtml);
            foreach (Match placardmatch in placards)//开始分布取出匹配项,做为输出到目标字符串的变量
            {
                string keyOut = placardmatch.Value.Substring(placardmatch.Value.IndexOf("(") + 1, placardmatch.Value.LastIndexOf(")}") - placardmatch.Value.IndexOf("(") - 1);
                // Twelve values are read by index, 0 to 11. Fewer values make Split indexing
                // throw.
                string showtype = keyOut.Split(',')[0];//取得方式
                string bbsdtl = keyOut.Split(',')[1];//取得滚动方向
                string speed = keyOut.Split(',')[2];//取得动滚速度
                string order = keyOut.Split(',')[3];//取得显示排序
                string titlenumber = keyOut.Split(',')[4];//取得标题读取数
                string titlelongnumber = keyOut.Split(',')[5];//取得标题长度
                string titleimageno = keyOut.Split(',')[6];//取得文件后缀
                string admin = keyOut.Split(',')[7];//取得是否显示发布人
                string looknumbershow = keyOut.Split(',')[8];//取得是否显示阅读次数
                string datetime = keyOut.Split(',')[9];//取得是否显示时间
                string classshowlink = keyOut.Split(',')[10];//取得是否新窗口
                string keystyle = keyOut.Split(',')[11];//取得格式样式
                // Uses the same order codes as job. Placard has no filter, so this clause only
                // ever holds an order by, or nothing.
                string placardorder = "";
                if (order == "0")//显示排序
                {
                    placardorder = placardorder + " order by id desc";
                }
                if (order == "1")
                {
                    placardorder = placardorder + " order by id asc";
                }
                if (order == "2")
                {
                    placardorder = placardorder + " order by sj desc";
                }
                if (order == "3")
                {
                    placardorder = placardorder + " order by sj asc";
                }
                if (order == "4")
                {
                    placardorder = placardorder + " order by looknumber desc";
                }
                if (order == "5")
                {
                    placardorder = placardorder + " order by looknumber asc";
                }
                string sqlcommend = "select top " + int.Parse(titlenumber) + " * from placard " + placardorder + "";
                // The reader stays open while the table is built and is closed after the tag has
                // been replaced.
                OleDbDataReader rr = readsql(sqlcommend);
                string FLShow = "";
                if (showtype == "0")
                {
                    // A showtype of "0" wraps the table in a marquee that scrolls in direction
                    // bbsdtl at scrollAmount speed and pauses while the mouse is over it.
                    FLShow = "<marquee direction=" + bbsdtl + " scrollAmount=" + speed + " width='100%' height='100%' onmouseover='this.stop()' onmouseout='start()'>";
                }
                string N = "" + FLShow + "<table " + keystyle + " width='100%' height='100%' cellpadding='3' cellspacing='1'>";
                while (rr.Read())
                {
                    //判断是否显示发布人操作
                    string SHOWadmin = "";
                    if (admin == "True")
                    {
                        // The poster and read-count labels here are fixed Chinese text, whatever
                        // the session language.
                        SHOWadmin = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;发布人<a class='edit'>" + rr["admin"].ToString() + "</a>";
                    }
                    //判断是否显示阅读次数操作
                    string ShowLooknumber = "";
                    if (looknumbershow == "True")
                    {
                        ShowLooknumber = "&nbsp;&nbsp;<a class='looknumber'>阅读次数" + rr["looknumber"].ToString() + "</a>";
                    }
                    string Showtime = "";
                    if (datetime == "0")
                    {
                        Showtime = "";
                    }
                    if (datetime == "1")
                    {
                        Showtime = "&nbsp;&nbsp;<a class='datetime'>" + rr["sj"].ToString().Substring(0, rr["sj"].ToString().IndexOf(" ")) + "</a>";
                    }
                    if (datetime == "2")
                    {
                        Showtime = "&nbsp;&nbsp;<a class='datetime'>" + rr["sj"].ToString().Substring(rr["sj"].ToString().IndexOf("-") + 1, rr["sj"].ToString().LastIndexOf(" ") - rr["sj"].ToString().IndexOf("-") - 1) + "</a>";
                    }
                    if (datetime == "3")
                    {
                        Showtime = "&nbsp;&nbsp;<a class='datetime'>" + rr["sj"].ToString() + "</a>";
                    }

                    // With left or right scrolling, each entry is emitted as bare cells without a
                    // row, so all placards sit side by side in one row. With any other direction
                    // each entry gets its own row and the entries stack.
                    if (bbsdtl == "right" || bbsdtl == "left")
                    {
                        if (HttpContext.Current.Session["language"] == "cn")
                        {
                            // titleimageno passes through int.Parse, so icon names must be whole
                            // numbers. Titles are padded with PadRight(100) and cut to
                            // titlelongnumber characters, so a length over 100 throws.
                            N = N + "<td><a href='/placard-" + rr["Id"] + ".aspx'><img style='border:0px;' src='/image/" + int.Parse(titleimageno) + ".gif'/>&nbsp;" + rr["titlel"].ToString().PadRight(100).Remove(int.Parse(titlelongnumber)) + "</a>" + SHOWadmin + "" + ShowLooknumber + "</td><td>" + Showtime + "</td>";

                        }
                        // English entries appear only when entitlel is not empty. Links always
                        // point to /placard-{Id}.aspx, regardless of the html request value.
                        if (HttpContext.Current.Session["language"] == "en" && rr["entitlel"].ToString() != "")
                        {
                            N = N + "<td><a href='/placard-" + rr["Id"] + ".aspx'><img style='border:0px;' src='/image/" + int.Parse(titleimageno) + ".gif'/>&nbsp;" + rr["entitlel"].ToString().PadRight(100).Remove(int.Parse(titlelongnumber)) + "</a>" + SHOWadmin + "" + ShowLooknumber + "</td><td>" + Showtime + "</td>";

                        }
                    }
                    else
                    {
                        if (HttpContext.Current.Session["language"] == "cn")
                        {
                            N = N + "<tr><td><a href='/placard-" + rr["Id"] + ".aspx'><img style='border:0px;' src='/image/" + int.Parse(titleimageno) + ".gif'/>&nbsp;" + rr["titlel"].ToString().PadRight(100).Remove(int.Parse(titlelongnumber)) + "</a>" + SHOWadmin + "" + ShowLooknumber + "</td><td>" + Showtime + "</td></tr>";
                        }
                        if (HttpContext.Current.Session["language"] == "en" && rr["entitlel"].ToString() != "")
                        {
                            N = N + "<tr><td><a href='/placard-" + rr["Id"] + ".aspx'><img style='border:0px;' src='/image/" + int.Parse(titleimageno) + ".gif'/>&nbsp;" + rr["entitlel"].ToString().PadRight(100).Remove(int.Parse(titlelongnumber)) + "</a>" + SHOWadmin + "" + ShowLooknumber + "</td><td>" + Showtime + "</td></tr>";

                        }
                    }
                }
                N = N + "</table></marquee>";
                templethtml = templethtml.Replace(placardmatch.Value.ToString(), N);
                rr.Close();
            }
        }
        #endregion
        #region 读所有子栏目
        /// <summary>
        /// Walks the category tree in table depth-first. For each row whose attributeid equals
        /// sortid, it appends " or sortid=" plus that row's id to sortcondition and recurses with
        /// sortid set to that id. Children 8 and 9 of 5, where 8 has child 12, give " or sortid=8
        /// or sortid=12 or sortid=9".
        /// </summary>
        public void readchildsort()
        {
            string sqlcommend = "select * from " + table + " where attributeid=" + sortid + "";
            OleDbDataReader rr3 = readsql(sqlcommend);
            while (rr3.Read())
            {
                sortcondition = sortcondition + " or sortid=" + rr3["id"].ToString() + "";
                sortid = int.Parse(rr3["id"].ToString());
                readchildsort();
            }
            rr3.Close();
        }


        #endregion
        #region 生成缩小图
        /// <summary>
        /// Makes a thumbnail of the picture at site path makepic and saves it as a JPEG at quality
        /// 100 in UpFile, with "S" prefixed to the name. The size comes from picwater indexes 1 and
        /// 2. For example, "/UpFile/a.png" is written as "Sa.png" and "/UpFile/Sa.png" is returned;
        /// the extension is kept even though the bytes are JPEG.
        /// </summary>
        public string makepic(string makepic)
        {
            string sqlcommend = "select * from data where name='picwater'";
            OleDbDataReader rr = readsql(sqlcommend);
            // The result of Read is not checked, so if no picwater row exists, the values access
            // below throws.
            rr.Read();
            string picwater = rr["values"].ToString().Split(',')[1];//取得要缩小的大小width
            string picwater2 = rr["values"].ToString().Split(',')[2];//取得要缩小的大小height
            rr.Close();

            System.Drawing.Image image = System.Drawing.Image.FromFile(HttpContext.Current.Server.MapPath("..") + makepic);

            // GetThumbnailImage stretches the picture to exactly these dimensions, without keeping
            // the aspect ratio. makepicpic fills its required abort-callback argument.
            System.Drawing.Image Img2 = image.GetThumbnailImage(int.Parse(picwater), int.Parse(picwater2), makepicpic, IntPtr.Zero);


            long PicQuty = 100;
            System.Drawing.Bitmap Bit2 = new System.Drawing.Bitmap(Img2);


            System.Drawing.Imaging.ImageCodecInfo[] info = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();

            System.Drawing.Imaging.ImageCodecInfo infout = null;
            // If several encoders report image/jpeg, the last one wins. If none does, infout stays
            // null.
            foreach (System.Drawing.Imaging.ImageCodecInfo Outthrough in info)
            {
                if (Outthrough.MimeType == "image/jpeg")
                {
                    infout = Outthrough;
                }
            }

            System.Drawing.Imaging.EncoderParameters eps = new System.Drawing.Imaging.EncoderParameters();
            eps.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, PicQuty);
            Bit2.Save(HttpContext.Current.Server.MapPath("../UpFile/") + "S" + makepic.Replace("/UpFile/", ""), infout, eps);

            // The returned path is built the same way as the save path, so it names the file just
            // written only when makepic starts with "/UpFile/".
            string files = "/UpFile/" + "S" + makepic.Replace("/UpFile/", "");
            Img2.Dispose();
            return files;
        }
        #endregion



        #region 图文混排文字水印
        /// <summary>
        /// Draws watermark text onto the picture at site path waterfontpic and saves the result as
        /// a new file, returning its site path. The text, font, size, color, style and position
        /// come from picwater indexes 5 to 12. Replace turns the "/UpFile/" prefix into "W", so
        /// "/UpFile/a.jpg" is saved and returned as "/UpFile/Wa.jpg".
        /// </summary>
        public string makewaterfont(string waterfontpic)
        {
            string sqlcommend = "select * from data where name='picwater'";
            OleDbDataReader rr = readsql(sqlcommend);
            rr.Read();
            string WatermarkText = rr["values"].ToString().Split(',')[5];  //水印文字
            string WatermarkFont = rr["values"].ToString().Split(',')[6];   //字体
            string WatermarkFontSize = rr["values"].ToString().Split(',')[7];  //字体大小
            string boldtype = rr["values"].ToString().Split(',')[9];  //取得字体是不加粗  0为不加粗  1为加粗 
            string textcolor = rr["values"].ToString().Split(',')[8];  //文字颜色
            string position = rr["values"].ToString().Split(',')[10];  //文字坐标 topleft topright bottomright bottomleft center
            string positionleft = rr["values"].ToString().Split(',')[11];  //文字left
            string positiontop = rr["values"].ToString().Split(',')[12];  //文字top

            rr.Close();
            System.Drawing.Image fromimage = System.Drawing.Image.FromFile(HttpContext.Current.Server.MapPath("..") + waterfontpic);

            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(fromimage);
            g.DrawImage(fromimage, 0, 0, fromimage.Width, fromimage.Height); ;

            System.Drawing.Font romfont;
            // Only a boldtype of "1" selects bold; any other value uses the regular style. The
            // font size must parse as a float.
            if (boldtype == "1")  //让字体加粗
            {
                romfont = new System.Drawing.Font(WatermarkFont, float.Parse(WatermarkFontSize), System.Drawing.FontStyle.Bold);
            }
            else
            {
                romfont = new System.Drawing.Font(WatermarkFont, float.Parse(WatermarkFontSize));
            }

            string temp = textcolor;//文字颜色

            // textcolor must have the form "#RRGGBB". Characters 1–2, 3–4 and 5–6 are read as hex,
            // so "#FF8000" gives 255, 128, 0. A shorter value makes Substring throw.
            int Red = System.Convert.ToInt16("0x" + temp.Substring(1, 2), 16);
            int Green = System.Convert.ToInt16("0x" + temp.Substring(3, 2), 16);
            int Blue = System.Convert.ToInt16("0x" + temp.Substring(5, 2), 16);
            System.Drawing.Brush mybeush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(Red, Green, Blue));//文字颜色


            System.Drawing.SizeF mysizef;
            mysizef = default(System.Drawing.SizeF);
            // The measured text box lets the right, bottom and center positions keep the text
            // inside the picture's edges.
            mysizef = g.MeasureString(WatermarkText, romfont);


            float float_x = 0;
            float float_y = 0;

            // The offsets are added to the anchor in every case, so negative positionleft or
            // positiontop values pull the text inward from the right or bottom. For an 800×600
            // picture with text measuring 120×20 at "bottomright" with offsets -10,-10, the text
            // is drawn at (670, 570). An unknown position leaves it at (0,0).
            if (position == "topleft")
            {
                float_x = int.Parse(positionleft);
                float_y = int.Parse(positiontop);
            }
            if (position == "bottomleft")
            {
                float_x = int.Parse(positionleft);
                float_y = fromimage.Height - mysizef.Height + int.Parse(positiontop);
            }
            if (position == "topright")
            {
                float_x = fromimage.Width - mysizef.Width + int.Parse(positionleft);
                float_y = int.Parse(positiontop);
            }

            if (position == "bottomright")
            {
                float_x = fromimage.Width - mysizef.Width + int.Parse(positionleft);
                float_y = fromimage.Height - mysizef.Height + int.Parse(positiontop);
            }
            if (position == "center")
            {
                // Width/2 is integer division done before the float subtraction, so a width of 801
                // contributes 400.
                float_x = (fromimage.Width / 2) - (mysizef.Width / 2) + int.Parse(positionleft);
                float_y = (fromimage.Height / 2) - (mysizef.Height / 2) + int.Parse(positiontop);
            }
            g.DrawString(WatermarkText, romfont, mybeush, float_x, float_y);

            //保存水印图片
            fromimage.Save(HttpContext.Current.Server.MapPath("../UpFile/" + waterfontpic.Replace("/UpFile/", "W")));


            // Image.FromFile keeps the source file locked until fromimage is disposed.
            romfont.Dispose();
            mybeush.Dispose();
            fromimage.Dispose();
            g.Dispose();

            string waterimg = "/UpFile/" + waterfontpic.Replace("/UpFile/", "W");

            return waterimg;
        }
        #endregion

        #region 图片水印
        /// <summary>
        /// Overlays a mark picture onto waterpicpic, saves the result with a "water" prefix in
        /// UpFile, deletes the original and returns the new site path. The mark picture's path is
        /// picwater index 13, resolved under MapPath("../"), and its position comes from indexes 14
        /// to 16. For example, "/UpFile/a.jpg" becomes "/UpFile/watera.jpg".
        /// </summary>
        public string makewaterpic(string waterpicpic)
        {
            string sqlcommend = "select * from data where name='picwater'";
            OleDbDataReader rr = readsql(sqlcommend);
            rr.Read();
            string picurl = rr["values"].ToString().Split(',')[13];  //图片目录
            string position = rr["values"].ToString().Split(',')[14];  //图片坐标 topleft topright bottomright bottomleft center
            string positionleft = rr["values"].ToString().Split(',')[15];  //图片left
            string positiontop = rr["values"].ToString().Split(',')[16];  //图片top
            rr.Close();


            System.Drawing.Image imgbg = System.Drawing.Image.FromFile(HttpContext.Current.Server.MapPath("..") + waterpicpic);//底图

            System.Drawing.Image img = System.Drawing.Image.FromFile(HttpContext.Current.Server.MapPath("../") + picurl);//水印图片


            int Picleft = 0;//设置left
            int Pictop = 0;//设置top
            // Uses the same anchors as the text watermark, but in whole pixels. Center uses
            // integer halves: an 800-wide base and a 101-wide mark give 400-50 = 350 before the
            // left offset. An unknown position puts the mark at (0,0).
            if (position == "topleft")
            {
                Picleft = int.Parse(positionleft);
                Pictop = int.Parse(positiontop);
            }
            if (position == "bottomleft")
            {
                Picleft = int.Parse(positionleft);
                Pictop = imgbg.Height - img.Height + int.Parse(positiontop);
            }
            if (position == "topright")
            {
                Picleft = imgbg.Width - img.Width + int.Parse(positionleft);
                Pictop = int.Parse(positiontop);
            }

            if (position == "bottomright")
            {
                Picleft = imgbg.Width - img.Width + int.Parse(positionleft);
                Pictop = imgbg.Height - img.Height + int.Parse(positiontop);
            }
            if (position == "center")
            {
                Picleft = imgbg.Width / 2 - (int)(img.Width / 2) + int.Parse(positionleft);
                Pictop = imgbg.Height / 2 - (int)(img.Height / 2) + int.Parse(positiontop);
            }

            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(imgbg);


            // The mark is drawn at its natural size; only its top-left corner comes from the
            // computed position.
            g.DrawImage(img, new System.Drawing.Rectangle(Picleft, Pictop, img.Width, img.Height), 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel);


            imgbg.Save(HttpContext.Current.Server.MapPath("../UpFile/") + "water" + waterpicpic.Replace("/UpFile/", ""));//图片目录

            // The base image must be disposed before the delete below, because FromFile holds the
            // source file open until disposal.
            imgbg.Dispose();
            img.Dispose();
            g.Dispose();
            string files = "/UpFile/" + "water" + waterpicpic.Replace("/UpFile/", "");
            // Errors from the delete are ignored, so the watermarked path is returned even if the
            // original file remains.
            try
            {
                System.IO.File.Delete(HttpContext.Current.Server.MapPath("..") + waterpicpic);
            }
            catch
            {
            }
            rr.Close();
            return files;

        }
        #endregion

        #region 下载远程图片
        /// <summary>
        /// Downloads the picture at downpicURL into UpFile, under a name made from the current
        /// time, and returns its site path. Only absolute http or https URLs pass; anything else
        /// raises ArgumentException.
        /// </summary>
        public string downpic(string downpicURL)
        {
            Uri remoteUri;
            if (!Uri.TryCreate(downpicURL, UriKind.Absolute, out remoteUri) || (remoteUri.Scheme != Uri.UriSchemeHttp && remoteUri.Scheme != Uri.UriSchemeHttps))
            {
                throw new ArgumentException("downpicURL");
            }

            // The extension is the four characters starting at the last dot: a URL ending in
            // "a.gif" gives ".gif", but ".jpeg" is cut to ".jpe". A last dot fewer than four
            // characters from the end, or no dot at all, makes Substring throw.
            string kzm = downpicURL.Substring(downpicURL.LastIndexOf("."), 4);//取后辍
            if (!isdecodableimageextension(kzm))
            {
                throw new ArgumentException("downpicURL");
            }

            System.Net.WebClient wc = new System.Net.WebClient();

            System.DateTime nowtime = System.DateTime.Now;
            // The pattern "yyyyMMddmmss" is year, month, day, minute and second, with no hour, so
            // the name is twelve digits followed by the extension.
            string waterimg = nowtime.ToString("yyyyMMddmmss");
            wc.DownloadFile(downpicURL, HttpContext.Current.Server.MapPath("../UpFile/") + waterimg + kzm);
            string path = "/UpFile/" + waterimg + kzm;
            wc.Dispose();
            return path;
        }

        /// <summary>
        /// Returns true as soon as any installed GDI+ decoder lists the extension. Decoder lists
        /// look like "*.JPG;*.JPEG;*.JPE;*.JFIF"; each pattern is trimmed and stripped of its
        /// leading "*", so ".JPG" matches ".jpg" case-insensitively.
        /// </summary>
        private static bool isdecodableimageextension(string extension)
        {
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
            {
                foreach (string pattern in codec.FilenameExtension.Split(';'))
                {
                    if (string.Equals(pattern.Trim().TrimStart('*'), extension, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #endregion


    }
}
