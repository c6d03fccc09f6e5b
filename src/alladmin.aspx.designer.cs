public partial class admin_alladmin
{
    protected System.Web.UI.WebControls.Literal actionbt;
    protected System.Web.UI.WebControls.TextBox name;
    protected System.Web.UI.WebControls.TextBox password;
    protected System.Web.UI.WebControls.Literal explain;
    protected System.Web.UI.WebControls.TextBox passwordtwo;
    protected System.Web.UI.WebControls.CheckBox configure;
    protected System.Web.UI.WebControls.CheckBox news;
    protected System.Web.UI.WebControls.CheckBox product;
    protected System.Web.UI.WebControls.CheckBox down;
    protected System.Web.UI.WebControls.CheckBox job;
    protected System.Web.UI.WebControls.CheckBox buy;
    protected System.Web.UI.WebControls.CheckBox leaveword;
    protected System.Web.UI.WebControls.CheckBox message;
    protected System.Web.UI.WebControls.CheckBox user;
    protected System.Web.UI.WebControls.CheckBox admingl;
    protected System.Web.UI.WebControls.CheckBox mail;
    protected System.Web.UI.WebControls.CheckBox templet;
    protected System.Web.UI.WebControls.CheckBox data;
    protected System.Web.UI.WebControls.CheckBox flash;
    protected System.Web.UI.WebControls.CheckBox tag;
    protected System.Web.UI.WebControls.Button add;
    protected System.Web.UI.WebControls.Button edit;
    protected System.Web.UI.WebControls.Panel addedit;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.WebControls.Panel alladmin;
    protected System.Web.UI.WebControls.TextBox editname;
    protected System.Web.UI.WebControls.TextBox newpassword;
    protected System.Web.UI.WebControls.TextBox newpasswordtwo;
    protected System.Web.UI.WebControls.Button editpasswordtwo;
    protected System.Web.UI.WebControls.Panel editpassword;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
