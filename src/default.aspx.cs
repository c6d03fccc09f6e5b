/*
 * Serves the site home page in one of three forms: a page built at request time from the active
 * template, a script redirect to a pre-generated static home file, or a red error box when that
 * file is missing. Page_Load first sets the session "language" and "ft" values from the action
 * parameter, then picks a path. html=yes and action=dl always build the page live; any other
 * request goes to html(), which reads the "html" row of the data table. A live build runs in a
 * fixed order: db.templet fills indexhtml, readconfigure replaces the placeholders, and db.ftzz
 * rewrites the result when "ft" is set.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;

public partial class _Default : System.Web.UI.Page 
{
      /// <summary>
      /// One helper instance per page request. It supplies readsql for queries and templet and ftzz
      /// for building and rewriting the page.
      /// </summary>
      valtaria.database db = new valtaria.database();
      /// <summary>
      /// The page being built. It starts empty and stays empty if the session language is neither
      /// "cn" nor "en", because no template branch then assigns it.
      /// </summary>
      public string indexhtml = "";
      /// <summary>
      /// Added directly after the configured title in readconfigure. Nothing in this class assigns
      /// it, so the title gets an empty suffix.
      /// </summary>
      public string yzm = "";
      /// <summary>
      /// The language checks run before any output, so a link such as ?action=en takes effect on
      /// the same request that sets it. The chosen values are kept in the session for later visits.
      /// </summary>
      protected void Page_Load(object sender, EventArgs e)
      {
          // Gives a first visit "cn" as the default. Because of this, the later branches only ever
          // see "cn" or "en".
          if (HttpContext.Current.Session["language"] == null)
          {
              HttpContext.Current.Session["language"] = "cn";      
          }
          if (HttpContext.Current.Request["action"] == "en")
          {
              HttpContext.Current.Session["language"] = "en"; 
          }
          // The "ft" action keeps the Chinese template and only sets the flag that later sends the
          // output through db.ftzz. The "cn" action below clears that flag again by setting it to
          // "cn".
          if (HttpContext.Current.Request["action"] == "ft")
          {
              HttpContext.Current.Session["ft"] = "ft";
              HttpContext.Current.Session["language"] = "cn";
          }
          if (HttpContext.Current.Request["action"] == "cn")
          {
              HttpContext.Current.Session["language"] = "cn";
              HttpContext.Current.Session["ft"] = "cn";
          }
          // html=yes forces a live build even when static generation is switched on. It writes the
          // page with no trailing support table.
          if (Request["html"] == "yes")
          {
              string sql = "select * from templet where state='√'";
              // Only the first row returned for the active template (state='√') is used. The
              // return value of Read is ignored, so the code expects such a row to exist.
              OleDbDataReader sdr = db.readsql(sql);
              sdr.Read();
              if (HttpContext.Current.Session["language"] == "cn")
              {
                  indexhtml = db.templet(sdr["index"].ToString(),sdr["css"].ToString());                              
              }
              if (HttpContext.Current.Session["language"] == "en")
              {
                  indexhtml = db.templet(sdr["enindex"].ToString(),sdr["encss"].ToString());  
              }
              // Must run after indexhtml holds the template, because it only replaces placeholders
              // that are already in that string.
              readconfigure();
              // Runs after readconfigure, so the substituted title, keywords and description are
              // rewritten by ftzz along with the rest of the page.
              if (HttpContext.Current.Session["ft"] == "ft")
              {
                  indexhtml = db.ftzz(indexhtml);
              }
              Response.Write(indexhtml);
              sdr.Close();
          }
          else
          {
              // action=dl builds the page the same way as html=yes, then adds a centered
              // support-link table after it.
              if (Request["action"] == "dl")
              {
                  string sql = "select * from templet where state='√'";
                  OleDbDataReader sdr = db.readsql(sql);
                  sdr.Read();
                  if (HttpContext.Current.Session["language"] == "cn")
                  {
                      indexhtml = db.templet(sdr["index"].ToString(),sdr["css"].ToString());
                  }
                  if (HttpContext.Current.Session["language"] == "en")
                  {
                      indexhtml = db.templet(sdr["enindex"].ToString(),sdr["encss"].ToString());  
                  }
                  readconfigure();
                  if (HttpContext.Current.Session["ft"] == "ft")
                  {
                      indexhtml = db.ftzz(indexhtml);
                  }
                  Response.Write(indexhtml);
                  Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'>" +
"<tr><td><a href='http://www.vendor.example' target='blank'>网站程序所属《示例企业网站管理系统》开发商示例软件提供技术支持</a></td></tr></table>");
                  sdr.Close();
              }
              else
              {
                  // Every other request, including the plain home URL and the language-switch
                  // actions, goes to the static-file logic.
                  html();
              
              }
          }
      }
      /// <summary>
      /// Replaces {$title}, {$keywords} and {$description} in indexhtml with the first configure
      /// row. It uses the "en"-prefixed columns for an English session, and it opens and closes its
      /// own reader.
      /// </summary>
      protected void readconfigure()
      {          
          string sql2 = "select * from configure";
          OleDbDataReader sdr2 = db.readsql(sql2);
          sdr2.Read();
          if (HttpContext.Current.Session["language"] == "cn")
          {
              indexhtml = indexhtml.Replace("{$title}",sdr2["titlel"].ToString()+ yzm);
              indexhtml = indexhtml.Replace("{$keywords}",sdr2["keywords"].ToString());
              indexhtml = indexhtml.Replace("{$description}",sdr2["description"].ToString());
          }
          if (HttpContext.Current.Session["language"] == "en")
          {
              indexhtml = indexhtml.Replace("{$title}",sdr2["entitlel"].ToString()+ yzm);
              indexhtml = indexhtml.Replace("{$keywords}",sdr2["enkeywords"].ToString());
              indexhtml = indexhtml.Replace("{$description}",sdr2["endescription"].ToString()); 
          }
          sdr2.Close();
      }
      /// <summary>
      /// Chooses between redirecting to a pre-generated file and building the page live, based on
      /// the "values" field of the data row named 'html'.
      /// </summary>
      protected void html()
      {
          string sql = "select * from data where name='html'";
          OleDbDataReader sdr = db.readsql(sql);
          sdr.Read();
          // The field is read as "switch,suffix". For example, "yes,.html" turns static mode on
          // and points at index.html, enindex.html or ftindex.html. Static mode needs a comma,
          // because index [1] is read below.
          if (sdr["values"].ToString().Split(',')[0] == "yes")
          {
              // The English check comes first. A session that is "en" with "ft" still set writes
              // only the English output.
              if (Session["language"] == "en")
              {
                  // Server.MapPath resolves the file name against the current page's path. The
                  // redirect is a client-side script, so the browser, not the server, loads the
                  // static file.
                  if (File.Exists(Server.MapPath("enindex" + sdr["values"].ToString().Split(',')[1] + "")))
                  {
                      Response.Write("<script>window.location.href='enindex" + sdr["values"].ToString().Split(',')[1] + "';</script>");
                  }
                  else
                  {
                      Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'>" +
      "<tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#FF0000' class='ts'" +
          "style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#FF0000' style='font-weight:bold;color:#FFFFFF; text-align:center;'>错误提示</td></tr>" +
          "<tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/>" +
          "</div></td><td style='font-size:12px; color:#FF0000;'>对不起，你还没有生成静态<a style='color:#000000;'>【英文】</a>首页文件<br/><br/>" +
              "操作方法：请到后台->静态生成->生成首页，或在后台->生成参数配置->关闭静态生成功能</td></tr></table></td></tr></table>");
                  }
              }
              else if (HttpContext.Current.Session["ft"] == "ft")
              {
                  // Only a Chinese session with "ft" set reaches this branch, because English
                  // sessions are handled first.
                  if (File.Exists(Server.MapPath("ftindex" + sdr["values"].ToString().Split(',')[1] + "")))
                  {
                      Response.Write("<script>window.location.href='ftindex" + sdr["values"].ToString().Split(',')[1] + "';</script>");
                  }
                  else
                  {
                      Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'>" +
      "<tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#FF0000' class='ts'" +
          "style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#FF0000' style='font-weight:bold;color:#FFFFFF; text-align:center;'>错误提示</td></tr>" +
          "<tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/>" +
          "</div></td><td style='font-size:12px; color:#FF0000;'>对不起，你还没有生成静态<a style='color:#000000;'>【繁体】</a>首页文件<br/><br/>" +
              "操作方法：请到后台->静态生成->生成首页，或在后台->生成参数配置->关闭静态生成功能</td></tr></table></td></tr></table>");
                  }
              }
              else
              {
                  // With the default language rule, this branch covers every remaining session.
                  // The check still skips output if the language is some value other than "cn".
                  if (Session["language"] == "cn")
                  {
                      if (File.Exists(Server.MapPath("index" + sdr["values"].ToString().Split(',')[1] + "")))
                      {
                          Response.Write("<script>window.location.href='index" + sdr["values"].ToString().Split(',')[1] + "';</script>");
                      }
                      else
                      {
                          Response.Write("<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'>" +
          "<tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#FF0000' class='ts'" +
              "style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#FF0000' style='font-weight:bold;color:#FFFFFF; text-align:center;'>错误提示</td></tr>" +
              "<tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/>" +
              "</div></td><td style='font-size:12px; color:#FF0000;'>对不起，你还没有生成静态<a style='color:#000000;'>【中文】</a>首页文件<br/><br/>" +
                  "操作方法：请到后台->静态生成->生成首页，或在后台->生成参数配置->关闭静态生成功能</td></tr></table></td></tr></table>");
                      }
                  }
              }
          }
          else
          {
              // Static mode is off, so the page is built with the same template, configure and
              // ftzz sequence as Page_Load, including the support-link table.
              string sql2 = "select * from templet where state='√'";
              OleDbDataReader sdr2 = db.readsql(sql2);
              sdr2.Read();
              if (HttpContext.Current.Session["language"] == "cn")
              {
                  indexhtml = db.templet(sdr2["index"].ToString(),sdr2["css"].ToString());
              }
              if (HttpContext.Current.Session["language"] == "en")
              {
                  indexhtml = db.templet(sdr2["enindex"].ToString(), sdr2["encss"].ToString());
              }
              readconfigure();
              if (HttpContext.Current.Session["ft"] == "ft")
              {
                  indexhtml = db.ftzz(indexhtml);
              }
              Response.Write(indexhtml);
              Response.Write("<table align='center' style='font-weight: bold; font-size: 16px;color:#000000;' cellpadding='0' cellspacing='0' border='0'>" +
"<tr><td><a href='http://www.vendor.example' target='blank'>网站程序所属《示例企业网站管理系统》开发商示例软件提供技术支持</a></td></tr></table>");
              sdr2.Close();
          }
          // Closes the 'html' data reader only after every branch has finished reading "values"
          // from it.
          sdr.Close();
      }
}
