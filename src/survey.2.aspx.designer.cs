public partial class admin_survey
{
    protected System.Web.UI.WebControls.TextBox t;
    protected System.Web.UI.WebControls.TextBox ent;
    protected System.Web.UI.WebControls.TextBox tt;
    protected System.Web.UI.WebControls.TextBox entt;
    protected System.Web.UI.WebControls.TextBox ttt;
    protected System.Web.UI.WebControls.TextBox enttt;
    protected System.Web.UI.WebControls.TextBox tttt;
    protected System.Web.UI.WebControls.TextBox entttt;
    protected System.Web.UI.WebControls.TextBox ttttt;
    protected System.Web.UI.WebControls.TextBox enttttt;
    protected System.Web.UI.WebControls.TextBox tttttt;
    protected System.Web.UI.WebControls.TextBox entttttt;
    protected System.Web.UI.WebControls.Button save;
    protected System.Web.UI.WebControls.Button cs;
    protected System.Web.UI.WebControls.Panel addedit;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
