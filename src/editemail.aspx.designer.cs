public partial class admin_editemail
{
    protected global::System.Web.UI.WebControls.TextBox fromaddress;
    protected global::System.Web.UI.WebControls.TextBox smtp;
    protected global::System.Web.UI.WebControls.TextBox mailname;
    protected global::System.Web.UI.WebControls.TextBox mailpassword;
    protected global::System.Web.UI.WebControls.DropDownList clientlist;
    protected global::System.Web.UI.WebControls.TextBox toaddress;
    protected global::System.Web.UI.WebControls.TextBox titlel;
    protected global::FredCK.FCKeditorV2.FCKeditor nr;
    protected global::System.Web.UI.WebControls.Literal sj;
    protected global::System.Web.UI.WebControls.Literal editpersonnel;
    protected global::System.Web.UI.WebControls.Button sender;
    protected global::System.Web.UI.WebControls.Button del;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
