public partial class admin_adminlogin
{
    protected global::System.Web.UI.WebControls.TextBox name;
    protected global::System.Web.UI.WebControls.TextBox password;
    protected global::System.Web.UI.WebControls.TextBox validate;
    protected global::System.Web.UI.WebControls.Image Image;
    protected global::System.Web.UI.WebControls.Button login;
    protected global::System.Web.UI.WebControls.Button backdefault;
    protected global::System.Web.UI.WebControls.Panel dl;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
