public partial class adminmain
{
    protected global::System.Web.UI.WebControls.Literal mb;
    protected global::System.Web.UI.WebControls.Literal webname;
    protected global::System.Web.UI.WebControls.Literal webip;
    protected global::System.Web.UI.WebControls.Literal webport;
    protected global::System.Web.UI.WebControls.Literal weblanguage;
    protected global::System.Web.UI.WebControls.Literal webtime;
    protected global::System.Web.UI.WebControls.Literal webnet;
    protected global::System.Web.UI.WebControls.Literal weburl;
    protected global::System.Web.UI.WebControls.Literal xn;
    protected global::System.Web.UI.WebControls.Literal wl;
    protected global::System.Web.UI.WebControls.Literal gettime;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
