public partial class admin_menu
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Panel addedit;
    protected System.Web.UI.WebControls.Button add;
    protected System.Web.UI.WebControls.Button edit;
    protected System.Web.UI.WebControls.Button sx;
    protected System.Web.UI.WebControls.Literal actionbt;
    protected System.Web.UI.WebControls.Literal menu;
    protected System.Web.UI.WebControls.DropDownList sort;
    protected System.Web.UI.WebControls.DropDownList ct;
    protected System.Web.UI.WebControls.TextBox name;
    protected System.Web.UI.WebControls.TextBox enname;
    protected System.Web.UI.WebControls.TextBox url;
    protected System.Web.UI.WebControls.TextBox cnhtmlurl;
    protected System.Web.UI.WebControls.TextBox enhtmlurl;
    protected System.Web.UI.WebControls.TextBox ft;
}
