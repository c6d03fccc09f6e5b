public partial class admin_pinglun
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Literal tj;
}
