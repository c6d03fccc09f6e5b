public partial class admin_pic
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Label actionbt;
    protected System.Web.UI.WebControls.CheckBox hot;
    protected System.Web.UI.WebControls.CheckBox commend;
    protected System.Web.UI.WebControls.CheckBox makewater;
    protected System.Web.UI.WebControls.CheckBox scjt;
    protected System.Web.UI.WebControls.DropDownList sort;
    protected System.Web.UI.WebControls.DropDownList color;
    protected System.Web.UI.WebControls.DropDownList font;
    protected System.Web.UI.WebControls.DropDownList sx;
    protected System.Web.UI.WebControls.TextBox titlel;
    protected System.Web.UI.WebControls.TextBox keywords;
    protected System.Web.UI.WebControls.TextBox description;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected System.Web.UI.WebControls.FileUpload filepic;
    protected System.Web.UI.WebControls.Button addpic;
    protected System.Web.UI.WebControls.Button editpic;
    protected System.Web.UI.WebControls.Literal pictable;
    protected System.Web.UI.WebControls.Panel addedit;
    protected System.Web.UI.WebControls.Panel pic;
    protected System.Web.UI.WebControls.TreeView sorttree;
}
