/*
 * Builds two strings from the current user's classinfo rows by walking them depth-first. One
 * string holds quoted id and name pairs separated by commas, and the other holds HTML links that
 * open in the content frame. selechebale reads the children of the class whose id is in sortid and
 * appends each child to both strings. It then sets sortid to that child and calls itself, so each
 * parent's descendants follow it directly. Every class name passes through ListText before it is
 * added.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using FredCK.FCKeditorV2;
using System.Security.Cryptography;
using System.DirectoryServices;

namespace valtaria
{
    public partial class database
    {
         protected void selechebale()
        {
            OleDbDataReader rs;           
            string d = "select id,parentid,classname,upclassname,neworder from classinfo where username='" + HttpContext.Current.Session["username"].ToString().Replace("'", "''") + "' and parentid="+sortid+"";
            rs = readsql(d);
            int dd = 0;
            string ddd = "";
            while (rs.Read())
            {
                // dd is the previous row's parentid in this call and starts at 0. With sortid 5,
                // the first row has parentid 5, which differs from 0, so two &nbsp; are added
                // before the name. Later siblings match 5 and get the text saved in ddd back,
                // which undoes what deeper calls appended. At the top call with sortid 0, the
                // first row matches at once.
                if (Int32.Parse(rs["parentid"].ToString()) != dd)
                {
                 i = i + "&nbsp;&nbsp;";
                }
                else
                {
                 i = ddd;
                }
                // Only admin and supplier sessions add entries; other session types still recurse
                // through the tree.
                if (HttpContext.Current.Session["type"].ToString() == "admin")
                {
                // The id request value only changes the link target; the selechsort entry is the
                // same either way.
                if(HttpContext.Current.Request["id"]=="theskm")
                    {
                    selechsort=selechsort+"'"+rs["id"].ToString()+"','"+i+""+ListText(rs["classname"])+"',";
                    fastselechsort = fastselechsort + "<a href=\"add.aspx?type=foregroudmodify&cndirectory="+cndirectory+"&classname=" + HttpUtility.UrlEncode(rs["classname"].ToString()) + "&id=" + rs["id"].ToString() + "" + kzm + "\" target=\"content\">" + i + "" + ListText(rs["classname"]) + "</a>"+"<br/>";
                    }
               else
                    {
                    selechsort=selechsort+"'"+rs["id"].ToString()+"','"+i+""+ListText(rs["classname"])+"',";
                    fastselechsort = fastselechsort + "<a href=\"bbb.aspx?Type=Modify&id=" + rs["id"].ToString() + "\" target=\"content\">" + i + "" + ListText(rs["classname"]) + "</a>"+"<br/>";
                    }
                }
                if (HttpContext.Current.Session["type"].ToString() == "supplier")            
                {    
                // Suppliers skip rows with a blank name, but those rows' children are still
                // visited.
                if (rs["classname"].ToString().Trim()!="")
                {
                if(HttpContext.Current.Request["id"]=="theskm")
                    {
                    selechsort=selechsort+"'"+rs["id"].ToString()+"','"+i+""+ListText(rs["classname"])+"',";
                    fastselechsort = fastselechsort + "<a href=\"add.aspx?type=foregroudmodify&cndirectory="+cndirectory+"&classname=" + HttpUtility.UrlEncode(rs["classname"].ToString()) + "&id=" + rs["id"].ToString() + "" + kzm + "\" target=\"content\">" + i + "" + ListText(rs["classname"]) + "</a>"+"<br/>";
                    }
                else
                    {
                    selechsort=selechsort+"'"+rs["id"].ToString()+"','"+i+""+ListText(rs["classname"])+"',";
                    fastselechsort = fastselechsort + "<a href=\"add.aspx?Type=Modify&id=" + rs["id"].ToString() + "\" target=\"content\">" + i + "" + ListText(rs["classname"]) + "</a>"+"<br/>";
                    }
                }
                }
           
                 // The recursive call queries by sortid, so setting it first makes that call read
                 // this row's children. sortid is not restored afterwards, and this loop doesn't
                 // need it again.
                 sortid = Int32.Parse(rs["id"].ToString());
                 dd = Int32.Parse(rs["parentid"].ToString());
                 ddd = i;
                selechebale();

             }
             // Each level keeps its reader open until all of its descendants are done.
             rs.Close();
}

        /// <summary>
        /// Beyond HTML encoding, the apostrophe and backslash become entities so the name can sit
        /// inside single-quoted selechsort entries. A null value gives an empty string.
        /// </summary>
        private static string ListText(object value)
        {
            return HttpUtility.HtmlEncode(Convert.ToString(value)).Replace("'", "&#39;").Replace("\\", "&#92;");
        }
   }
}
