/*
 * Expands each <param ...> tag found in the shared templethtml string into markup built from
 * database rows. downflash matches the tags case-insensitively and reads eight comma-separated
 * settings from each. It builds a query condition from session values and the shared sort fields,
 * then runs the query twice: readsql streams the rows into text and adaptersql supplies the row
 * count. The tag is then replaced in templethtml by the assembled text. An exception while
 * handling one tag is swallowed, so that tag stays unchanged and the loop moves on to the next.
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
using valtaria;
using System.Data.OleDb;
using System.Drawing.Imaging;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace valtaria
{
	public partial class database
	{
		public void downflash()
		{
			string temp = string.Intern("<param([^>]*)>");
			Regex reg = new Regex(temp, RegexOptions.IgnoreCase);
			MatchCollection mc = reg.Matches(templethtml);
			foreach (Match m in mc)
			{
				try
				{
					// Takes the text between the first '=' and the last '>' and splits it on
					// commas, so <param=5,a,b,c,10,300,200,20> yields eight fields; a tag with
					// fewer than eight fields throws at the indexing below and is left unreplaced.
					string[] rt = m.Value.Substring(m.Value.IndexOf(string.Intern("=")) + 1, m.Value.LastIndexOf(string.Intern(">")) - m.Value.IndexOf(string.Intern("=")) - 1).Split(','); string tid = "", mode = "", flag = "", filter = "", top = "", width = "", height = "", titlelength = "";
					tid = rt[0];
					mode = rt[1];
					flag = rt[2];
					filter = rt[3];
					top = rt[4];
					width = rt[5];
					height = rt[6];
					titlelength = rt[7];

					string where = "";
					if (flag == "")
					{
						where = "";
					}
					if (filter == "")
					{
						where += "";
					}

					if (tid != "")
					{
						// int.Parse throws on a non-numeric id, which skips the tag; sortcondition
						// is read again after readchildsort returns, so these shared fields carry
						// state across that call.
						sortid = int.Parse(tid.ToString());
						table = "";
						sortcondition = string.Concat("", tid, "");
						readchildsort();
						condition = string.Concat(new string[] { "", HttpContext.Current.Session[""].ToString(), "", where, "", sortcondition });
					}
					else
					{
						condition = string.Concat(new string[] { "", HttpContext.Current.Session[""].ToString(), "", where, "" });
					}

					if (mode == "")
					{
						condition += "";
					}
					if (mode == "")
					{
						condition += "";
					}
					if (mode == "")
					{
						condition += "";
					}
					if (mode == "")
					{
						condition += "";
					}
					if (mode == "")
					{
						condition += "";
					}
					if (mode == "")
					{
						condition += "";
					}

					// A non-numeric top value throws here and the tag is skipped.
					string sql = string.Concat(new object[] { "", int.Parse(top.ToString()), "", condition, "" });
					OleDbDataReader dr = readsql(sql);
					DataTable dt = new DataTable();
					dt = adaptersql(sql).Tables[0];
					string text = "";
					int i = 1;
					int j = 1;
					string pics = "";
					string texts = "";
					string links = "";

					while (dr.Read())
					{
						if (HttpContext.Current.Session[""].ToString() == "")
						{
							if (HttpContext.Current.Request[""] == "")
							{
								// PadRight(200).Remove(n) keeps the first n characters, padding
								// short titles with spaces; a titlelength above 200 throws for any
								// title shorter than 200 characters.
								text = string.Concat(new object[] { text, "", i, "", dr[""].ToString(), "", i, "", dr[""].ToString().PadRight(200).Remove(int.Parse(titlelength)), "", i, "", cndirectory, "", dr[""].ToString(), "", kzm, "" });
							}
							else
							{
								text = string.Concat(new object[] { text, "", i, "", dr[""].ToString(), "", i, "", dr[""].ToString().PadRight(200).Remove(int.Parse(titlelength)), "", i, "", dr[""].ToString(), "" });
							}
						}
						if (HttpContext.Current.Session[""].ToString() == "")
						{
							if (HttpContext.Current.Request[""] == "")
							{
								text = string.Concat(new object[] { text, "", i, "", dr[""].ToString(), "", i, "", dr[""].ToString().PadRight(200).Remove(int.Parse(titlelength)), "", i, "", endirectory, "", dr[""].ToString(), "", kzm, "" });
							}
							else
							{
								text = string.Concat(new object[] { text, "", i, "", dr[""].ToString(), "", i, "", dr[""].ToString().PadRight(200).Remove(int.Parse(titlelength)), "", i, "", dr[""].ToString(), "" });
							}
						}
						i++;
						j++;
						// j is incremented before this check, so with 3 rows entries are added for
						// j = 2 and j = 3 only.
						if (j <= dt.Rows.Count)
						{
							pics = string.Concat(new object[] { pics, "", j, "" });
							links = string.Concat(new object[] { links, "", j, "" });
							texts = string.Concat(new object[] { texts, "", j, "" });
						}
					}

					string size = "";
					if (titlelength == "")
					{
						size = "";
					}
					else
					{
						size = "";
					}
					text = string.Concat(new string[] { text, "", width, "", height, "", size, "" });
					text = string.Concat(text, "", pics, "");
					text = string.Concat(text, "", links, "");
					text = string.Concat(text, "", texts, "");
					text += "";
					text += "";
					text += "";
					text += "";
					text += "";
					text += "";
					// Replace swaps every occurrence of this tag's exact text, so identical tags
					// all receive the output of the first one processed.
					templethtml = templethtml.Replace(m.ToString(), text);
					dr.Close();
				}
				catch { }
			}
		}
	}
}
