/*
 * Fills an HTML template's download placeholders and walks category and view-count data, all
 * through SQL text built from session and request values. The up and next methods look up the
 * article whose n_ChannelID is one below or one above the requested ArticleID, then replace
 * %_xiazai1_% or %_xiazai2_% in the contenthtml field depending on Session["Application"]. The
 * chilsort method appends names to listcondition, and addlooknumber raises the stored view count
 * by one.
 */
using System;
using System.Data.SqlClient; 
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using valtaria;

public partial class down : System.Web.UI.Page
{
	/// <summary>
	/// Walks child sorts depth-first: each child's name is appended as a CDATA list element before
	/// its own children, so parent 5 with children 7 and 9, where 7 has child 8, yields 7, 8, 9.
	/// </summary>
	protected void chilsort()
	{
		string sqlcommand="select SortName,SortID from ArticleSort where SortFatherID="+Session["AppID"].ToString()+" and SortChannelID="+sortid+"";
		OleDbDataReader myread1=x876598eb8c854e4b.readsql(sqlcommand);
		while (myread1.Read()) 
		{
			listcondition=listcondition + "<list><![CDATA["+myread1["SortName"].ToString()+"]]></list>";
			// Overwriting sortid before recursing does not disturb the sibling loop, because this
			// reader already holds its executed result; after the walk, sortid keeps the last sort
			// visited.
			sortid=int.Parse(myread1["SortID"].ToString()) ;
			chilsort(); 
		}
		myread1.Close();
	}
	
	protected void addlooknumber()
	{
		int articleid;
		// A missing or non-numeric ArticleID leaves articleid at 0 rather than throwing.
		int.TryParse(Request["ArticleID"], out articleid);
		string sqlcommand1="select n_LookNumber  from T_Article  where n_ID="+Session["AppID"].ToString()+" and n_ChannelID="+articleid+"";
		OleDbDataReader myread2=x876598eb8c854e4b.readsql(sqlcommand1);
		// The Read result is not checked, so a matching row is assumed; with none, reading
		// n_LookNumber fails.
		myread2.Read();
		// The new count is the value just read plus one, so 41 is written back as 42.
		string sqlcommand2="update T_Article set n_LookNumber="+(int.Parse(myread2["n_LookNumber"].ToString())+1)+" where n_ChannelID="+articleid+"";
		x876598eb8c854e4b.executesql(sqlcommand2);
		myread2.Close();
	}
	
	protected void up()
	{
		
		// ArticleID is parsed with int.Parse, so a missing or non-numeric value throws here;
		// ArticleID 10 selects the row with n_ChannelID 9.
		string upinfo="select t.n_ID,t.n_ChannelID,t.nvc_Title,t.nvc_DownPath1,t.nvc_DownPath2,t.nvc_DownPath3,a.ArticleSortID,t.n_LookNumber,t.n_DateTime,t.nvc_KZM from T_Article as t,T_Article_ArticleSort as a where t.n_ID="+Session["AppID"].ToString()+" and t.n_ChannelID=a.n_ChannelID and  t.n_ChannelID="+(int.Parse(Request["ArticleID"])-1)+"";
		
		OleDbDataReader myread11=x876598eb8c854e4b.readsql(upinfo);
		if (myread11.Read()) 
		{
			// Each while ends in break, so its body runs at most once and acts as an if on the
			// session value.
			while(HttpContext.Current.Session["Application"].ToString()=="tellaria")
			{
				// Down pages link to the directory, stored path, kzm and a UserChannelID query;
				// other pages link straight to the stored path and show nvc_KZM in the text.
				if(HttpContext.Current.Request["ArticlePageType"]=="Down")
					contenthtml=contenthtml.Replace("%_xiazai1_%","<a href='"+cndirectory+myread11["nvc_DownPath1"].ToString()+kzm+"?UserChannelID="+myread11["n_ChannelID"].ToString()+"'>本地下载</a>");
				else
					contenthtml=contenthtml.Replace("%_xiazai1_%","<a href='"+myread11["nvc_DownPath1"].ToString()+"'>本地下载"+myread11["nvc_KZM"].ToString()+"</a>");
				break;
			}
			while(HttpContext.Current.Session["Application"].ToString()=="com")
			{
				// A blank second download path gets a fixed message instead of a link.
				if(myread11["nvc_DownPath2"].ToString().Trim()!="")
				{
					if(HttpContext.Current.Request["ArticlePageType"]=="Down")
						contenthtml=contenthtml.Replace("%_xiazai2_%","<a href='"+endirectory+myread11["nvc_DownPath2"].ToString()+kzm+"?UserChannelID="+myread11["n_ChannelID"].ToString()+"'>点击下载</a>");
					else
						contenthtml=contenthtml.Replace("%_xiazai2_%","<a href='"+myread11["nvc_DownPath2"].ToString()+"'>点击下载"+myread11["nvc_KZM"].ToString()+"</a>");
				}
				else
				{
					contenthtml=contenthtml.Replace("%_xiazai2_%","抱歉！本次升级没有更新");
				}
				break;
			}
		}
		else
		{
			// With no neighbouring row, the placeholder gets a fixed text instead of a link.
			while(HttpContext.Current.Session["Application"].ToString()=="tellaria")
			{
				contenthtml=contenthtml.Replace("%_xiazai1_%","没有了 ...");
				break;
			}
			while(HttpContext.Current.Session["Application"].ToString()=="com")
			{
				contenthtml=contenthtml.Replace("%_xiazai2_%","没有了 ...");
				break;
			}
		}
		myread11.Close();
		return;
	}
	
	protected void next()
	{
		
		// The same lookup as up, but one channel ahead: ArticleID 10 selects n_ChannelID 11.
		string upinfo="select t.n_ID,t.n_ChannelID,t.nvc_Title,t.nvc_DownPath1,t.nvc_DownPath2,t.nvc_DownPath3,a.ArticleSortID,t.n_LookNumber,t.n_DateTime,t.nvc_KZM from T_Article as t,T_Article_ArticleSort as a where t.n_ID="+Session["AppID"].ToString()+" and t.n_ChannelID=a.n_ChannelID and  t.n_ChannelID="+(int.Parse(Request["ArticleID"])+1)+"";
		OleDbDataReader myread12=x876598eb8c854e4b.readsql(upinfo);
		if(myread12.Read())
		{
			while(HttpContext.Current.Session["Application"].ToString()=="tellaria")
			{
				if(HttpContext.Current.Request["ArticlePageType"]=="Down")
					contenthtml=contenthtml.Replace("%_xiazai1_%","<a href='"+myread12["nvc_DownPath1"].ToString()+kzm+"?UserChannelID="+myread12["n_ChannelID"].ToString()+"'>本地下载</a>");
				else
					contenthtml=contenthtml.Replace("%_xiazai1_%","<a href='"+myread12["nvc_DownPath1"].ToString()+"'>本地下载"+myread12["nvc_KZM"].ToString()+"</a>");
				break;
			}
			while(HttpContext.Current.Session["Application"].ToString()=="com")
			{
				if(myread12["nvc_DownPath2"].ToString().Trim()!="")
				{
					if(HttpContext.Current.Request["ArticlePageType"]=="Down")
						contenthtml=contenthtml.Replace("%_xiazai2_%","<a href='"+myread12["nvc_DownPath2"].ToString()+kzm+"?UserChannelID="+myread12["n_ChannelID"].ToString()+"'>点击下载</a>");
					else
						contenthtml=contenthtml.Replace("%_xiazai2_%","<a href='"+myread12["nvc_DownPath2"].ToString()+"'>点击下载"+myread12["nvc_KZM"].ToString()+"</a>");
				}
				else
				{
					contenthtml=contenthtml.Replace("%_xiazai2_%","抱歉！本次升级没有更新");
				}
				break;
			}
			
		}
		else
		{
			while(HttpContext.Current.Session["Application"].ToString()=="tellaria")
			{
				contenthtml=contenthtml.Replace("%_xiazai1_%","没有了 ...");
				break;
			}
			while(HttpContext.Current.Session["Application"].ToString()=="com")
			{
				contenthtml=contenthtml.Replace("%_xiazai2_%","没有了 ...");
				break;
			}
		}
		myread12.Close();
		return;
	}
}
