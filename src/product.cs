/*
 * Builds the product category links and the product image list for the current session language,
 * and fills both into the page template. productsort reads rows for that language, filtered by the
 * requested parent class if one is given and otherwise sorted by code and newest time. It then
 * appends one link and one image per row and replaces two placeholders in the class member
 * producthtml, so producthtml must already hold the template when it is called. The link format
 * depends on whether the request's LgType matches the session language.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
 public partial class product : System.Web.UI.Page
{
       ///==========产品分类显示区==========
    
     protected void productsort()
      { 
       
       
       // Doubling each single quote keeps the language value inside the quoted SQL literal. If
       // Session["lang"] is missing, ToString throws here.
       string sortlang = Session["lang"].ToString().Replace("'", "''");
       if(Request["class"]!= null)
         {
             string classid = Request["class"];
             long classnum;
             // Any class value that does not parse as a long becomes "0", so only digits reach the
             // parentid clause. This branch adds no ORDER BY.
             if (!long.TryParse(classid, out classnum))
             {
                 classid = "0";
             }
             sortcondition = "select * from Gallatro_product where sortclass='"+sortlang+"' and parentid =" + classid + "";
            
         }
         else   
         {
         
          sortcondition = "select * from Gallatro_product where sortclass='"+sortlang+"' order by code,time desc";
          
         }
         
            string strsql = " " + sortcondition + "";
            OleDbDataReader rs = x876598eb8c854e4b.readsql(strsql);
            string sy1 = ""; string sy2 = "";
                while (rs.Read())
                {
                // When LgType matches the session language, links use the directory prefix plus a
                // path like productview_3_12 followed by kzm (for sortid 3, id 12). Otherwise they
                // fall back to productview.aspx?id=12.
                if (System.Web.HttpContext.Current.Session["lang"].ToString() == "gb2312")
                {
                    if (System.Web.HttpContext.Current.Request["LgType"] == "gb2312")
                    {
                        sy1 = sy1 + "<li><a href='" + cndirectory + "productview_" + rs["sortid"].ToString() + "_" + rs["id"].ToString() + "" + kzm + "'>" + rs["titlegb"].ToString() + "</a></li>";
                        sy2 = sy2 + "<p><a href='" + cndirectory + "productview_" + rs["sortid"].ToString() + "_" + rs["id"].ToString() + "" + kzm + "'><img src='" + rs["img"].ToString() + "'></a></p>";
                    }
                    else
                    {
                        sy1 = sy1 + "<li><a href='productview.aspx?id=" + rs["id"].ToString() + "'>" + rs["titlegb"].ToString() + "</a></li>";
                        sy2 = sy2 + "<p><a href='productview.aspx?id=" + rs["id"].ToString() + "'><img src='" + rs["img"].ToString() + "'></a></p>";
                    }
                }
                // A session language other than gb2312 or en matches neither branch, so no rows
                // are rendered.
                if (System.Web.HttpContext.Current.Session["lang"].ToString() == "en")
                {
                    if (System.Web.HttpContext.Current.Request["LgType"] == "en")
                    {
                        sy1 = sy1 + "<li><a href='" + endirectory + "productview_" + rs["sortid"].ToString() + "_" + rs["id"].ToString() + "" + kzm + "'>" + rs["title"].ToString() + "</a></li>";
                        sy2 = sy2 + "<p><a href='" + endirectory + "productview_" + rs["sortid"].ToString() + "_" + rs["id"].ToString() + "" + kzm + "'><img src='" + rs["img"].ToString() + "'></a></p>";
                    }
                    else
                    {
                        sy1 = sy1 + "<li><a href='productview.aspx?id=" + rs["id"].ToString() + "'>" + rs["title"].ToString() + "</a></li>";
                        sy2 = sy2 + "<p><a href='productview.aspx?id=" + rs["id"].ToString() + "'><img src='" + rs["img"].ToString() + "'></a></p>";
                    }
                }
                }
                sy2 += "<div class='clear'></div>";
                sy1 += "<div class='clear'></div>";
                // The list still equals the bare clear div only when no row was appended, so a "no
                // products" message replaces it. sy1 keeps only its clear div in that case.
                if (sy2 == "<div class='clear'></div>")
                {
                    if (System.Web.HttpContext.Current.Session["lang"].ToString() == "gb2312")
                    {
                        if (System.Web.HttpContext.Current.Request["LgType"] == "gb2312")
                        {
                            sy2 = "<p><a href='" + cndirectory + "index" + kzm + "'>暂无产品</a></p>";
                        }
                        else
                        {
                            sy2 = "<p>暂无产品</p>";
                        }
                    }
                    if (System.Web.HttpContext.Current.Session["lang"].ToString() == "en")
                    {
                        if (System.Web.HttpContext.Current.Request["LgType"] == "en")
                        {
                            sy2 = "<p><a href='" + endirectory + "index" + kzm + "'>No products</a></p>";
                        }
                        else
                        {
                            sy2 = "<p>No products</p>";
                        }
                    }
                }
                producthtml = producthtml.Replace("{产品分类字段}", sy1);
                producthtml = producthtml.Replace("{产品列表字段}", sy2);
                // The reader is closed only after both placeholders are filled. An exception
                // earlier in the method leaves it open.
                rs.Close();

       }
}
