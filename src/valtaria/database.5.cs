/*
 * Expands each matching tag in the templethtml field into HTML list markup built from database
 * rows, replacing the tag text in place. For every tag, job splits the tag body into fourteen
 * comma-separated settings and builds the shared condition field, calling readchildsort when a
 * sort value is given. It then runs the query through adaptersql and renders the rows in groups of
 * the page size. Session and request values choose the link prefix (cndirectory or endirectory,
 * with kzm appended) and the row fields used for each item. A tag whose processing throws is
 * skipped by an empty catch and stays in the template unchanged.
 */
using System;
using System.Text.RegularExpressions;
using System.Data;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.DirectoryServices;
using System.Web.Configuration;
using System.Data.SqlClient;
using System.Security.Cryptography;

using System.Data;

using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Imaging;
using System.Web.SessionState;
using System.Security.Cryptography;
using System.Web.Security;
using System.Data.SqlClient;

using FredCK.FCKeditorV2;
namespace valtaria
{
    public partial class database
    {
        public void job()
        {
            // condition is class state. Clearing it here keeps a value from an earlier call out of
            // the first tag's query. Later tags start from whatever the previous tag left whenever
            // no branch below reassigns it.
            condition = "";
            Regex r = new Regex("{áfei:(.+?)}", RegexOptions.IgnoreCase);
            // Matches are taken from the template as it stands now, so replacing tags inside the
            // loop does not change which tags are visited.
            MatchCollection matches = r.Matches(templethtml);
            foreach (Match m in matches)
            {
                try
                {
                    // The text between the delimiters of the match becomes the tag body.
                    string tagBody = m.Value.Substring(m.Value.IndexOf("") + 1, m.Value.LastIndexOf("") - m.Value.IndexOf("") - 1);

                    // The body must hold at least fourteen comma-separated fields, or an index
                    // below throws and the catch leaves the tag unreplaced. Fields are positional,
                    // so inserting a new setting shifts every later index.
                    string sortValue = tagBody.Split(',')[0];
                    string filterType = tagBody.Split(',')[1];
                    string orderFlag = tagBody.Split(',')[2];
                    string extraOrderFlag = tagBody.Split(',')[3];
                    string rowCount = tagBody.Split(',')[4];
                    string pageSize = tagBody.Split(',')[5];
                    string summaryLength = tagBody.Split(',')[6];
                    string itemStyle = tagBody.Split(',')[7];
                    string linkMode = tagBody.Split(',')[8];
                    string extraFieldFlag1 = tagBody.Split(',')[9];
                    string extraFieldFlag2 = tagBody.Split(',')[10];
                    string imageMode = tagBody.Split(',')[11];
                    string newWindowFlag = tagBody.Split(',')[12];
                    string listStyle = tagBody.Split(',')[13];

                    string orderText = "";
                    if (orderFlag == "") { orderText = ""; }
                    if (extraOrderFlag == "") { orderText += ""; }

                    if (sortValue != "")
                    {
                        // int.Parse throws on a non-numeric sort value before sortValue is spliced
                        // into sortcondition.
                        sortid = int.Parse(sortValue.ToString());
                        table = "";
                        sortcondition = "" + sortValue + "";
                        // sortid, table and sortcondition are set first because readchildsort runs
                        // on class state. sortcondition is read again right after it, when
                        // building condition.
                        readchildsort();
                        if (orderText == "")
                        { condition = "" + HttpContext.Current.Session[""].ToString() + "" + sortcondition; }
                        else
                        { this.condition = "" + HttpContext.Current.Session[""].ToString() + "" + orderText + "" + sortcondition; }
                    }
                    else if (orderText == "")
                    { condition = "" + HttpContext.Current.Session[""].ToString() + ""; }
                    else if (orderText == "")
                    { condition = "" + HttpContext.Current.Session[""].ToString() + "" + orderText.Replace("", ""); }

                    if (filterType == "") { condition += ""; }
                    if (filterType == "") { condition += ""; }
                    if (filterType == "") { condition += ""; }
                    if (filterType == "") { condition += ""; }
                    if (filterType == "") { condition += ""; }
                    if (filterType == "") { condition += ""; }

                    // rowCount goes through int.Parse, so only an integer reaches the query text.
                    // condition carries everything built above.
                    string sql = "" + int.Parse(rowCount.ToString()) + "" + condition + "";
                    // Only the first table of the result set is used.
                    DataTable dataTable = adaptersql(sql).Tables[0];
                    int rowTotal = dataTable.Rows.Count;
                    string html = "" + listStyle + "";
                    int rowIndex = 0;

                    int pageCount;
                    // Page count is the ceiling of rowTotal over pageSize. For example, 10 rows at
                    // size 3 gives 10 % 3 = 1, so 10 / 3 + 1 = 4 pages. A page size of 0 throws
                    // DivideByZeroException and the tag is skipped.
                    if (rowTotal % int.Parse(pageSize) == 0)
                    { pageCount = rowTotal / int.Parse(pageSize); }
                    else
                    { pageCount = rowTotal / int.Parse(pageSize) + 1; }

                    for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
                    {
                        html += "";
                        // rowIndex is declared outside both loops, so it keeps counting across
                        // pages. With 10 rows and 4 pages of 3, it runs up to 11, and the check
                        // below skips the last two slots.
                        for (int itemIndex = 0; itemIndex < int.Parse(pageSize); itemIndex++, rowIndex++)
                        {
                            // The final page can be short. Positions past the last row are skipped
                            // rather than read.
                            if (rowIndex >= rowTotal) { continue; }
                            DataRow row = dataTable.Rows[rowIndex];

                            string imageHtml = "";
                            string linkUrl = "";
                            string extraHtml1 = "";
                            string extraHtml2 = "";
                            string targetAttribute = "";

                            // imageMode picks how the image markup is built. Two of the modes take
                            // a substring of a row value around delimiters instead of the whole
                            // value.
                            if (imageMode == "") { imageHtml = ""; }
                            if (imageMode == "")
                            { imageHtml = "" + row[""].ToString().Substring(0, row[""].ToString().IndexOf("")) + ""; }
                            if (imageMode == "")
                            { imageHtml = "" + row[""].ToString().Substring(row[""].ToString().IndexOf("") + 1, row[""].ToString().LastIndexOf("") - row[""].ToString().IndexOf("") - 1) + ""; }
                            if (imageMode == "")
                            { imageHtml = "" + row[""].ToString() + ""; }

                            // Each extra field is filled only when its flag matches. The session
                            // value then picks which row column supplies it.
                            if (extraFieldFlag1 == "")
                            {
                                if (HttpContext.Current.Session[""].ToString() == "")
                                { extraHtml1 = "" + row[""].ToString() + ""; }
                                if (HttpContext.Current.Session[""].ToString() == "")
                                { extraHtml1 = "" + row[""].ToString() + ""; }
                            }

                            if (extraFieldFlag2 == "")
                            {
                                if (HttpContext.Current.Session[""].ToString() == "")
                                { extraHtml2 = "" + row[""].ToString() + ""; }
                                if (HttpContext.Current.Session[""].ToString() == "")
                                { extraHtml2 = "" + row[""].ToString() + ""; }
                            }

                            // targetAttribute is set before the link and item markup, which both
                            // embed it.
                            if (newWindowFlag == "") { targetAttribute = ""; }

                            // The session value selects the cndirectory or endirectory prefix. The
                            // request value then decides between a path built from that prefix,
                            // row values and kzm, or a path taken from the row alone.
                            if (linkMode == "")
                            {
                                if (HttpContext.Current.Session[""].ToString() == "")
                                {
                                    if (HttpContext.Current.Request[""] == "")
                                    { linkUrl = "" + cndirectory + "" + row[""].ToString() + "" + row[""].ToString() + "" + kzm + "" + targetAttribute + "" + row[""].ToString() + ""; }
                                    else
                                    { linkUrl = "" + row[""].ToString() + "" + targetAttribute + "" + row[""].ToString() + ""; }
                                }
                                if (HttpContext.Current.Session[""].ToString() == "")
                                {
                                    if (HttpContext.Current.Request[""] == "")
                                    { linkUrl = "" + endirectory + "" + row[""].ToString() + "" + row[""].ToString() + "" + kzm + "" + targetAttribute + "" + row[""].ToString() + ""; }
                                    else
                                    { linkUrl = "" + row[""].ToString() + "" + targetAttribute + "" + row[""].ToString() + ""; }
                                }
                            }

                            // Items for this session branch are appended with no check on row
                            // content. The other branch below also requires two row fields to be
                            // non-blank.
                            if (HttpContext.Current.Session[""].ToString() == "")
                            {
                                if (HttpContext.Current.Request[""] == "")
                                {
                                    // PadRight(200) before Remove(summaryLength) lets short text
                                    // be cut to summaryLength. For example, "abc" with length 5
                                    // becomes "abc" plus two spaces. A length above 200 makes
                                    // Remove throw, and the tag stays unreplaced.
                                    html = html + "" + itemStyle + "" + linkUrl + "" + cndirectory + "" + row[""].ToString() + "" + kzm + "" + targetAttribute + ""
                                        + row[""].ToString() + "" + row[""].ToString().PadRight(200).Remove(int.Parse(summaryLength)) + ""
                                        + extraHtml1 + "" + extraHtml2 + "" + imageHtml + "";
                                }
                                else
                                {
                                    html = html + "" + itemStyle + "" + linkUrl + "" + row[""].ToString() + "" + targetAttribute + ""
                                        + row[""].ToString() + "" + row[""].ToString().PadRight(200).Remove(int.Parse(summaryLength)) + ""
                                        + extraHtml1 + "" + extraHtml2 + "" + imageHtml + "";
                                }
                            }

                            // Rows whose two checked fields are blank after Trim produce no item
                            // here, leaving an empty slot in their page group.
                            if (HttpContext.Current.Session[""].ToString() == "" && row[""].ToString().Trim() != "" && row[""].ToString().Trim() != "")
                            {
                                if (HttpContext.Current.Request[""] == "")
                                {
                                    html = html + "" + itemStyle + "" + linkUrl + "" + endirectory + "" + row[""].ToString() + "" + kzm + "" + targetAttribute + ""
                                        + row[""].ToString() + "" + row[""].ToString().PadRight(200).Remove(int.Parse(summaryLength)) + ""
                                        + extraHtml1 + "" + extraHtml2 + "" + imageHtml + "";
                                }
                                else
                                {
                                    html = html + "" + itemStyle + "" + linkUrl + "" + row[""].ToString() + "" + targetAttribute + ""
                                        + row[""].ToString() + "" + row[""].ToString().PadRight(200).Remove(int.Parse(summaryLength)) + ""
                                        + extraHtml1 + "" + extraHtml2 + "" + imageHtml + "";
                                }
                            }
                        }
                    }

                    // The closing markup is added once, after all page groups.
                    html += "";
                    html += "";
                    // Replace swaps every occurrence of this exact tag text. Identical tags later
                    // in the match list still run their query, but find nothing left to replace.
                    templethtml = templethtml.Replace(m.ToString(), html);
                }
                catch { }
            }
        }
    }
}
