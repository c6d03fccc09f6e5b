/*
 * Expands three template tags held in the shared templethtml field, {$pflash(...)}, {$dflash(...)}
 * and {$jflash(...)}, into script blocks that write a Flash slideshow built from rows of the
 * product, down and job tables. Each method finds its tags with a regex and splits eight
 * comma-separated arguments from each. It builds a WHERE and ORDER BY clause in the shared
 * condition field, first setting sortid, table and sortcondition and calling readchildsort when a
 * category is given. It then queries the table and writes numbered JavaScript variables per row,
 * joined into pipe-separated lists that feed the Flash object. The three methods differ only in
 * the queried table, the sort table and the link path, and a tag whose processing throws before
 * the replacement is left in the template as written.
 */
using System.Data;
using System.Data.OleDb;
using System;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Web;
using System.Text.RegularExpressions;
using System.Web.Security;

using System.Data.SqlClient;


namespace valtaria 
{
	public partial class database    
	{

		/// <summary>
		/// Replaces every {$pflash(sort,sequence,hot,commend,count,width,height,captionlength)} tag
		/// in templethtml with a slideshow of products that have a small picture.
		/// </summary>
		public void productflash()
		{
  
  			// Matches "{$pflash" and then, lazily, any non-whitespace or tab characters up to the
  			// first "}", ignoring case, so arguments cannot contain spaces; for example
  			// {$pflash(0,0,True,False,5,300,200,20)}.
  			string matstr="(\\{\\$pflash)([\\S\\t]*?)(\\})";
			Regex r=new Regex(matstr,RegexOptions.IgnoreCase);
			MatchCollection m = r.Matches(templethtml);
			foreach(Match matchitem in m)
			{
				try
				{
					// Takes the text between the first "(" and the last ")}", so the example gives
					// "0,0,True,False,5,300,200,20"; with no ")}" the length goes negative,
					// Substring throws and the tag is skipped.
					string arrayValue=matchitem.Value.Substring(matchitem.Value.IndexOf("(")+1,matchitem.Value.LastIndexOf(")}")-matchitem.Value.IndexOf("(")-1);
				 
					// Fewer than eight comma-separated values makes one of these indexes throw,
					// and the catch leaves the tag unreplaced.
					string sortvalue=arrayValue.Split(',')[0];
					string sequence=arrayValue.Split(',')[1];
					string hot=arrayValue.Split(',')[2];
					string comend=arrayValue.Split(',')[3];
					string number=arrayValue.Split(',')[4];
					string flashwidth=arrayValue.Split(',')[5];
					string flashheight=arrayValue.Split(',')[6];
					string flashlen=arrayValue.Split(',')[7];
  
					string flashconetnt="";
					// The compare is case-sensitive, so "true" adds no filter even though the tag
					// itself is matched without regard to case.
					if(hot=="True")
					{
						flashconetnt=" and hot='True' ";
					}
					if(comend=="True")
					{
						flashconetnt=flashconetnt+" and commend='True' ";
					}
					// A sort value of "0" means no category filter; any other value must parse as
					// an int or the tag is skipped.
					if(sortvalue!="0")
					{
						sortid=int.Parse(sortvalue.ToString());
						table="productsort";
						sortcondition="and sortid="+sortid+"";
						// sortid, table and sortcondition must be set before this call, and
						// sortcondition is read right after it, so the clause uses whatever value
						// it holds at that point.
						readchildsort(); 
						// spic<>'' drops rows without a picture, since each slide needs an image
						// URL.
						condition = "where spic<>'' "+flashconetnt+" "+sortcondition+"";
					}
					else
					{
						condition = "where spic<>'' "+flashconetnt+" ";
					}

					// Only one of these six values can match; any other sequence value leaves the
					// query without an ORDER BY.
					if(sequence=="0"){condition = condition+" order by id desc";}
					if(sequence=="1"){condition = condition+" order by id asc";}
					if(sequence=="2"){condition = condition+" order by sj desc";}
					if(sequence=="3"){condition = condition+" order by sj asc";}
					if(sequence=="4"){condition = condition+" order by looknumber desc";}
					if(sequence=="5"){condition = condition+" order by looknumber asc";}
					// int.Parse makes a non-numeric count throw, so the tag is skipped before any
					// query runs.
					string sql ="select top "+int.Parse(number.ToString())+" * from product "+condition+"";
					// The same SQL runs twice: the reader supplies the rows in order, and the
					// adapter's table gives the row count that decides how many numbered variables
					// are chained into the lists.
					OleDbDataReader rs=readsql(sql);
					DataTable dt=new DataTable();
					dt=adaptersql(sql).Tables[0];

					
					

					// The script opened here is closed by the last append, after all rows and the
					// object markup are written.
					string flash="<a target='_self' href='javascript:goUrl()'><span class='f14b'>\n<script type='text/javascript'>";
					// i numbers the variables for the current row, and k runs one ahead after each
					// step to add the next name to the lists. With 3 rows, k becomes 2 and 3,
					// adding imgUrl2 and imgUrl3, then 4, which is over the count, so pics ends as
					// imgUrl1+"|"+imgUrl2+"|"+imgUrl3.
					int i=1;
					int k=1;
					string imgurl="imgUrl1";
					string imgtext="imgtext1";
					string imglink="imgLink1";


					while(rs.Read())
					{
						
						// "cn" captions come from name and "en" captions from enname; a session
						// with any other language writes no variables for the row.
						if(System.Web.HttpContext.Current.Session["language"]=="cn")
						{
							// With html=yes the link is the static path
							// /cndirectory/product/product-{id}{kzm}; otherwise it is the relative
							// product-{id}.aspx.
							if(System.Web.HttpContext.Current.Request["html"]=="yes")
							{
								// PadRight(200) followed by Remove(flashlen) cuts the caption to
								// exactly flashlen characters. A name "Lamp" with flashlen 20
								// gives "Lamp" and 16 spaces, and a flashlen larger than the
								// padded length makes Remove throw and skips the tag. The value is
								// escaped after it is cut.
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["name"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"/"+cndirectory+"/product/product-"+rs["id"].ToString()+""+kzm+"\");";
							}
							else
							{
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["name"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"product-"+rs["id"].ToString()+".aspx\");";
							}
						}
 						if(System.Web.HttpContext.Current.Session["language"]=="en")
						{
							if(System.Web.HttpContext.Current.Request["html"]=="yes")
							{
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["enname"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"/"+endirectory+"/product/product-"+rs["id"].ToString()+""+kzm+"\");";
							}
							else
							{
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["enname"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"product-"+rs["id"].ToString()+".aspx\");";
							}
						}
							
						// i and k advance together, so k is always i at this point.
						i=i+1;
						k=k+1;
 						// Compared with the adapter's count rather than the reader's, so the lists
 						// name exactly as many variables as the second query returned.
 						if(k<=dt.Rows.Count)
						{
						    imgurl=imgurl+"+\"|\"+imgUrl"+k+"";
							// links joins with " | ", with spaces, while pics and texts join with
							// a bare "|".
							imglink=imglink+"+\" | \"+imgLink"+k+"";
							imgtext=imgtext+"+\"|\"+imgtext"+k+"";
						}
					}
					//imgURL,imgtext,imgLink
					string wz="";
					// A caption length of "0" gives a caption strip height of 0, and any other
					// value gives 16 pixels, which swf_height adds to the picture height.
					if(flashlen=="0"){wz="0";}else{wz="16";}
					// Width and height are written into the script as they appear in the tag,
					// without parsing.
					flash=flash+" \nvar focus_width="+flashwidth+"";
					flash=flash+" \nvar focus_height="+flashheight+"";
					flash=flash+" \nvar text_height="+wz+"";
					flash=flash+" \nvar swf_height = focus_height+text_height";
					
					
					// pics, links and texts are JavaScript expressions that concatenate the
					// per-row variables in the browser, not joined strings built on the server.
					flash=flash+" \nvar pics="+imgurl+"";
					flash=flash+" \nvar links="+imglink+"";
					flash=flash+" \nvar texts="+imgtext+"";
					// The object and the embed below both use swf_height, which includes the
					// caption strip.
					flash=flash+" \ndocument.write('<object classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"http://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,0,0\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\">');";
					// Both the param and the embed below point at /focus.swf and pass the same
					// FlashVars, so a change to one should be made to the other.
					flash=flash+" \ndocument.write('<param name=\"allowScriptAccess\" value=\"sameDomain\"><param name=\"movie\" value=\"/focus.swf\"><param name=\"quality\" value=\"high\"><param name=\"bgcolor\" value=\"#F0F0F0\">');";
					flash=flash+" \ndocument.write('<param name=\"menu\" value=\"false\"><param name=wmode value=\"opaque\">');";
					// FlashVars passes the three lists along with the border width, border height
					// and caption height the movie reads.
					flash=flash+" \ndocument.write('<param name=\"FlashVars\" value=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\">');";
					flash=flash+" \ndocument.write('<embed src=\"/focus.swf\" wmode=\"opaque\" FlashVars=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\" menu=\"false\" bgcolor=\"#ffffff\" quality=\"high\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\" allowScriptAccess=\"sameDomain\" type=\"application/x-shockwave-flash\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" />');";
					flash=flash+" \ndocument.write('</object>');</script></span></a>";

					// Replace substitutes every copy of this exact tag text, so duplicate tags get
					// the same output in one pass, and the later iterations for those copies find
					// nothing left to replace but still run their queries.
					templethtml=templethtml.Replace(matchitem.ToString(),flash);
					rs.Close();
				}
				catch
				{

				}
			}
		}
	 
		/// <summary>
		/// Same expansion as productflash for {$dflash(...)} tags, reading the down table, using
		/// downsort for the category and linking to down-{id} pages.
		/// </summary>
		public void downflash()
		{
  
  			// Matches "{$dflash" followed by non-whitespace or tab characters up to the first "}",
  			// ignoring case.
  			string matstr="(\\{\\$dflash)([\\S\\t]*?)(\\})";
			Regex r=new Regex(matstr,RegexOptions.IgnoreCase);
			MatchCollection m = r.Matches(templethtml);
			foreach(Match matchitem in m)
			{
				try
				{
					string arrayValue=matchitem.Value.Substring(matchitem.Value.IndexOf("(")+1,matchitem.Value.LastIndexOf(")}")-matchitem.Value.IndexOf("(")-1);
				 
					string sortvalue=arrayValue.Split(',')[0];
					string sequence=arrayValue.Split(',')[1];
					string hot=arrayValue.Split(',')[2];
					string comend=arrayValue.Split(',')[3];
					string number=arrayValue.Split(',')[4];
					string flashwidth=arrayValue.Split(',')[5];
					string flashheight=arrayValue.Split(',')[6];
					string flashlen=arrayValue.Split(',')[7];
  
					string flashconetnt="";
					if(hot=="True")
					{
						flashconetnt=" and hot='True' ";
					}
					if(comend=="True")
					{
						flashconetnt=flashconetnt+" and commend='True' ";
					}
					if(sortvalue!="0")
					{
						sortid=int.Parse(sortvalue.ToString());
						// downsort is set as the sort table before readchildsort runs, in place of
						// productsort.
						table="downsort";
						sortcondition="and sortid="+sortid+"";
						readchildsort(); 
						condition = "where spic<>'' "+flashconetnt+" "+sortcondition+"";
					}
					else
					{
						condition = "where spic<>'' "+flashconetnt+" ";
					}

					if(sequence=="0"){condition = condition+" order by id desc";}
					if(sequence=="1"){condition = condition+" order by id asc";}
					if(sequence=="2"){condition = condition+" order by sj desc";}
					if(sequence=="3"){condition = condition+" order by sj asc";}
					if(sequence=="4"){condition = condition+" order by looknumber desc";}
					if(sequence=="5"){condition = condition+" order by looknumber asc";}
					// The count and clause rules are those of productflash; only the table name
					// differs.
					string sql ="select top "+int.Parse(number.ToString())+" * from down "+condition+"";
					OleDbDataReader rs=readsql(sql);
					DataTable dt=new DataTable();
					dt=adaptersql(sql).Tables[0];

					
					

					string flash="<a target='_self' href='javascript:goUrl()'><span class='f14b'>\n<script type='text/javascript'>";
					int i=1;
					int k=1;
					string imgurl="imgUrl1";
					string imgtext="imgtext1";
					string imglink="imgLink1";


					while(rs.Read())
					{
						
						if(System.Web.HttpContext.Current.Session["language"]=="cn")
						{
							if(System.Web.HttpContext.Current.Request["html"]=="yes")
							{
								// The static link path uses the down folder under cndirectory,
								// with the kzm extension.
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["name"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"/"+cndirectory+"/down/down-"+rs["id"].ToString()+""+kzm+"\");";
							}
							else
							{
								// Without html=yes the link is the relative down-{id}.aspx.
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["name"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"down-"+rs["id"].ToString()+".aspx\");";
							}
						}
 						if(System.Web.HttpContext.Current.Session["language"]=="en")
						{
							if(System.Web.HttpContext.Current.Request["html"]=="yes")
							{
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["enname"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"/"+endirectory+"/down/down-"+rs["id"].ToString()+""+kzm+"\");";
							}
							else
							{
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["enname"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"down-"+rs["id"].ToString()+".aspx\");";
							}
						}
							
						i=i+1;
						k=k+1;
 						// As in productflash, the lists stop adding names once k passes the row
 						// count from the adapter query.
 						if(k<=dt.Rows.Count)
						{
						    imgurl=imgurl+"+\"|\"+imgUrl"+k+"";
							imglink=imglink+"+\" | \"+imgLink"+k+"";
							imgtext=imgtext+"+\"|\"+imgtext"+k+"";
						}
					}
					//imgURL,imgtext,imgLink
					string wz="";
					if(flashlen=="0"){wz="0";}else{wz="16";}
					flash=flash+" \nvar focus_width="+flashwidth+"";
					flash=flash+" \nvar focus_height="+flashheight+"";
					flash=flash+" \nvar text_height="+wz+"";
					flash=flash+" \nvar swf_height = focus_height+text_height";
					
					
					flash=flash+" \nvar pics="+imgurl+"";
					flash=flash+" \nvar links="+imglink+"";
					flash=flash+" \nvar texts="+imgtext+"";
					flash=flash+" \ndocument.write('<object classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"http://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,0,0\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\">');";
					flash=flash+" \ndocument.write('<param name=\"allowScriptAccess\" value=\"sameDomain\"><param name=\"movie\" value=\"/focus.swf\"><param name=\"quality\" value=\"high\"><param name=\"bgcolor\" value=\"#F0F0F0\">');";
					flash=flash+" \ndocument.write('<param name=\"menu\" value=\"false\"><param name=wmode value=\"opaque\">');";
					flash=flash+" \ndocument.write('<param name=\"FlashVars\" value=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\">');";
					flash=flash+" \ndocument.write('<embed src=\"/focus.swf\" wmode=\"opaque\" FlashVars=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\" menu=\"false\" bgcolor=\"#ffffff\" quality=\"high\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\" allowScriptAccess=\"sameDomain\" type=\"application/x-shockwave-flash\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" />');";
					flash=flash+" \ndocument.write('</object>');</script></span></a>";

					// Every copy of the identical tag text is replaced at once.
					templethtml=templethtml.Replace(matchitem.ToString(),flash);
					rs.Close();
				}
				catch
				{

				}
			}
		}
	 
 		/// <summary>
 		/// Same expansion for {$jflash(...)} tags, reading the job table, using jobsort for the
 		/// category and linking to job-{id} pages.
 		/// </summary>
 		public void jobflash()
		{
  
  			// Matches "{$jflash" followed by non-whitespace or tab characters up to the first "}",
  			// ignoring case.
  			string matstr="(\\{\\$jflash)([\\S\\t]*?)(\\})";
			Regex r=new Regex(matstr,RegexOptions.IgnoreCase);
			MatchCollection m = r.Matches(templethtml);
			foreach(Match matchitem in m)
			{
				try
				{
					string arrayValue=matchitem.Value.Substring(matchitem.Value.IndexOf("(")+1,matchitem.Value.LastIndexOf(")}")-matchitem.Value.IndexOf("(")-1);
				 
					string sortvalue=arrayValue.Split(',')[0];
					string sequence=arrayValue.Split(',')[1];
					string hot=arrayValue.Split(',')[2];
					string comend=arrayValue.Split(',')[3];
					string number=arrayValue.Split(',')[4];
					string flashwidth=arrayValue.Split(',')[5];
					string flashheight=arrayValue.Split(',')[6];
					string flashlen=arrayValue.Split(',')[7];
  
					string flashconetnt="";
					// hot and commend filters only apply when the tag value is exactly "True".
					if(hot=="True")
					{
						flashconetnt=" and hot='True' ";
					}
					if(comend=="True")
					{
						flashconetnt=flashconetnt+" and commend='True' ";
					}
					if(sortvalue!="0")
					{
						sortid=int.Parse(sortvalue.ToString());
						// jobsort is the sort table set before readchildsort.
						table="jobsort";
						sortcondition="and sortid="+sortid+"";
						readchildsort(); 
						condition = "where spic<>'' "+flashconetnt+" "+sortcondition+"";
					}
					else
					{
						condition = "where spic<>'' "+flashconetnt+" ";
					}

					if(sequence=="0"){condition = condition+" order by id desc";}
					if(sequence=="1"){condition = condition+" order by id asc";}
					if(sequence=="2"){condition = condition+" order by sj desc";}
					if(sequence=="3"){condition = condition+" order by sj asc";}
					if(sequence=="4"){condition = condition+" order by looknumber desc";}
					if(sequence=="5"){condition = condition+" order by looknumber asc";}
					// The query reads the job table with the same top-count and clause as the
					// other two methods.
					string sql ="select top "+int.Parse(number.ToString())+" * from job "+condition+"";
					OleDbDataReader rs=readsql(sql);
					DataTable dt=new DataTable();
					dt=adaptersql(sql).Tables[0];

					
					

					string flash="<a target='_self' href='javascript:goUrl()'><span class='f14b'>\n<script type='text/javascript'>";
					int i=1;
					int k=1;
					string imgurl="imgUrl1";
					string imgtext="imgtext1";
					string imglink="imgLink1";


					while(rs.Read())
					{
						
						if(System.Web.HttpContext.Current.Session["language"]=="cn")
						{
							if(System.Web.HttpContext.Current.Request["html"]=="yes")
							{
								// The static link path uses the job folder under cndirectory, with
								// the kzm extension.
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["name"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"/"+cndirectory+"/job/job-"+rs["id"].ToString()+""+kzm+"\");";
							}
							else
							{
								// Without html=yes the link is the relative job-{id}.aspx.
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["name"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"job-"+rs["id"].ToString()+".aspx\");";
							}
						}
 						if(System.Web.HttpContext.Current.Session["language"]=="en")
						{
							if(System.Web.HttpContext.Current.Request["html"]=="yes")
							{
								// English captions come from enname and use the endirectory folder
								// for static links.
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["enname"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"/"+endirectory+"/job/job-"+rs["id"].ToString()+""+kzm+"\");";
							}
							else
							{
								flash=flash+"\nimgUrl"+i+"=\""+escapejsvalue(rs["spic"].ToString())+"\";\nimgtext"+i+"=\""+escapejsvalue(rs["enname"].ToString().PadRight(200).Remove(int.Parse(flashlen)))+"\";\nimgLink"+i+"=escape(\"job-"+rs["id"].ToString()+".aspx\");";
							}
						}
							
						i=i+1;
						k=k+1;
 						if(k<=dt.Rows.Count)
						{
						    imgurl=imgurl+"+\"|\"+imgUrl"+k+"";
							imglink=imglink+"+\" | \"+imgLink"+k+"";
							imgtext=imgtext+"+\"|\"+imgtext"+k+"";
						}
					}
					//imgURL,imgtext,imgLink
					string wz="";
					// The caption height follows the same rule: 0 when the length argument is "0",
					// 16 otherwise.
					if(flashlen=="0"){wz="0";}else{wz="16";}
					flash=flash+" \nvar focus_width="+flashwidth+"";
					flash=flash+" \nvar focus_height="+flashheight+"";
					flash=flash+" \nvar text_height="+wz+"";
					flash=flash+" \nvar swf_height = focus_height+text_height";
					
					
					flash=flash+" \nvar pics="+imgurl+"";
					flash=flash+" \nvar links="+imglink+"";
					flash=flash+" \nvar texts="+imgtext+"";
					flash=flash+" \ndocument.write('<object classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"http://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=6,0,0,0\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\">');";
					flash=flash+" \ndocument.write('<param name=\"allowScriptAccess\" value=\"sameDomain\"><param name=\"movie\" value=\"/focus.swf\"><param name=\"quality\" value=\"high\"><param name=\"bgcolor\" value=\"#F0F0F0\">');";
					flash=flash+" \ndocument.write('<param name=\"menu\" value=\"false\"><param name=wmode value=\"opaque\">');";
					flash=flash+" \ndocument.write('<param name=\"FlashVars\" value=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\">');";
					flash=flash+" \ndocument.write('<embed src=\"/focus.swf\" wmode=\"opaque\" FlashVars=\"pics='+pics+'&links='+links+'&texts='+texts+'&borderwidth='+focus_width+'&borderheight='+focus_height+'&textheight='+text_height+'\" menu=\"false\" bgcolor=\"#ffffff\" quality=\"high\" width=\"'+ focus_width +'\" height=\"'+ swf_height +'\" allowScriptAccess=\"sameDomain\" type=\"application/x-shockwave-flash\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" />');";
					flash=flash+" \ndocument.write('</object>');</script></span></a>";

					// The generated block replaces every copy of the matched tag in templethtml.
					templethtml=templethtml.Replace(matchitem.ToString(),flash);
					rs.Close();
				}
				catch
				{

				}
			}
		}
	 
 
	}
}
