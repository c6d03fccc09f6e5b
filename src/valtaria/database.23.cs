/*
 * Builds two HTML fragments from active product_sort rows named in the session list admin3sortlis:
 * selechsort gathers option tags and fastselechsort gathers list items. When adminsortlis holds
 * the marker text every row is added; when admin3sortlis holds it, only rows with non-blank
 * children are. Each row then sets the shared sortid field and clears i before getsortdj runs.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace valtaria
{
	public partial class database
	{
		protected void getselechsort()
		{
			string sql;
			// Both sides are wrapped in commas so only whole entries match: list "A,B" becomes
			// ",A,B,", where "B" is found as ",B," but "AB" is not. Both session values must be
			// set, or ToString throws.
			sql="select * from product_sort where state=1 and  Charindex(','+sortname+',',',"+System.Web.HttpContext.Current.Session["admin3sortlis"].ToString().Replace("'","''")+",')>0 order by sortid";
			OleDbDataReader objReader;
			objReader=readsql(sql);
			fastselechsort="";
			// Each marker check resets selechsort to a heading; if neither matches, its earlier
			// value stays.
			if(System.Web.HttpContext.Current.Session["adminsortlis"].ToString()=="通栏")
			{
				fastselechsort+="";
				selechsort="<strong><font color='#0000FF'>-----</font><font color='#FF0000'>请选择生成栏目</font><font color='#0000FF'>-----</font></strong>";
				selechsort+="";
			}
			if(System.Web.HttpContext.Current.Session["admin3sortlis"].ToString()=="通栏")
			{
				fastselechsort+="";
				selechsort="<strong><font color='#0000FF'>-----</font><font color='#FF0000'>请选择生成栏目</font><font color='#0000FF'>-----</font></strong>";
				selechsort+="";
			}
			while(objReader.Read())
			{
				if(System.Web.HttpContext.Current.Session["adminsortlis"].ToString()=="通栏")
				{
					if(System.Web.HttpContext.Current.Request["action"]=="modify")
					{
						selechsort+="<option value='"+objReader["sortid"].ToString()+"'>"+objReader["sortname"]+"</option>";
						fastselechsort+="<li><a href='"+cndirectory+"/"+objReader["sortid"].ToString()+"/"+objReader["sortid"].ToString()+""+kzm+"'>"+objReader["sortname"]+"</a></li>";
					}
					else
					{
						selechsort+="<option value='"+objReader["sortid"].ToString()+"'>"+objReader["sortname"]+"</option>";
						fastselechsort+="<li><SPAN id=S"+objReader["sortid"].ToString()+">"+objReader["sortname"]+"</SPAN></li>";
					}
				}
				// When both session values hold the marker, a row with children is added twice.
				if(System.Web.HttpContext.Current.Session["admin3sortlis"].ToString()=="通栏")
				{
					if(objReader["children"].ToString().Trim()!="")
					{
						// With action=modify the item links to directory/sortid/sortid plus kzm;
						// otherwise it is a span with id S plus sortid.
						if(System.Web.HttpContext.Current.Request["action"]=="modify")
						{
							selechsort+="<option value='"+objReader["sortid"].ToString()+"'>"+objReader["sortname"]+"</option>";
							fastselechsort+="<li><a href='"+endirectory+"/"+objReader["sortid"].ToString()+"/"+objReader["sortid"].ToString()+""+kzm+"'>"+objReader["sortname"]+"</a></li>";
						}
						else
						{
							selechsort+="<option value='"+objReader["sortid"].ToString()+"'>"+objReader["sortname"]+"</option>";
							fastselechsort+="<li><SPAN id=S"+objReader["sortid"].ToString()+">"+objReader["sortname"]+"</SPAN></li>";
						}
					}
				}
				sortid=int.Parse(objReader["sortid"].ToString());
				i="";
				getsortdj();
			}
			// The closing tag is added whatever selechsort held.
			selechsort+="</select>";
			fastselechsort+="";
			objReader.Close();
		}
	}
}
