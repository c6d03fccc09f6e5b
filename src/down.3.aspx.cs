/*
 * Fills date placeholders in a download page's HTML and reads a column's extension and directory
 * settings. sort picks a table named from session "wzabc", takes its first row for "downid" and,
 * when session "day" is "0", replaces tokens in downhtml with that row's day, month and year.
 * readkzm splits the "filename" field of the "menuid" row into three fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using valtaria;
using ralbelia;
using System.Web.Configuration;

public partial class down : System.Web.UI.Page
{
    public string yzm="";
    /// <summary>
    /// Must be assigned before sort runs, since Replace on a null string throws.
    /// </summary>
    public string downhtml;
    public string kzm;
    public string cndirectory;
    public string endirectory;
    database mydatabase = new database();
    dalvinex mydns = new dalvinex();
    protected void sort()
    {
       string selecter = "SELECT * FROM wsp_" + Session["wzabc"].ToString() + "backup WHERE columnid=" + int.Parse(Session["downid"].ToString())+"";
        System.Data.OleDb.OleDbDataReader thisdr;
        thisdr = mydatabase.readsql(selecter);//创建阅读器
        thisdr.Read();//将阅读器指向查询满足条件的记录的集合的第1条
        if (HttpContext.Current.Session["day"].ToString() == "0")
        {
            downhtml = downhtml.Replace("/eastyday", thisdr["day"].ToString());
            downhtml = downhtml.Replace("/eastmonth", thisdr["month"].ToString());
            downhtml = downhtml.Replace("/eastyear", thisdr["year"].ToString());
        }
        // Only "/eastday" is still unreplaced here; the first block already swapped the month and
        // year tokens.
        if (HttpContext.Current.Session["day"].ToString() == "0")
        {
            downhtml = downhtml.Replace("/eastday", thisdr["day"].ToString());
            downhtml = downhtml.Replace("/eastmonth", thisdr["month"].ToString());
            downhtml = downhtml.Replace("/eastyear", thisdr["year"].ToString());
        }
        thisdr.Close();//关闭阅读器
    }
    protected void readkzm()
    {
        string selecter = "SELECT * FROM wsp_columnclass WHERE id=" + int.Parse(Session["menuid"].ToString()) + "";//构建查询语句
        System.Data.OleDb.OleDbDataReader thisdr;
        thisdr = mydatabase.readsql(selecter);//创建阅读器
        thisdr.Read();//将阅读器指向查询满足条件的记录的集合的第1条
        // Entries 1 to 3 of the comma list are used and entry 0 is skipped, so "a,.html,cn,en"
        // gives kzm ".html"; fewer than four entries throws IndexOutOfRangeException.
        kzm = thisdr["filename"].ToString().Split(',')[1];
        cndirectory = thisdr["filename"].ToString().Split(',')[2];
        endirectory = thisdr["filename"].ToString().Split(',')[3];
        thisdr.Close();//关闭阅读器
    }
}
