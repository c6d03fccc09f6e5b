/*
 * Builds a paged list of stored links on each page load and writes the resulting HTML into the url
 * control. The asc_page request value picks the page. Up to 40 rows are read newest-first by
 * url_id, and each URL is HTML-encoded into a table row. All rows are then counted to get the page
 * total, which bounds the previous and next links.
 */
using System;
using System.Data.OleDb;

public partial class weburl : System.Web.UI.Page
{
    valtaria.database d = new valtaria.database();
    

    protected void Page_Load(object sender, EventArgs e)
    {
         rdurl();
    }
    /********************************************************/
    //分页
    protected void rdurl()
    {
        OleDbDataReader read;
        string sqlstr = "";
        string conn = "";
        int i;
        int pagesize = 40;  //每页显示条数
        int page;
        int currpage;
        int start;
        int count;
        string[] b;
        int pagetotalcount;
        int startpage;

        if (Request["asc_page"] == null)
        {
            page = 1;
        }
        else
        {
            page = int.Parse(Request["asc_page"].ToString());
        }

        // Rows to skip: page 3 gives 80, so the subquery drops the 80 newest ids and the outer
        // query takes the next 40.
        start = pagesize * (page - 1);
        sqlstr = "select top " + pagesize.ToString() + " * from weburl where url_id not  " +
              "in  (select top  " + start.ToString() + " url_id from weburl order by url_id desc)" +
              "order by url_Id desc";
        read = d.readsql(sqlstr);
        conn = "<TABLE width=96% style=TABLE-LAYOUT: fixed word-break:break-all>";
        i = 0;
        while (read.Read())
        {
            b = new string[6];
            b[0] = conn;
            b[1] = "<TR bgcolor=#ffffcc><td width=10% class=zl align=Center>网址：</td><td width=90%><a href=\"";
            b[2] = Server.HtmlEncode(read["url_url"].ToString());
            b[3] = "\">";
            b[4] = Server.HtmlEncode(read["url_url"].ToString());
            b[5] = "</a></td></TR>";
            // Each row's HTML is appended by concatenating the accumulated string with the five
            // new fragments.
            conn = string.Concat(b);
            i++;
        }

        count = d.adaptersql("select * from weburl  order by url_id desc").Tables[0].Rows.Count; //总记录数
        // Rounds up: 85 rows give 85 / 40 = 2 full pages plus one partial, so 3.
        if (count % pagesize == 0)
        {
            pagetotalcount = count / pagesize;
        }
        else
        {
            pagetotalcount = count / pagesize + 1;   //总页数
        }

        if (Request["asc_page"] == null)
        {
            // With no page parameter, next links to page 2 and previous to page 1.
            currpage = 2;
            startpage = 1;
        }
        else
        {
            currpage = page + 1;
            startpage = page - 1;
            // Next is capped at the last page; previous is kept at 1 or above just below.
            if (currpage > pagetotalcount)  //超过总页数，则赋总页数值
                currpage = pagetotalcount;
        }
        if (startpage < 1)
            startpage = 1;

        conn += "</TABLE>";
        conn = conn + "<a href=weburl.aspx?asc_page=" + startpage + ">前页</a>&nbsp;<a href=weburl.aspx?asc_page=" +
            currpage + ">后页</a>&nbsp;共" + pagetotalcount + "页";
        //关闭DATAREDEAR
        read.Close();
        url.Text = conn;
    }

}
