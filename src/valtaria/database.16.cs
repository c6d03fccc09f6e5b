using System.Web.Security;
using System.Security.Cryptography;
using System.DirectoryServices;
using FredCK;
using System.Web;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Imaging;

namespace valtaria
{
	public partial class database
	 {

/// <summary>
/// Must hold the template text before selfflash runs, because each row replaces its [stmb plus
/// mubanid] placeholder in this string.
/// </summary>
public string templethtml;	
	public void selfflash() {
                       OleDbDataReader dr = readsql("select mubanid"+System.Web.HttpContext.Current.Session["send_id"].ToString()+"  from listflash order by 登记顺序 asc");
                    
			   try{
		while(dr.Read())
                  {
			 string[] xx;

			   xx=dr["mubanid"].ToString().Split( new char[]{','});

					  string templeth;
			templeth="";
			  string templetha="";
			  string templethc="";
			  string templethb="";
			  int rows=0;
			  int pxbh;

	// pxbh counts from 1 to the entry count while rows indexes xx and advances only past non-empty
	// entries; for "5,7" both entries are used, and only entry 2 passes the pxbh>1 test and is
	// added to the three side strings.
	for(pxbh=1;pxbh<=xx.Length;pxbh++){
		if(xx[rows].ToString()!=""){
			templeth=templeth+""+pxbh+""+dr["mubanid"].ToString().Split(new char[]{','})[rows]+""+pxbh+""+dr["mubanid"].ToString().Split(new char[]{','})[rows]+""+pxbh+""+dr["mubanid"].ToString().Split(new char[]{','})[rows]+"";
			if(pxbh>1){
				templetha=templetha+""+pxbh+"";
				templethb=templethb+""+pxbh+"";
				templethc=templethc+""+pxbh+"";
			}
			rows++;
		}
	}

			  int textheight;
			  if(dr[""].ToString()==""){
				  textheight=0;
			  }else{
				  textheight=16;
			  }

			templeth=templeth+""+Int32.Parse(dr[""].ToString())+""+Int32.Parse(dr[""].ToString())+""+textheight+"";
			templeth=templeth+""+templetha+"";
			templeth=templeth+""+templethb+"";
			templeth=templeth+""+templethc+"";
			templeth+="";
			templeth+="";
			templeth+="";
			templeth+="";
			templeth+="";
			templeth+="";
			        templethtml=templethtml.Replace("[stmb"+dr["mubanid"].ToString()+"]",templeth);

				  }        
			dr.Close();

			   }catch{}
	
}

		public void dl() {
		       // Matches the session user name, the password field and the MD5 hash of the
		       // lowercased password1 field, with single quotes doubled in the first two.
		       OleDbDataReader dr=readsql("select * from copyright where user_name='"+System.Web.HttpContext.Current.Session["Statedsb"].ToString().Replace("'","''")+"' and user_vpass='"+System.Web.HttpContext.Current.Request["password"].Trim().Replace("'","''")+"' and user_pass='"+ System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile((System.Web.HttpContext.Current.Request["password1"].Trim()).ToLower(),"MD5")+"'");
			   if(dr.Read())  {
				
				   // On a match, the row's id and user_type go into the session before the
				   // redirect to myinfo.aspx.
				   System.Web.HttpContext.Current.Session["send_id"]=    dr["id"].ToString();
				   System.Web.HttpContext.Current.Session["Stated"]=    dr["user_type"].ToString();
				   System.Web.HttpContext.Current.Response.Redirect("myinfo.aspx");

				}else{

					// With no matching row, an alert script sends the browser back to login.aspx.
					System.Web.HttpContext.Current.Response.Write("<script>alert('用户名或密码错误！请确认后重新登录.');window.location='login.aspx' target='_top';</script>");

				}
		dr.Close();
		
   }	

	}
}
