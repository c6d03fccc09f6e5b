/*
 * Builds the admin start page for a logged-in session and sends any other request to login.aspx.
 * Page_Load first runs two ym.readurl checks keyed by the request host. For a session holding
 * "admin", jcjbxx then checks the site's wzxxb row. After that the labels are filled with server,
 * request and runtime details, and readmb lists menu links chosen by the code in
 * Session["ssbmdm"].
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.Data.OleDb; 
using valtaria;
using ralbelia;

public partial class adminmain : System.Web.UI.Page
{
    database da = new database();
    dalvinex ym = new dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        //==============================================================================================
          //验证是否为授权用户
          if (ym.readurl("20" + "." + @HttpContext.Current.Request.Url.Host.ToString()) == "1")
          {
              Response.Write(ym.ts());
              Response.Write("<script>top.location.href='../jactyj.aspx'</script>");
              return;
          }
      //==============================================================================================
        if (ym.readurl("365" + "." + @HttpContext.Current.Request.Url.Host.ToString()) == "1")
        {
            Response.Write(ym.ns());
            Response.Write("<script>top.location.href='login.aspx?username=" + ScriptUrlValue(Session["admin"].ToString()) + "'</script>");
        }
        // Everything below depends on a logged-in session; without one the browser is redirected
        // to login.aspx instead.
        if (Session["admin"] != null)
        {

            jcjbxx();
            webname.Text = Server.MachineName;
            webport.Text = Request.ServerVariables["SERVER_PORT"];
            weblanguage.Text = System.Globalization.CultureInfo.InstalledUICulture.EnglishName;
            webtime.Text = System.DateTime.Now.ToString();
            weburl.Text = @System.Web.HttpContext.Current.Request.Url.Host.ToString();
            xn.Text = Request.ApplicationPath;
            wl.Text = Server.MapPath( @".");
            webtime.Text = System.DateTime.Now.ToString();
            // ScriptTimeout is a count of seconds, so a value of 90 is shown as 00:01:30.
            gettime.Text = TimeSpan.FromSeconds((double)(Server.ScriptTimeout)).ToString();

            // Get the host name of the Web server.
            string hostName = Dns.GetHostName();
            string myIP = "";

            // Get information related to the host name.
            IPHostEntry hostInfo = Dns.GetHostByName(hostName);

            IPAddress[] address = hostInfo.AddressList;

            // Each address is appended with a <br> and the label is set again, so after the loop
            // it holds the full list, one address per line.
            for (int i = 0; i < address.Length; i++)
            {
                myIP = myIP + address[i].ToString() + "<br>";
                webip.Text = myIP;
            }
            webnet.Text = System.Environment.Version.ToString();
            readmb();
        }
        else {
            Response.Redirect("login.aspx");
        }
    }


    private static string ScriptUrlValue(string value)
    {
        return HttpUtility.UrlEncode(value).Replace("'", "%27");
    }

    protected void readmb() {
        // int.Parse turns the session code into an integer before it is joined into the SQL, and
        // it throws on any other text; the rows come back in sxh order.
        string str = "select * from zxlmb where ssbm=" + int.Parse(Session["ssbmdm"].ToString()).ToString() + " order by sxh";
        OleDbDataReader o = da.readsql(str);   
        string m = "";
        while (o.Read())
        {

            // Each row becomes one table row: its link target is attribute-encoded, and its name
            // is HTML-encoded and shown inside [{ }].
            m = m + "<tr><td class=\"leftmode\" width=\"30\"></td>" + "  <td width=\"100%\">" + "<a href=\"" + HttpUtility.HtmlAttributeEncode(@o["webdz"].ToString()) +"\">[{"+ HttpUtility.HtmlEncode(@o["mname"].ToString()) + "}]</a>" + "</td>" + "</tr>";

        }
        m = m + "";
        mb.Text = m;
        o.Close();
    }

    /// <summary>
    /// Reads the first wzxxb row for Session["spname"]. When its yxj column equals one fixed text,
    /// the redirect script is written, but the page goes on rendering.
    /// </summary>
    protected void jcjbxx() {
        string sw = "select * from wzxxb where name='" + Session["spname"].ToString().Replace("'", "''") + "'";
        OleDbDataReader o = da.readsql(sw);
        o.Read();
        if (o["yxj"].ToString() == "陈立文非常使用网站等级扫描")
        {
            Response.Write(ym.ts());
            Response.Write("<script>top.location.href='../jactyj.aspx'</script>");
        }
        
        
        o.Read();
        
        
    }
    }
