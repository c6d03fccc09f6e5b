using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;

public partial class user_buy
{
    protected Literal actionbt;
    protected TextBox name;
    protected TextBox number;
    protected TextBox incomeaddress;
    protected TextBox incomename;
    protected TextBox incomephone;
    protected TextBox explain;
    protected Button add;
    protected Button edit;
    protected Panel addedit;
    protected GridView GridView1;
    protected Literal tj;
    protected Panel all;
    protected HtmlForm form1;
}
