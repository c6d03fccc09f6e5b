public partial class admin_gg
{
    protected System.Web.UI.WebControls.Literal acbt;
    protected System.Web.UI.WebControls.TextBox ggmc;
    protected System.Web.UI.WebControls.TextBox ggbq;
    protected System.Web.UI.WebControls.TextBox ggdm;
    protected System.Web.UI.WebControls.Button add;
    protected System.Web.UI.WebControls.Button edit;
    protected System.Web.UI.WebControls.Panel acpl;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Panel glpl;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
