public partial class admin_kztemplet
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Panel onlinetemplet;
    protected System.Web.UI.WebControls.Panel all;
    protected System.Web.UI.WebControls.Panel ac;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected System.Web.UI.WebControls.Button add;
    protected System.Web.UI.WebControls.Button edit;
    protected System.Web.UI.WebControls.Button onedit;
    protected System.Web.UI.WebControls.Literal acbt;
    protected System.Web.UI.WebControls.Literal tj;
    protected System.Web.UI.WebControls.TextBox name;
    protected System.Web.UI.WebControls.TextBox url;
    protected System.Web.UI.WebControls.GridView GridView1;
}
