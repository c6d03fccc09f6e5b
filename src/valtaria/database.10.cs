/*
 * Expands every tag matching <#arc ... /> in the shared templethtml field into generated HTML
 * listing database rows. Each tag's text is split on commas into seventeen positional arguments.
 * These arguments set the filter, sort, ordering, row count, page size, title length, link
 * attributes, header and pager. A query condition is built from a session value, the filter and an
 * optional sort that first runs readchildsort. The query runs through adaptersql, and its rows are
 * rendered in pages with an optional pager. The result replaces the tag in templethtml, using
 * class-level fields such as condition, sortid, cndirectory, endirectory and kzm.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using fcksystem;
using FredCK.FCKeditorV2;
using System.DirectoryServices;
namespace valtaria
{
	/// <summary>
	/// database 的摘要说明
	/// </summary>
	public partial class database
	{
		
		public void downpic()
		{
			// The lazy match ".+?" stops at the first "/>", so each tag ends at its own closing
			// marker. The matches come from templethtml as it is now, so later replacements in the
			// loop do not change which tags are visited.
			Regex reg=new Regex(@"<#arc(.+?)/>",RegexOptions.IgnoreCase);
            MatchCollection mc=reg.Matches(templethtml);

            string dirprefix = "..\\";
            string pageext = "";
            string pagename = "";

            foreach(Match ma in mc)
            {
                // These three are declared outside the loop, so anything appended here carries
                // over into every later tag.
                dirprefix += "";
                pageext += "";
                pagename += "";

                string args = ma.Value.Substring(ma.Value.IndexOf("") + 1, ma.Value.LastIndexOf("") - ma.Value.IndexOf("") - 1);
                // The tag must hold at least seventeen comma-separated values, or indexing
                // basicfield throws IndexOutOfRangeException. Commas inside a value are not
                // escaped, so such a value shifts every later argument.
                string[] basicfield = args.Split(',');

                string sortarg = basicfield[0];
                string orderarg = basicfield[1];
                string modearg = basicfield[2];
                string filterarg = basicfield[3];
                string toparg = basicfield[4];
                string pagesize = basicfield[5];
                string titlelength = basicfield[6];
                string widtharg = basicfield[7];
                string heightarg = basicfield[8];
                string targetarg = basicfield[9];
                string headerarg = basicfield[10];
                string cssarg = basicfield[11];
                string pagerarg = basicfield[12];
                string pagerstyle = basicfield[13];
                string pagerwidth = basicfield[14];
                string headarg1 = basicfield[15];
                string headarg2 = basicfield[16];

                string filter = "";
                // filter is reset for each tag, then extended according to modearg and filterarg.
                if (modearg == "")
                {
                    filter = "";
                }
                if (filterarg == "")
                {
                    filter += "";
                }

                if (sortarg != "")
                {
                    // sortid, table and sortcondition are set before readchildsort runs, and
                    // condition is built after it. So readchildsort sees these values, and any
                    // change it makes to sortcondition ends up in the query. A non-numeric sortarg
                    // throws FormatException here.
                    sortid = int.Parse(sortarg.ToString());
                    table = "";
                    sortcondition = string.Concat("", sortarg, "");
                    readchildsort();
                    // The session entry is converted with ToString, so a missing session value
                    // throws NullReferenceException in either branch.
                    condition = "" + System.Web.HttpContext.Current.Session[""].ToString() + "" + filter + "" + sortcondition;
                }
                else
                {
                    condition = "" + System.Web.HttpContext.Current.Session[""].ToString() + "" + filter + "";
                }

                // Each of these independent checks appends to condition according to orderarg, so
                // the order clause is chosen after the filter and sort text.
                if (orderarg == "")
                {
                    condition += "";
                }
                if (orderarg == "")
                {
                    condition += "";
                }
                if (orderarg == "")
                {
                    condition += "";
                }
                if (orderarg == "")
                {
                    condition += "";
                }
                if (orderarg == "")
                {
                    condition += "";
                }
                if (orderarg == "")
                {
                    condition += "";
                }

                // toparg must parse as an integer. Only the first table of the adapter's result
                // set is used, and k1 is its row count.
                string strselect = "" + int.Parse(toparg.ToString()) + "" + condition + "";
				DataTable tb=new DataTable();
				tb=adaptersql(strselect).Tables[0];
				int k1=tb.Rows.Count;

                string header = "";
                // The header is built only under this pagerarg check. It joins the accumulated
                // dirprefix and pageext with the two head arguments.
                if (pagerarg == "")
                {
                    header = "" + dirprefix + "" + headarg2 + "" + headarg1 + "" + pageext + "";
                }

                string bodystr = "" + header + "" + headerarg + "";
                int rownum = 0;
                int pagebody;
                // This rounds the page count up. For 23 rows and a pagesize of 10, 23 % 10 is 3,
                // giving 2 + 1 = 3 pages. For 20 rows it gives exactly 2 pages, and for 0 rows no
                // pages are written. A pagesize of 0 throws DivideByZeroException.
                if (k1 % int.Parse(pagesize) == 0)
                {
                    pagebody = k1 / int.Parse(pagesize);
                }
                else
                {
                    pagebody = k1 / int.Parse(pagesize) + 1;
                }

				for(int page=0;page<pagebody;page++)
				{
                    bodystr += "";
					// Each page always runs pagesize slots. rownum keeps counting past the last
					// row, and the rownum < k1 guard skips the spare slots. With 23 rows and pages
					// of 10, the third page renders rows 20 to 22 and skips seven slots.
					for(int rows=0;rows<int.Parse(pagesize);rows++)
					{
                        if (rownum < k1)
                        {
                            DataRow row = tb.Rows[rownum];
                            string target = "";
                            string width = "";
                            string height = "";
                            // target, width and height are filled only when their arguments pass
                            // these checks, so each attribute can be left out on its own.
                            if (targetarg == "")
                            {
                                target = "";
                            }
                            if (widtharg != "")
                            {
                                width = "" + widtharg + "";
                            }
                            if (heightarg != "")
                            {
                                height = "" + heightarg + "";
                            }
                            // Padding to 200 before Remove keeps Remove from throwing on short
                            // titles, and the result is exactly titlelength characters. For
                            // "Hello", a length of 3 gives "Hel" and a length of 8 gives "Hello"
                            // plus three spaces. This runs before the titlelength check below, so
                            // titlelength must parse as an integer no greater than 200 on every
                            // path.
                            string rowsback = row["mtitle"].ToString().PadRight(200).Remove(int.Parse(titlelength));

                            if (titlelength == "")
                            {
                                bodystr = string.Concat(new string[] { bodystr, "", row[""].ToString(), "", target, "", width, "", height, "", cssarg, "", row[""].ToString(), "" });
                            }
                            else
                            {
                                // Two independent checks on a session value, each followed by a
                                // request-value check, choose the link form. One form builds links
                                // from cndirectory or endirectory plus kzm, and the other uses row
                                // values directly.
                                if (System.Web.HttpContext.Current.Session[""].ToString() == "")
                                {
                                    if (System.Web.HttpContext.Current.Request[""] == "")
                                    {
                                        bodystr = string.Concat(new string[] { bodystr, "", cndirectory, "", row[""].ToString(), "", kzm, "", target, "", width, "", height, "", cssarg, "", row[""].ToString(), "", cndirectory, "", row[""].ToString(), "", kzm, "", rowsback, "" });
                                    }
                                    else
                                    {
                                        bodystr = string.Concat(new string[] { bodystr, "", row[""].ToString(), "", target, "", width, "", height, "", cssarg, "", row[""].ToString(), "", row[""].ToString(), "", rowsback, "" });
                                    }
                                }
                                if (System.Web.HttpContext.Current.Session[""].ToString() == "")
                                {
                                    if (System.Web.HttpContext.Current.Request[""] == "")
                                    {
                                        bodystr = string.Concat(new string[] { bodystr, "", cndirectory, "", row[""].ToString(), "", kzm, "", target, "", width, "", height, "", cssarg, "", row[""].ToString(), "", endirectory, "", row[""].ToString(), "", kzm, "", rowsback, "" });
                                    }
                                    else
                                    {
                                        bodystr = string.Concat(new string[] { bodystr, "", row[""].ToString(), "", target, "", width, "", height, "", cssarg, "", row[""].ToString(), "", row[""].ToString(), "", rowsback, "" });
                                    }
                                }
                            }
                        }
                        // The counter advances on every slot, including skipped ones, so it stays
                        // aligned with page * pagesize + rows.
                        rownum++;
					}
				}
                bodystr += "";
                bodystr += "";

                string pager = "";
                // The pager is built only under this pagerarg check. Each matching pagerstyle
                // block appends its own markup, and pagerwidth must parse as an integer in each
                // one.
                if (pagerarg == "")
                {
                    if (pagerstyle == "")
                    {
                        pager = pager + "" + pagename + "";
                        pager += "";
                        pager = string.Concat(pager, "", dirprefix, "", int.Parse(pagerwidth), "");
                        pager = string.Concat(pager, "", pagename, "", pageext, "");
                        pager = pager + "" + dirprefix + "";
                        pager = string.Concat(pager, "", pagename, "", dirprefix, "");
                        pager = string.Concat(pager, "", dirprefix, "", pagename, "");
                        pager += "";
                        pager = pager + "" + dirprefix + "";
                        pager += "";
                        pager += "";
                    }
                    if (pagerstyle == "")
                    {
                        pager = pager + "" + pagename + "";
                        pager += "";
                        pager = string.Concat(pager, "", dirprefix, "", int.Parse(pagerwidth), "");
                        pager = string.Concat(pager, "", pagename, "", pageext, "");
                        pager = pager + "" + dirprefix + "";
                        pager = pager + "" + dirprefix + "";
                        pager = string.Concat(pager, "", dirprefix, "", pagename, "");
                        pager += "";
                        pager = pager + "" + dirprefix + "";
                        pager += "";
                        pager += "";
                    }
                    if (pagerstyle == "")
                    {
                        pager = pager + "" + pagename + "";
                        pager += "";
                        pager = string.Concat(pager, "", dirprefix, "", int.Parse(pagerwidth), "");
                        pager = string.Concat(pager, "", pagename, "", pageext, "");
                        pager = pager + "" + dirprefix + "";
                        pager = string.Concat(pager, "", pageext, "", dirprefix, "");
                        pager = string.Concat(pager, "", dirprefix, "", pagename, "");
                        pager += "";
                        pager = pager + "" + dirprefix + "";
                        pager += "";
                        pager += "";
                    }
                    if (pagerstyle == "")
                    {
                        pager = pager + "" + pagename + "";
                        pager += "";
                        pager = string.Concat(pager, "", dirprefix, "", int.Parse(pagerwidth), "");
                        pager = string.Concat(pager, "", pagename, "", pageext, "");
                        pager = pager + "" + dirprefix + "";
                        pager = pager + "" + dirprefix + "";
                        pager = string.Concat(pager, "", dirprefix, "", pagename, "");
                        pager += "";
                        pager = pager + "" + dirprefix + "";
                        pager += "";
                        pager += "";
                    }
                    // These lines add the pager's common tail after the style-specific parts,
                    // still inside the pagerarg check.
                    pager = string.Concat(new string[] { pager, "", dirprefix, "", dirprefix, "", dirprefix, "" });
                    pager = string.Concat(pager, "", dirprefix, "", dirprefix, "");
                    pager = string.Concat(new string[] { pager, "", dirprefix, "", dirprefix, "", dirprefix, "", dirprefix, "" });
                    pager += "";
                }

                bodystr += pager;
                // Replace substitutes every occurrence of this exact tag text. If the same tag
                // appears twice, both copies get this output, and the later match finds nothing
                // left to replace.
                templethtml = templethtml.Replace(ma.ToString(), bodystr);
            }
		}
	}
}
