public partial class web_ps
{
    protected System.Web.UI.WebControls.TextBox mima;
}
