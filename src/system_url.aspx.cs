/*
 * Redirects a request carrying sn to that name as a subdomain of the www host setting.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class system_url : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["sn"] != null && Uri.CheckHostName(Request["sn"].ToString()) == UriHostNameType.Dns)
        {
            Response.Redirect("http://" + Request["sn"].ToString() +"."+ System.Configuration.ConfigurationManager.AppSettings["www"].ToString());
        }
    }
}
