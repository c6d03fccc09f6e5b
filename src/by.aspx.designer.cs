public partial class admin_by
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.WebControls.Literal name;
    protected System.Web.UI.WebControls.Literal number;
    protected System.Web.UI.WebControls.Literal incomeaddress;
    protected System.Web.UI.WebControls.Literal incomename;
    protected System.Web.UI.WebControls.Literal incomephone;
    protected System.Web.UI.WebControls.TextBox explain;
    protected System.Web.UI.WebControls.RadioButton no;
    protected System.Web.UI.WebControls.RadioButton yes;
    protected System.Web.UI.WebControls.Button editfrom;
    protected System.Web.UI.WebControls.Panel addedit;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.WebControls.Panel all;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
