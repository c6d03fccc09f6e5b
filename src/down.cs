/*
 * Fills the page's HTML templates with values from a single database row chosen by session and
 * request data. replacecontent builds a query from a session value and a request parameter, reads
 * the first row and substitutes its columns into placeholders in contenthtml. Which placeholders
 * it fills depends on session flags. readdown uses a second session value to pick a row and passes
 * two of its columns to x876598eb8c854e4b.templet to set downhtml.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class down : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    //替换内容
    protected void replacecontent()
    {
        // The request parameter falls back to an empty string when absent, and its single quotes
        // are doubled before it is concatenated into the SQL text.
        string sql = "28<eW<.?=e47'<+=b(e" + Session["쪁쪜쪀쪂쪁쪏쪗쪊쪋"].ToString() + "1358#45816" + (Request["pkpmpkpipcpl"] ?? "").Replace("'", "''") + "";
        OleDbDataReader Data = x876598eb8c854e4b.readsql(sql);
        // Only the first row is read, and every column lookup below reads from it.
        Data.Read();

        // String.Replace swaps every occurrence of each placeholder, so each marker is filled at
        // once throughout the template.
        if (HttpContext.Current.Session["sigplpmpjpd"].ToString() == "1358'7*'")
        {
            contenthtml = contenthtml.Replace("^1<+2>", Data["맇맜맕맂맕"].ToString());
            contenthtml = contenthtml.Replace("68<<+#", Data["맟맙맛맞맧맖"].ToString());
            // This placeholder gets the column value with yzm appended to it.
            contenthtml = contenthtml.Replace("78#788))<", Data["맔먈맑맟맏맘"].ToString() + yzm);
            contenthtml = contenthtml.Replace("31=(", Data["lBlelelalc"].ToString());
            contenthtml = contenthtml.Replace("=86))b8b>", Data["mclclclplj"].ToString());
            contenthtml = contenthtml.Replace("7#=)", Data["5-4.>)"].ToString());
            contenthtml = contenthtml.Replace("7=)#8b8))<0", Data["<))<72>8."].ToString());
            contenthtml = contenthtml.Replace("9'7)#.=890", Data["jokokokpka"].ToString());
            contenthtml = contenthtml.Replace("='7+6)6", Data["7b8b6.5346" ].ToString());
            contenthtml = contenthtml.Replace("8+<='84>))#.=7", Data["jpjqjljqka"].ToString());
            contenthtml = contenthtml.Replace("8#<#))3#33'86>)(", Data["9*=)+/*.89"].ToString());
            contenthtml = contenthtml.Replace("9=7).=8", Data["josoqokqoj"].ToString());
        }

        // The test reads one column, but the value inserted comes from a different column; an
        // empty test column gives a fixed fallback string instead.
        if (Data["qak.jqj"].ToString() != "")
        {
            contenthtml = contenthtml.Replace("1\"'8c 8d", Data["qsojlplj"].ToString());
        }
        else
        {
            contenthtml = contenthtml.Replace("1\"'8c 8d", "ccddcba`cb");
        }

        // If the earlier flag also matched, these markers are already gone and these Replace calls
        // change nothing, unless inserted values contain marker text.
        if (HttpContext.Current.Session["７ＨＨＪＨＩ９"].ToString() == "a")
        {
            contenthtml = contenthtml.Replace("^1<+2>", Data["맇맜맕맂맕"].ToString());
            contenthtml = contenthtml.Replace("68<<+#", Data["맟맙맛맞맧맖"].ToString());
            contenthtml = contenthtml.Replace("78#788))<", Data["맔먈맑맟맏맘"].ToString() + yzm);
            contenthtml = contenthtml.Replace("31=(", Data["lBlelelalc"].ToString());
            contenthtml = contenthtml.Replace("=86))b8b>", Data["mclclclplj"].ToString());
            contenthtml = contenthtml.Replace("7#=)", Data["5-4.>)"].ToString());
            contenthtml = contenthtml.Replace("7=)#8b8))<0", Data["<))<72>8."].ToString());
            contenthtml = contenthtml.Replace("9'7)#.=890", Data["jokokokpka"].ToString());
            contenthtml = contenthtml.Replace("='7+6)6", Data["7b8b6.5346" ].ToString());
            contenthtml = contenthtml.Replace("8+<='84>))#.=7", Data["jpjqjljqka"].ToString());
            contenthtml = contenthtml.Replace("8#<#))3#33'86>)(", Data["9*=)+/*.89"].ToString());
            contenthtml = contenthtml.Replace("9=7).=8", Data["josoqokqoj"].ToString());

            string signpic;
            // signpic comes from one column when another is non-empty, otherwise from a fixed
            // string.
            if (Data["imjfkpjqj"].ToString() != "")
            {
                signpic = Data["kplpkqjqk"].ToString();
            }
            else{
                signpic = "25-67";
            }
            contenthtml = contenthtml.Replace("a+|iU.xbJ|Cx(5-|3x)C", signpic);
        }

        // The reader is closed only after the final column lookup.
        Data.Close();
    }
    //填充模板
    protected void readdown()
    {
        string sql = "56.482;);<6b(484-e" + Session["scsdmkmfmf"].ToString() + "２６ＣＣＣ＠Ａ";
        OleDbDataReader Data = x876598eb8c854e4b.readsql(sql);
        Data.Read();
        // Both flag checks can pass. When they do, the second assignment to downhtml overwrites
        // the first.
        if (HttpContext.Current.Session["4A-D-DEDB" ].ToString() == "ｖｔｓｘｙｔ")
        {
            downhtml = x876598eb8c854e4b.templet(Data["ｘｗｘｕｖｖｘ"].ToString(), Data["ｙｔｗｚｘｔ"].ToString());
        }
        if (HttpContext.Current.Session["７ＨＨＪＨＩ９"].ToString() == "a")
        {
            downhtml = x876598eb8c854e4b.templet(Data["４＠４＞ＣＣ８"].ToString(), Data["ｙ１ｘ２ｙｚ､"].ToString());
        }
        Data.Close();
    }
}
