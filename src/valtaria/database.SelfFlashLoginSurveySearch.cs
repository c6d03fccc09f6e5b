/*
 * Builds HTML fragments from database rows and swaps them into {$...} placeholders in the shared
 * templethtml string: a Flash slideshow per flash row, the survey form and results, top-level news
 * and product category lists, and news/product search forms. It also handles admin login and vote
 * counting, writing script alerts straight to the response. Session["language"] ("cn" or "en")
 * chooses the name or enname column, and Request["html"]=="yes" switches links to static paths
 * built from cndirectory/endirectory and kzm. Shared fields carry state between calls: z from
 * addsurvery to updatesurvey, and sortid, i, selechsort and fastselechsort through the recursive
 * dropdown builders.
 */
using System;
using System.Web;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;

namespace valtaria
{
public partial class database
{
	//动感Flash图片
	public void selfflash()
	{
		// Each flash row yields one script block that replaces its own {$sflash(id)} placeholder,
		// so a template can hold several slideshows keyed by row id.
		string sql = "select * from flash";
		OleDbDataReader dr = readsql(sql);
		try
		{
			while (dr.Read())
			{
				string flash = dr["img"].ToString();
				// The img, text and link columns are parallel comma-separated lists; entry j of
				// each describes one slide, so text and link need at least as many entries as img,
				// or the index throws and the catch below stops processing.
				string[] strImg = flash.Split(',');
				string strFlash = "<a target='_self' href='javascript:goUrl()'><span class='f14b'>\n<script type='text/javascript'>";
				string strimgUrl = "imgUrl1";
				string strimgtext = "imgtext1";
				string strimgLink = "imgLink1";
				// i numbers the emitted JavaScript variables from 1, while j indexes the split
				// lists and only advances when an entry is non-empty.
				int j = 0;
				for (int i = 1; i <= strImg.Length; i++)
				{					
					if (strImg[j].ToString() != "")
					{
						strFlash += "\nimgUrl" + i + "=\"" + escapejsvalue(dr["img"].ToString().Split(',')[j]) + "\";\nimgtext" + i + "=\"" + escapejsvalue(dr["text"].ToString().Split(',')[j]) + "\";\nimgLink" + i + "=escape(\"" + escapejsvalue(dr["link"].ToString().Split(',')[j]) + "\");";
						// The joined expressions start with imgUrl1/imgtext1/imgLink1, so only
						// later slides append a separator; for "a.jpg,b.jpg" pics becomes
						// imgUrl1+"|"+imgUrl2, while links are joined with " | ".
						if (i > 1)
						{
							strimgUrl += "+\"|\"+imgUrl" + i + "";
							strimgLink += "+\" | \"+imgLink" + i + "";
							strimgtext += "+\"|\"+imgtext" + i + "";
						} 
						j = j + 1;
					}
				} 
                int text_height = 0;
				// When titlel is "True" no caption strip is reserved; otherwise 16 pixels are
				// added below the image.
				if (dr["titlel"].ToString() == "True")
				{
					text_height = 0;
				}
				else
				{
					text_height = 16;
				} 
				// width and height must parse as integers; for width 300, height 200 and titlel
				// not "True", swf_height works out in the browser to 216.
				strFlash += " \nvar focus_width=" + int.Parse(dr["width"].ToString()) + " \nvar focus_height=" + int.Parse(dr["height"].ToString()) + " \nvar text_height=" + text_height + " \nvar swf_height = focus_height+text_height";
				// pics, links and texts are JavaScript expressions, not literals, so they
				// concatenate the per-slide variables at run time before being passed as
				// FlashVars.
				strFlash += " \nvar pics=" + strimgUrl + "";
				strFlash += " \nvar links=" + strimgLink + "";
				strFlash += " \nvar texts=" + strimgtext + "";
				strFlash += " \ndocument.write('<object classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"http://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,0,0\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\">');";
				strFlash += " \ndocument.write('<param name=\"allowScriptAccess\" value=\"sameDomain\"><param name=\"movie\" value=\"/focus.swf\"><param name=\"quality\" value=\"high\"><param name=\"bgcolor\" value=\"#F0F0F0\">');";
				strFlash += " \ndocument.write('<param name=\"menu\" value=\"false\"><param name=wmode value=\"opaque\">');";
				strFlash += " \ndocument.write('<param name=\"FlashVars\" value=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\">');";
				strFlash += " \ndocument.write('<embed src=\"/focus.swf\" wmode=\"opaque\" FlashVars=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\" menu=\"false\" bgcolor=\"#ffffff\" quality=\"high\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\" allowScriptAccess=\"sameDomain\" type=\"application/x-shockwave-flash\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" />');";
				strFlash += " \ndocument.write('</object>');</script></span></a>";
				// An exception anywhere in the loop, such as a non-numeric width, lands in the
				// empty catch, so that row's placeholder and any later ones remain in templethtml.
				templethtml = templethtml.Replace("{$sflash(" + dr["id"].ToString() + ")}", strFlash);
			}
			dr.Close();
		}
		catch
		{ 
			
		}
	}	
	
	//管理用户登录
	public void dl()
	{
		// The name has single quotes doubled for the SQL literal; the password is trimmed,
		// lowercased and MD5-hashed to the uppercase hex string the stored password column must
		// match.
		string sql = "select * from [user] where name='" + HttpContext.Current.Request["name"].Trim().Replace("'", "''") + "' and password='" + FormsAuthentication.HashPasswordForStoringInConfigFile(HttpContext.Current.Request["password"].Trim().ToLower(), "MD5") + "'";
		OleDbDataReader dr = readsql(sql);
		// No matching row means a wrong name or password; only an alert is written and no session
		// or cookie is set.
		if (!dr.Read())
		{
			HttpContext.Current.Response.Write("<script>alert('用户名或密码错误！')</script>");
		}
		else
		{
			HttpContext.Current.Session["name"]=dr["name"].ToString();
			HttpContext.Current.Session["sf"] = dr["sortname"].ToString();
			HttpContext.Current.Session["qx"] = dr["qx"].ToString();
			// The name cookie is UTF-8 URL-encoded so non-ASCII names survive; the other cookies
			// copy sortname, number and qx as they are.
			HttpContext.Current.Response.Cookies["name"].Value = HttpUtility.UrlEncode(dr["name"].ToString(), System.Text.Encoding.GetEncoding("UTF-8"));
			HttpContext.Current.Response.Cookies["sf"].Value = dr["sortname"].ToString();
			HttpContext.Current.Response.Cookies["djs"].Value = dr["number"].ToString();
			HttpContext.Current.Response.Cookies["qx"].Value = dr["qx"].ToString();
			// Response.Redirect with one argument ends the response, so the Close below runs only
			// on the failed-login path.
			HttpContext.Current.Response.Redirect("user/index.aspx");
		}
		dr.Close();
	}
	
	//调查项
	public void survey()
	{
		// Rows with an empty name are excluded from both the form and, below, the results table.
		string sql = "select * from survey where name<>''";
		OleDbDataReader dr = readsql(sql);
		string html;
		// With an id in the query string the form posts back to the current URL with
		// action=addsurvey appended; HtmlAttributeEncode keeps the URL from breaking the quoted
		// action attribute.
		if (HttpContext.Current.Request["id"] != null)
		{
			html = "<form action='" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "&action=addsurvey&tp' method='post' name='form2'><table class='survey' cellpadding='2' cellspacing='1' border='0'>";
		}
		else
		{
			// html=yes pages are static copies, so they post to /Default.aspx explicitly and pass
			// html=yes on; otherwise a relative query string posts to the current page.
			if (HttpContext.Current.Request["html"] == "yes")
			{
				html = "<form action='/Default.aspx?action=addsurvey&tp&html=yes' method='post' name='form2'><table class='survey' cellpadding='2' cellspacing='1' border='0'>";
			}
			else
			{
				html = "<form action='?action=addsurvey&tp' method='post' name='form2'><table class='survey' cellpadding='2' cellspacing='1' border='0'>";
			}
		}
		while (dr.Read())
		{
			// The row with id 1 is the survey title shown as a header; every other row becomes a
			// radio option named tp whose value is the row id, which addsurvery later reads.
			if (dr["id"].ToString() == "1")
			{ 
				// Only "cn" and "en" produce rows; any other language value leaves the form with
				// just its submit row.
				if (HttpContext.Current.Session["language"]=="cn")
				{
					html += "<tr><td class='surveybt' colspan='2'>" + dr["name"].ToString() + "</td></tr>";
				}
				if (HttpContext.Current.Session["language"] == "en")
				{
					html += "<tr><td class='surveybt' colspan='2'>" + dr["enname"].ToString() + "</td></tr>";
				}
			}
			else
			{
				if (HttpContext.Current.Session["language"] == "cn")
				{
					html += "<tr><td><input name='tp' type='radio' value='" + dr["id"].ToString() + "'/>" + dr["name"].ToString() + "</td></tr>";
				}
				if (HttpContext.Current.Session["language"] == "en")
				{
					html += "<tr><td><input name='tp' type='radio' value='" + dr["id"].ToString() + "'/>" + dr["enname"].ToString() + "</td></tr>";
				}
			}
		}
		// The results link mirrors the form action choice: current URL plus action=looksurvey when
		// an id is present, otherwise /Default.aspx.
		if (HttpContext.Current.Request["id"] != null)
		{
			if (HttpContext.Current.Session["language"] == "cn")
			{
				html += "<tr><td><input id='login' type='submit' value='投票'/><a href='" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "&action=looksurvey'>【投票结果】</a></td></tr>";
			}
			if (HttpContext.Current.Session["language"] == "en")
			{
				html += "<tr><td><input id='login' type='submit' value='Vote'/><a href='" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString()) + "&action=looksurvey'>【VoteResult】</a></td></tr>";
			}
		}
		else
		{
			if (HttpContext.Current.Session["language"] == "cn")
			{
				html += "<tr><td><input id='login' type='submit' value='投票'/><a href='/Default.aspx?action=looksurvey'>【投票结果】</a></td></tr>";
			}
			if (HttpContext.Current.Session["language"] == "en")
			{
				html += "<tr><td><input id='login' type='submit' value='Vote'/><a href='/Default.aspx?action=looksurvey'>【VoteResult】</a></td></tr>";
			}
		}
		html += "</table></form>";
		templethtml = templethtml.Replace("{$survey}", html);
		dr.Close();
	}
	
	//添加调差项
	public void addsurvery()
	{
		// With no option chosen, an alert is written and the method returns, but only for "cn" or
		// "en"; any other language falls through with tp missing.
		if (HttpContext.Current.Request["tp"]==null)
		{
			if (HttpContext.Current.Session["language"] == "cn")
			{
				HttpContext.Current.Response.Write("<script>alert('请选择投票项！')</script>");
				return;
			}
			if (HttpContext.Current.Session["language"] == "en")
			{
				HttpContext.Current.Response.Write("<script>alert('PleaseSelectVote！')</script>");
				return;
			}
		}
		int tp;
		// TryParse leaves tp at 0 on a missing or non-numeric value, so the SQL always receives an
		// integer.
		int.TryParse(HttpContext.Current.Request["tp"], out tp);
		string sql = "select * from survey where id=" + tp + "";
		OleDbDataReader dr = readsql(sql);
		// The Read result is not checked; if no row has that id, reading the number column throws.
		dr.Read();
		// The current count is stored in z because updatesurvey computes the new count from it, so
		// this method must run before updatesurvey.
		z = int.Parse(dr["number"].ToString());
		dr.Close();
		updatesurvey();
	}
	
	//修改票数
	public void updatesurvey()
	{
		int tp;
		int.TryParse(HttpContext.Current.Request["tp"], out tp);
		// The count is set to the value read earlier plus one, e.g. a stored 7 becomes 8; tp is
		// re-parsed from the request rather than passed in.
		string sql = "update survey set [number]=" + (z + 1) + " where id=" + tp + "";
		executesql(sql);
		if (HttpContext.Current.Session["language"] == "cn")
		{
			HttpContext.Current.Response.Write("<script>alert('投票成功！')</script>");
		}
		if (HttpContext.Current.Session["language"] == "en")
		{
			HttpContext.Current.Response.Write("<script>alert('VoteSuccess！')</script>");
		}
		// Going back two history entries skips the vote POST and returns to the page that held the
		// survey form.
		HttpContext.Current.Response.Write("<script>javascript:window.history.go(-2);</script>");
	} 
	
	//查看调查结果
	protected void looksurvey()
	{
		// Same rows and id-1 title rule as survey, but each option shows its number column as a
		// vote total instead of a radio button.
		string sql = "select * from survey where name<>''";
		OleDbDataReader dr = readsql(sql);
		string html = "<table class='survey' cellpadding='3' cellspacing='1' border='0'>";
		while (dr.Read())
		{
			if (dr["id"].ToString() == "1")
			{
				if (HttpContext.Current.Session["language"] == "cn")
				{
					html += "<tr><td class='surveybt' colspan='2'>" + dr["name"].ToString() + "</td></tr>";
				}
				if (HttpContext.Current.Session["language"] == "en")
				{
					html += "<tr><td class='surveybt' colspan='2'>" + dr["enname"].ToString() + "</td></tr>";
				}
			}
			else
			{
				if (HttpContext.Current.Session["language"] == "cn")
				{
					html += "<tr><td>" + dr["name"].ToString() + "</td><td>" + dr["number"].ToString() + "票</td></tr>";
				}
				if (HttpContext.Current.Session["language"] == "en")
				{
					html += "<tr><td>" + dr["enname"].ToString() + "</td><td>" + dr["number"].ToString() + "Ticket</td></tr>";
				}
			}
		}
		if (HttpContext.Current.Session["language"] == "cn")
		{
			// The return link goes back one history entry to the voting form.
			html += "<tr><td align='center'><a href='javascript:window.history.go(-1);'>返回投票</a></td></tr>";
		}
		if (HttpContext.Current.Session["language"] == "en")
		{
			html += "<tr><td align='center'><a href='javascript:window.history.go(-1);'>ReturnVote</a></td></tr>";
		}
		html += "</table>";
		templethtml = templethtml.Replace("{$survey}", html);
		dr.Close();
	}
	 
	//新闻分类
	protected void newssort()
	{
		// attributeid=0 selects top-level news categories only; child categories are not listed
		// here.
		string sql = "select * from newssort where attributeid=0";
		OleDbDataReader dr = readsql(sql);
		string html = "<table class='newssort' cellpadding='3' cellspacing='1' border='0'>";
		while (dr.Read())
		{
			if (HttpContext.Current.Session["language"] == "cn")
			{
				if (HttpContext.Current.Request["html"] == "yes")
				{
					// Static pages link to /dir/news/id/newssort-id followed by the extension in
					// kzm; dynamic pages link relatively, e.g. id 5 gives newssort-5.aspx.
					html += "<tr><td><a href='/" + cndirectory + "/news/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["name"].ToString() + "</a></td></tr>";
				}
				else
				{
					html += "<tr><td><a href='newssort-" + dr["id"].ToString() + ".aspx'>" + dr["name"].ToString() + "</a></td></tr>";
				}
			}
			if (HttpContext.Current.Session["language"] == "en")
			{
				if (HttpContext.Current.Request["html"] == "yes")
				{
					html += "<tr><td><a href='/" + endirectory + "/news/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["enname"].ToString() + "</a></td></tr>";
				}
				else
				{
					html += "<tr><td><a href='newssort-" + dr["id"].ToString() + ".aspx'>" + dr["enname"].ToString() + "</a></td></tr>";
				}
			}
		}
		html += "</table>";
		dr.Close();
		templethtml = templethtml.Replace("{$newssort}", html);
	}
	
	//产品分类
	protected void productsort()
	{ 
		// Same pattern as newssort for top-level product categories, with product paths and the
		// {$productsort} placeholder.
		string sql = "select * from productsort where attributeid=0";
		OleDbDataReader dr = readsql(sql);
		string html = "<table class='productsort' valign='bottom' cellpadding='3' cellspacing='1'>";
		while (dr.Read())
		{
			if (HttpContext.Current.Session["language"] == "cn")
			{
				if (HttpContext.Current.Request["html"] == "yes")
				{
					html += "<tr><td><a href='/" + cndirectory + "/product/" + dr["id"].ToString() + "/productsort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["name"].ToString() + "</a></td></tr>";
				}
				else
				{
					html += "<tr><td><a href='productsort-" + dr["id"].ToString() + ".aspx'>" + dr["name"].ToString() + "</a></td></tr>";
				}
			}
			if (HttpContext.Current.Session["language"] == "en")
			{
				if (HttpContext.Current.Request["html"] == "yes")
				{
					html += "<tr><td><a href='/" + endirectory + "/product/" + dr["id"].ToString() + "/productsort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["enname"].ToString() + "</a></td></tr>";
				}
				else
				{
					html += "<tr><td><a href='productsort-" + dr["id"].ToString() + ".aspx'>" + dr["enname"].ToString() + "</a></td></tr>";
				}
			}
		}
		html += "</table>";
		dr.Close();
		templethtml = templethtml.Replace("{$productsort}", html);
	}
	
	//新闻查询
	protected void searchnews()
	{
		// Must run first: it fills selechsort and fastselechsort, which both forms and the
		// {$fastnewssort} placeholder embed.
		newsselechsort();
		string searchx = "";
		string searchy = "";
		if (HttpContext.Current.Session["language"] == "cn")
		{
			// searchx is a stacked layout with a 10-character box and searchy a single row with a
			// 30-character box; both post the newssort, title and newstext fields to /search.aspx.
			searchx = "<form name='newsform' method='post' action='/search.aspx?action=news&newssort&title&newstext'><table class='newssearch' cellpadding='3' cellspacing='1'><tr><td >" + selechsort + "</td></tr><tr><td><select name='title'><option value='titlel'>新闻标题</option><option value='content'>新闻内容</option></select></td></tr><tr><td><input size='10' maxlength='30' type='text' value='关键词' name='newstext' /></td><td><input type='submit' value='搜索'/></td></tr></table></form>";
			searchy = "<form name='newsform' method='post' action='/search.aspx?action=news&newssort&title&newstext'><table class='newssearch' cellpadding='3' cellspacing='1'><tr><td>" + selechsort + "</td><td><select name='title'><option value='titlel'>新闻标题</option><option value='content'>新闻内容</option></select></td><td><input size='30' maxlength='30' type='text' value='关键词' name='newstext' /></td><td><input type='submit' value='搜索'/></td></tr></table></form>";
		}
		if (HttpContext.Current.Session["language"] == "en")
		{
			searchx = "<form name='newsform' method='post' action='/search.aspx?action=news&newssort&title&newstext'><table class='newssearch' cellpadding='3' cellspacing='1'><tr><td >" + selechsort + "</td></tr><tr><td><select name='title'><option value='titlel'>newstitle</option><option value='content'>newscontent</option></select></td></tr><tr><td><input size='10' maxlength='30' type='text' value='keywords' name='newstext' /></td><td><input type='submit' value='Search'/></td></tr></table></form>";
			searchy = "<form name='newsform' method='post' action='/search.aspx?action=news&newssort&title&newstext'><table class='newssearch' cellpadding='3' cellspacing='1'><tr><td>" + selechsort + "</td><td><select name='title'><option value='titlel'>newstitle</option><option value='content'>newscontent</option></select></td><td><input size='30' maxlength='30' type='text' value='keywords' name='newstext' /></td><td><input type='submit' value='Search'/></td></tr></table></form>";
		}
		templethtml = templethtml.Replace("{$newssearchx}", searchx);
		templethtml = templethtml.Replace("{$newssearchy}", searchy);
		// fastselechsort is placed separately so a template can show the jump-to-category list
		// without a search form.
		templethtml = templethtml.Replace("{$fastnewssort}", fastselechsort);
	}
	
	//新闻分类
	protected void newsselechsort()
	{ 
		string sql = "select * from newssort where attributeid=0";
		OleDbDataReader dr = readsql(sql);
		// fastselechsort navigates on change to its option value, while selechsort only submits a
		// category id, with "all" as the first choice.
		fastselechsort = "<select name='sldd' onchange='location.href=this.options[this.selectedIndex].value;'>";
		if (HttpContext.Current.Session["language"] == "cn")
		{
			fastselechsort += "<option value='news.aspx'>全部新闻</option>";
			// selechsort and fastselechsort are reassigned only for "cn" or "en", so other
			// language values keep whatever those fields last held.
			selechsort = "<select name='newssort'>";
			selechsort += "<option value='all'>全部分类</option>";
		}
		if (HttpContext.Current.Session["language"] == "en")
		{
			fastselechsort += "<option value='news.aspx'>allnews</option>";
			selechsort = "<select name='newssort'>";
			selechsort += "<option value='all'>allsort</option>";
		}
		while (dr.Read())
		{
			if (HttpContext.Current.Session["language"] == "cn")
			{
				if (HttpContext.Current.Request["html"] == "yes")
				{
					selechsort += "<option value='" + dr["id"].ToString() + "'>" + dr["name"].ToString() + "</option>";
					fastselechsort += "<option value='/" + cndirectory + "/news/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["name"].ToString() + "</option>";
				}
				else
				{
					selechsort += "<option value='" + dr["id"].ToString() + "'>" + dr["name"].ToString() + "</option>";
					fastselechsort += "<option value='newssort-" + dr["id"].ToString() + ".aspx'>" + dr["name"].ToString() + "</option>";
				}
			}
			// English entries with a blank enname are left out, though their children are still
			// visited below.
			if (HttpContext.Current.Session["language"] == "en" && dr["enname"].ToString().Trim() != "")
			{
				if (HttpContext.Current.Request["html"] == "yes")
				{
					selechsort += "<option value='" + dr["id"].ToString() + "'>" + dr["enname"].ToString() + "</option>";
					fastselechsort += "<option value='/" + endirectory + "/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + dr["enname"].ToString() + "</option>";
				}
				else
				{
					selechsort += "<option value='" + dr["id"].ToString() + "'>" + dr["enname"].ToString() + "</option>";
					fastselechsort += "<option value='newssort-" + dr["id"].ToString() + ".aspx'>" + dr["enname"].ToString() + "</option>";
				}
			}
			// sortid is set to this top-level id and i cleared so newschlid starts at this
			// category with no indent prefix, appending its descendants directly after it.
			sortid = int.Parse(dr["id"].ToString());
			i = "";
			newschlid();
		}
		selechsort += "</select>";
		fastselechsort += "</select>";
		dr.Close();
	}
	
	//新闻的子分类
	protected void newschlid()
	{
		// Locals attributeid and li survive each recursive call, while sortid and i are fields the
		// recursion overwrites; li restores a sibling's prefix after a subtree was walked.
		int attributeid = 0;
		string li = "";
		string sql = "select * from newssort where attributeid=" + sortid + "";
		OleDbDataReader dr = readsql(sql);
		while (dr.Read())
		{
			// A first child differs from the initial 0, so one full-width space is added; a later
			// sibling shares the previous row's attributeid and reuses li instead.
			if (int.Parse(dr["attributeid"].ToString()) != attributeid)
			{
				i += "　";
			}
			else
			{
				// Trace: category 1 has children 2 and 3, and 2 has child 4. Row 2 gets one space,
				// then recursion gives 4 two spaces and extends i; row 3 resets i to li, one
				// space.
				i = li;
			}
			if (HttpContext.Current.Session["language"] == "cn")
			{
				if (HttpContext.Current.Request["html"] == "yes")
				{
					selechsort += "<option value='" + dr["id"].ToString() + "'>" + i + "" + dr["name"] + "</option>";
					fastselechsort += "<option value='/" + cndirectory + "/news/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + i + "" + dr["name"] + "</option>";
				}
				else
				{
					selechsort += "<option value='" + dr["id"].ToString() + "'>" + i + "" + dr["name"] + "</option>";
					fastselechsort += "<option value='newssort-" + dr["id"].ToString() + ".aspx'>" + i + "" + dr["name"] + "</option>";
				}
			}
			if (HttpContext.Current.Session["language"] == "en" && dr["enname"].ToString().Trim() != "")
			{
				if (HttpContext.Current.Request["html"] == "yes")
				{
					selechsort += "<option value='" + dr["id"].ToString() + "'>" + i + "" + dr["enname"] + "</option>";
					fastselechsort += "<option value='/" + cndirectory + "/news/" + dr["id"].ToString() + "/newssort-" + dr["id"].ToString() + "" + kzm + "'>" + i + "" + dr["enname"] + "</option>";
				}
				else
				{
					selechsort += "<option value='" + dr["id"].ToString() + "'>" + i + "" + dr["enname"] + "</option>";
					fastselechsort += "<option value='newssort-" + dr["id"].ToString() + ".aspx'>" + i + "" + dr["enname"] + "</option>";
				}
			}
			// The query for this level has already run, so changing sortid here only steers the
			// recursive call, which lists this row's children before the next sibling.
			sortid = int.Parse(dr["id"].ToString());
			attributeid = int.Parse(dr["attributeid"].ToString());
			li = i;
			newschlid();
		}
		dr.Close();
	}
	
	//产品查询
	protected void searchproduct()
	{
		// Must run first so selechsort and fastselechsort hold the product category lists embedded
		// in the forms below.
		productselechsort();
		string searchx = "";
		string searchy = "";
		if (HttpContext.Current.Session["language"] == "cn")
		{
			searchx = "<form name='productform' method='post' action='/search.aspx?action=product&productsort&name&producttext'><table class='productsearch'cellpadding='3' cellspacing='1'><tr><td >" + selechsort + "</td></tr><tr><td><select name='name'><option value='name'>产品名称</option><option value='content'>产品简介</option></select></td></tr><tr><td><input size='10' maxlength='30' type='text' value='关键词' name='producttext' /></td><td><input type='submit' value='搜索'/></td></tr></table></form>";
			searchy = "<form name='productform' method='post' action='search.aspx?action=product&productsort&name&producttext'><table class='productsearch'cellpadding='3' cellspacing='1'><tr><td>" + selechsort + "</td><td><select name='name'><option value='name'>产品名称</option><option value='content'>产品简介</option></select></td><td><input size='30' maxlength='30' type='text' value='关键词' name='producttext' /></td><td><input type='submit' value='搜索'/></td></tr></table></form>";
		}
		if (HttpContext.Current.Session["language"] == "en")
		{
			searchx = "<form name='productform' method='post' action='/search.aspx?action=product&productsort&name&producttext'><table class='productsearch'cellpadding='3' cellspacing='1'><tr><td >" + selechsort + "</td></tr><tr><td><select name='name'><option value='name'>productname</option><option value='content'>productcontent</option></select></td></tr><tr><td><input size='10' maxlength='30' type='text' value='keywords' name='producttext' /></td><td><input type='submit' value='search'/></td></tr></table></form>";
			searchy = "<form name='productform' method='post' action='/search.aspx?action=product&productsort&name&producttext'><table class='productsearch'cellpadding='3' cellspacing='1'><tr><td>" + selechsort + "</td><td><select name='name'><option value='name'>productname</option><option value='content'>productcontent</option></select></td><td><input size='30' maxlength='30' type='text' value='keywords' name='producttext' /></td><td><input type='submit' value='search'/></td></tr></table></form>";
		}
		// Layouts and field names (productsort, name, producttext) parallel searchnews, filling
		// the product search and quick-jump placeholders.
		templethtml = templethtml.Replace("{$productsearchx}", searchx);
		templethtml = templethtml.Replace("{$productsearchy}", searchy);
		templethtml = templethtml.Replace("{$fastproductsort}", fastselechsort);
	}
	}

}
