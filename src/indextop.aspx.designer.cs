public partial class user_indextop
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
