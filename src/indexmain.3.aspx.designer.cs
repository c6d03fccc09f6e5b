using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;

public partial class user_indexmain
{
    protected Literal ip;
    protected Literal sj;
    protected Literal name;
    protected Literal reallyname;
    protected Literal mail;
    protected Literal sex;
    protected Literal qq;
    protected Literal msn;
    protected Literal corporation;
    protected Literal phone;
    protected Literal address;
    protected HtmlForm form1;
    protected System.Web.UI.WebControls.DropDownList qx;
}
