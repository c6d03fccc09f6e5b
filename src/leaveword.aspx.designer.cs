public partial class admin_leaveword
{
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.GridView GridView2;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.WebControls.Panel all;
    protected System.Web.UI.WebControls.Literal titlel;
    protected System.Web.UI.WebControls.Literal lycontent;
    protected System.Web.UI.WebControls.Literal sj;
    protected System.Web.UI.WebControls.Literal user;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected System.Web.UI.WebControls.Literal hfsj;
    protected System.Web.UI.WebControls.Literal hfr;
    protected System.Web.UI.WebControls.Literal java;
    protected System.Web.UI.WebControls.Button addhf;
    protected System.Web.UI.WebControls.Panel hf;
    protected System.Web.UI.WebControls.DropDownList niming;
    protected System.Web.UI.WebControls.TextBox pagesize;
    protected System.Web.UI.WebControls.TextBox lytablestyle;
    protected System.Web.UI.WebControls.Button save;
    protected System.Web.UI.WebControls.Panel pz;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
