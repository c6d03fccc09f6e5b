/*
 * Appends a client script reference to the shared templethtml when the "qq" settings row is
 * enabled, and reports whether the request host looks local. qq reads its flag through readsql;
 * jcip inspects only the current request's URL host.
 */
namespace valtaria
{
	using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
        
    public partial class database 
    {
			protected void qq() 
			{
        string strsql="select * from data where name='qq'";
        System.Data.OleDb.OleDbDataReader dr=readsql(strsql);
        dr.Read();
        // The check is exact and case-sensitive, so "Yes" leaves templethtml unchanged.
        if(dr["values"].ToString()=="yes")
        {
          templethtml +="<script language=\"javascript\" charset=\"gb2312\" src=\"/qq/qq.js\"></script>";				
          }
        dr.Close();
      }
           

    public string jcip()
    {
      string host= System.Web.HttpContext.Current.Request.Url.Host.ToString();
      int indexnum=host.IndexOf("192");
      // Appending "" turns the index into a string, and "-1" means not found.
      if(indexnum+""!="-1")//内网
      {
        return "yes";
        }
      int indexnum2=host.IndexOf("127");
      if(indexnum2+""!="-1")//内网
      {
        return "yes";
        }
        if(host.IndexOf("localhost")+""!="-1")
        {
        return "yes";	
        }
      
      // Reached only when the host contains none of "192", "127" or "localhost".
      return "no";
      
      }

	}

}
