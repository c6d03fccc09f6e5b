public partial class system_plmb
{
    protected System.Web.UI.WebControls.TextBox mc;
    protected System.Web.UI.WebControls.TextBox ylt;
    protected System.Web.UI.WebControls.TextBox lj;
}
