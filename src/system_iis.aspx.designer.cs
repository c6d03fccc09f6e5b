public partial class system_iis
{
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.Panel iis;
    protected global::System.Web.UI.WebControls.TextBox cxym;
    protected global::System.Web.UI.WebControls.Button ymcx;
    protected global::System.Web.UI.WebControls.Panel cxiis;
    protected global::System.Web.UI.WebControls.TextBox bddomain;
    protected global::System.Web.UI.WebControls.TextBox bduser;
    protected global::System.Web.UI.WebControls.Button bd;
    protected global::System.Web.UI.WebControls.Panel adddomain;
    protected global::System.Web.UI.WebControls.Button sciisym;
    protected global::System.Web.UI.WebControls.Button cjiisym;
    protected global::System.Web.UI.WebControls.TextBox yym;
    protected global::System.Web.UI.WebControls.TextBox xym;
    protected global::System.Web.UI.WebControls.Button gxejym;
    protected global::System.Web.UI.WebControls.Panel cjym;
    protected global::System.Web.UI.WebControls.Literal tj;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
