using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;

public partial class admin_placard
{
    protected System.Web.UI.WebControls.Image Image1;
    protected Literal actionbt;
    protected TextBox titlel;
    protected TextBox entitlel;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected FredCK.FCKeditorV2.FCKeditor encontent;
    protected Button add;
    protected Button edit;
    protected Panel addedit;
    protected GridView GridView1;
    protected Literal tj;
    protected Panel placard;
    protected HtmlForm form1;
    protected System.Web.UI.WebControls.DropDownList kzmb;
}
