using System.Web;
using System.Web.Caching;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class admin_web
{

    /// <summary>
    /// jd Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal jd;

    /// <summary>
    /// zt Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal zt;

    /// <summary>
    /// dqsj Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal dqsj;

    /// <summary>
    /// dns Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal dns;

    /// <summary>
    /// mydns Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal mydns;

    /// <summary>
    /// kq Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.RadioButton kq;

    /// <summary>
    /// gb Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.RadioButton gb;

    /// <summary>
    /// url Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox url;

    /// <summary>
    /// zsxm Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox zsxm;

    /// <summary>
    /// xb Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList xb;

    /// <summary>
    /// dh Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox dh;

    /// <summary>
    /// dz Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox dz;

    /// <summary>
    /// qq Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox qq;

    /// <summary>
    /// mail Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.TextBox mail;

    /// <summary>
    /// save Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.Button save;

    /// <summary>
    /// js Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.WebControls.Literal js;

    /// <summary>
    /// form1 Control.
    /// 
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
