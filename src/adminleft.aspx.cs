using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using valtaria;
using ralbelia;
using System.DirectoryServices;
using FredCK;
using FredCK.FCKeditorV2;
using System.Drawing.Imaging;
using System.Timers;
using System.Web.SessionState;

public partial class image_adminleft : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Web Forms builds a new page per request, so each request gets its own database and dalvinex
    /// helpers.
    /// </summary>
    database objdb = new database();
    dalvinex objdns = new dalvinex();
}
