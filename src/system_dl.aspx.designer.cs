public partial class system_dl
{
    protected System.Web.UI.WebControls.TextBox user;
    protected System.Web.UI.WebControls.TextBox password;
}
