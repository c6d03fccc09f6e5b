public partial class user_job
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Literal actionbt;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.WebControls.Panel addedit;
    protected System.Web.UI.WebControls.Panel alljob;
    protected System.Web.UI.WebControls.Button add;
    protected System.Web.UI.WebControls.Button edit;
    protected System.Web.UI.WebControls.DropDownList sort;
    protected System.Web.UI.WebControls.DropDownList sex;
    protected System.Web.UI.WebControls.DropDownList matrimony;
    protected System.Web.UI.WebControls.TextBox name;
    protected System.Web.UI.WebControls.TextBox age;
    protected System.Web.UI.WebControls.TextBox Date;
    protected System.Web.UI.WebControls.TextBox nationality;
    protected System.Web.UI.WebControls.TextBox height;
    protected System.Web.UI.WebControls.TextBox hukou;
    protected System.Web.UI.WebControls.TextBox xueli;
    protected System.Web.UI.WebControls.TextBox school;
    protected System.Web.UI.WebControls.TextBox zhuanye;
    protected System.Web.UI.WebControls.TextBox computer;
    protected System.Web.UI.WebControls.TextBox phone;
    protected System.Web.UI.WebControls.TextBox mail;
    protected System.Web.UI.WebControls.TextBox qq;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected System.Web.UI.WebControls.GridView GridView1;
}
