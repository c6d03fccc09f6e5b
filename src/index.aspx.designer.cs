public partial class user_index
{
    protected global::System.Web.UI.WebControls.Literal titlel;
}
