using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;

public partial class admin_list
{
    protected Literal actionbt;
    protected DropDownList list;
    protected RadioButton one;
    protected RadioButton two;
    protected RadioButton three;
    protected TextBox width;
    protected TextBox height;
    protected TextBox pagesize;
    protected TextBox col;
    protected TextBox titlel;
    protected DropDownList pic;
    protected Image Image1;
    protected Image Image2;
    protected Image Image3;
    protected Image Image4;
    protected Image Image5;
    protected Image Image6;
    protected Image Image7;
    protected CheckBox sortname;
    protected CheckBox admin;
    protected CheckBox number;
    protected DropDownList sj;
    protected DropDownList open;
    protected TextBox style;
    protected TextBox imgstyle;
    protected Button savenews;
    protected Literal js;
    protected Panel newsproduct;
    protected HtmlForm form1;
    protected System.Web.UI.WebControls.DropDownList plzt;
    protected System.Web.UI.WebControls.DropDownList plsz;
}
