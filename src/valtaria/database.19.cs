/*
 * Builds navigation and search HTML for a page template held in templethtml, with both methods
 * filling placeholders in it. classdaohang queries the database using a session value, and for
 * each row appends link markup chosen by session state and a request parameter. It then closes the
 * reader and writes the result into the template. searchclass picks search fragments around
 * selechsort by session state and substitutes them, plus fastselechsort, into the template.
 */
using System;
using req = xb9d8bb5e6df032aa.x1110bdd110cdcea4;

using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OleDb;
namespace valtaria 
{
    public partial class database 
    {
        //分类导航
        protected void classdaohang()
        {
            // The session value has each single quote doubled before being placed inside the SQL
            // text; the session entry must exist, because ToString on a missing entry throws.
            string sqlqian = req._d574bb1a8f3e9cbc("", 1600362676) + System.Web.HttpContext.Current.Session[req._d574bb1a8f3e9cbc("", 923157084)].ToString().Replace("'", "''") + req._d574bb1a8f3e9cbc("", 1426756048);
            // The reader returned here stays open through the loop and is closed only after all
            // rows have been read.
            System.Data.OleDb.OleDbDataReader sqlstr = this.readsql(sqlqian);
            // htmlstr opens with a leading fragment, and the matching closing fragment is appended
            // after the loop.
            string htmlstr = req._d574bb1a8f3e9cbc("", 1346074099);
            while (sqlstr.Read())
            {
                // This check and the one below are independent ifs rather than else-if, so one row
                // can add zero, one or two fragments depending on session state.
                if (System.Web.HttpContext.Current.Session[req._d574bb1a8f3e9cbc("", 832214923)].ToString() == req._d574bb1a8f3e9cbc("", 1667915334))
                {
                    // The request parameter selects the longer form, built from cndirectory, a
                    // column value and kzm, or a shorter form using only two columns.
                    if (System.Web.HttpContext.Current.Request[req._d574bb1a8f3e9cbc("", 1853327741)] == req._d574bb1a8f3e9cbc("", 202531928))
                    {
                        htmlstr = htmlstr + req._d574bb1a8f3e9cbc("", 1777093313) + this.cndirectory + req._d574bb1a8f3e9cbc("", 876798228) + sqlstr[req._d574bb1a8f3e9cbc("", 1493165430)].ToString() + req._d574bb1a8f3e9cbc("", 1917854834) + sqlstr[req._d574bb1a8f3e9cbc("", 775993856)].ToString() + req._d574bb1a8f3e9cbc("", 185707255) + this.kzm + req._d574bb1a8f3e9cbc("", 316983707) + sqlstr[req._d574bb1a8f3e9cbc("", 850785520)].ToString() + req._d574bb1a8f3e9cbc("", 2057625988);
                    }
                    else
                    {
                        htmlstr = htmlstr + req._d574bb1a8f3e9cbc("", 157012191) + sqlstr[req._d574bb1a8f3e9cbc("", 1450144862)].ToString() + req._d574bb1a8f3e9cbc("", 1599966169) + sqlstr[req._d574bb1a8f3e9cbc("", 1788985584)].ToString() + req._d574bb1a8f3e9cbc("", 1835284118);
                    }
                }
                if (System.Web.HttpContext.Current.Session[req._d574bb1a8f3e9cbc("", 1520580350)].ToString() == req._d574bb1a8f3e9cbc("", 1635855802))
                {
                    // The comparison here is inverted (!=), so the directory-based form built with
                    // endirectory and kzm is the else branch in this block.
                    if (System.Web.HttpContext.Current.Request[req._d574bb1a8f3e9cbc("", 529768083)] != req._d574bb1a8f3e9cbc("", 898495648))
                    {
                        htmlstr = htmlstr + req._d574bb1a8f3e9cbc("", 1476928938) + sqlstr[req._d574bb1a8f3e9cbc("", 1737034633)].ToString() + req._d574bb1a8f3e9cbc("", 1991729294) + sqlstr[req._d574bb1a8f3e9cbc("", 2139265632)].ToString() + req._d574bb1a8f3e9cbc("", 203248255);
                    }
                    else
                    {
                        htmlstr = htmlstr + req._d574bb1a8f3e9cbc("", 677323403) + this.endirectory + req._d574bb1a8f3e9cbc("", 808752722) + sqlstr[req._d574bb1a8f3e9cbc("", 1007897099)].ToString() + req._d574bb1a8f3e9cbc("", 282223798) + sqlstr[req._d574bb1a8f3e9cbc("", 1513728439)].ToString() + req._d574bb1a8f3e9cbc("", 1107558600) + this.kzm + req._d574bb1a8f3e9cbc("", 613760521) + sqlstr[req._d574bb1a8f3e9cbc("", 1511271749)].ToString() + req._d574bb1a8f3e9cbc("", 1563288005);
                    }
                }
            }
            htmlstr = htmlstr + req._d574bb1a8f3e9cbc("", 229058721);
            sqlstr.Close();
            // String.Replace substitutes every occurrence of the placeholder in the template, not
            // just the first.
            this.templethtml = this.templethtml.Replace(req._d574bb1a8f3e9cbc("", 1777072366), htmlstr);
        }
        //=====================
        //快速搜索栏目
        protected void searchclass()
        {
            // selectsort is called before selechsort and fastselechsort are read below.
            this.selectsort();
            string Lstr_hotselech = "";
            string Lstr_selech = "";
            // If neither session check matches, both strings stay empty and their placeholders are
            // erased from the template; if both match, the second assignment wins.
            if (System.Web.HttpContext.Current.Session[req._d574bb1a8f3e9cbc("", 1085232565)].ToString() == req._d574bb1a8f3e9cbc("", 1923711229))
            {
                Lstr_hotselech = req._d574bb1a8f3e9cbc("", 411937920) + this.selechsort + req._d574bb1a8f3e9cbc("", 485840219);
                Lstr_selech = req._d574bb1a8f3e9cbc("", 1182404744) + this.selechsort + req._d574bb1a8f3e9cbc("", 1498575713);
            }
            if (System.Web.HttpContext.Current.Session[req._d574bb1a8f3e9cbc("", 1319108056)].ToString() == req._d574bb1a8f3e9cbc("", 2107597515))
            {
                Lstr_hotselech = req._d574bb1a8f3e9cbc("", 1208750308) + this.selechsort + req._d574bb1a8f3e9cbc("", 1929902318);
                Lstr_selech = req._d574bb1a8f3e9cbc("", 1328074355) + this.selechsort + req._d574bb1a8f3e9cbc("", 1616664008);
            }

            this.templethtml = this.templethtml.Replace(req._d574bb1a8f3e9cbc("", 1090254660), Lstr_hotselech);
            this.templethtml = this.templethtml.Replace(req._d574bb1a8f3e9cbc("", 603697346), Lstr_selech);
            // fastselechsort is inserted whatever the session state, unlike the two fragments
            // above.
            this.templethtml = this.templethtml.Replace(req._d574bb1a8f3e9cbc("", 1639098147), this.fastselechsort);
        }
        
    }
}
