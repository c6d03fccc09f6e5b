/*
 * Builds and processes a survey block for an HTML page template, drawing on survey settings held
 * in session state (surveyid, surveytype, surveyverify, surveyshoworresult, surveyshow) and on the
 * request's ischeck value. survey reads the surveysubject rows for the session's survey and writes
 * an HTML form over a marker in templethtml. addsurvery loads the chosen option's current count
 * from suvery into the field z, then calls updatesurvey. updatesurvey stores z+1 and writes
 * scripts to the response. Because z carries the count from one method to the other, updatesurvey
 * depends on addsurvery having set z first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.Util;
using FredCK.FCKeditorV2;


namespace valtaria
{
	public partial class database
	{
		/// <summary>
		/// Replaces the marker in templethtml with a table of the survey rows. Rows whose id equals
		/// the session surveyid become a heading; other rows become radio options. Vote counts are
		/// shown only when surveyshoworresult is "是". Every session key read here must be present,
		/// since each is dereferenced with ToString.
		/// </summary>
		public void survey()
		{
			string sql="select * from surveysubject where id="+HttpContext.Current.Session["surveyid"].ToString()+"";
			OleDbDataReader reader=readsql(sql);
			string surveytable="";
			// Without ischeck the form has no action attribute, so the browser posts back to the
			// current URL; with ischeck the action is the current URL, attribute-encoded.
			if(HttpContext.Current.Request["ischeck"]==null)
			{
				surveytable="<form method=\"post\" name=\"form1\"><table width='253' border='0' cellpadding='3' cellspacing='1' bgcolor='#000000'>";
			}
			else
			{
				surveytable="<form action=\""+HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString())+"\" method=\"post\" name=\"form1\"><table width='253' border='0' cellpadding='3' cellspacing='1' bgcolor='#000000'>";
			}
			while(reader.Read())
			{
				if(reader["id"].ToString()==HttpContext.Current.Session["surveyid"].ToString())
				{
					if(HttpContext.Current.Session["surveytype"].ToString()=="单选")
					{
						surveytable=surveytable+"<tr><td height=25 bgcolor=#FFFFFF><strong>"+HttpUtility.HtmlEncode(reader["surveyname"].ToString())+"</strong></td></tr>";
					}
					if(HttpContext.Current.Session["surveyshoworresult"].ToString()=="是")
					{
						surveytable=surveytable+"<tr><td height=25 bgcolor=#FFFFFF> 投票数："+reader["surveycount"].ToString()+"</td></tr>";
					}
				}
				else
				{
					if(HttpContext.Current.Session["surveytype"].ToString()=="单选")
					{
						surveytable=surveytable+"<tr><td height=25 bgcolor=#FFFFFF><input type=radio name=checksurvey value="+reader["id"].ToString()+">"+HttpUtility.HtmlEncode(reader["surveyname"].ToString())+"</td></tr>";
					}
					if(HttpContext.Current.Session["surveyshoworresult"].ToString()=="是")
					{
						surveytable=surveytable+"<tr><td height=25 bgcolor=#FFFFFF> 投票数："+reader["surveycount"].ToString()+"   提交用户："+HttpUtility.HtmlEncode(reader["submitname"].ToString())+"</td></tr>";
					}
				}
			}
			// The trailing controls depend on ischeck: before a choice is posted they are a submit
			// button and, for the "文本" type, a text box; afterwards they are links back to the
			// current URL.
			if(HttpContext.Current.Request["ischeck"]==null)
			{
				if(HttpContext.Current.Session["surveyverify"].ToString()=="是")
				{
					surveytable=surveytable+"<tr><td height=25 bgcolor=#FFFFFF><INPUT name=Submit1 type=submit  onfocus=this.style.borderColor=\"#0000FF\"  onblur=this.style.borderColor=\"#000000\" value=投票></td></tr>";
				}
				if(HttpContext.Current.Session["surveytype"].ToString()=="文本")
				{
					surveytable=surveytable+"<tr><td height=25 bgcolor=#FFFFFF><input name=surveycon type=text id=surveycon size=50  onfocus=this.style.borderColor=\"#0000FF\"  onblur=this.style.borderColor=\"#000000\"></td></tr>";
				}
			}
			else
			{
				if(HttpContext.Current.Session["surveyverify"].ToString()=="是")
				{
					surveytable=surveytable+"<tr><td height=25 bgcolor=#FFFFFF><A class=menu1 href='"+HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString())+"'><u>投票</u></A></td></tr>";
				}
				if(HttpContext.Current.Session["surveyshoworresult"].ToString()=="是")
				{
					surveytable=surveytable+"<tr><td height=25 bgcolor=#FFFFFF><A class=menu1 href='"+HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.Url.ToString())+"' target=_blank>投票数</A></td></tr>";
				}
			}
			surveytable=surveytable+"</table></form>";
			templethtml=templethtml.Replace("《招聘信息列表开始》",surveytable);
			// The reader is closed only after the whole table is built, so an exception while
			// reading rows leaves it open.
			reader.Close();
		}
		public void addsurvery ()
		{
			// With no ischeck value, the method sends the browser back and stops whenever
			// surveyverify is "是" or "否". Any other setting falls through, and TryParse then
			// leaves checkid at 0.
			if(HttpContext.Current.Request["ischeck"]==null)
			{
				if(HttpContext.Current.Session["surveyverify"].ToString()=="否")
				{
					HttpContext.Current.Response.Write("<script>history.back();</script>");
					return;
				}
				if(HttpContext.Current.Session["surveyverify"].ToString()=="是")
				{
					HttpContext.Current.Response.Write("<script>history.back();</script>");
					return;
				}
			}
			int checkid;
			// TryParse sets checkid to 0 when ischeck is missing or not an integer.
			int.TryParse(HttpContext.Current.Request["ischeck"],out checkid);
			string sql="select * from suvery where surveyid="+HttpContext.Current.Session["surveyid"].ToString()+" and id="+checkid+"";
			OleDbDataReader dr=readsql(sql);
			// The result of Read is not checked, so a matching row must exist for the column read
			// below to succeed, and int.Parse throws if surveynumber is not numeric.
			dr.Read();
			// z holds the option's current count for updatesurvey; for example, a stored
			// surveynumber of 4 becomes 5 there.
			z=int.Parse(dr["surveynumber"].ToString());
			dr.Close();
			updatesurvey();
		}
		/// <summary>
		/// Writes z+1 as the option's count, so z must already hold the stored count, as addsurvery
		/// sets it. The row is found again from ischeck the same way.
		/// </summary>
		public void updatesurvey()
		{
			int checkid;
			int.TryParse(HttpContext.Current.Request["ischeck"],out checkid);
			string sql="update suvery set surveynumber="+(z+1)+" where surveyid="+HttpContext.Current.Session["surveyid"].ToString()+" and id="+checkid+"";
			executesql(sql);
			// For the "不显示" setting, a button and a hidden iframe are written; the inline script
			// sizes the iframe and centres it in the page body.
			if(HttpContext.Current.Session["surveyshow"].ToString()=="不显示")
			{
				HttpContext.Current.Response.Write("<p align=\"center\"><B> <SCRIPT language=JavaScript>function f_opwin(obj1,obj2,width,height){var obj,winStyle,winPosx,winPosy;winObj=document.getElementById(obj1);winObj.width=width;winObj.height=height;winPosx=(document.body.clientWidth-width)/2;winPosy=(document.body.clientHeight-height)/2;winStl=document.getElementById(obj2);winStl.style.display=\"block\";winStl.style.width=width;winStl.style.height=height;winStl.style.top=winPosy;winStl.style.left=winPosx;winPosx>0&&document.body.offsetHeight>0||(winStl.style.display=\"none\")}function f_clswin(obj){document.getElementById(obj).style.display=\"none\"}</script><style>#memberlogin {POSITION: absolute; DISPLAY: none}</style><iframe name=\"memberlogin\" id=\"memberlogin\"  frameborder=\"0\" scrolling=\"no\" width=\"1\" height=\"1\" src=\"/Aspcms2004_V1_zclm_zhxxw/data/showsurveylist.asp\"></iframe><input name=\"button\" type=\"button\" class=\"b_ok\" id=\"new\"  onclick=\"return f_opwin('memberlogin','new',500,370);\" value=\"<< 查看投票 >>\"></p>");
			}
			if(HttpContext.Current.Session["surveyverify"].ToString()=="是")
			{
				HttpContext.Current.Response.Write(@"<script>alert('投票成功!');</script>");
			}
			// The back-navigation script is written on every call, after any alert, so the browser
			// returns to the previous page.
			HttpContext.Current.Response.Write(@"<script>history.back(-1);</script>");
		}
	}
}
