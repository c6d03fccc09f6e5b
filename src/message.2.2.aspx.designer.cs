public partial class user_message
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Panel addedit;
    protected System.Web.UI.WebControls.Panel all;
    protected System.Web.UI.WebControls.Button send;
    protected System.Web.UI.WebControls.Button edit;
    protected System.Web.UI.WebControls.Literal acbt;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.WebControls.TextBox titlel;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected System.Web.UI.WebControls.DropDownList sjr;
    protected System.Web.UI.WebControls.GridView GridView1;
}
