public partial class user_leaveword
{
    protected global::System.Web.UI.WebControls.TextBox titlel;
    protected global::FredCK.FCKeditorV2.FCKeditor content;
    protected global::System.Web.UI.WebControls.Button add;
    protected global::System.Web.UI.WebControls.Button edit;
    protected global::System.Web.UI.WebControls.Panel addedit;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.Literal tj;
    protected global::System.Web.UI.WebControls.Panel allleaveword;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
