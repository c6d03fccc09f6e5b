public partial class admin_from
{
    protected global::System.Web.UI.WebControls.Literal name;
    protected global::System.Web.UI.WebControls.Literal number;
    protected global::System.Web.UI.WebControls.Literal incomeaddress;
    protected global::System.Web.UI.WebControls.Literal incomename;
    protected global::System.Web.UI.WebControls.Literal incomephone;
    protected global::System.Web.UI.WebControls.TextBox explain;
    protected global::System.Web.UI.WebControls.RadioButton no;
    protected global::System.Web.UI.WebControls.RadioButton yes;
    protected global::System.Web.UI.WebControls.Button editfrom;
    protected global::System.Web.UI.WebControls.Panel addedit;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.Literal tj;
    protected global::System.Web.UI.WebControls.Panel all;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
