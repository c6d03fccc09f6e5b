/// <summary>
/// Guards an admin page by session and offers two database actions: deleting picture rows listed as
/// comma-separated ids, and running the text of a box as a statement through the shared database
/// helper.
/// </summary>
public class DatabaseAdminPage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.TextBox PicIdsBox;
    protected System.Web.UI.WebControls.Button DeletePicButton;
    protected System.Web.UI.WebControls.TextBox SqlTextBox;
    protected System.Web.UI.WebControls.Button ExecuteSqlButton;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.Profile.DefaultProfile Profile {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected System.Web.HttpApplication ApplicationInstance {
        get { return this.Context.ApplicationInstance; }
    }
    /// <summary>
    /// Runs before either click handler; without a session "admin" value it writes an alert and
    /// redirect script, and Response.End stops the request so no handler runs.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
        if (Session["admin"] == null) {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
    }
    protected void DeletePicButton_Click(object sender, System.EventArgs e) {
        string text= this.PicIdsBox.Text;
         char[] para= {','};
        // Example: "3,,x, 7" gives four parts; the empty one is skipped, "x" fails TryParse, and
        // rows 3 and 7 are deleted with one alert each.
        string[] results= text.Split(para);
         for (int i = 0; i < results.Length; i++) {
             if (results[i].ToString() != "") {
                 int id;
                 if (int.TryParse(results[i], out id)) {
                     // Only values that parse as integers reach the statement, so the id is
                     // concatenated as a number.
                     string sql= "delete from pic where id=" + id + "";
                     this.db.executesql(sql);
                     Response.Write("<script>alert('删除成功！')</script>");
                 }
             }
        }
    }
    protected void ExecuteSqlButton_Click(object sender, System.EventArgs e) {
        this.db.executesql(this.SqlTextBox.Text);
        Response.Write("<script>alert('执行完成！')</script>");
    }
    private valtaria.database db= new valtaria.database();
    /// <summary>
    /// Read when the page object is constructed; if the SQL app setting is absent, ToString throws
    /// before any handler runs.
    /// </summary>
    public string conn= System.Configuration.ConfigurationManager.AppSettings["SQL"].ToString();
}
