public partial class PicDownloadPage
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.DropDownList sort;
    protected System.Web.UI.WebControls.DropDownList SizeDropDown;
    protected System.Web.UI.WebControls.Literal DownloadList;
}
