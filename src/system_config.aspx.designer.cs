public partial class system_config
{
    protected System.Web.UI.WebControls.TextBox domain;
    protected System.Web.UI.WebControls.TextBox domainall;
    protected System.Web.UI.WebControls.TextBox siteid;
    protected System.Web.UI.WebControls.TextBox ip;
    protected System.Web.UI.WebControls.TextBox test;
    protected System.Web.UI.WebControls.TextBox kj;
    protected System.Web.UI.WebControls.TextBox fy;
    protected System.Web.UI.WebControls.TextBox filesize;
    protected System.Web.UI.WebControls.TextBox gg;
    protected System.Web.UI.WebControls.TextBox shh;
    protected System.Web.UI.WebControls.TextBox md5;
    protected System.Web.UI.WebControls.TextBox gs;
    protected System.Web.UI.WebControls.Button saveconfig;
    protected System.Web.UI.WebControls.Panel con;
    protected System.Web.UI.WebControls.TextBox oldpas;
    protected System.Web.UI.WebControls.TextBox pasone;
    protected System.Web.UI.WebControls.TextBox pastwo;
    protected System.Web.UI.WebControls.Button savepas;
    protected System.Web.UI.WebControls.Panel pas;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
