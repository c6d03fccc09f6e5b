/*
 * Builds HTML pages from templates and an OLE DB database. The constructor picks a connection
 * string from app settings. executesql, readsql and adaptersql each open their own connection for
 * one statement. templet reads a template file, and alltag takes a caller's string; both then run
 * a fixed chain of tag methods, each rewriting the shared templethtml field in place, so
 * templethtml must be set before any of them runs. news finds each {$article(...)} tag, builds a
 * where clause in shared fields, queries the news table and swaps the tag for a rendered HTML
 * table.
 */
namespace valtaria
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web;

    public partial class database
    {
        /// <summary>
        /// OLE DB connection string chosen by the constructor and used by all three data methods.
        /// </summary>
        public string lj;
        /// <summary>
        /// Page text being built; every tag method reads this field and writes its replacements
        /// back into it.
        /// </summary>
        public string templethtml;
        public string zz;
        /// <summary>
        /// Where and order-by text that news builds for each matched tag before appending it to its
        /// query.
        /// </summary>
        public string condition;
        public string conditiontwo;
        public string conditionthree;
        public string sortcondition;
        public string table;
        public string selechsort;
        public string fastselechsort;
        public string i;
        public string kzm;
        /// <summary>
        /// First path segment of static links that news builds when the request has html=yes;
        /// Chinese article links and both languages' sort links use it.
        /// </summary>
        public string cndirectory;
        /// <summary>
        /// First path segment of English article links in static mode.
        /// </summary>
        public string endirectory;
        /// <summary>
        /// Sort id that news sets just before calling readchildsort.
        /// </summary>
        public int sortid;
        public int z;
        public Image.GetThumbnailImageAbort makepicpic;

        public database()
        {
            // Only the exact, case-sensitive value "ACCESS" selects the ACCESS setting; any other
            // value, or no value, falls through to the SQL setting, and both are handed to
            // OleDbConnection.
            string dataType = ConfigurationManager.AppSettings["DATA"];
            if (dataType == "ACCESS")
            {
                this.lj = ConfigurationManager.AppSettings["ACCESS"];
            }
            else
            {
                this.lj = ConfigurationManager.AppSettings["SQL"];
            }
        }

        /// <summary>
        /// Runs one non-query statement on a fresh connection, then drops the cached "indexhtml"
        /// entry so a later request rebuilds it after the write.
        /// </summary>
        public void executesql(string sqlstring)
        {
            OleDbConnection connection = new OleDbConnection(this.lj);
            OleDbCommand command = new OleDbCommand(sqlstring, connection);
            connection.Open();
            command.ExecuteNonQuery();
            connection.Close();
            connection.Dispose();
            command.Dispose();
            // Reached only when the statement succeeds; if ExecuteNonQuery throws, the cache entry
            // stays.
            HttpContext.Current.Cache.Remove("indexhtml");
        }

        public OleDbDataReader readsql(string sqlstring)
        {
            OleDbConnection connection = new OleDbConnection(this.lj);
            OleDbCommand command = new OleDbCommand(sqlstring, connection);
            connection.Open();
            // CloseConnection ties the connection's life to the reader, so callers must close the
            // reader to release it, as selftag and configure do after their loops.
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public DataSet adaptersql(string sqlstring)
        {
            OleDbConnection connection = new OleDbConnection(this.lj);
            OleDbDataAdapter adapter = new OleDbDataAdapter(sqlstring, connection);
            DataSet dataSet = new DataSet();
            // Fill opens the closed connection itself and closes it again; the filled DataSet is
            // disconnected, so it stays usable after the connection and adapter are disposed.
            adapter.Fill(dataSet);
            connection.Close();
            connection.Dispose();
            adapter.Dispose();
            return dataSet;
        }

        public string templet(string html, string css)
        {
            Encoding encoding = Encoding.GetEncoding("UTF-8");
            // html is a site-relative path mapped to disk and read as UTF-8.
            StreamReader reader = new StreamReader(HttpContext.Current.Server.MapPath(html), encoding);
            // {$css} is replaced before any other tag method runs.
            this.templethtml = reader.ReadToEnd().ToString().Replace("{$css}", css);
            reader.Close();
            reader.Dispose();
            // Only this entry point calls readmakeconfig, qq and addsurvery; alltag runs the rest
            // of the chain without them.
            this.readmakeconfig();
            this.configure();
            this.selftag();
            this.news();
            this.newspic();
            this.newsflash();
            this.product();
            this.productpic();
            this.productflash();
            this.down();
            this.downpic();
            this.downflash();
            this.job();
            this.jobpic();
            this.jobflash();
            this.placard();
            this.selfflash();
            this.newssort();
            this.productsort();
            this.searchnews();
            this.searchproduct();
            this.stat();
            this.menuu();
            this.qq();
            // action comes from the request's query string, form, cookies or server variables;
            // only the exact value "dl" triggers dl.
            if (HttpContext.Current.Request["action"] == "dl")
            {
                this.dl();
            }
            if (HttpContext.Current.Request["action"] == "addsurvey")
            {
                this.addsurvery();
            }
            // For looksurvey the method returns early, so survey never runs on that page.
            if (HttpContext.Current.Request["action"] == "looksurvey")
            {
                this.looksurvey();
                return this.templethtml;
            }
            this.survey();
            return this.templethtml;
        }

        public string alltag(string html)
        {
            // Same chain as templet, but on caller-supplied markup, with no file read and no
            // {$css} step.
            this.templethtml = html;
            this.configure();
            this.selftag();
            this.news();
            this.newspic();
            this.newsflash();
            this.product();
            this.productpic();
            this.productflash();
            this.down();
            this.downpic();
            this.downflash();
            this.job();
            this.jobpic();
            this.jobflash();
            this.placard();
            this.selfflash();
            this.newssort();
            this.productsort();
            this.searchnews();
            this.searchproduct();
            this.stat();
            this.menuu();
            if (HttpContext.Current.Request["action"] == "dl")
            {
                this.dl();
            }
            if (HttpContext.Current.Request["action"] == "looksurvey")
            {
                this.looksurvey();
                return this.templethtml;
            }
            this.survey();
            return this.templethtml;
        }

        public void selftag()
        {
            // If the session language is neither "cn" nor "en", no tag row is applied.
            if (HttpContext.Current.Session["language"] == "cn")
            {
                string sqlstring = "select * from tag";
                OleDbDataReader reader = this.readsql(sqlstring);
                while (reader.Read())
                {
                    // Each row's name text is replaced literally, in reader order; a later row can
                    // therefore rewrite text that an earlier row's content inserted.
                    this.templethtml = this.templethtml.Replace(reader["name"].ToString(), reader["content"].ToString());
                }
                reader.Close();
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                // The English pass takes only rows whose enname is not empty.
                string ensqlstring = "select * from tag where enname<>''";
                OleDbDataReader enreader = this.readsql(ensqlstring);
                while (enreader.Read())
                {
                    this.templethtml = this.templethtml.Replace(enreader["enname"].ToString(), enreader["encontent"].ToString());
                }
                enreader.Close();
            }
        }

        public void configure()
        {
            string sqlstring = "select * from configure";
            OleDbDataReader reader = this.readsql(sqlstring);
            // Only the first row of configure is read; with no row, the column reads below throw.
            reader.Read();
            // {$url} and {$mail} are filled for every language.
            this.templethtml = this.templethtml.Replace("{$url}", reader["url"].ToString());
            this.templethtml = this.templethtml.Replace("{$mail}", reader["mastermail"].ToString());
            if (HttpContext.Current.Session["language"] == "cn")
            {
                this.templethtml = this.templethtml.Replace("{$bottom}", reader["bottom"].ToString());
                this.templethtml = this.templethtml.Replace("{$mastername}", reader["mastername"].ToString());
                this.templethtml = this.templethtml.Replace("{$userlogin}", "<iframe src=\"/user/login.aspx\" frameborder=\"0\" width=\"90%\" scrolling=\"no\" height=\"90%\"></iframe>");
            }
            if (HttpContext.Current.Session["language"] == "en")
            {
                this.templethtml = this.templethtml.Replace("{$bottom}", reader["enbottom"].ToString());
                // The English branch fills {$enmastername}, not {$mastername}, so templates need
                // the matching tag per language.
                this.templethtml = this.templethtml.Replace("{$enmastername}", reader["enmastername"].ToString());
                this.templethtml = this.templethtml.Replace("{$userlogin}", "<iframe src=\"/user/login.aspx\" frameborder=\"0\" width=\"90%\" scrolling=\"no\" height=\"90%\"></iframe>");
            }
            reader.Close();
        }

        public void news()
        {
            // Each match reassigns condition in both branches below, so this reset matters only
            // when no tag is found.
            this.condition = "";
            // Matches from "{$article(" to the first "}" that follows, ignoring case.
            string pattern = @"(\{\$article\()([\S\t]*?)(\})";
            Regex regex = new Regex(pattern, RegexOptions.IgnoreCase);
            MatchCollection matchs = regex.Matches(this.templethtml);
            foreach (Match match in matchs)
            {
                // The text between the first "(" and the last ")}" is split on commas into exactly
                // fourteen fields. For example,
                // {$article(3,0,True,False,10,2,20,dot,True,False,False,1,1,class='list')} gives
                // sort 3, order 0, hot only, top 10, 2 columns, 20-character titles and icon dot.
                // The pattern stops at the first "}" and accepts no spaces, so no field can hold a
                // space, a comma or a brace.
                string parameters = match.Value.Substring(match.Value.IndexOf("(") + 1, (match.Value.LastIndexOf(")}") - match.Value.IndexOf("(")) - 1).ToString();
                string sortParam = parameters.Split(new char[] { ',' })[0];
                string orderParam = parameters.Split(new char[] { ',' })[1];
                string hotParam = parameters.Split(new char[] { ',' })[2];
                string commendParam = parameters.Split(new char[] { ',' })[3];
                string topCount = parameters.Split(new char[] { ',' })[4];
                string columns = parameters.Split(new char[] { ',' })[5];
                string titleLength = parameters.Split(new char[] { ',' })[6];
                string icon = parameters.Split(new char[] { ',' })[7];
                string showSort = parameters.Split(new char[] { ',' })[8];
                string showAdmin = parameters.Split(new char[] { ',' })[9];
                // Field 11 chooses the date layout and field 10 switches the view count, the
                // reverse of their neighbours' order.
                string dateFormat = parameters.Split(new char[] { ',' })[11];
                string showLookNumber = parameters.Split(new char[] { ',' })[10];
                string target = parameters.Split(new char[] { ',' })[12];
                string tableAttributes = parameters.Split(new char[] { ',' })[13];
                string flagCondition = "";
                // Only the exact text "True" enables a flag; "true" or "1" is ignored.
                if (hotParam == "True")
                {
                    flagCondition = " hot='True' and ";
                }
                if (commendParam == "True")
                {
                    flagCondition = flagCondition + " commend='True' and ";
                }
                // Sort 0 means no sort filter; any other value must parse as an integer, or
                // int.Parse throws.
                if (sortParam != "0")
                {
                    this.sortid = int.Parse(sortParam.ToString());
                    this.table = "newssort";
                    this.sortcondition = " sortid=" + sortParam + " ";
                    // readchildsort reads the sortid and table just set, and sortcondition is read
                    // again after it returns, so whatever it leaves there ends up in the where
                    // clause.
                    this.readchildsort();
                    if (flagCondition == "")
                    {
                        this.condition = "where " + this.sortcondition;
                    }
                    else
                    {
                        // flagCondition already ends in "and", so hot plus sort 3 gives "where
                        // hot='True' and    sortid=3 ".
                        this.condition = "where " + flagCondition + "  " + this.sortcondition;
                    }
                }
                else
                {
                    // With one flag, " hot='True' and " becomes "where  hot='True' " once the
                    // trailing "and" is removed. With no flag the bare "where" is cleared, so no empty
                    // where clause reaches the query.
                    this.condition = "where " + Regex.Replace(flagCondition, @"and\s*$", "");
                    if (this.condition.ToString().Trim() == "where")
                    {
                        this.condition = "";
                    }
                }
                // Order codes 0 to 5 pick id, sj or looknumber, descending then ascending; any
                // other code adds no order by.
                if (orderParam == "0")
                {
                    this.condition = this.condition + " order by id desc";
                }
                if (orderParam == "1")
                {
                    this.condition = this.condition + " order by id asc";
                }
                if (orderParam == "2")
                {
                    this.condition = this.condition + " order by sj desc";
                }
                if (orderParam == "3")
                {
                    this.condition = this.condition + " order by sj asc";
                }
                if (orderParam == "4")
                {
                    this.condition = this.condition + " order by looknumber desc";
                }
                if (orderParam == "5")
                {
                    this.condition = this.condition + " order by looknumber asc";
                }
                // topCount goes through int.Parse, so only an integer reaches "top"; non-numeric
                // text throws before the query runs.
                string sqlstring = "select top " + int.Parse(topCount.ToString()) + " * from news " + this.condition + "";
                DataTable table = new DataTable();
                table = this.adaptersql(sqlstring).Tables[0];
                int count = table.Rows.Count;
                string output = "<table " + tableAttributes + " width='100%' cellpadding='3' cellspacing='1' border='0'>";
                int index = 0;
                int rowCount;
                // Ceiling division: 7 rows in 2 columns gives 3 table rows, the last with one
                // filled slot; a columns value of 0 throws DivideByZeroException.
                if ((count % int.Parse(columns)) != 0)
                {
                    rowCount = (count / int.Parse(columns)) + 1;
                }
                else
                {
                    rowCount = count / int.Parse(columns);
                }
                for (int i = 0; i < rowCount; i++)
                {
                    output = output + "<tr>";
                    // index advances once per slot, even past count, so trailing slots in the last
                    // row emit no cell.
                    for (int j = 0; j < int.Parse(columns); j++)
                    {
                        if (index < count)
                        {
                            string dateCell = "";
                            string sortLink = "";
                            string adminCell = "";
                            string lookCell = "";
                            string targetAttribute = "";
                            if (dateFormat == "0")
                            {
                                dateCell = "";
                            }
                            if (dateFormat == "1")
                            {
                                // Layout 1 keeps the text of sj before its first space, so the
                                // time part is dropped.
                                dateCell = "<td class='datetime'>" + table.Rows[index]["sj"].ToString().Substring(0, table.Rows[index]["sj"].ToString().IndexOf(" ")) + "</td>";
                            }
                            if (dateFormat == "2")
                            {
                                // Layout 2 keeps the text between the first "-" and the last
                                // space; for text shaped "Y-M-D h:m:s" that is "M-D".
                                dateCell = "<td class='datetime'>" + table.Rows[index]["sj"].ToString().Substring(table.Rows[index]["sj"].ToString().IndexOf("-") + 1, ((table.Rows[index]["sj"].ToString().LastIndexOf(" ") - table.Rows[index]["sj"].ToString().IndexOf("-")) - 1)) + "</td>";
                            }
                            if (dateFormat == "3")
                            {
                                // Layout 3 shows sj in full; layout 0 and any unknown code show no
                                // date cell.
                                dateCell = "<td class='datetime'><a class='datetime'>" + table.Rows[index]["sj"].ToString() + "</a></td>";
                            }
                            if (showAdmin == "True")
                            {
                                // The publisher label text depends on the session language; any
                                // other language leaves the admin cell empty.
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    adminCell = "<td class='edit'><a>发布人&nbsp;" + table.Rows[index]["admin"].ToString() + "</a></td>";
                                    adminCell = "<td class='edit'><a>发布人&nbsp;" + table.Rows[index]["admin"].ToString() + "</a></td>";
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    adminCell = "<td class='edit'><a>post&nbsp;" + table.Rows[index]["admin"].ToString() + "</a></td>";
                                }
                            }
                            if (showLookNumber == "True")
                            {
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    lookCell = "<td class='looknumber'><a>阅读次数&nbsp;" + table.Rows[index]["looknumber"].ToString() + "</a></td>";
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    lookCell = "<td class='looknumber'><a>looknumber&nbsp;" + table.Rows[index]["looknumber"].ToString() + "</a></td>";
                                }
                            }
                            // Only target "1" opens links in a new window; the attribute is
                            // appended right after the href's closing quote.
                            if (target == "1")
                            {
                                targetAttribute = "target='_blank'";
                            }
                            if (showSort == "True")
                            {
                                if (HttpContext.Current.Session["language"] == "cn")
                                {
                                    // html=yes builds a rooted static path ending in the kzm
                                    // suffix; otherwise a relative .aspx link with the sort id is
                                    // used.
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        sortLink = "[<a href='/" + this.cndirectory + "/news/" + table.Rows[index]["sortid"].ToString() + "/newssort-" + table.Rows[index]["sortid"].ToString() + "" + this.kzm + "'" + targetAttribute + ">" + table.Rows[index]["sortname"].ToString() + "</a>]";
                                    }
                                    else
                                    {
                                        sortLink = "[<a href='newssort-" + table.Rows[index]["sortid"].ToString() + ".aspx'" + targetAttribute + ">" + table.Rows[index]["sortname"].ToString() + "</a>]";
                                    }
                                }
                                if (HttpContext.Current.Session["language"] == "en")
                                {
                                    if (HttpContext.Current.Request["html"] == "yes")
                                    {
                                        sortLink = "[<a href='/" + this.cndirectory + "/news/" + table.Rows[index]["sortid"].ToString() + "/newssort-" + table.Rows[index]["sortid"].ToString() + "" + this.kzm + "'" + targetAttribute + ">" + table.Rows[index]["ensortname"].ToString() + "</a>]";
                                    }
                                    else
                                    {
                                        sortLink = "[<a href='newssort-" + table.Rows[index]["sortid"].ToString() + ".aspx'" + targetAttribute + ">" + table.Rows[index]["ensortname"].ToString() + "</a>]";
                                    }
                                }
                            }
                            // Chinese cells always render, using titlel and sortname.
                            if (HttpContext.Current.Session["language"] == "cn")
                            {
                                if (HttpContext.Current.Request["html"] == "yes")
                                {
                                    // PadRight(200) then Remove(titleLength) cuts the shown title
                                    // to exactly titleLength characters, padding short titles with
                                    // spaces: at 20, an 11-character title shows as 11 characters
                                    // plus 9 spaces. A length over 200 throws. The title attribute
                                    // keeps the full title, and the font column feeds both
                                    // font-weight and font-style.
                                    output = output + "<td><img style='border:0px;' src='/image/" + icon + ".gif'/>&nbsp;" + sortLink + "<a href='/" + this.cndirectory + "/news/news-" + table.Rows[index]["id"].ToString() + "" + this.kzm + "'" + targetAttribute + " title=\"" + HttpUtility.HtmlAttributeEncode(table.Rows[index]["titlel"].ToString()) + "\"><span style='color:" + table.Rows[index]["color"].ToString() + ";font-weight:" + table.Rows[index]["font"].ToString() + ";font-style:" + table.Rows[index]["font"].ToString() + ";'>" + HttpUtility.HtmlEncode(table.Rows[index]["titlel"].ToString().PadRight(200).Remove(int.Parse(titleLength))) + "</span></a></td>" + adminCell + "" + lookCell + "" + dateCell + "";
                                }
                                else
                                {
                                    output = output + "<td><img style='border:0px;' src='/image/" + icon + ".gif'/>&nbsp;" + sortLink + "<a href='news-" + table.Rows[index]["id"].ToString() + ".aspx'" + targetAttribute + " title=\"" + HttpUtility.HtmlAttributeEncode(table.Rows[index]["titlel"].ToString()) + "\"><span style='color:" + table.Rows[index]["color"].ToString() + ";font-weight:" + table.Rows[index]["font"].ToString() + ";font-style:" + table.Rows[index]["font"].ToString() + ";'>" + HttpUtility.HtmlEncode(table.Rows[index]["titlel"].ToString().PadRight(200).Remove(int.Parse(titleLength))) + "</span></a></td>" + adminCell + "" + lookCell + "" + dateCell + "";
                                }
                            }
                            // An English cell renders only when both ensortname and entitlel are
                            // non-blank; otherwise that slot adds nothing, so a row can have fewer
                            // cells than columns.
                            if ((HttpContext.Current.Session["language"] == "en") && (table.Rows[index]["ensortname"].ToString().Trim() != "") && (table.Rows[index]["entitlel"].ToString().Trim() != ""))
                            {
                                if (HttpContext.Current.Request["html"] == "yes")
                                {
                                    // Same cell as the Chinese static branch, but with entitlel
                                    // and an endirectory path.
                                    output = output + "<td><img style='border:0px;' src='/image/" + icon + ".gif'/>&nbsp;" + sortLink + "<a href='/" + this.endirectory + "/news/news-" + table.Rows[index]["id"].ToString() + "" + this.kzm + "'" + targetAttribute + " title=\"" + HttpUtility.HtmlAttributeEncode(table.Rows[index]["entitlel"].ToString()) + "\"><span style='color:" + table.Rows[index]["color"].ToString() + ";font-weight:" + table.Rows[index]["font"].ToString() + ";font-style:" + table.Rows[index]["font"].ToString() + ";'>" + HttpUtility.HtmlEncode(table.Rows[index]["entitlel"].ToString().PadRight(200).Remove(int.Parse(titleLength))) + "</span></a></td>" + adminCell + "" + lookCell + "" + dateCell + "";
                                }
                                else
                                {
                                    output = output + "<td><img style='border:0px;' src='/image/" + icon + ".gif'/>&nbsp;" + sortLink + "<a href='news-" + table.Rows[index]["id"].ToString() + ".aspx'" + targetAttribute + " title=\"" + HttpUtility.HtmlAttributeEncode(table.Rows[index]["entitlel"].ToString()) + "\"><span style='color:" + table.Rows[index]["color"].ToString() + ";font-weight:" + table.Rows[index]["font"].ToString() + ";font-style:" + table.Rows[index]["font"].ToString() + ";'>" + HttpUtility.HtmlEncode(table.Rows[index]["entitlel"].ToString().PadRight(200).Remove(int.Parse(titleLength))) + "</span></a></td>" + adminCell + "" + lookCell + "" + dateCell + "";
                                }
                            }
                        }
                        index++;
                    }
                }
                // The rows built above open with "<tr>" and do not close it; this final "<tr>" is
                // appended before the table closes.
                output = output + "<tr>";
                output = output + "</table>";
                // Replace swaps every identical copy of this tag text at once, so repeated
                // identical tags all get this first rendering.
                this.templethtml = this.templethtml.Replace(match.ToString(), output);
            }
        }
    }
}
