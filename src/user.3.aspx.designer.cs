public partial class admin_user
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Panel addedituser;
    protected System.Web.UI.WebControls.Panel user;
    protected System.Web.UI.WebControls.Panel sort;
    protected System.Web.UI.WebControls.Panel addeditsort;
    protected System.Web.UI.WebControls.Label editpassword;
    protected System.Web.UI.WebControls.Button adduser;
    protected System.Web.UI.WebControls.Button edituser;
    protected System.Web.UI.WebControls.Button addsort;
    protected System.Web.UI.WebControls.Button editsort;
    protected System.Web.UI.WebControls.Literal actionbt;
    protected System.Web.UI.WebControls.Literal actionbttwo;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.WebControls.Literal tjtwo;
    protected System.Web.UI.WebControls.TextBox name;
    protected System.Web.UI.WebControls.TextBox password;
    protected System.Web.UI.WebControls.TextBox passwordtwo;
    protected System.Web.UI.WebControls.TextBox question;
    protected System.Web.UI.WebControls.TextBox result;
    protected System.Web.UI.WebControls.TextBox reallyname;
    protected System.Web.UI.WebControls.TextBox mail;
    protected System.Web.UI.WebControls.TextBox qq;
    protected System.Web.UI.WebControls.TextBox msn;
    protected System.Web.UI.WebControls.TextBox corporation;
    protected System.Web.UI.WebControls.TextBox phone;
    protected System.Web.UI.WebControls.TextBox address;
    protected System.Web.UI.WebControls.TextBox sortname;
    protected System.Web.UI.WebControls.TextBox sortexplain;
    protected System.Web.UI.WebControls.DropDownList selectsort;
    protected System.Web.UI.WebControls.DropDownList sex;
    protected System.Web.UI.WebControls.DropDownList qx;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.GridView GridView2;
}
