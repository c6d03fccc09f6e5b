/*
 * Serves job postings as one page. Each request first runs lookups keyed by the request host,
 * which may write notices or end the response. It then copies matching request values into session
 * entries. Next it builds either a job listing or one job's detail view: listing mode fills
 * jobhtml through readjob, jobsort and readjoblist, and detail mode fills contenthtml through
 * readjobid and the calls after it. The chosen HTML is written out whole, after passing through
 * ftzz when Session["sf"] is "cn".
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class job : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	/// <summary>
	/// Listing-mode HTML, built by readjob, jobsort and readjoblist and written whole by Page_Load.
	/// </summary>
	public string jobhtml;
	/// <summary>
	/// Detail-mode HTML, first set by readjobid from a job row; replacecontent, up, next and
	/// addlooknumber then run before it is written.
	/// </summary>
	public string contenthtml;
	public string sortcondition;
	public string listcondition;
	public string selectsort;
	public string i;
	public string kzm;
	public string cndirectory;
	public string endirectory;
	public int sortid;

	protected void Page_Load(object sender, EventArgs e)
	{
		// The host name is appended to a fixed key and the lookup result is compared. On a match,
		// two fixed messages are written and the method returns, so nothing below runs for this
		// request.
		if (x0a02dd56884b20d8.readurl(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 82912162) + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1599312111))
		{
			Response.Write(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 505931135));
			Response.Write(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1875116696));
			return;
		}
		// Same lookup pattern, but here the page goes on after writing. The session entry read
		// inside must exist, since ToString on a missing entry throws.
		if (x0a02dd56884b20d8.readurl(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1245557804) + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 275510859))
		{
			Response.Write(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1986604138));
			Response.Write(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 869385161) + Session[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 611040837)].ToString() + xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 2039421120));
		}
		// readsf is called twice with the same key: once to test for a non-empty result and once
		// to write it.
		if (x0a02dd56884b20d8.readsf(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 504017272) + System.Web.HttpContext.Current.Request.Url.Host.ToString()) != "")
		{
			Response.Write(x0a02dd56884b20d8.readsf(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 34032781) + System.Web.HttpContext.Current.Request.Url.Host.ToString()).ToString());
		}
		// readba returns a comma-separated value. Field 0 selects the branch, and field 1, taken
		// from a second call, is written with an AppSettings entry. A matching value therefore
		// needs at least two fields, and the setting must exist.
		string ba = x0a02dd56884b20d8.readba(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1349461182) + System.Web.HttpContext.Current.Request.Url.Host.ToString());
		if (ba.Split(',')[0].ToString() == xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 73922501))
		{
			Response.Write(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1052624055));
			string baname = x0a02dd56884b20d8.readba(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 262497385) + System.Web.HttpContext.Current.Request.Url.Host.ToString()).Split(',')[1].ToString();
			Response.Write(xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1181009226) + baname
				+ xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 457010982)
				+ System.Configuration.ConfigurationManager.AppSettings[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1680654677)].ToString()
				+ xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 2010710116));
		}

		// Seeds two session entries on the first request of a session, so later reads find values.
		if (System.Web.HttpContext.Current.Session[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1073258436)] == null)
		{
			System.Web.HttpContext.Current.Session[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1003315666)] = xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1839445070);
			System.Web.HttpContext.Current.Session[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1866556991)] = "";
		}
		// Each request check like this one overwrites session entries when its value matches, so
		// the choice persists into later requests.
		if (System.Web.HttpContext.Current.Request[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 388362453)] == xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 2023572444))
		{
			System.Web.HttpContext.Current.Session[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 176015413)] = xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1557703626);
		}
		if (System.Web.HttpContext.Current.Request[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 2112936572)] == xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1393148261))
		{
			System.Web.HttpContext.Current.Session[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 541865807)] = xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1141751384);
			System.Web.HttpContext.Current.Session[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 806615809)] = xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 2013989131);
		}
		if (System.Web.HttpContext.Current.Request[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 157300209)] == xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 438607025))
		{
			System.Web.HttpContext.Current.Session[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1647556084)] = xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1226681020);
			System.Web.HttpContext.Current.Session[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 273502314)] = "";
		}
		if (System.Web.HttpContext.Current.Request[xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1662162389)] == xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 1514794956))
		{
			readkzm();
		}

		// Without a "form" value the listing is built; with any value, the detail view is built.
		if (System.Web.HttpContext.Current.Request["form"]==null)
		{

			readjob();
			jobsort();
			readjoblist();


			// Session["sf"] must be set by this point; ToString on a null entry throws.
			if (System.Web.HttpContext.Current.Session["sf"].ToString() == "cn")
			{
				jobhtml = x876598eb8c854e4b.ftzz(jobhtml);
			
			}
			Response.Write(jobhtml);
		}
		else
		{readjobid();
		replacecontent();
		up();
		next();
		addlooknumber();
			if (System.Web.HttpContext.Current.Session["sf"].ToString() == "cn")
			{
				contenthtml = x876598eb8c854e4b.ftzz(contenthtml);
			
			}
			Response.Write(contenthtml);



		
		}

	}



	protected void readjobid()
	{

		int jobid;
		// If the session value is not an integer, TryParse leaves jobid at 0 and the query looks
		// for job 0. Because jobid is an int, only its digits reach the SQL text.
		int.TryParse(Session["jobid"].ToString(), out jobid);
		string sql = "select * from job where jobid=" + jobid.ToString() + " order by jobid desc";
		System.Data.OleDb.OleDbDataReader sdr;
		sdr = x876598eb8c854e4b.readsql(sql);
		// The result of Read is not checked, so the column reads below need a matching row.
		sdr.Read();

		// The two language checks are separate. If sf matches neither, contenthtml keeps its
		// earlier value.
		if (System.Web.HttpContext.Current.Session["sf"].ToString() == "en")
		{ contenthtml = x876598eb8c854e4b.templet(sdr["jobendesign"].ToString(), sdr["enjobindexjp"].ToString()); }
		if (System.Web.HttpContext.Current.Session["sf"].ToString() == xb9d8bb5e6df032aa.x1110bdd110cdcea4._d574bb1a8f3e9cbc("", 191774405))
		{ contenthtml = x876598eb8c854e4b.templet(sdr["jobdesign"].ToString(), sdr["jobindexjp"].ToString()); }
		sdr.Close();


	}

}
