public partial class admin_tag
{
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.WebControls.Label actiontag;
    protected System.Web.UI.WebControls.TextBox name;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected System.Web.UI.WebControls.Button addtag;
    protected System.Web.UI.WebControls.Button edittag;
    protected System.Web.UI.WebControls.Panel tag;
    protected System.Web.UI.WebControls.GridView GridView1;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
