/*
 * Builds the paged job list as HTML and splices it into jobhtml. readjoblist first sets
 * listcondition; when the request carries a uid, it also stores session values and calls chilsort
 * and sort. It then reads display settings from the keywords field of zp_zpjob and loads the
 * matching dot_job rows through dbc.adaptersql. From there it works out the page window and
 * renders the rows in one of three layouts chosen by listtype, varied by the session language and
 * the html request flag. It ends by appending a pager and replacing the @cnjob placeholder, so
 * jobhtml must already hold the template text.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;

public partial class job : System.Web.UI.Page
{
    /// <summary>
    /// Every session key read here (testxxx, isjob, language and, when sortid is sent, sortid) must
    /// be set, because each is read through ToString(). Results go into jobhtml and listcondition,
    /// and, when a uid is sent, into the session keys listcondition and zpcondition.
    /// </summary>
    protected void readjoblist()
    {
        if (Request["uid"] == null)
        {
            // Without a uid in the request, the list is limited to the session's testxxx value
            // alone, and this branch also resolves the login bar placeholder from the isjob flag.
            listcondition = "uid=" + Session["testxxx"].ToString() + "";
            if (System.Web.HttpContext.Current.Session["isjob"].ToString() == "1")
            {
                // isjob 1 removes the placeholder outright. This has to happen before the final
                // @cnjob replacement, because @cnjob is a prefix of @cnjob.loginbar and would
                // otherwise be matched inside it, leaving .loginbar behind.
                jobhtml = jobhtml.Replace("@cnjob.loginbar", "");
            }
            // Any isjob value other than 1 or 0 leaves the login bar placeholder in place.
            if (System.Web.HttpContext.Current.Session["isjob"].ToString() == "0")
            {
                jobhtml = jobhtml.Replace("@cnjob.loginbar", "登录");
            }
        }
        // With a uid, the list is narrowed to that value on top of the session uid, and the login
        // bar placeholder is not touched in this branch.
        if (Request["uid"] != null)
        {
            int uid;
            // TryParse leaves uid at 0 when the text is not numeric, so uid=abc with testxxx 7
            // gives the condition uid=7 and uid=0.
            int.TryParse(Request["uid"], out uid);
            listcondition = "uid=" + Session["testxxx"].ToString() + " and uid=" + uid.ToString() + "";
            Session["listcondition"] = "uid=" + Session["testxxx"].ToString() + " and uid=" + uid.ToString() + "";
            // sortid must be present and numeric whenever uid is sent, since it goes through
            // int.Parse rather than TryParse.
            sortid = int.Parse(Request["sortid"]);
            Session["zpcondition"] = Request["zpcondition"];
            // chilsort and sort run only after sortid and the session zpcondition have been set.
            chilsort();
            sort();
        }

        // Display settings come from the zp_zpjob row for the session uid, and fields are read
        // right after a single Read call, so such a row has to exist.
        string sql = "select * from zp_zpjob where uid=" + Session["testxxx"].ToString() + "";
        OleDbDataReader dr = dbc.readsql(sql);
        dr.Read();
        // keywords is a comma list read by position and needs at least 15 items, as index 14 is
        // the highest one read; items 1 to 12 and 14 drive the layout, picture size and style,
        // paging, columns, title length, icon and the show flags.
        string[] cutstr = dr["keywords"].ToString().Split(',');
        string listtype = cutstr[1];
        // Width and height are prebuilt as attribute text, so an item 2 of 120 gives  width='120',
        // which is dropped straight into img tags later.
        string picwidth = " width='" + cutstr[2] + "'";
        string picheight = " height='" + cutstr[3] + "'";
        // pagesize, columns and titlelength stay strings and are run through int.Parse at each
        // use, so each must hold an integer; pagesize and columns must also be nonzero because
        // they are used as divisors.
        string pagesize = cutstr[4];
        string columns = cutstr[5];
        string titlelength = cutstr[6];
        string icon = cutstr[7];
        string showlink = cutstr[8];
        string showdate = cutstr[9];
        string showhits = cutstr[10];
        string picmode = cutstr[11];
        string shownew = cutstr[12];
        string picstyle = cutstr[14];
        dr.Close();

        // All matching dot_job rows are loaded at once, newest xz_fcjobdate first, and the paging
        // below only slices this table in memory.
        string sqladapter = "select * from dot_job where " + listcondition + " order by xz_fcjobdate desc";
        DataTable dt = new DataTable();
        dt = dbc.adaptersql(sqladapter).Tables[0];
        int count = dt.Rows.Count;
        // Ceiling division: 23 rows with pagesize 10 gives 2, and the remainder 3 then raises
        // pagec to 3.
        int pagec = count / int.Parse(pagesize);
        if (count % int.Parse(pagesize) != 0)
        {
            pagec++;
        }
        int pagenow = 1;
        // curpage is clamped into 1..pagec: with pagec 3, curpage -2 gives 1, 2 gives 2 and 9
        // gives 3. Without curpage, page 1 is shown.
        if (Request["curpage"] != null)
        {
            if (int.Parse(Request["curpage"].ToString()) < 1)
            {
                pagenow = 1;
            }
            else if (int.Parse(Request["curpage"].ToString()) <= pagec)
            {
                pagenow = int.Parse(Request["curpage"].ToString());
            }
            else
            {
                pagenow = pagec;
            }
        }
        // pagenow is 0 only when pagec is 0 (no rows) and curpage was sent; lifting it back to 1
        // keeps the window start at 0 instead of a negative index.
        if (pagenow == 0)
        {
            pagenow = 1;
        }
        // pages is the zero-based index of the first row on the page and pagee is the exclusive
        // end: page 3 with pagesize 10 gives 20..30, which the next step cuts to 23 when there are
        // 23 rows.
        int pages = int.Parse(pagesize) * (pagenow - 1);
        int pagee = pages + int.Parse(pagesize);
        // The break makes the body run at most once, so the loop acts as a plain clamp of pagee to
        // count.
        while (pagee > (count))
        {
            pagee = count;
            break;
        }

        // These per-row fragments live outside the loops and are only overwritten when their flag
        // is 1, so with a flag off they stay empty for every row.
        string image = "";
        string link = "";
        string date = "";
        string hits = "";
        string newimg = "";
        // cnjobstr collects the whole table plus the pager and is what finally replaces @cnjob.
        string cnjobstr = "\n<table width=\"100%\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\"  >\n";

        // This loop writes output only for layouts 1 and 2; with listtype 3 it still computes the
        // fragments but appends nothing, and the grid loop further down produces the cells.
        for (int i = pages; i < pagee; i++)
        {
            // picmode picks which part of xz_fcpic becomes the image. The cn and en branches build
            // the same markup, and a language other than cn or en leaves image unchanged from the
            // previous row.
            if (picmode == "0")
            {
                image = "";
            }
            // Mode 1 takes the text before the first comma, so a.jpg,b.jpg,c.jpg gives a.jpg; the
            // field needs at least one comma for the Substring length to be valid.
            if (picmode == "1")
            {
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                {
                    image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fcpic"].ToString().Substring(0, dt.Rows[i]["xz_fcpic"].ToString().IndexOf(","))) + "' border='0'>";
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                {
                    image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fcpic"].ToString().Substring(0, dt.Rows[i]["xz_fcpic"].ToString().IndexOf(","))) + "' border='0'>";
                }
            }
            // Mode 2 takes the text between the first and last comma, so a.jpg,b.jpg,c.jpg gives
            // b.jpg; the field needs at least two commas, because with only one the computed
            // length is -1.
            if (picmode == "2")
            {
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                {
                    image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fcpic"].ToString().Substring(dt.Rows[i]["xz_fcpic"].ToString().IndexOf(",") + 1, dt.Rows[i]["xz_fcpic"].ToString().LastIndexOf(",") - dt.Rows[i]["xz_fcpic"].ToString().IndexOf(",") - 1)) + "' border='0'>";
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                {
                    image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fcpic"].ToString().Substring(dt.Rows[i]["xz_fcpic"].ToString().IndexOf(",") + 1, dt.Rows[i]["xz_fcpic"].ToString().LastIndexOf(",") - dt.Rows[i]["xz_fcpic"].ToString().IndexOf(",") - 1)) + "' border='0'>";
                }
            }
            // Mode 3 uses the whole field, HTML-encoded, as the src.
            if (picmode == "3")
            {
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                {
                    image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fcpic"].ToString()) + "' border='0'>";
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                {
                    image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fcpic"].ToString()) + "' border='0'>";
                }
            }
            // Date and hit count are added as bracketed text, so 42 hits gives &nbsp;(42).
            if (showdate == "1")
            {
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                {
                    date = "&nbsp;[" + dt.Rows[i]["xz_fcjobdate"].ToString() + "]";
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                {
                    date = "&nbsp;[" + dt.Rows[i]["xz_fcjobdate"].ToString() + "]";
                }
            }
            if (showhits == "1")
            {
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                {
                    hits = "&nbsp;(" + dt.Rows[i]["xz_fchits"].ToString() + ")";
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                {
                    hits = "&nbsp;(" + dt.Rows[i]["xz_fchits"].ToString() + ")";
                }
            }
            // newimg is a fixed marker image and, once shownew is 1, is the same for every row.
            if (shownew == "1")
            {
                newimg = "<img src='images/tpls/job/job26.gif'>";
            }
            // link is an extra anchor that opens a new window. With html 1 it points to a static
            // path, directory/uid/id plus kzm; otherwise it points to job.aspx?id=. cn rows use
            // xz_fc1contents as the text and en rows use xz_fc4contents.
            if (showlink == "1")
            {
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "1")
                    {
                        link = "<a href='" + cndirectory + "/" + dt.Rows[i]["uid"].ToString() + "/" + dt.Rows[i]["id"].ToString() + "" + kzm + "' target='_blank'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc1contents"].ToString()) + "</a>";
                    }
                    else
                    {
                        link = "<a href='job.aspx?id=" + dt.Rows[i]["id"].ToString() + "' target='_blank'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc1contents"].ToString()) + "</a>";
                    }
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "1")
                    {
                        link = "<a href='" + endirectory + "/" + dt.Rows[i]["uid"].ToString() + "/" + dt.Rows[i]["id"].ToString() + "" + kzm + "' target='_blank'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc4contents"].ToString()) + "</a>";
                    }
                    else
                    {
                        link = "<a href='job.aspx?id=" + dt.Rows[i]["id"].ToString() + "' target='_blank'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc4contents"].ToString()) + "</a>";
                    }
                }
            }
            // Layout 1 writes one four-cell row per job: the icon; the link fragment followed by a
            // same-window title anchor; xz_fc2contentp (xz_fc5contentc for en); and date, hits and
            // image together.
            if (listtype == "1")
            {
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "1")
                    {
                        // In html mode the title anchor goes to cndirectory/id plus kzm, without
                        // the uid segment that link uses.
                        cnjobstr = cnjobstr + "<tr>\n<td width=\"5%\" align=\"left\" height=\"22\"  >&nbsp;&nbsp;" + icon + "</td>\n<td width=\"65%\" align=\"left\" height=\"22\"  >" + link + "<a href='" + cndirectory + "/" + dt.Rows[i]["id"].ToString() + "" + kzm + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc1contents"].ToString()) + "</a>&nbsp;&nbsp;</td>\n<td width=\"20%\" align=\"left\" height=\"22\"  >" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc2contentp"].ToString()) + "</td>\n<td width=\"10%\" align=\"center\" height=\"22\"  >" + date + "" + hits + "" + image + "</td>\n</tr>\n";
                    }
                    else
                    {
                        cnjobstr = cnjobstr + "<tr>\n<td width=\"5%\" align=\"left\" height=\"22\"  >&nbsp;&nbsp;" + icon + "</td>\n<td width=\"65%\" align=\"left\" height=\"22\"  >" + link + "<a href='job.aspx?id=" + dt.Rows[i]["id"].ToString() + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc1contents"].ToString()) + "</a>&nbsp;&nbsp;</td>\n<td width=\"20%\" align=\"left\" height=\"22\"  >" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc2contentp"].ToString()) + "</td>\n<td width=\"10%\" align=\"center\" height=\"22\"  >" + date + "" + hits + "" + image + "</td>\n</tr>\n";
                    }
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                {
                    // English rows are written only when both xz_fc4contents and xz_fc5contentc
                    // are non-blank; skipped rows still count toward count and the page totals.
                    if (dt.Rows[i]["xz_fc4contents"].ToString().Trim() != "" && dt.Rows[i]["xz_fc5contentc"].ToString().Trim() != "")
                    {
                        if (System.Web.HttpContext.Current.Request["html"] == "1")
                        {
                            cnjobstr = cnjobstr + "<tr>\n<td width=\"5%\" align=\"left\" height=\"22\"  >&nbsp;&nbsp;" + icon + "</td>\n<td width=\"65%\" align=\"left\" height=\"22\"  >" + link + "<a href='" + endirectory + "/" + dt.Rows[i]["id"].ToString() + "" + kzm + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc4contents"].ToString()) + "</a>&nbsp;&nbsp;</td>\n<td width=\"20%\" align=\"left\" height=\"22\"  >" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc5contentc"].ToString()) + "</td>\n<td width=\"10%\" align=\"center\" height=\"22\"  >" + date + "" + hits + "" + image + "</td>\n</tr>\n";
                        }
                        else
                        {
                            cnjobstr = cnjobstr + "<tr>\n<td width=\"5%\" align=\"left\" height=\"22\"  >&nbsp;&nbsp;" + icon + "</td>\n<td width=\"65%\" align=\"left\" height=\"22\"  >" + link + "<a href='job.aspx?id=" + dt.Rows[i]["id"].ToString() + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc4contents"].ToString()) + "</a>&nbsp;&nbsp;</td>\n<td width=\"20%\" align=\"left\" height=\"22\"  >" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc5contentc"].ToString()) + "</td>\n<td width=\"10%\" align=\"center\" height=\"22\"  >" + date + "" + hits + "" + image + "</td>\n</tr>\n";
                        }
                    }
                }
            }
            // Layout 2 writes a seven-cell row per job: thumbnail, title, shortened description,
            // link, date, hits and image.
            if (listtype == "2")
            {
                string picurl;
                // An empty xz_fcpic falls back to nopic.gif, so the thumbnail always has a src.
                if (dt.Rows[i]["xz_fcpic"].ToString() == "")
                {
                    picurl = "images/tpls/job/nopic.gif";
                }
                else
                {
                    picurl = HttpUtility.HtmlEncode(dt.Rows[i]["xz_fcpic"].ToString());
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "1")
                    {
                        // PadRight(100).Remove(n) pads the description to at least 100 characters
                        // and keeps the first n, so with titlelength 20 a 12-character text
                        // becomes those 12 characters plus 8 spaces; titlelength must not exceed
                        // the padded length. The link copy drops target='_blank' and &nbsp;, and
                        // in html mode these hrefs are a bare id plus kzm with no directory.
                        cnjobstr = cnjobstr + "<tr>\n<td><a href='" + dt.Rows[i]["id"] + "" + kzm + "' title='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc1contents"].ToString()) + "'><img" + picwidth + " " + picstyle + " " + picheight + " src='" + picurl + "' border='0'></a></td>\n<td><a href='" + dt.Rows[i]["id"].ToString() + "" + kzm + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc1contents"].ToString()) + "</a></td>\n<td>" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc2contentp"].ToString().PadRight(100).Remove(int.Parse(titlelength))) + "</td>\n<td>" + link.Replace(" target='_blank'", "").Replace("&nbsp;", "") + "</td>\n<td>" + date + "</td>\n<td>" + hits + "</td>\n<td>" + image + "</td>\n</tr>\n";
                    }
                    else
                    {
                        // This is the same row as in html mode, with job.aspx?id= targets instead.
                        cnjobstr = cnjobstr + "<tr>\n<td><a href='job.aspx?id=" + dt.Rows[i]["id"] + "' title='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc1contents"].ToString()) + "'><img" + picwidth + " " + picstyle + " " + picheight + " src='" + picurl + "' border='0'></a></td>\n<td><a href='job.aspx?id=" + dt.Rows[i]["id"].ToString() + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc1contents"].ToString()) + "</a></td>\n<td>" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc2contentp"].ToString().PadRight(100).Remove(int.Parse(titlelength))) + "</td>\n<td>" + link.Replace(" target='_blank'", "").Replace("&nbsp;", "") + "</td>\n<td>" + date + "</td>\n<td>" + hits + "</td>\n<td>" + image + "</td>\n</tr>\n";
                    }
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                {
                    if (dt.Rows[i]["xz_fc4contents"].ToString().Trim() != "" && dt.Rows[i]["xz_fc5contentc"].ToString().Trim() != "")
                    {
                        if (System.Web.HttpContext.Current.Request["html"] == "1")
                        {
                            cnjobstr = cnjobstr + "<tr>\n<td><a href='" + dt.Rows[i]["id"] + "" + kzm + "' title='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc4contents"].ToString()) + "'><img" + picwidth + " " + picstyle + " " + picheight + " src='" + picurl + "' border='0'></a></td>\n<td><a href='" + dt.Rows[i]["id"].ToString() + "" + kzm + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc4contents"].ToString()) + "</a></td>\n<td>" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc5contentc"].ToString().PadRight(100).Remove(int.Parse(titlelength))) + "</td>\n<td>" + link.Replace(" target='_blank'", "").Replace("&nbsp;", "") + "</td>\n<td>" + date + "</td>\n<td>" + hits + "</td>\n<td>" + image + "</td>\n</tr>\n";
                        }
                        else
                        {
                            cnjobstr = cnjobstr + "<tr>\n<td><a href='job.aspx?id=" + dt.Rows[i]["id"] + "' title='" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc4contents"].ToString()) + "'><img" + picwidth + " " + picstyle + " " + picheight + " src='" + picurl + "' border='0'></a></td>\n<td><a href='job.aspx?id=" + dt.Rows[i]["id"].ToString() + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc4contents"].ToString()) + "</a></td>\n<td>" + HttpUtility.HtmlEncode(dt.Rows[i]["xz_fc5contentc"].ToString().PadRight(100).Remove(int.Parse(titlelength))) + "</td>\n<td>" + link.Replace(" target='_blank'", "").Replace("&nbsp;", "") + "</td>\n<td>" + date + "</td>\n<td>" + hits + "</td>\n<td>" + image + "</td>\n</tr>\n";
                        }
                    }
                }
            }
        }

        // Layout 3 renders a grid inside one outer row. Each cell follows the same fragment rules
        // as the list loop above, reading row j.
        if (listtype == "3")
        {
            cnjobstr += "<tr>\n";
            for (int j = pages; j < pagee; j++)
            {
                if (picmode == "0")
                {
                    image = "";
                }
                if (picmode == "1")
                {
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                    {
                        image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fcpic"].ToString().Substring(0, dt.Rows[j]["xz_fcpic"].ToString().IndexOf(","))) + "' border='0'>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                    {
                        image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fcpic"].ToString().Substring(0, dt.Rows[j]["xz_fcpic"].ToString().IndexOf(","))) + "' border='0'>";
                    }
                }
                if (picmode == "2")
                {
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                    {
                        image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fcpic"].ToString().Substring(dt.Rows[j]["xz_fcpic"].ToString().IndexOf(",") + 1, dt.Rows[j]["xz_fcpic"].ToString().LastIndexOf(",") - dt.Rows[j]["xz_fcpic"].ToString().IndexOf(",") - 1)) + "' border='0'>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                    {
                        image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fcpic"].ToString().Substring(dt.Rows[j]["xz_fcpic"].ToString().IndexOf(",") + 1, dt.Rows[j]["xz_fcpic"].ToString().LastIndexOf(",") - dt.Rows[j]["xz_fcpic"].ToString().IndexOf(",") - 1)) + "' border='0'>";
                    }
                }
                if (picmode == "3")
                {
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                    {
                        image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fcpic"].ToString()) + "' border='0'>";
                    }
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                    {
                        image = "<img src='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fcpic"].ToString()) + "' border='0'>";
                    }
                }
                if (showdate == "1")
                {
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                    {
                        date = "&nbsp;[" + dt.Rows[j]["xz_fcjobdate"].ToString() + "]";
                    }
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                    {
                        date = "&nbsp;[" + dt.Rows[j]["xz_fcjobdate"].ToString() + "]";
                    }
                }
                if (showhits == "1")
                {
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                    {
                        hits = "&nbsp;(" + dt.Rows[j]["xz_fchits"].ToString() + ")";
                    }
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                    {
                        hits = "&nbsp;(" + dt.Rows[j]["xz_fchits"].ToString() + ")";
                    }
                }
                if (shownew == "1")
                {
                    newimg = "<img src='images/tpls/job/job26.gif'>";
                }
                if (showlink == "1")
                {
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                    {
                        if (System.Web.HttpContext.Current.Request["html"] == "1")
                        {
                            link = "<a href='" + cndirectory + "/" + dt.Rows[j]["uid"].ToString() + "/" + dt.Rows[j]["id"].ToString() + "" + kzm + "' target='_blank'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc1contents"].ToString()) + "</a>";
                        }
                        else
                        {
                            link = "<a href='job.aspx?id=" + dt.Rows[j]["id"].ToString() + "' target='_blank'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc1contents"].ToString()) + "</a>";
                        }
                    }
                    if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                    {
                        if (System.Web.HttpContext.Current.Request["html"] == "1")
                        {
                            link = "<a href='" + endirectory + "/" + dt.Rows[j]["uid"].ToString() + "/" + dt.Rows[j]["id"].ToString() + "" + kzm + "' target='_blank'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc4contents"].ToString()) + "</a>";
                        }
                        else
                        {
                            link = "<a href='job.aspx?id=" + dt.Rows[j]["id"].ToString() + "' target='_blank'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc4contents"].ToString()) + "</a>";
                        }
                    }
                }
                // picurl uses the same empty-field fallback as layout 2.
                string picurl;
                if (dt.Rows[j]["xz_fcpic"].ToString() == "")
                {
                    picurl = "images/tpls/job/nopic.gif";
                }
                else
                {
                    picurl = HttpUtility.HtmlEncode(dt.Rows[j]["xz_fcpic"].ToString());
                }
                // Row breaks depend on the absolute index j, not on the position within the page:
                // with columns 4 and pagesize 10, page 1 breaks before j 0, 4 and 8 and page 2
                // before 12 and 16. At j 0 the break closes the row opened just above.
                if (j % int.Parse(columns) == 0)
                {
                    cnjobstr += "</tr>\n<tr>\n";
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
                {
                    if (System.Web.HttpContext.Current.Request["html"] == "1")
                    {
                        // Each cell stacks the image link (with newimg in front), the title link
                        // and the shortened description, separated by br.
                        cnjobstr = cnjobstr + "<td align=\"center\"><a href='" + cndirectory + "/" + dt.Rows[j]["id"].ToString() + "" + kzm + "'>" + newimg + "<img alt='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc1contents"].ToString()) + "'" + picwidth + " " + picstyle + " " + picheight + " src='" + picurl + "' border='0'></a><br><a href='" + cndirectory + "/" + dt.Rows[j]["id"].ToString() + "" + kzm + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc1contents"].ToString()) + "</a><br>" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc2contentp"].ToString().PadRight(100).Remove(int.Parse(titlelength))) + "</td>\n";
                    }
                    else
                    {
                        cnjobstr = cnjobstr + "<td align=\"center\"><a href='job.aspx?id=" + dt.Rows[j]["id"].ToString() + "'>" + newimg + "<img alt='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc1contents"].ToString()) + "'" + picwidth + " " + picstyle + " " + picheight + " src='" + picurl + "' border='0'></a><br><a href='job.aspx?id=" + dt.Rows[j]["id"].ToString() + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc1contents"].ToString()) + "</a><br>" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc2contentp"].ToString().PadRight(100).Remove(int.Parse(titlelength))) + "</td>\n";
                    }
                }
                if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
                {
                    // English cells follow the same blank-field rule as the list layouts.
                    if (dt.Rows[j]["xz_fc4contents"].ToString().Trim() != "" && dt.Rows[j]["xz_fc5contentc"].ToString().Trim() != "")
                    {
                        if (System.Web.HttpContext.Current.Request["html"] == "1")
                        {
                            cnjobstr = cnjobstr + "<td align=\"center\"><a href='" + endirectory + "/" + dt.Rows[j]["id"].ToString() + "" + kzm + "'>" + newimg + "<img alt='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc4contents"].ToString()) + "'" + picwidth + " " + picstyle + " " + picheight + " src='" + picurl + "' border='0'></a><br><a href='" + endirectory + "/" + dt.Rows[j]["id"].ToString() + "" + kzm + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc4contents"].ToString()) + "</a><br>" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc5contentc"].ToString().PadRight(100).Remove(int.Parse(titlelength))) + "</td>\n";
                        }
                        else
                        {
                            cnjobstr = cnjobstr + "<td align=\"center\"><a href='job.aspx?id=" + dt.Rows[j]["id"].ToString() + "'>" + newimg + "<img alt='" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc4contents"].ToString()) + "'" + picwidth + " " + picstyle + " " + picheight + " src='" + picurl + "' border='0'></a><br><a href='job.aspx?id=" + dt.Rows[j]["id"].ToString() + "'>" + newimg + "&nbsp;" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc4contents"].ToString()) + "</a><br>" + HttpUtility.HtmlEncode(dt.Rows[j]["xz_fc5contentc"].ToString().PadRight(100).Remove(int.Parse(titlelength))) + "</td>\n";
                        }
                    }
                }
            }
            // This closes the last open grid row; the table end that follows is written for every
            // layout.
            cnjobstr += "</tr>\n";
        }
        cnjobstr += "</table>\n";

        // prevpage and nextpage stay within 1..pagec: on page 1 previous is 1, and on the last
        // page next is the last page.
        int prevpage;
        if (pagenow - 1 == 0)
        {
            prevpage = 1;
        }
        else
        {
            prevpage = pagenow - 1;
        }
        int nextpage;
        if (pagenow + 1 <= pagec)
        {
            nextpage = pagenow + 1;
        }
        else
        {
            nextpage = pagec;
        }
        // sortidlink keeps the sort on dynamic pager links. It is added only when the request has
        // sortid, but its value comes from the session sortid, which must be set in that case.
        string sortidlink;
        if (Request["sortid"] == null)
        {
            sortidlink = "";
        }
        else
        {
            sortidlink = "&sortid=" + Session["sortid"].ToString() + "";
        }

        string boottom = "";
        // The pager writes one numbered link per page, each followed by a pipe; with no rows pagec
        // is 0 and no links are written. Static mode links to list_N plus kzm, and dynamic mode
        // links to ?curpage=N with sortidlink.
        for (int l = 1; l < pagec + 1; l++)
        {
            if (System.Web.HttpContext.Current.Request["html"] == "1")
            {
                boottom = boottom + "<a href='list_" + l + "" + kzm + "'> " + l + " </a> |";
            }
            else
            {
                boottom = boottom + "<a href='?curpage=" + l + "" + sortidlink + "'> " + l + " </a> |";
            }
        }
        boottom += "&nbsp;";

        // When all rows fit on one page, only the totals and page numbers are shown; otherwise
        // first, previous, next and last links are added. In this branch the html flag selects
        // identical text.
        if (count <= int.Parse(pagesize))
        {
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "1")
                {
                    cnjobstr = cnjobstr + "<div class='boottomlink'>共 " + count.ToString() + " 条 每页 " + pagesize + " 条 共 " + pagec + " 页 " + boottom + "</div>";
                }
                else
                {
                    cnjobstr = cnjobstr + "<div class='boottomlink'>共 " + count.ToString() + " 条 每页 " + pagesize + " 条 共 " + pagec + " 页 " + boottom + "</div>";
                }
            }
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "1")
                {
                    cnjobstr = cnjobstr + "<div class='boottomlink'>Total " + count.ToString() + " records, " + pagesize + " per page, " + pagec + " pages " + boottom + "</div>";
                }
                else
                {
                    cnjobstr = cnjobstr + "<div class='boottomlink'>Total " + count.ToString() + " records, " + pagesize + " per page, " + pagec + " pages " + boottom + "</div>";
                }
            }
        }
        else
        {
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "cn")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "1")
                {
                    // In static mode all four navigation links use list_ file names plus kzm.
                    cnjobstr = cnjobstr + "<div class='boottomlink'>共 " + count.ToString() + " 条 每页 " + pagesize + " 条 共 " + pagec + " 页 <a href='list_1" + kzm + "'>首页</a> <a href='list_" + prevpage + "" + kzm + "'>上一页</a> <a href='list_" + nextpage + "" + kzm + "'>下一页</a> <a href='list_" + pagec + "" + kzm + "'>尾页</a> " + boottom + "</div>";
                }
                else
                {
                    // In dynamic mode every navigation link carries sortidlink so the current sort
                    // is kept.
                    cnjobstr = cnjobstr + "<div class='boottomlink'>共 " + count.ToString() + " 条 每页 " + pagesize + " 条 共 " + pagec + " 页 <a href='?curpage=1" + sortidlink + "'>首页</a> <a href='?curpage=" + prevpage + "" + sortidlink + "'>上一页</a> <a href='?curpage=" + nextpage + "" + sortidlink + "'>下一页</a> <a href='?curpage=" + pagec + "" + sortidlink + "'>尾页</a> " + boottom + "</div>";
                }
            }
            if (System.Web.HttpContext.Current.Session["language"].ToString() == "en")
            {
                if (System.Web.HttpContext.Current.Request["html"] == "1")
                {
                    cnjobstr = cnjobstr + "<div class='boottomlink'>Total " + count.ToString() + " records, " + pagesize + " per page, " + pagec + " pages <a href='list_1" + kzm + "'>First</a> <a href='list_" + prevpage + "" + kzm + "'>Previous</a> <a href='list_" + nextpage + "" + kzm + "'>Next</a> <a href='list_" + pagec + "" + kzm + "'>Last</a> " + boottom + "</div>";
                }
                else
                {
                    cnjobstr = cnjobstr + "<div class='boottomlink'>Total " + count.ToString() + " records, " + pagesize + " per page, " + pagec + " pages <a href='?curpage=1" + sortidlink + "'>First</a> <a href='?curpage=" + prevpage + "" + sortidlink + "'>Previous</a> <a href='?curpage=" + nextpage + "" + sortidlink + "'>Next</a> <a href='?curpage=" + pagec + "" + sortidlink + "'>Last</a> " + boottom + "</div>";
                }
            }
        }
        // The finished list is spliced into the template; String.Replace swaps every @cnjob
        // occurrence, including any that begins a longer placeholder still in jobhtml.
        jobhtml = jobhtml.Replace("@cnjob", cnjobstr);
    }
}
