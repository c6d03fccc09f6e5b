/*
 * Builds the paged HTML listing for the down page and writes it into the page's template string.
 * readdownlist first sets the filter in listcondition from the session and the request, running
 * chilsort and sort when a sort value is given. It then reads one settings record whose
 * comma-separated fields choose page size, layout and optional columns. It queries all matching
 * rows, works out the page count and the slice for the requested page, renders each row in a
 * layout chosen by opt1, and appends a pager. It reads cndirectory, endirectory and kzm, and
 * changes downhtml, listcondition, sortid and several Session entries.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class down : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Every Session key read with ToString must already be set, or a NullReferenceException is
    /// thrown. downhtml must already hold the template, because the method only replaces
    /// placeholders in it. All branches append to one local string, htmlre, which replaces the
    /// cn612 placeholder at the end.
    /// </summary>
    protected void readdownlist()
    {
        // Without the cn0 request value the filter is built from the session alone. With cn0
        // present and cn12 absent, listcondition keeps whatever value the field already held.
        if (Request[cn0] == null)
        {
            listcondition = cn1 + Session[cn2].ToString() + cn3;
            // Two session values pick the template swaps. The same key-and-value test recurs below
            // to choose between the two output variants, and when neither value matches, nothing
            // is swapped or emitted for that variant.
            if (System.Web.HttpContext.Current.Session[cn4].ToString() == cn5)
            {
                downhtml = downhtml.Replace(cn6, cn7);
            }
            if (System.Web.HttpContext.Current.Session[cn8].ToString() == cn9)
            {
                downhtml = downhtml.Replace(cn10, cn11);
            }
        }
        if (Request[cn12] != null)
        {
            int sortvalue;
            // TryParse leaves sortvalue at 0 on missing or non-numeric input, so the filter still
            // builds. The int.Parse calls just below throw FormatException or
            // ArgumentNullException on the same kind of input.
            int.TryParse(Request[cn13], out sortvalue);
            listcondition = cn14 + Session[cn15].ToString() + cn16 + sortvalue + "";
            // Session[cn17] stores a second filter built from the parsed cn21 value, so a missing
            // or non-numeric value stops the method here.
            Session[cn17] = cn18 + Session[cn19].ToString() + cn20 + int.Parse(Request[cn21]) + "";
            sortid = int.Parse(Request[cn22]);
            Session[cn23] = Request[cn24];
            // chilsort and sort run after sortid and Session[cn23] have been set, so anything they
            // read from those sees this request's values.
            chilsort();
            sort();
        }
        // The settings come from the first record returned, and reader.Read() moves onto it before
        // any field is read.
        string setsql = cn25 + Session[cn26].ToString() + cn27;
        OleDbDataReader reader = T.readsql(setsql);
        reader.Read();
        // Each setting is one position in a comma-separated field value. A value with too few
        // fields for the index throws IndexOutOfRangeException. Positions 1 to 12 and 14 are read;
        // positions 0 and 13 are not.
        string opt1 = reader[cn28].ToString().Split(',')[1];
        string opt2 = cn29 + reader[cn30].ToString().Split(',')[2] + cn31;
        string opt3 = cn32 + reader[cn33].ToString().Split(',')[3] + cn34;
        // pagesize, opt5 and wnumy stay strings and are parsed with int.Parse at each use, so a
        // non-numeric value throws wherever it is used.
        string pagesize = reader[cn35].ToString().Split(',')[4];
        string opt5 = reader[cn36].ToString().Split(',')[5];
        string wnumy = reader[cn37].ToString().Split(',')[6];
        string opt7 = reader[cn38].ToString().Split(',')[7];
        string opt8 = reader[cn39].ToString().Split(',')[8];
        string opt9 = reader[cn40].ToString().Split(',')[9];
        string opt10 = reader[cn41].ToString().Split(',')[10];
        string opt11 = reader[cn42].ToString().Split(',')[11];
        string opt12 = reader[cn43].ToString().Split(',')[12];
        string opt14 = reader[cn44].ToString().Split(',')[14];
        // The reader is closed before the list query runs.
        reader.Close();
        string cmdstr = cn45 + listcondition + cn46;
        DataTable dt = new DataTable();
        // The whole matching result set is loaded into memory, and paging is done afterwards by
        // row index rather than in the query.
        dt = T.adaptersql(cmdstr).Tables[0];
        int allrows = dt.Rows.Count;
        // This is ceiling division. With 23 rows and a page size of 10, 23 / 10 gives 2, and the
        // remainder 3 adds one page, making 3. A page size of 0 throws DivideByZeroException, and
        // with no rows maxpages is 0.
        int maxpages = allrows / int.Parse(pagesize);
        if (allrows % int.Parse(pagesize) != 0)
        {
            maxpages++;
        }
        // The requested page is clamped to the range 1 to maxpages. With 3 pages, a request of -2
        // gives 1 and a request of 7 gives 3.
        int readpage = 1;
        if (Request[cn47] != null)
        {
            if (int.Parse(Request[cn48].ToString()) < 1)
            {
                readpage = 1;
            }
            else
            {
                if (int.Parse(Request[cn49].ToString()) > maxpages)
                {
                    readpage = maxpages;
                }
                else
                {
                    readpage = int.Parse(Request[cn50].ToString());
                }
            }
        }
        // When there are no rows, maxpages is 0 and the upper clamp sets readpage to 0. Resetting
        // it to 1 keeps the start index below from going negative.
        if (readpage == 0)
        {
            readpage = 1;
        }
        // readtod is the first row index of the page, and readendpage is one past its last, cut at
        // allrows. Example: 23 rows, size 10, page 3 gives readtod 20 and readendpage 30, cut to
        // 23, so rows 20 to 22 are rendered.
        int readtod = int.Parse(pagesize) * (readpage - 1);
        int readendpage = readtod + int.Parse(pagesize);
        if (readendpage > allrows)
        {
            readendpage = allrows;
        }
        // These fragments live outside the row loops and are only reassigned when a branch
        // matches, so a row that matches no branch reuses the previous row's fragment. target12 is
        // not cleared once set, and the values carry into the second loop.
        string col11 = "";
        string link8 = "";
        string col9 = "";
        string col10 = "";
        string target12 = "";
        string htmlre = cn51;
        // This loop emits output only for opt1 equal to cn165 or cn222. For any other opt1 value
        // it appends nothing, though the column and link fragments are still computed.
        for (int i = readtod; i < readendpage; i++)
        {
            if (opt11 == cn52)
            {
                col11 = "";
            }
            // Keeps the text before the first occurrence of cn59. If the value lacks it, IndexOf
            // returns -1 and Substring throws ArgumentOutOfRangeException.
            if (opt11 == cn53)
            {
                if (System.Web.HttpContext.Current.Session[cn54].ToString() == cn55)
                    col11 = cn56 + dt.Rows[i][cn57].ToString().Substring(0, dt.Rows[i][cn58].ToString().IndexOf(cn59)) + cn60;
                if (System.Web.HttpContext.Current.Session[cn61].ToString() == cn62)
                    col11 = cn63 + dt.Rows[i][cn64].ToString().Substring(0, dt.Rows[i][cn65].ToString().IndexOf(cn66)) + cn67;
            }
            // Takes the text between the first cn74 and the last cn76, starting one character past
            // the first match. Example: a first match at index 4 and a last at index 10 give
            // Substring(5, 5), the five characters between them.
            if (opt11 == cn68)
            {
                if (System.Web.HttpContext.Current.Session[cn69].ToString() == cn70)
                    col11 = cn71 + dt.Rows[i][cn72].ToString().Substring(dt.Rows[i][cn73].ToString().IndexOf(cn74) + 1, dt.Rows[i][cn75].ToString().LastIndexOf(cn76) - dt.Rows[i][cn77].ToString().IndexOf(cn78) - 1) + cn79;
                if (System.Web.HttpContext.Current.Session[cn80].ToString() == cn81)
                    col11 = cn82 + dt.Rows[i][cn83].ToString().Substring(dt.Rows[i][cn84].ToString().IndexOf(cn85) + 1, dt.Rows[i][cn86].ToString().LastIndexOf(cn87) - dt.Rows[i][cn88].ToString().IndexOf(cn89) - 1) + cn90;
            }
            if (opt11 == cn91)
            {
                if (System.Web.HttpContext.Current.Session[cn92].ToString() == cn93)
                    col11 = cn94 + dt.Rows[i][cn95].ToString() + cn96;
                if (System.Web.HttpContext.Current.Session[cn97].ToString() == cn98)
                    col11 = cn99 + dt.Rows[i][cn100].ToString() + cn101;
            }
            // Each optional column is filled only when its setting matches, and the two session
            // checks choose which wrapper text surrounds the same field.
            if (opt9 == cn102)
            {
                if (System.Web.HttpContext.Current.Session[cn103].ToString() == cn104)
                    col9 = cn105 + dt.Rows[i][cn106].ToString() + cn107;
                if (System.Web.HttpContext.Current.Session[cn108].ToString() == cn109)
                    col9 = cn110 + dt.Rows[i][cn111].ToString() + cn112;
            }
            if (opt10 == cn113)
            {
                if (System.Web.HttpContext.Current.Session[cn114].ToString() == cn115)
                    col10 = cn116 + dt.Rows[i][cn117].ToString() + cn118;
                if (System.Web.HttpContext.Current.Session[cn119].ToString() == cn120)
                    col10 = cn121 + dt.Rows[i][cn122].ToString() + cn123;
            }
            if (opt12 == cn124)
            {
                target12 = cn125;
            }
            // Builds the per-row link fragment. The Request check picks either a form that joins
            // cndirectory or endirectory, a row field and kzm, or a shorter form built from the
            // field alone; both forms carry target12.
            if (opt8 == cn126)
            {
                if (System.Web.HttpContext.Current.Session[cn127].ToString() == cn128)
                {
                    if (System.Web.HttpContext.Current.Request[cn129] == cn130)
                        link8 = cn131 + cndirectory + cn132 + dt.Rows[i][cn133].ToString() + cn134 + dt.Rows[i][cn135].ToString() + "" + kzm + cn136 + target12 + cn137 + dt.Rows[i][cn138].ToString() + cn139;
                    else
                        link8 = cn140 + dt.Rows[i][cn141].ToString() + cn142 + target12 + cn143 + dt.Rows[i][cn144].ToString() + cn145;
                }
                if (System.Web.HttpContext.Current.Session[cn146].ToString() == cn147)
                {
                    if (System.Web.HttpContext.Current.Request[cn148] == cn149)
                        link8 = cn150 + endirectory + cn151 + dt.Rows[i][cn152].ToString() + cn153 + dt.Rows[i][cn154].ToString() + "" + kzm + cn155 + target12 + cn156 + dt.Rows[i][cn157].ToString() + cn158;
                    else
                        link8 = cn159 + dt.Rows[i][cn160].ToString() + cn161 + target12 + cn162 + dt.Rows[i][cn163].ToString() + cn164;
                }
            }
            // In the first list layout, each row that passes a session check yields one entry
            // combining opt7, the link fragment, row fields and the optional columns.
            if (opt1 == cn165)
            {
                if (System.Web.HttpContext.Current.Session[cn166].ToString() == cn167)
                {
                    if (System.Web.HttpContext.Current.Request[cn168] == cn169)
                        htmlre += cn170 + opt7 + cn171 + link8 + cn172 + cndirectory + cn173 + dt.Rows[i][cn174].ToString() + "" + kzm + cn175 + target12 + cn176 + dt.Rows[i][cn177].ToString() + cn178 + dt.Rows[i][cn179].ToString() + cn180 + col9 + "" + col10 + "" + col11 + cn181;
                    else
                        htmlre += cn182 + opt7 + cn183 + link8 + cn184 + dt.Rows[i][cn185].ToString() + cn186 + target12 + cn187 + dt.Rows[i][cn188].ToString() + cn189 + dt.Rows[i][cn190].ToString() + cn191 + col9 + "" + col10 + "" + col11 + cn192;
                }
                // The second session variant also requires two row fields to be non-blank after
                // trimming. Rows that fail this test are left out, so a page can show fewer
                // entries than pagesize.
                if (System.Web.HttpContext.Current.Session[cn193].ToString() == cn194 && dt.Rows[i][cn195].ToString().Trim() != "" && dt.Rows[i][cn196].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request[cn197] == cn198)
                        htmlre += cn199 + opt7 + cn200 + link8 + cn201 + endirectory + cn202 + dt.Rows[i][cn203].ToString() + "" + kzm + cn204 + target12 + cn205 + dt.Rows[i][cn206].ToString() + cn207 + dt.Rows[i][cn208].ToString() + cn209 + col9 + "" + col10 + "" + col11 + cn210;
                    else
                        htmlre += cn211 + opt7 + cn212 + link8 + cn213 + dt.Rows[i][cn214].ToString() + cn215 + target12 + cn216 + dt.Rows[i][cn217].ToString() + cn218 + dt.Rows[i][cn219].ToString() + cn220 + col9 + "" + col10 + "" + col11 + cn221;
                }
            }
            if (opt1 == cn222)
            {
                string datetext;
                // An empty date field falls back to cn224 rather than printing nothing.
                if (dt.Rows[i][cn223].ToString() == "")
                    datetext = cn224;
                else
                    datetext = dt.Rows[i][cn225].ToString();
                if (System.Web.HttpContext.Current.Session[cn226].ToString() == cn227)
                {
                    // PadRight(100).Remove(wnumy) cuts the text to wnumy characters and pads short
                    // text with spaces. Example: with wnumy 20, a 30-character title keeps its
                    // first 20 characters, and an 8-character title becomes those 8 plus 12
                    // spaces. The link fragment is embedded with cn246 and cn247 removed.
                    if (System.Web.HttpContext.Current.Request[cn228] == cn229)
                        htmlre += cn230 + dt.Rows[i][cn231] + "" + kzm + cn232 + dt.Rows[i][cn233].ToString() + cn234 + opt2 + cn235 + opt14 + cn236 + opt3 + cn237 + datetext + cn238 + dt.Rows[i][cn239].ToString() + "" + kzm + cn240 + target12 + cn241 + dt.Rows[i][cn242].ToString() + cn243 + dt.Rows[i][cn244].ToString().PadRight(100).Remove(int.Parse(wnumy)) + cn245 + link8.Replace(cn246, "").Replace(cn247, "") + cn248 + col9 + cn249 + col10 + cn250 + col11 + cn251;
                    else
                        htmlre += cn252 + dt.Rows[i][cn253] + cn254 + dt.Rows[i][cn255].ToString() + cn256 + opt2 + cn257 + opt14 + cn258 + opt3 + cn259 + datetext + cn260 + dt.Rows[i][cn261].ToString() + cn262 + target12 + cn263 + dt.Rows[i][cn264].ToString() + cn265 + dt.Rows[i][cn266].ToString().PadRight(100).Remove(int.Parse(wnumy)) + cn267 + link8.Replace(cn268, "").Replace(cn269, "") + cn270 + col9 + cn271 + col10 + cn272 + col11 + cn273;
                }
                if (System.Web.HttpContext.Current.Session[cn274].ToString() == cn275 && dt.Rows[i][cn276].ToString().Trim() != "" && dt.Rows[i][cn277].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request[cn278] == cn279)
                        htmlre += cn280 + dt.Rows[i][cn281] + "" + kzm + cn282 + dt.Rows[i][cn283].ToString() + cn284 + opt2 + cn285 + opt14 + cn286 + opt3 + cn287 + datetext + cn288 + dt.Rows[i][cn289].ToString() + "" + kzm + cn290 + target12 + cn291 + dt.Rows[i][cn292].ToString() + cn293 + dt.Rows[i][cn294].ToString().PadRight(100).Remove(int.Parse(wnumy)) + cn295 + link8.Replace(cn296, "").Replace(cn297, "") + cn298 + col9 + cn299 + col10 + cn300 + col11 + cn301;
                    else
                        htmlre += cn302 + dt.Rows[i][cn303] + cn304 + dt.Rows[i][cn305].ToString() + cn306 + opt2 + cn307 + opt14 + cn308 + opt3 + cn309 + datetext + cn310 + dt.Rows[i][cn311].ToString() + cn312 + target12 + cn313 + dt.Rows[i][cn314].ToString() + cn315 + dt.Rows[i][cn316].ToString().PadRight(100).Remove(int.Parse(wnumy)) + cn317 + link8.Replace(cn318, "").Replace(cn319, "") + cn320 + col9 + cn321 + col10 + cn322 + col11 + cn323;
                }
            }
        }
        // The grid layout makes a second pass over the same row range, wrapped between cn325 and
        // cn326. It recomputes the fragments and emits markup for each row that passes a session
        // check.
        if (opt1 == cn324)
        {
            htmlre += cn325;
            for (int i = readtod; i < readendpage; i++)
            {
                if (opt11 == cn328)
                {
                    col11 = "";
                }
                if (opt11 == cn329)
                {
                    if (System.Web.HttpContext.Current.Session[cn330].ToString() == cn331)
                        col11 = cn332 + dt.Rows[i][cn333].ToString().Substring(0, dt.Rows[i][cn334].ToString().IndexOf(cn335)) + cn336;
                    if (System.Web.HttpContext.Current.Session[cn337].ToString() == cn338)
                        col11 = cn339 + dt.Rows[i][cn340].ToString().Substring(0, dt.Rows[i][cn341].ToString().IndexOf(cn342)) + cn343;
                }
                if (opt11 == cn344)
                {
                    if (System.Web.HttpContext.Current.Session[cn345].ToString() == cn346)
                        col11 = cn347 + dt.Rows[i][cn348].ToString().Substring(dt.Rows[i][cn349].ToString().IndexOf(cn350) + 1, dt.Rows[i][cn351].ToString().LastIndexOf(cn352) - dt.Rows[i][cn353].ToString().IndexOf(cn354) - 1) + cn355;
                    if (System.Web.HttpContext.Current.Session[cn356].ToString() == cn357)
                        col11 = cn358 + dt.Rows[i][cn359].ToString().Substring(dt.Rows[i][cn360].ToString().IndexOf(cn361) + 1, dt.Rows[i][cn362].ToString().LastIndexOf(cn363) - dt.Rows[i][cn364].ToString().IndexOf(cn365) - 1) + cn366;
                }
                if (opt11 == cn367)
                {
                    if (System.Web.HttpContext.Current.Session[cn368].ToString() == cn369)
                        col11 = cn370 + dt.Rows[i][cn371].ToString() + cn372;
                    if (System.Web.HttpContext.Current.Session[cn373].ToString() == cn374)
                        col11 = cn375 + dt.Rows[i][cn376].ToString() + cn377;
                }
                if (opt9 == cn378)
                {
                    if (System.Web.HttpContext.Current.Session[cn379].ToString() == cn380)
                        col9 = cn381 + dt.Rows[i][cn382].ToString() + cn383;
                    if (System.Web.HttpContext.Current.Session[cn384].ToString() == cn385)
                        col9 = cn386 + dt.Rows[i][cn387].ToString() + cn388;
                }
                if (opt10 == cn389)
                {
                    if (System.Web.HttpContext.Current.Session[cn390].ToString() == cn391)
                        col10 = cn392 + dt.Rows[i][cn393].ToString() + cn394;
                    if (System.Web.HttpContext.Current.Session[cn395].ToString() == cn396)
                        col10 = cn397 + dt.Rows[i][cn398].ToString() + cn399;
                }
                if (opt12 == cn400)
                {
                    target12 = cn401;
                }
                if (opt8 == cn402)
                {
                    if (System.Web.HttpContext.Current.Session[cn403].ToString() == cn404)
                    {
                        if (System.Web.HttpContext.Current.Request[cn405] == cn406)
                            link8 = cn407 + cndirectory + cn408 + dt.Rows[i][cn409].ToString() + cn410 + dt.Rows[i][cn411].ToString() + "" + kzm + cn412 + target12 + cn413 + dt.Rows[i][cn414].ToString() + cn415;
                        else
                            link8 = cn416 + dt.Rows[i][cn417].ToString() + cn418 + target12 + cn419 + dt.Rows[i][cn420].ToString() + cn421;
                    }
                    if (System.Web.HttpContext.Current.Session[cn422].ToString() == cn423)
                    {
                        if (System.Web.HttpContext.Current.Request[cn424] == cn425)
                            link8 = cn426 + endirectory + cn427 + dt.Rows[i][cn428].ToString() + cn429 + dt.Rows[i][cn430].ToString() + "" + kzm + cn431 + target12 + cn432 + dt.Rows[i][cn433].ToString() + cn434;
                        else
                            link8 = cn435 + dt.Rows[i][cn436].ToString() + cn437 + target12 + cn438 + dt.Rows[i][cn439].ToString() + cn440;
                    }
                }
                string listdate;
                if (dt.Rows[i][cn441].ToString() == "")
                    listdate = cn442;
                else
                    listdate = dt.Rows[i][cn443].ToString();
                // Inserts cn444 before every opt5-th row, counted from the absolute row index
                // rather than from the start of the page. Example: opt5 4 and pagesize 10 on page
                // 2 cover i 10 to 19, so it fires at 12 and 16 but not at the page's first row. An
                // opt5 of 0 throws DivideByZeroException.
                if (i % int.Parse(opt5) == 0)
                {
                    htmlre += cn444;
                }
                if (System.Web.HttpContext.Current.Session[cn445].ToString() == cn446)
                {
                    if (System.Web.HttpContext.Current.Request[cn447] == cn448)
                        htmlre += cn449 + cndirectory + cn450 + dt.Rows[i][cn451].ToString() + "" + kzm + cn452 + target12 + cn453 + dt.Rows[i][cn454].ToString() + cn455 + opt2 + cn456 + opt14 + cn457 + opt3 + cn458 + listdate + cn459 + cndirectory + cn460 + dt.Rows[i][cn461].ToString() + "" + kzm + cn462 + target12 + cn463 + dt.Rows[i][cn464].ToString() + cn465 + dt.Rows[i][cn466].ToString().PadRight(100).Remove(int.Parse(wnumy)) + cn467;
                    else
                        htmlre += cn468 + dt.Rows[i][cn469].ToString() + cn470 + target12 + cn471 + dt.Rows[i][cn472].ToString() + cn473 + opt2 + cn474 + opt14 + cn475 + opt3 + cn476 + listdate + cn477 + dt.Rows[i][cn478].ToString() + cn479 + target12 + cn480 + dt.Rows[i][cn481].ToString() + cn482 + dt.Rows[i][cn483].ToString().PadRight(100).Remove(int.Parse(wnumy)) + cn484;
                }
                // The same non-blank test as in the list layouts applies to the second session
                // variant here.
                if (System.Web.HttpContext.Current.Session[cn485].ToString() == cn486 && dt.Rows[i][cn487].ToString().Trim() != "" && dt.Rows[i][cn488].ToString().Trim() != "")
                {
                    if (System.Web.HttpContext.Current.Request[cn489] == cn490)
                        htmlre += cn491 + endirectory + cn492 + dt.Rows[i][cn493].ToString() + "" + kzm + cn494 + target12 + cn495 + dt.Rows[i][cn496].ToString() + cn497 + opt2 + cn498 + opt14 + cn499 + opt3 + cn500 + listdate + cn501 + endirectory + cn502 + dt.Rows[i][cn503].ToString() + "" + kzm + cn504 + target12 + cn505 + dt.Rows[i][cn506].ToString() + cn507 + dt.Rows[i][cn508].ToString().PadRight(100).Remove(int.Parse(wnumy)) + cn509;
                    else
                        htmlre += cn510 + dt.Rows[i][cn511].ToString() + cn512 + target12 + cn513 + dt.Rows[i][cn514].ToString() + cn515 + opt2 + cn516 + opt14 + cn517 + opt3 + cn518 + listdate + cn519 + dt.Rows[i][cn520].ToString() + cn521 + target12 + cn522 + dt.Rows[i][cn523].ToString() + cn524 + dt.Rows[i][cn525].ToString().PadRight(100).Remove(int.Parse(wnumy)) + cn526;
                }
            }
            htmlre += cn326;
        }
        // cn327 closes the row output for every layout before the pager is added.
        htmlre += cn327;
        int prevpage;
        // prevpage stops at 1 and nextpage at maxpages. Example: page 3 of 3 gives prev 2 and next
        // 3. With no rows, readpage 1 and maxpages 0 give prev 1 and next 0.
        if (readpage - 1 == 0)
        {
            prevpage = 1;
        }
        else
        {
            prevpage = readpage - 1;
        }
        int nextpage;
        if (readpage + 1 > maxpages)
        {
            nextpage = maxpages;
        }
        else
        {
            nextpage = readpage + 1;
        }
        string pageurl;
        // When cn527 is in the request, pageurl carries Session[cn529] into each pager link built
        // without kzm. Otherwise those links carry nothing extra.
        if (Request[cn527] == null)
        {
            pageurl = "";
        }
        else
        {
            pageurl = cn528 + Session[cn529].ToString() + "";
        }
        string pagelist = cn530;
        // Adds one entry per page from 1 to maxpages. With no rows, the list holds only the cn530
        // and cn539 wrappers.
        for (int page = 1; page < maxpages + 1; page++)
        {
            if (System.Web.HttpContext.Current.Request[cn531] == cn532)
                pagelist = pagelist + cn533 + page + "" + kzm + cn534 + page + cn535;
            else
                pagelist = pagelist + cn536 + page + "" + pageurl + cn537 + page + cn538;
        }
        pagelist += cn539;
        // A result that fits in one page gets a summary with totals and the page list only. More
        // rows than pagesize also add previous and next links.
        if (allrows <= int.Parse(pagesize))
        {
            if (System.Web.HttpContext.Current.Session[cn540].ToString() == cn541)
            {
                if (System.Web.HttpContext.Current.Request[cn542] == cn543)
                    htmlre += cn544 + allrows.ToString() + cn545 + pagesize + cn546 + maxpages + cn547 + pagelist + cn548;
                else
                    htmlre += cn549 + allrows.ToString() + cn550 + pagesize + cn551 + maxpages + cn552 + pagelist + cn553;
            }
            if (System.Web.HttpContext.Current.Session[cn554].ToString() == cn555)
            {
                if (System.Web.HttpContext.Current.Request[cn556] == cn557)
                    htmlre += cn558 + allrows.ToString() + cn559 + pagesize + cn560 + maxpages + cn561 + pagelist + cn562;
                else
                    htmlre += cn563 + allrows.ToString() + cn564 + pagesize + cn565 + maxpages + cn566 + pagelist + cn567;
            }
        }
        else
        {
            if (System.Web.HttpContext.Current.Session[cn568].ToString() == cn569)
            {
                if (System.Web.HttpContext.Current.Request[cn570] == cn571)
                    htmlre += cn572 + allrows.ToString() + cn573 + pagesize + cn574 + maxpages + cn575 + kzm + cn576 + prevpage + "" + kzm + cn577 + nextpage + "" + kzm + cn578 + nextpage + "" + kzm + cn579 + pagelist + cn580;
                else
                    htmlre += cn581 + allrows.ToString() + cn582 + pagesize + cn583 + maxpages + cn584 + pageurl + cn585 + prevpage + "" + pageurl + cn586 + nextpage + "" + pageurl + cn587 + nextpage + "" + pageurl + cn588 + pagelist + cn589;
            }
            // This variant adds a link to maxpages where the other variant repeats nextpage.
            if (System.Web.HttpContext.Current.Session[cn590].ToString() == cn591)
            {
                if (System.Web.HttpContext.Current.Request[cn592] == cn593)
                    htmlre += cn594 + allrows.ToString() + cn595 + pagesize + cn596 + maxpages + cn597 + kzm + cn598 + prevpage + "" + kzm + cn599 + nextpage + "" + kzm + cn600 + maxpages + "" + kzm + cn601 + pagelist + cn602;
                else
                    htmlre += cn603 + allrows.ToString() + cn604 + pagesize + cn605 + maxpages + cn606 + pageurl + cn607 + prevpage + "" + pageurl + cn608 + nextpage + "" + pageurl + cn609 + maxpages + "" + pageurl + cn610 + pagelist + cn611;
            }
        }
        // Only occurrences of cn612 are replaced. A template without it leaves downhtml unchanged,
        // and the built HTML goes nowhere.
        downhtml = downhtml.Replace(cn612, htmlre);
    }
}
