public partial class weburl
{
    protected System.Web.UI.WebControls.Literal url;
}
