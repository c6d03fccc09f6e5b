/*
 * Builds a paged product list as HTML and puts it into producthtml in place of a placeholder.
 * readproductlist first settles the list condition from the request id or the session, then reads
 * one settings row from tdm_class for the category in Session["listchild"]. It then loads every
 * row that listcondition selects, clamps the requested page, and renders only that page's slice in
 * the layout the settings pick. It ends with a footer of totals and page links. The method shares
 * state with the rest of the page through Session and the fields listcondition, sortid,
 * producthtml, cndirectory, endirectory and kzm.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
public partial class product : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Runs as one pass with no return value and leaves its result in producthtml. The settings row
    /// must already exist for Session["listchild"], and its settings field must split into at least
    /// 15 comma-separated parts. Every numeric setting must parse as an integer, and pageSize must
    /// not be zero, or the division and the int.Parse calls throw.
    /// </summary>
    protected void readproductlist()
    {
        // The settings split out of the tdm_class row; they stay strings and are parsed each time
        // they are used.
        string sql, pmon1, pmon2;
        string listStyle, widthAttr, heightAttr, pageSize, columns, titleLength, target, linkMode, showPrice, showStock, dateMode, openMode, extraAttr;
        // These fragments are filled per row and joined into html. Only html keeps growing, and
        // the rest are overwritten when their setting and branch match.
        string dateHtml, linkHtml, priceHtml, stockHtml, targetAttr, html, picUrl, picUrl2, pageQuery, pageLinks;
        int total, pageCount, nowpage, start, end, prevPage, nextPage;
        // A forward-only reader over the single settings query. Only its first row is read before
        // it is closed.
        OleDbDataReader ds;
        DataTable table;

        // With no id in the request, the list condition is rebuilt from what is already in the
        // session, so paging links that carry no id keep showing the same category.
        if (Request["id"] == null)
        {
            listcondition = "" + Session[""].ToString() + "";
            if (HttpContext.Current.Session[""].ToString() == "")
            {
                producthtml = producthtml.Replace("", "");
            }
            if (HttpContext.Current.Session[""].ToString() == "")
            {
                producthtml = producthtml.Replace("", "");
            }
        }
        // An id in the request switches the category. The condition and the session copy are both
        // extended with the parsed id, so later requests without an id reuse it. A non-numeric id
        // makes int.Parse throw here.
        if (Request["id"] != null)
        {
            listcondition = "" + Session[""].ToString() + "" + int.Parse(Request["id"]);
            Session[""] = "" + Session[""].ToString() + "" + int.Parse(Request["id"]);
            sortid = int.Parse(Request["id"]);
            // The session is updated before chilsort and sort run, so those calls see the new id.
            Session[""] = Request["id"];
            chilsort();
            sort();
        }

        // Only the first matching row is used, so the order by sort and id decides which row wins
        // when several share the id.
        sql = "select * from tdm_class where id=" + Session["listchild"].ToString() + " order by sort,id desc";
        ds = dbHelper.readsql(sql);
        ds.Read();
        // Each setting comes from one position in the same comma-separated value, split again on
        // every line. Positions 0 to 14 must all be present, or the index is out of range.
        pmon1 = ds[""].ToString().Split(',')[0];
        listStyle = ds[""].ToString().Split(',')[1];
        widthAttr = "" + ds[""].ToString().Split(',')[2] + "";
        heightAttr = "" + ds[""].ToString().Split(',')[3] + "";
        pageSize = ds[""].ToString().Split(',')[4];
        columns = ds[""].ToString().Split(',')[5];
        titleLength = ds[""].ToString().Split(',')[6];
        target = ds[""].ToString().Split(',')[7];
        linkMode = ds[""].ToString().Split(',')[8];
        showPrice = ds[""].ToString().Split(',')[9];
        showStock = ds[""].ToString().Split(',')[10];
        dateMode = ds[""].ToString().Split(',')[11];
        openMode = ds[""].ToString().Split(',')[12];
        pmon2 = ds[""].ToString().Split(',')[13];
        extraAttr = ds[""].ToString().Split(',')[14];
        ds.Close();

        sql = "" + listcondition + "";
        table = new DataTable();
        // The whole result set is loaded into memory, and paging is done by row index below, not
        // in the query.
        table = dbHelper.adaptersql(sql).Tables[0];
        total = table.Rows.Count;
        // This is ceiling division. With 23 rows and pageSize 10, 23 / 10 is 2 and the remainder 3
        // adds a page, giving 3. With 0 rows, pageCount is 0.
        pageCount = total / int.Parse(pageSize);
        if (total % int.Parse(pageSize) != 0)
        {
            pageCount++;
        }

        nowpage = 1;
        // The requested page is clamped into 1..pageCount. With 3 pages, page=5 gives 3 and
        // page=-2 gives 1. A non-numeric page value makes int.Parse throw.
        if (Request["page"] != null)
        {
            if (int.Parse(Request["page"].ToString()) < 1)
            {
                nowpage = 1;
            }
            else if (int.Parse(Request["page"].ToString()) > pageCount)
            {
                nowpage = pageCount;
            }
            else
            {
                nowpage = int.Parse(Request["page"].ToString());
            }
        }
        // With no rows, pageCount is 0 and the clamp above can set nowpage to 0. This resets it to
        // 1 so start stays at 0.
        if (nowpage == 0)
        {
            nowpage = 1;
        }
        // Page 2 with pageSize 10 covers rows 10 to 19. On page 3 of 23 rows, end would be 30 and
        // is cut to 23, so the loop never indexes past the table.
        start = int.Parse(pageSize) * (nowpage - 1);
        end = start + int.Parse(pageSize);
        if (end > total)
        {
            end = total;
        }

        // These are set once outside the loops. Where no branch matches for a row, the fragment
        // keeps the previous row's value.
        dateHtml = "";
        linkHtml = "";
        priceHtml = "";
        stockHtml = "";
        targetAttr = "";
        html = "";

        // This loop serves the two row layouts chosen by listStyle. The grid layout has its own
        // loop further down.
        for (int i = start; i < end; i++)
        {
            DataRow row = table.Rows[i];
            // Each dateMode branch builds dateHtml in its own way from the same row field: up to
            // the first separator, between the first and last separator, or the whole value. The
            // Substring calls need the separators to be present in the value.
            if (dateMode == "")
            {
                dateHtml = "";
            }
            if (dateMode == "")
            {
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    dateHtml = "" + row[""].ToString().Substring(0, row[""].ToString().IndexOf("")) + "";
                }
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    dateHtml = "" + row[""].ToString().Substring(0, row[""].ToString().IndexOf("")) + "";
                }
            }
            if (dateMode == "")
            {
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    // The length is LastIndexOf minus IndexOf minus 1, so the text strictly
                    // between the first and last separator is kept.
                    dateHtml = "" + row[""].ToString().Substring(row[""].ToString().IndexOf("") + 1, row[""].ToString().LastIndexOf("") - row[""].ToString().IndexOf("") - 1) + "";
                }
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    dateHtml = "" + row[""].ToString().Substring(row[""].ToString().IndexOf("") + 1, row[""].ToString().LastIndexOf("") - row[""].ToString().IndexOf("") - 1) + "";
                }
            }
            if (dateMode == "")
            {
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    dateHtml = "" + row[""].ToString() + "";
                }
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    dateHtml = "" + row[""].ToString() + "";
                }
            }
            if (showPrice == "")
            {
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    priceHtml = "" + row[""].ToString() + "";
                }
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    priceHtml = "" + row[""].ToString() + "";
                }
            }
            if (showStock == "")
            {
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    stockHtml = "" + row[""].ToString() + "";
                }
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    stockHtml = "" + row[""].ToString() + "";
                }
            }
            if (openMode == "")
            {
                targetAttr = "";
            }
            // The session value picks which directory field prefixes the link. The request value
            // chooses between a link built from the directory, the row fields and kzm, and a link
            // built from row fields alone.
            if (linkMode == "")
            {
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    if (HttpContext.Current.Request[""] == "")
                    {
                        linkHtml = "" + cndirectory + "" + row[""].ToString() + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "";
                    }
                    else
                    {
                        linkHtml = "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "";
                    }
                }
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    if (HttpContext.Current.Request[""] == "")
                    {
                        linkHtml = "" + endirectory + "" + row[""].ToString() + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "";
                    }
                    else
                    {
                        linkHtml = "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "";
                    }
                }
            }
            if (listStyle == "")
            {
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    if (HttpContext.Current.Request[""] == "")
                    {
                        html = html + "" + target + "" + linkHtml + "" + cndirectory + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString() + "" + priceHtml + stockHtml + dateHtml + "";
                    }
                    else
                    {
                        html = html + "" + target + "" + linkHtml + "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString() + "" + priceHtml + stockHtml + dateHtml + "";
                    }
                }
                // This branch also needs two row fields to be non-blank after trimming. Rows that
                // fail that test add nothing to html here.
                if (HttpContext.Current.Session[""].ToString() == "" && row[""].ToString().Trim() != "" && row[""].ToString().Trim() != "")
                {
                    if (HttpContext.Current.Request[""] == "")
                    {
                        html = html + "" + target + "" + linkHtml + "" + endirectory + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString() + "" + priceHtml + stockHtml + dateHtml + "";
                    }
                    else
                    {
                        html = html + "" + target + "" + linkHtml + "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString() + "" + priceHtml + stockHtml + dateHtml + "";
                    }
                }
            }
            if (listStyle == "")
            {
                // A row with an empty picture field is given a fixed value instead, so the image
                // markup always has a source.
                if (row[""].ToString() == "")
                {
                    picUrl = "";
                }
                else
                {
                    picUrl = row[""].ToString();
                }
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    if (HttpContext.Current.Request[""] == "")
                    {
                        // The title is padded to 100 characters and then cut to titleLength. For
                        // "Chair" with titleLength 20, the result is "Chair" followed by 15
                        // spaces. titleLength must be at most 100, or at most the title's length
                        // if the title is longer, or Remove throws.
                        html = html + "" + row[""] + kzm + "" + row[""].ToString() + "" + widthAttr + "" + extraAttr + "" + heightAttr + "" + picUrl + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString().PadRight(100).Remove(int.Parse(titleLength)) + "" + linkHtml.Replace("", "").Replace("", "") + "" + priceHtml + "" + stockHtml + "" + dateHtml + "";
                    }
                    else
                    {
                        html = html + "" + row[""] + "" + row[""].ToString() + "" + widthAttr + "" + extraAttr + "" + heightAttr + "" + picUrl + "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString().PadRight(100).Remove(int.Parse(titleLength)) + "" + linkHtml.Replace("", "").Replace("", "") + "" + priceHtml + "" + stockHtml + "" + dateHtml + "";
                    }
                }
                if (HttpContext.Current.Session[""].ToString() == "" && row[""].ToString().Trim() != "" && row[""].ToString().Trim() != "")
                {
                    if (HttpContext.Current.Request[""] == "")
                    {
                        html = html + "" + row[""] + kzm + "" + row[""].ToString() + "" + widthAttr + "" + extraAttr + "" + heightAttr + "" + picUrl + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString().PadRight(100).Remove(int.Parse(titleLength)) + "" + linkHtml.Replace("", "").Replace("", "") + "" + priceHtml + "" + stockHtml + "" + dateHtml + "";
                    }
                    else
                    {
                        html = html + "" + row[""] + "" + row[""].ToString() + "" + widthAttr + "" + extraAttr + "" + heightAttr + "" + picUrl + "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString().PadRight(100).Remove(int.Parse(titleLength)) + "" + linkHtml.Replace("", "").Replace("", "") + "" + priceHtml + "" + stockHtml + "" + dateHtml + "";
                    }
                }
            }
        }

        // This is the grid layout. It walks the same start..end slice again and rebuilds each
        // row's fragments before appending the cell markup.
        if (listStyle == "")
        {
            html += "";
            for (int j = start; j < end; j++)
            {
                DataRow row = table.Rows[j];
                if (dateMode == "")
                {
                    dateHtml = "";
                }
                if (dateMode == "")
                {
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        dateHtml = "" + row[""].ToString().Substring(0, row[""].ToString().IndexOf("")) + "";
                    }
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        dateHtml = "" + row[""].ToString().Substring(0, row[""].ToString().IndexOf("")) + "";
                    }
                }
                if (dateMode == "")
                {
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        dateHtml = "" + row[""].ToString().Substring(row[""].ToString().IndexOf("") + 1, row[""].ToString().LastIndexOf("") - row[""].ToString().IndexOf("") - 1) + "";
                    }
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        dateHtml = "" + row[""].ToString().Substring(row[""].ToString().IndexOf("") + 1, row[""].ToString().LastIndexOf("") - row[""].ToString().IndexOf("") - 1) + "";
                    }
                }
                if (dateMode == "")
                {
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        dateHtml = "" + row[""].ToString() + "";
                    }
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        dateHtml = "" + row[""].ToString() + "";
                    }
                }
                if (showPrice == "")
                {
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        priceHtml = "" + row[""].ToString() + "";
                    }
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        priceHtml = "" + row[""].ToString() + "";
                    }
                }
                if (showStock == "")
                {
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        stockHtml = "" + row[""].ToString() + "";
                    }
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        stockHtml = "" + row[""].ToString() + "";
                    }
                }
                if (openMode == "")
                {
                    targetAttr = "";
                }
                if (linkMode == "")
                {
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        if (HttpContext.Current.Request[""] == "")
                        {
                            linkHtml = "" + cndirectory + "" + row[""].ToString() + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "";
                        }
                        else
                        {
                            linkHtml = "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "";
                        }
                    }
                    if (HttpContext.Current.Session[""].ToString() == "")
                    {
                        if (HttpContext.Current.Request[""] == "")
                        {
                            linkHtml = "" + endirectory + "" + row[""].ToString() + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "";
                        }
                        else
                        {
                            linkHtml = "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "";
                        }
                    }
                }
                if (row[""].ToString() == "")
                {
                    picUrl2 = "";
                }
                else
                {
                    picUrl2 = row[""].ToString();
                }
                // The row-break markup is added when j is a multiple of columns. Because j counts
                // from the start of the table, not the page, pageSize 10 with columns 4 puts
                // breaks at 12 and 16 on page 2.
                if (j % int.Parse(columns) == 0)
                {
                    html += "";
                }
                if (HttpContext.Current.Session[""].ToString() == "")
                {
                    if (HttpContext.Current.Request[""] == "")
                    {
                        html = html + "" + cndirectory + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "" + widthAttr + "" + extraAttr + "" + heightAttr + "" + picUrl2 + "" + cndirectory + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString().PadRight(100).Remove(int.Parse(titleLength)) + "";
                    }
                    else
                    {
                        html = html + "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "" + widthAttr + "" + extraAttr + "" + heightAttr + "" + picUrl2 + "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString().PadRight(100).Remove(int.Parse(titleLength)) + "";
                    }
                }
                // As in the row layouts, this branch skips rows whose two checked fields are blank
                // after trimming.
                if (HttpContext.Current.Session[""].ToString() == "" && row[""].ToString().Trim() != "" && row[""].ToString().Trim() != "")
                {
                    if (HttpContext.Current.Request[""] == "")
                    {
                        html = html + "" + endirectory + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "" + widthAttr + "" + extraAttr + "" + heightAttr + "" + picUrl2 + "" + endirectory + "" + row[""].ToString() + kzm + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString().PadRight(100).Remove(int.Parse(titleLength)) + "";
                    }
                    else
                    {
                        html = html + "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "" + widthAttr + "" + extraAttr + "" + heightAttr + "" + picUrl2 + "" + row[""].ToString() + "" + targetAttr + "" + row[""].ToString() + "" + row[""].ToString().PadRight(100).Remove(int.Parse(titleLength)) + "";
                    }
                }
            }
            html += "";
        }

        html += "";
        // On page 1, previous stays at 1, and on the last page, next stays at pageCount. With 3
        // pages, page 1 gives previous 1 and next 2, and page 3 gives previous 2 and next 3.
        if (nowpage - 1 != 0)
        {
            prevPage = nowpage - 1;
        }
        else
        {
            prevPage = 1;
        }
        if (nowpage + 1 > pageCount)
        {
            nextPage = pageCount;
        }
        else
        {
            nextPage = nowpage + 1;
        }
        // pageQuery is appended to every page link in the request-dependent branches. It stays
        // empty when that request key is absent.
        if (Request[""] == null)
        {
            pageQuery = "";
        }
        else
        {
            pageQuery = "" + Session[""].ToString();
        }

        pageLinks = "";
        // This writes one link per page, 1 through pageCount inclusive. With no rows, pageCount is
        // 0 and no links are produced.
        for (int page = 1; page < pageCount + 1; page++)
        {
            if (HttpContext.Current.Request[""] == "")
            {
                pageLinks = pageLinks + "" + page + kzm + "" + page + "";
            }
            else
            {
                pageLinks = pageLinks + "" + page + pageQuery + "" + page + "";
            }
        }
        pageLinks += "";

        // When everything fits on one page, the footer shows only the totals and page links.
        // Otherwise it also carries previous, next and last-page links built from prevPage,
        // nextPage and pageCount.
        if (total <= int.Parse(pageSize))
        {
            if (HttpContext.Current.Session[""].ToString() == "")
            {
                if (HttpContext.Current.Request[""] == "")
                {
                    html = html + "" + total + "" + pageSize + "" + pageCount + "" + pageLinks + "";
                }
                else
                {
                    html = html + "" + total + "" + pageSize + "" + pageCount + "" + pageLinks + "";
                }
            }
            if (HttpContext.Current.Session[""].ToString() == "")
            {
                if (HttpContext.Current.Request[""] == "")
                {
                    html = html + "" + total + "" + pageSize + "" + pageCount + "" + pageLinks + "";
                }
                else
                {
                    html = html + "" + total + "" + pageSize + "" + pageCount + "" + pageLinks + "";
                }
            }
        }
        else
        {
            if (HttpContext.Current.Session[""].ToString() == "")
            {
                if (HttpContext.Current.Request[""] == "")
                {
                    html = html + "" + total + "" + pageSize + "" + pageCount + "" + kzm + "" + prevPage + kzm + "" + nextPage + kzm + "" + nextPage + kzm + "" + pageLinks + "";
                }
                else
                {
                    html = html + "" + total + "" + pageSize + "" + pageCount + "" + pageQuery + "" + prevPage + pageQuery + "" + nextPage + pageQuery + "" + nextPage + pageQuery + "" + pageLinks + "";
                }
            }
            if (HttpContext.Current.Session[""].ToString() == "")
            {
                if (HttpContext.Current.Request[""] == "")
                {
                    html = html + "" + total + "" + pageSize + "" + pageCount + "" + kzm + "" + prevPage + kzm + "" + nextPage + kzm + "" + pageCount + kzm + "" + pageLinks + "";
                }
                else
                {
                    html = html + "" + total + "" + pageSize + "" + pageCount + "" + pageQuery + "" + prevPage + pageQuery + "" + nextPage + pageQuery + "" + pageCount + pageQuery + "" + pageLinks + "";
                }
            }
        }

        // The finished list and footer replace the placeholder in producthtml, which the page
        // renders afterwards.
        producthtml = producthtml.Replace("", html);
    }
}
