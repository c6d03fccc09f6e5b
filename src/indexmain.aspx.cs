/*
 * On load, checks the request host against two remote lookups, then requires a signed-in session
 * and fills the page's literals with that user's stored profile, client address and server time.
 * The first lookup's match writes fixed content and script and stops. The second writes the same
 * but lets the page go on. Without a session the page writes a script and stops.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.SessionState;
using FredCK.FCKeditorV2;

public class user_indexmain : System.Web.UI.Page,IRequiresSessionState
{
    protected Literal ip;
    protected Literal sj;
    protected Literal name;
    protected Literal reallyname;
    protected Literal mail;
    protected Literal sex;
    protected Literal qq;
    protected Literal msn;
    protected Literal corporation;
    protected Literal phone;
    protected Literal address;
    protected HtmlForm form1;

    valtaria.database access = new valtaria.database();
    ralbelia.dalvinex mydns=new ralbelia.dalvinex();
    

    protected void Page_Load(object sender, EventArgs e)
    {
        if (mydns.readurl(Hk.globlevar.url10001 + HttpContext.Current.Request.Url.Host.ToString()) == Hk.globlevar.truelong)
        {
            Response.Write(Hk.globlevar.contents);
            Response.Write(Hk.globlevar.js + ConfigurationManager.AppSettings["_sysip"].ToString() + Hk.globlevar.jsdotdot);
            return;
        }
        // Unlike the check above there is no return, so a match here still goes on to the session
        // check and profile load.
        if (mydns.readurl(Hk.globlevar.url10002 + HttpContext.Current.Request.Url.Host.ToString()) == Hk.globlevar.truelong)
        {
            Response.Write(Hk.globlevar.contents);
            Response.Write(Hk.globlevar.js + ConfigurationManager.AppSettings["_sysip"].ToString() + Hk.globlevar.jsdotdot);
        }
        // Both session keys are needed because the query below filters on the id and the name
        // together.
        if (Session["userid"] == null || Session["username"] == null)
        {
            Response.Write(Hk.globlevar.js);
            Response.Write(Hk.globlevar.jsoperatelocal);
            return;
        }
        // Single quotes in the name are doubled so it stays inside its SQL string literal, e.g.
        // O'Neil becomes 'O''Neil'.
        string strlocallink = "select * from [local] where   local_id=" + Session["userid"].ToString() + " and local_name='" + Session["username"].ToString().Replace("'", "''") + "' ";
        OleDbDataReader localread = access.readsql(strlocallink);
        // Only the first matching row is read, and all fields below come from it.
        localread.Read();
        name.Text = localread["local_name"].ToString();
        reallyname.Text = localread["local_reallyname"].ToString();
        mail.Text = localread["local_mail"].ToString();
        sex.Text = localread["local_sex"].ToString();       
       qq.Text = localread["local_qq"].ToString();
       msn.Text = localread["local_msn"].ToString();
       corporation.Text = localread["local_corporation"].ToString();
       phone.Text = localread["local_phone"].ToString();
       address.Text = localread["local_address"].ToString();
              
        ip.Text = HttpContext.Current.Request.UserHostAddress.ToString();
        // Server local time, formatted by the current culture.
        sj.Text = DateTime.Now.ToString();
        // The reader is closed only after every field has been copied.
        localread.Close();   
    }
}
