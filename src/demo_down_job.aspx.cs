/*
 * Fills placeholders in the shared page strings contenthtml and jobhtml using OLE DB queries
 * limited to the company held in Session["MyCompany"]. chilsort appends "SortID=n Or " terms to
 * listcondition for sorts whose SiteID matches sortid. addlooknumber adds one to an article's view
 * count. up and next turn the sorts one step below and above the "path" query value into
 * navigation links, chosen by Session["Getway"] and the "flag" query value. sort writes the
 * article's date, title and view count into jobhtml, and each method closes its reader when it is
 * done.
 */
using System;
using FredCK.FCKeditorV2;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;

public partial class job : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
    /// O'Neil becomes O''Neil. A null session value throws NullReferenceException at ToString.
    /// </summary>
    private static string SqlText(object value)
    {
        return value.ToString().Replace("'", "''");
    }

    /// <summary>
    /// Gives the query a numeric literal in every case: "007" becomes "7", while "abc", an empty
    /// string or null becomes "0".
    /// </summary>
    private static string SqlNumber(string value)
    {
        int number;
        return int.TryParse(value, out number) ? number.ToString() : "0";
    }

    protected void chilsort()
    {
        string SQLString = "select * from [MyArticleSort] where [MyCompanyName]='" + SqlText(Session["MyCompany"]) + "' and [SiteID]=" + sortid + "";
        
        OleDbDataReader dr = x876598eb8c854e4b.readsql(SQLString);
        while(dr.Read())
        {
            // Each row adds a term such as "SortID=5 Or ", so listcondition always ends with a
            // trailing " Or ".
            listcondition = listcondition + "SortID=" + dr["ID"].ToString() + " Or ";
            sortid = int.Parse(dr["SiteID"].ToString());

            this.chilsort();
        }
        dr.Close();
    }
    protected void addlooknumber()
    {
        // Reads the current count first because the new value is computed in C#, not in SQL.
        string SQLString = "select * from [MyArticle] where [MyCompanyName]='" + SqlText(Session["MyCompany"]) + "' and [ID]=" + SqlNumber(Request["ID"]) + "";
        OleDbDataReader dr = x876598eb8c854e4b.readsql(SQLString);
        dr.Read();

        // The count read above is incremented here, so 41 is written back as 42. The filter
        // matches the select's filter, so a non-numeric ID targets row 0 in both statements.
        SQLString = "update [MyArticle] set [LookNumber]=" + (int.Parse(dr["LookNumber"].ToString()) + 1) + " where [MyCompanyName]='" + SqlText(Session["MyCompany"]) + "' and [ID]=" + SqlNumber(Request["ID"]) + "";
        x876598eb8c854e4b.executesql(SQLString);

        dr.Close();
    }

    protected void up()
    {
        // SortPath is compared as text with path minus one, so path=3 looks for '2'. A missing or
        // non-numeric path makes int.Parse throw before any query runs.
        string SQLString = "select * from [MyArticleSort] where [MyCompanyName]='" + SqlText(Session["MyCompany"]) + "' and [SortPath]='" + (int.Parse(Request["path"]) - 1) + "'";
        OleDbDataReader dr = x876598eb8c854e4b.readsql(SQLString);
        if (dr.Read())
        {
            // The SELF and CHILSORT checks run independently. Any other Getway value leaves the
            // placeholder in contenthtml untouched.
            if (HttpContext.Current.Session["Getway"].ToString() == "SELF")
            {
                if (Request["flag"] == "SON")
                {
                    // With flag=SON the link points to demo_down_list.aspx, with an ID built from
                    // cndirectory, the row's SortPath and kzm. Otherwise the stored MyUrl is
                    // attribute-encoded and used.
                    contenthtml = contenthtml.Replace("{本栏目操作}", "<a href=demo_down_list.aspx?ID=" + cndirectory + "" + dr["SortPath"] + "" + kzm + "><img src=\"img/Mpage.gif\" border=0><span class=\"t12c\">" + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "</span></a>");
                }
                else
                {
                    contenthtml = contenthtml.Replace("{本栏目操作}", "<a href=\"" + HttpUtility.HtmlAttributeEncode(dr["MyUrl"].ToString()) + "\"><img src=\"img/Cnext.gif\" border=0><span class=\"t12c\">" + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "</span></a>");
                }
            }
            if (HttpContext.Current.Session["Getway"].ToString() == "CHILSORT")
            {
                // In CHILSORT mode an empty or all-whitespace MyUrl removes the placeholder, even
                // when flag is SON.
                if (dr["MyUrl"].ToString().Trim() == "")
                {
                    contenthtml = contenthtml.Replace("{本栏目操作}", "");
                }
                else if (Request["flag"] == "SON")
                {
                    // This branch prefixes endirectory instead of cndirectory and carries flag=SON
                    // on into the list page.
                    contenthtml = contenthtml.Replace("{本栏目操作}", "<a href=demo_down_list.aspx?ID=" + endirectory + "" + dr["SortPath"] + "" + kzm + "&flag=SON><img src=\"img/CMpage.gif\" border=0><span class=\"t12c\">" + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "</span></a>");
                }
                else
                {
                    contenthtml = contenthtml.Replace("{本栏目操作}", "<a href=\"" + HttpUtility.HtmlAttributeEncode(dr["MyUrl"].ToString()) + "\"><img src=\"img/Cnext.gif\" border=0><span class=\"t12c\">" + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "</span></a>");
                }
            }
        }
        else
        {
            // When no sort sits at path minus one, the placeholder is blanked so it does not
            // appear as literal text.
            if (HttpContext.Current.Session["Getway"].ToString() == "SELF")
            {
                contenthtml = contenthtml.Replace("{本栏目操作}", "");
            }
            if (HttpContext.Current.Session["Getway"].ToString() == "CHILSORT")
            {
                contenthtml = contenthtml.Replace("{本栏目操作}", "");
            }
        }
        dr.Close();
    }

    protected void next()
    {
        // This mirrors up with path plus one, so path=3 looks for '4', and it fills the second
        // navigation placeholder.
        string SQLString = "select * from [MyArticleSort] where [MyCompanyName]='" + SqlText(Session["MyCompany"]) + "' and [SortPath]='" + (int.Parse(Request["path"]) + 1) + "'";
        OleDbDataReader dr = x876598eb8c854e4b.readsql(SQLString);
        if (dr.Read())
        {
            if (HttpContext.Current.Session["Getway"].ToString() == "SELF")
            {
                if (Request["flag"] == "SON")
                {
                    // Unlike up, the list-page ID here carries no directory prefix, only SortPath
                    // followed by kzm.
                    contenthtml = contenthtml.Replace("{上一栏目操作}", "<a href=demo_down_list.aspx?ID=" + dr["SortPath"] + "" + kzm + "><img src=\"img/Lpage.gif\" border=0><span class=\"t12c\">" + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "</span></a>");
                }
                else
                {
                    contenthtml = contenthtml.Replace("{上一栏目操作}", "<a href=\"" + HttpUtility.HtmlAttributeEncode(dr["MyUrl"].ToString()) + "\"><img src=\"img/Pnext.gif\" border=0><span class=\"t12c\">" + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "</span></a>");
                }
            }
            if (HttpContext.Current.Session["Getway"].ToString() == "CHILSORT")
            {
                // An empty MyUrl drops the link here too, whatever flag is.
                if (dr["MyUrl"].ToString().Trim() == "")
                {
                    contenthtml = contenthtml.Replace("{上一栏目操作}", "");
                }
                else if (Request["flag"] == "SON")
                {
                    contenthtml = contenthtml.Replace("{上一栏目操作}", "<a href=demo_down_list.aspx?ID=" + dr["SortPath"] + "" + kzm + "&flag=SON><img src=\"img/Lpage.gif\" border=0><span class=\"t12c\">" + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "</span></a>");
                }
                else
                {
                    contenthtml = contenthtml.Replace("{上一栏目操作}", "<a href=\"" + HttpUtility.HtmlAttributeEncode(dr["MyUrl"].ToString()) + "\"><img src=\"img/Pnext.gif\" border=0><span class=\"t12c\">" + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "</span></a>");
                }
            }
        }
        else
        {
            // With no following sort, only the SELF and CHILSORT modes clear the placeholder.
            if (HttpContext.Current.Session["Getway"].ToString() == "SELF")
            {
                contenthtml = contenthtml.Replace("{上一栏目操作}", "");
            }
            if (HttpContext.Current.Session["Getway"].ToString() == "CHILSORT")
            {
                contenthtml = contenthtml.Replace("{上一栏目操作}", "");
            }
        }
        
        dr.Close();
    }


    protected void sort()
    {
        // The article id comes from the session, not the query string. A missing or non-numeric
        // Session["ID"] throws before the query runs.
        string SQLString = "select * from [MyArticle] where [MyCompanyName]='" + SqlText(Session["MyCompany"]) + "' and [ID]=" + int.Parse((Session["ID"].ToString())) +"";

        OleDbDataReader dr = x876598eb8c854e4b.readsql(SQLString);
        dr.Read();
        
        // Both Getway branches make the same three replacements. Only the title is HTML-encoded;
        // the date and the count are inserted as their raw ToString text.
        if (HttpContext.Current.Session["Getway"].ToString() == "SELF")
        {
            jobhtml = jobhtml.Replace("{时间}", dr["adddate"].ToString());
            jobhtml = jobhtml.Replace("{标题}", HttpUtility.HtmlEncode(dr["Title"].ToString()));
            jobhtml = jobhtml.Replace("{访问}", dr["LookNumber"].ToString());
        }
        if (HttpContext.Current.Session["Getway"].ToString() == "CHILSORT")
        {
            jobhtml = jobhtml.Replace("{时间}", dr["adddate"].ToString());
            jobhtml = jobhtml.Replace("{标题}", HttpUtility.HtmlEncode(dr["Title"].ToString()));
            jobhtml = jobhtml.Replace("{访问}", dr["LookNumber"].ToString());
        }
        dr.Close();
    }
    
}
