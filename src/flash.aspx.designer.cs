public partial class admin_flash
{
    protected global::System.Web.UI.WebControls.Literal actionbt;
    protected global::System.Web.UI.WebControls.TextBox flashname;
    protected global::System.Web.UI.WebControls.TextBox width;
    protected global::System.Web.UI.WebControls.TextBox height;
    protected global::System.Web.UI.WebControls.TextBox imgone;
    protected global::System.Web.UI.WebControls.TextBox titlelone;
    protected global::System.Web.UI.WebControls.TextBox linkone;
    protected global::System.Web.UI.WebControls.TextBox imgtwo;
    protected global::System.Web.UI.WebControls.TextBox titleltwo;
    protected global::System.Web.UI.WebControls.TextBox linktwo;
    protected global::System.Web.UI.WebControls.TextBox imgthree;
    protected global::System.Web.UI.WebControls.TextBox titlelthree;
    protected global::System.Web.UI.WebControls.TextBox linkthree;
    protected global::System.Web.UI.WebControls.TextBox imgfour;
    protected global::System.Web.UI.WebControls.TextBox titlelfour;
    protected global::System.Web.UI.WebControls.TextBox linkfour;
    protected global::System.Web.UI.WebControls.TextBox imgfive;
    protected global::System.Web.UI.WebControls.TextBox titlelfive;
    protected global::System.Web.UI.WebControls.TextBox linkfive;
    protected global::System.Web.UI.WebControls.TextBox imgsix;
    protected global::System.Web.UI.WebControls.TextBox titlelsix;
    protected global::System.Web.UI.WebControls.TextBox linksix;
    protected global::System.Web.UI.WebControls.CheckBox Notitlel;
    protected global::System.Web.UI.WebControls.Button add;
    protected global::System.Web.UI.WebControls.Button edit;
    protected global::System.Web.UI.WebControls.Panel addedit;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.Literal tj;
    protected global::System.Web.UI.WebControls.Panel flash;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
