using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;

public partial class user_user
{
    protected Literal userbt;
    protected TextBox name;
    protected TextBox password;
    protected Label editpassword;
    protected TextBox passwordtwo;
    protected TextBox question;
    protected TextBox result;
    protected TextBox reallyname;
    protected TextBox mail;
    protected DropDownList sex;
    protected TextBox qq;
    protected TextBox msn;
    protected TextBox corporation;
    protected TextBox phone;
    protected TextBox address;
    protected Button reguser;
    protected Button edituser;
    protected Button fhsy;
    protected Panel regedit;
    protected TextBox zhname;
    protected Label zhwtlb;
    protected TextBox zhwt;
    protected Label zhdalb;
    protected TextBox zhda;
    protected Label xmmlb;
    protected TextBox xmm;
    protected Button next;
    protected Button xgpassword;
    protected Panel zhmm;
    protected HtmlForm form1;
}
