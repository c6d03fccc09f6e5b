public partial class admin_file
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Literal yxgs;
    protected System.Web.UI.WebControls.Literal table;
    protected System.Web.UI.WebControls.Button up;
    protected System.Web.UI.WebControls.Button cj;
    protected System.Web.UI.WebControls.Button upfile;
    protected System.Web.UI.WebControls.Button kscj;
    protected System.Web.UI.WebControls.FileUpload fileup;
    protected System.Web.UI.WebControls.Panel one;
    protected System.Web.UI.WebControls.Panel cjml;
    protected System.Web.UI.WebControls.TextBox mc;
}
