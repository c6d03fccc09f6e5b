using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;

public partial class admin_news
{
    protected Image Image1;
    protected Label actionbt;
    protected CheckBox hot;
    protected CheckBox commend;
    protected DropDownList sort;
    protected TextBox titlel;
    protected DropDownList color;
    protected DropDownList font;
    protected TextBox entitlel;
    protected TextBox keywords;
    protected TextBox enkeywords;
    protected TextBox description;
    protected TextBox endescription;
    protected FCKeditor content;
    protected FCKeditor encontent;
    protected FileUpload filepic;
    protected CheckBox makewater;
    protected Button addnews;
    protected Button editnews;
    protected Literal javaaction;
    protected Panel addedit;
    protected TreeView sorttree;
    protected Literal newstable;
    protected Button zk;
    protected Button ss;
    protected Panel news;
    protected HtmlForm form1;
    protected System.Web.UI.WebControls.Literal sortts;
    protected System.Web.UI.WebControls.CheckBox html;
    protected System.Web.UI.WebControls.TextBox yxpx;
    protected System.Web.UI.WebControls.DropDownList kzmb;
}
