/*
 * Builds pieces of an HTML page from OleDb query results and session data, and either splices them
 * into the shared templethtml string or sets shared fields. Each method composes its SQL text by
 * concatenating interned string pieces, often around a session value, runs it through readsql, and
 * walks the returned OleDbDataReader before closing it. showxzys and showtoplink replace a
 * placeholder inside templethtml, so templethtml must already hold the page text when they run;
 * showsysversion appends to its end instead. showczqxys writes nothing to the page and only fills
 * kzm, cndirectory and endirectory from the first result row.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace valtaria
{
	/// <summary>
	/// Summary description for database.
	/// </summary>
	public partial class database
	{
		/// <summary>
		/// Produces one block of markup, held in ysdm, from every row of a session-specific query
		/// and substitutes it for a placeholder in templethtml. The block has a fixed head, one
		/// fragment per row, a fixed closing piece and an optional tail that depends on session and
		/// request values.
		/// </summary>
		protected void showxzys()
		{
			// The session entry must exist: calling ToString on a missing entry throws
			// NullReferenceException before any query runs.
			string strsqlzt=string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1093536910", 1093536910))+HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------803376196", 803376196))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1554426410", 1554426410));
			OleDbDataReader dr=readsql(strsqlzt);
			// The head of the block embeds the same kind of session value as the query, so the
			// output carries that value even when the query returns no rows.
			string ysdm=string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1443646617", 1443646617))+HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------367540943", 367540943))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1747205493", 1747205493));
			ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1143401219", 1143401219));
			// With zero rows the loop body never runs, and ysdm keeps only the head, the closing
			// piece and the optional tail.
			while(dr.Read())
			{
				// This test and the one below are separate ifs, not an if/else chain. When both
				// session comparisons hold, a row adds two fragments; when neither holds, it adds
				// nothing.
				if(HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------591780794", 591780794))].ToString()==string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------27914939", 27914939)))
				{
					// HttpRequest's indexer returns null for an absent key, and null never equals
					// the compared string, so a request without this parameter always takes the
					// else format.
					if (HttpContext.Current.Request[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------628504300", 628504300))]==string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1466047837", 1466047837)))
					{
						// Each row fragment interleaves four column values of the current row with
						// fixed pieces, in a fixed order. A column missing from the result makes
						// the reader's indexer throw.
						ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------468117224", 468117224))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1918122739", 1918122739))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1701942921", 1701942921))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1472552541", 1472552541))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------886536724", 886536724))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------168436779", 168436779))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------308890152", 308890152))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1091578538", 1091578538))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1914159669", 1914159669));
					}
					else
					{
						ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------739211788", 739211788))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------2065949760", 2065949760))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------730703252", 730703252))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1968871353", 1968871353))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1857120893", 1857120893))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1420898241", 1420898241))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1511795180", 1511795180))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------2110375386", 2110375386))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------98891180", 98891180));
					}
				}
				// Second independent case, built like the first, with its own request test
				// choosing between two row formats.
				if (HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------274268595", 274268595))].ToString()==string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------208897701", 208897701)))
				{
					if (HttpContext.Current.Request[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1591235136", 1591235136))]==string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------903122296", 903122296)))
					{
						ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------372266051", 372266051))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------824233675", 824233675))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------174409070", 174409070))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1727739685", 1727739685))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------999598218", 999598218))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------821545866", 821545866))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1469968553", 1469968553))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------835114199", 835114199))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1980537117", 1980537117));
					}
					else
					{
						ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1873127389", 1873127389))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1067989800", 1067989800))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1970255335", 1970255335))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1414235169", 1414235169))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1263013535", 1263013535))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1842221673", 1842221673))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1187176733", 1187176733))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------2025615990", 2025615990))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------399760829", 399760829));
					}
				}
			}
			// Appended once, after all rows, whatever the row count.
			ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------622596673", 622596673));
			// The tail is chosen by the first session test that matches. The inner request test
			// picks one of two forms, each embedding a session value. If neither session test
			// matches, no tail is added.
			if (HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------2046523515", 2046523515))].ToString()==string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------131277169", 131277169)))
			{
				if (HttpContext.Current.Request[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------713743865", 713743865))]==string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1729225377", 1729225377)))
				{
					ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------64164408", 64164408))+HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1635960297", 1635960297))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1535772928", 1535772928));
				}
				else
				{
					ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------200594413", 200594413))+HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1327461531", 1327461531))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1887503002", 1887503002));
				}
			}
			else
			{
				// Reached only when the first test above fails, so at most one tail is ever
				// appended.
				if(HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------131661840", 131661840))].ToString()==string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1882352393", 1882352393)))
				{
					if (HttpContext.Current.Request[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1865808666", 1865808666))]==string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------786316564", 786316564)))
					{
						ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1643766481", 1643766481))+HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------622449074", 622449074))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------916304030", 916304030));
					}
					else
					{
						ysdm=ysdm+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------953852755", 953852755))+HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------764669067", 764669067))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1431450314", 1431450314));
					}
				}
			}
			// Every occurrence of the placeholder is replaced. If templethtml no longer contains
			// it, for example after an earlier call, the string stays unchanged.
			templethtml=templethtml.Replace(string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------16793581", 16793581)),ysdm);
			// The reader is closed only after the replacement, so an exception in any earlier step
			// leaves it open.
			dr.Close();
		}
		/// <summary>
		/// Reads one row and derives kzm, cndirectory and endirectory from comma-separated column
		/// text. Each of the three values comes from its own column lookup.
		/// </summary>
		protected void showczqxys()
		{
			string strsqlzt=string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------887904784", 887904784))+HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1948534454", 1948534454))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1391258959", 1391258959));
			OleDbDataReader dr=readsql(strsqlzt);
			// The return value of Read is not checked. If the query returns no row, the column
			// access below throws InvalidOperationException.
			dr.Read();
			// Split on commas and take element 1, so element 0 is never used. For "a,b,c,d" the
			// three lines yield b for kzm, c for cndirectory and d for endirectory. A value with
			// fewer parts than the index needs throws IndexOutOfRangeException.
			kzm=dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1356959326", 1356959326))].ToString().Split(new char[]{','})[1];
			cndirectory=dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1387414380", 1387414380))].ToString().Split(new char[]{','})[2];
			endirectory=dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1461551227", 1461551227))].ToString().Split(new char[]{','})[3];
			dr.Close();
		}
		/// <summary>
		/// Concatenates one link fragment per row of a fixed query, then substitutes the result for
		/// a placeholder in templethtml. The query text has no session input, so every caller gets
		/// the same rows.
		/// </summary>
		protected void showtoplink()
		{
			// Starts empty, so a query with no rows replaces the placeholder with nothing and
			// removes it from the page.
			string links="";
			string sqllinks=string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------79439956", 79439956));
			OleDbDataReader dr=readsql(sqllinks);
			while(dr.Read())
			{
				// Each fragment takes two column values and two application settings. A missing
				// setting returns null, and ToString then throws NullReferenceException. The
				// settings are read again on every row.
				links=links+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------16006496", 16006496))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1794575206", 1794575206))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------2062724251", 2062724251))+System.Configuration.ConfigurationManager.AppSettings[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1164122355", 1164122355))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1239552083", 1239552083))+dr[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1592847463", 1592847463))]+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1567953078", 1567953078))+System.Configuration.ConfigurationManager.AppSettings[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------978279032", 978279032))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------371845890", 371845890));
			}
			dr.Close();
			// Runs after the reader is closed, unlike in showxzys. Every occurrence of the
			// placeholder is replaced.
			templethtml=templethtml.Replace(string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------943992134", 943992134)),links);
		}
		/// <summary>
		/// Appends text to the end of templethtml, rather than replacing a placeholder, when the
		/// first row of a session-specific query has a particular column value.
		/// </summary>
		protected void showsysversion()
		{
			string sqlts=string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------163910508", 163910508))+HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------916648086", 916648086))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1352032817", 1352032817));
			OleDbDataReader drts=readsql(sqlts);
			// Only the first row is examined. With no rows, nothing is appended.
			if(drts.Read())
			{
				// The column value is compared as text through ToString, so a DBNull value gives
				// an empty string and does not match a non-empty constant.
				if(drts[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------261691848", 261691848))].ToString()==string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------2055503327", 2055503327)))
				{
					// Adds a piece, a session value and a closing piece after all existing page
					// text, so it lands past any markup already in templethtml.
					templethtml=templethtml+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------1054869844", 1054869844))+HttpContext.Current.Session[string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------583431829", 583431829))].ToString()+string.Intern(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("----------203829272", 203829272));
				}
			}
			// The reader is closed whether or not a row was found.
			drts.Close();
		}
	}
}
