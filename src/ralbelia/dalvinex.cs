/*
 * Finds records by partial or exact match on a caller-supplied string and turns the matched rows
 * into status codes, configuration values or session entries for a web request. Three of the
 * methods find a first row, take its ym2004_username and read the matching kc_ts row, whose flag
 * columns decide the result. Input goes through Quote before it is placed in SQL, and readurl and
 * readsf write to the current HTTP session, so they need an active request.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace ralbelia
{
    public class dalvinex
    {
        /// <summary>
        /// Every query in this class is sent through readsql on this one instance.
        /// </summary>
        private valtaria.database v = new valtaria.database();

        /// <summary>
        /// Doubles each backslash and single quote so the value stays inside a quoted SQL literal,
        /// for example O'Brien becomes O''Brien; null stays null.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        public string readurl(string url)
        {
            // Matches any girlname containing the input and keeps only the first row returned.
            string YM = @"select girlname, ym2004_open,ym2004_bool,ym2004_suspensions,ym2004_username from userinfor where girlname like '%" + Quote(url) + @"%' limit 0,1";
            OleDbDataReader dr = v.readsql(YM);
            if (!dr.Read())
            {
                return "@nodata";
            }
            // The name is stored before the status checks, so it is set even when the result is
            // @no or @bdate.
            HttpContext.Current.Session["username"] = dr["girlname"].ToString();
            string YM0 = @"select * from kc_ts where ym2004_username='" + Quote(dr["ym2004_username"].ToString()) + @"'";
            OleDbDataReader d = v.readsql(YM0);
            d.Read();
            // kc_SS is checked before the date, so a row flagged OK yields @no even if kc_bdate
            // has passed.
            if (d["kc_SS"].ToString() == "OK")
            {
                return "@no";
            }

            if (DateTime.Now > DateTime.Parse(d["kc_bdate"].ToString()))
            {
                return "@bdate";
            }
            return "@yes";
        }

        public string readdx(string url)
        {
            string YM = @"select * from kc_dxcp where be_city like '%" + Quote(url) + @"%' limit 0,1";
            OleDbDataReader read = v.readsql(YM);
            read.Read();
            string YM0 = @"select * from kc_ts where ym2004_username='" + Quote(read["ym2004_username"].ToString()) + @"'";

            OleDbDataReader d = v.readsql(YM0);
            d.Read();
            if (d["kc_dx"].ToString() == "OK")
            {
                // The gift value comes from the kc_ts row, not from the kc_dxcp row.
                return d["be_egift2"].ToString();
            }
            return "@false";

        }


        public string readsf(string url)
        {
            string YM = @"select * from kc_gjsf where be_gj like '%" + Quote(url) + @"%' limit 0,1";
            OleDbDataReader read = v.readsql(YM);
            read.Read();
            string YM0 = @"select * from kc_ts where ym2004_username='" + Quote(read["ym2004_username"].ToString()) + @"'";

            OleDbDataReader d = v.readsql(YM0);
            d.Read();
            // The body returns on its first pass, so this acts as a single test.
            while (d["kc_sf"].ToString() == "OK")
            {
                HttpContext.Current.Session["yzm"] = "@yes";
                return System.Configuration.ConfigurationManager.AppSettings["yzmurl"].ToString();
            }
            HttpContext.Current.Session["yzm"] = "";
            return "";
        }
        public string readba(string url)
        {

            // IndexOf gives -1 when the configured bzf text is absent, and only then is the lookup
            // run.
            int o = url.IndexOf(System.Configuration.ConfigurationManager.AppSettings["bzf"].ToString());
            // The body always returns or breaks, so it runs at most once.
            while (o.ToString() == "-1")
            {


                string YM = "select * from userinfor where e7dd1404b09e11de941f72f2c898a4dc='" + Quote(url) + "'";
                OleDbDataReader dr = v.readsql(YM);
                dr.Read();
                if (dr["ym2004_leadname"].ToString() == "")
                {
                    return "," + dr["ym2004_leadname"].ToString() + "";
                }
                break;
            }
            return "";



        }

    }
}
