public partial class admin_down
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.WebControls.Image Image1;
    protected global::System.Web.UI.WebControls.Label actionbt;
    protected global::System.Web.UI.WebControls.CheckBox hot;
    protected global::System.Web.UI.WebControls.CheckBox commend;
    protected global::System.Web.UI.WebControls.DropDownList sort;
    protected global::System.Web.UI.WebControls.TextBox name;
    protected global::System.Web.UI.WebControls.TextBox enname;
    protected global::System.Web.UI.WebControls.TextBox keywords;
    protected global::System.Web.UI.WebControls.TextBox enkeywords;
    protected global::System.Web.UI.WebControls.TextBox description;
    protected global::System.Web.UI.WebControls.TextBox endescription;
    protected global::System.Web.UI.WebControls.TextBox banben;
    protected global::System.Web.UI.WebControls.TextBox enbanben;
    protected global::System.Web.UI.WebControls.TextBox daxiao;
    protected global::System.Web.UI.WebControls.TextBox endaxiao;
    protected global::System.Web.UI.WebControls.TextBox pingtai;
    protected global::System.Web.UI.WebControls.TextBox enpingtai;
    protected global::System.Web.UI.WebControls.TextBox language;
    protected global::System.Web.UI.WebControls.TextBox enlanguage;
    protected global::System.Web.UI.WebControls.FileUpload file;
    protected global::System.Web.UI.WebControls.Literal gs;
    protected global::FredCK.FCKeditorV2.FCKeditor content;
    protected global::FredCK.FCKeditorV2.FCKeditor encontent;
    protected global::System.Web.UI.WebControls.FileUpload filepic;
    protected global::System.Web.UI.WebControls.Button adddown;
    protected global::System.Web.UI.WebControls.Button editdown;
    protected global::System.Web.UI.WebControls.Literal javaaction;
    protected global::System.Web.UI.WebControls.Panel addedit;
    protected global::System.Web.UI.WebControls.TreeView sorttree;
    protected global::System.Web.UI.WebControls.Literal downtable;
    protected global::System.Web.UI.WebControls.Button zk;
    protected global::System.Web.UI.WebControls.Button ss;
    protected global::System.Web.UI.WebControls.Panel down;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
