public partial class admin_zz
{
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
