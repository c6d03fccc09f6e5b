/// <summary>
/// Builds static copies of the site's dynamic pages: each copy comes from requesting a page over
/// HTTP with extra query flags and saving the response body to a file. ReadConfig loads the output
/// directory and file extension from a comma-separated database row on every request, and every
/// generator and SaveConfigButton_Click depend on those fields. Page_Load either reveals the panel
/// chosen by the action parameter or, given only an id, regenerates one picture page, the main list
/// and the home page. The buttons regenerate the home page, all list pages, or every picture page,
/// writing progress scripts as they go.
/// </summary>
public class admin_html : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Button GenerateIndexButton;
    protected System.Web.UI.WebControls.Panel IndexPanel;
    protected System.Web.UI.WebControls.Button GenerateSortsButton;
    protected System.Web.UI.WebControls.Panel SortsPanel;
    protected System.Web.UI.WebControls.Button GenerateArticlesButton;
    protected System.Web.UI.WebControls.Panel ArticlesPanel;
    protected System.Web.UI.WebControls.TextBox CategoryDirBox;
    protected System.Web.UI.WebControls.TextBox FileExtensionBox;
    protected System.Web.UI.WebControls.Button SaveConfigButton;
    protected System.Web.UI.WebControls.Panel ConfigPanel;
    protected System.Web.UI.WebControls.Panel Panel4;
    protected System.Web.UI.WebControls.Panel Panel5;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// Response.End stops the request; the return also keeps ReadConfig and the panel logic from
    /// running after it.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
        if (Session["admin"] == null) {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
            return;
        }
        // Must run on every request, postbacks included, because click handlers run after
        // Page_Load and read CategoryDir, FileExtension and HtmlValues.
        ReadConfig();
        if (Request["action"] == "sy") {
            IndexPanel.Visible = true;
        }
        if (Request["action"] == "lb") {
            SortsPanel.Visible = true;
        }
        if (Request["action"] == "wz") {
            ArticlesPanel.Visible = true;
        }
        if (Request["action"] == "pz") {
            ConfigPanel.Visible = true;
            // Filling only a blank box keeps values posted back with SaveConfigButton from being
            // replaced by the stored ones before the click handler reads them.
            if (CategoryDirBox.Text.Trim() == "") {
                CategoryDirBox.Text = CategoryDir;
                FileExtensionBox.Text = FileExtension;
            }
        }
        int picId;
        // Taken only when no action is given and id parses as an integer, so the id enters paths
        // and URLs as a number.
        if (Request["action"] == null && Request["id"] != null && int.TryParse(Request["id"], out picId)) {
            Response.Write("<script>document.write('<table align=\"center\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;Font-weight:bold;color:#FF0000;\"><tr><td>正在生成，请勿刷新本页面.....</td></tr></table>')</script>\n");
            // Flushing sends the progress message to the browser before the slow generation
            // requests start.
            Response.Flush();
            // Every URL passed to GenerateStaticPage ends in "&" or "?" because that method
            // appends its own query pairs.
            string url= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?id=" + picId + "&";
            // Example: with CategoryDir "pics" and FileExtension ".html", id 12 gives
            // "../pics/12.html", resolved by Server.MapPath one directory above this page's
            // folder.
            string mc= "../" + CategoryDir + "/" + picId + "" + FileExtension;
            GenerateStaticPage(url, mc);
            Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>生成文章成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/" + picId + "" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/" + picId + "" + FileExtension + "</a></td></tr></table>')</script>\n");
            Response.Flush();
            string url2= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?";
            // The main list page is always saved as pic plus the extension under CategoryDir.
            string mc2= "../" + CategoryDir + "/pic" + FileExtension;
            GenerateStaticPage(url2, mc2);
            Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>生成主分类成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/pic" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/pic" + FileExtension + "</a></td></tr></table>')</script>\n");
            Response.Flush();
            string url3= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/default.aspx?";
            // "index" is a sentinel that GenerateStaticPage writes to ../index plus the extension
            // instead of mapping it as a path.
            string mc3= "index";
            GenerateStaticPage(url3, mc3);
            Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>首页生成成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/index" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/index" + FileExtension + "</a></td></tr></table>')</script>\n");
            Response.Flush();
            Response.Write("<script>document.write('<table align=\"center;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;Font-weight:bold;\"><tr ><td><a href=\"pic.aspx?action=pic\">返回上一页</a></td></tr></table>')</script>\n");
            Response.Flush();
        }
    }
    protected void GenerateIndexButton_Click(object sender, System.EventArgs e) {
        Response.Write("<script>document.write('<table align=\"center\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;Font-weight:bold;color:#FF0000;\"><tr><td>正在生成，请勿刷新本页面.....</td></tr></table>')</script>\n");
        Response.Flush();
        this.IndexPanel.Visible = false;
        // Authority keeps a non-default port, unlike the Host used by the other generators.
        string url= "http://" + System.Web.HttpContext.Current.Request.Url.Authority + "/default.aspx?";
        string mc= "index";
        GenerateStaticPage(url, mc);
        Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>首页生成成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Authority + "/index" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Authority + "/index" + FileExtension + "</a></td></tr></table>')</script>\n");
        Response.Write("<script>document.write('<table align=\"center;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;Font-weight:bold;\"><tr ><td><a href=\"html.aspx?action=sy\">返回上一页</a></td></tr></table>')</script>\n");
        Response.Flush();
    }
    /// <summary>
    /// Fetches url with html=yes, ml and kzm appended and saves the whole body, replacing any
    /// existing file. The response is decoded as UTF-8, then written as UTF-8 for the "index"
    /// sentinel and as GB2312 for every other path.
    /// </summary>
    protected void GenerateStaticPage(string url, string mc) {
        // Creates the CategoryDir folder so the StreamWriter for a mapped mc path finds its
        // directory.
        if (System.IO.Directory.Exists(Server.MapPath("../" + CategoryDir + "/")) == false) {
            System.IO.Directory.CreateDirectory(Server.MapPath("../" + CategoryDir + "/"));
        }
        System.Net.WebRequest wRequest = System.Net.WebRequest.Create(url + "html=yes&ml=" + CategoryDir + "&kzm=" + FileExtension + "");
        // GetResponse throws WebException on a failed or error-status response, and then no file
        // is written.
        System.IO.Stream str = wRequest.GetResponse().GetResponseStream();
         System.IO.StreamReader sr= new System.IO.StreamReader(str, System.Text.Encoding.GetEncoding("utf-8"));
         System.IO.StreamWriter sw;
        if (mc == "index") {
            sw = new System.IO.StreamWriter(Server.MapPath("../index" + FileExtension + ""), false, System.Text.Encoding.GetEncoding("utf-8"));
        } else {
            sw = new System.IO.StreamWriter(Server.MapPath(mc), false, System.Text.Encoding.GetEncoding("gb2312"));
        }
        sw.Write(sr.ReadToEnd());
        str.Close();
        str.Dispose();
        sr.Close();
        sr.Dispose();
        sw.Close();
        sw.Dispose();
    }
    /// <summary>
    /// Reads the data row named html; its values column is a comma list where index 1 is the
    /// extension and index 2 the directory. Example: "x,.html,pics" gives FileExtension ".html" and
    /// CategoryDir "pics". With no matching row the column access after a false Read throws, and
    /// fewer than three fields throws IndexOutOfRangeException.
    /// </summary>
    protected void ReadConfig() {
        string sql= "select * from data where name='html'";
         System.Data.OleDb.OleDbDataReader dr= db.readsql(sql);
        dr.Read();
        char[] delimiter= {','};
        HtmlValues = dr["values"].ToString().Split(delimiter);
        CategoryDir = HtmlValues[2];
        FileExtension = HtmlValues[1];
        dr.Close();
    }
    protected void GenerateSortsButton_Click(object sender, System.EventArgs e) {
        this.SortsPanel.Visible = false;
        Response.Write("<script>document.write('<table align=\"center\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;Font-weight:bold;color:#FF0000;\"><tr><td>正在生成，请勿刷新本页面.....</td></tr></table>')</script>\n");
        Response.Flush();
         // The unparameterised list page is fetched only to learn its page count; this body is not
         // saved.
         System.Net.WebRequest wRequest= System.Net.WebRequest.Create("http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx");
         System.IO.Stream str= wRequest.GetResponse().GetResponseStream();
         System.IO.StreamReader sr= new System.IO.StreamReader(str, System.Text.Encoding.GetEncoding("utf-8"));
         string text= sr.ReadToEnd();
         string zym= "";
        // Without the page-count marker only the first list page, pic plus the extension, is
        // written.
        if (text.IndexOf("页数：") == -1) {
            zym = "0";
            string url= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?";
            string mc= "../" + CategoryDir + "/pic" + FileExtension;
            GenerateStaticPage(url, mc);
            Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>生成主分类成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/pic" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/pic" + FileExtension + "</a></td></tr></table>')</script>\n");
            Response.Flush();
        } else {
            string url2= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?";
            string mc2= "../" + CategoryDir + "/pic" + FileExtension;
            GenerateStaticPage(url2, mc2);
            Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>生成主分类成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/pic" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/pic" + FileExtension + "</a></td></tr></table>')</script>\n");
            Response.Flush();
            // Takes the text from 页数： up to 个分页 and strips the first marker. Example: "页数：3个分页"
            // gives "3", so the loop writes picpage1 to picpage3. A missing 个分页 makes the length
            // negative and Substring throws; non-numeric text makes int.Parse throw.
            zym = text.Substring(text.IndexOf("页数："), text.IndexOf("个分页") - text.IndexOf("页数：")).Replace("页数：", "");
            int i2= 1;
             // i only counts iterations, while i2 carries the 1-based page number used in URLs and
             // file names.
             for (int i = 0; i < int.Parse(zym); i++) {
                 string url3= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?&page=" + i2 + "&";
                 string mc3= "../" + CategoryDir + "/picpage" + i2 + "" + FileExtension;
                GenerateStaticPage(url3, mc3);
                Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>生成主分类分页成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/picpage" + i2 + "" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/picpage" + i2 + "" + FileExtension + "</a></td></tr></table>')</script>\n");
                Response.Flush();
                i2 = i2 + 1;
            }
        }
        // /分页结束 
        str.Close();
        str.Dispose();
        sr.Close();
        sr.Dispose();
        // 分类开始 
         string sql= "select * from picsort order by id desc";
         System.Data.OleDb.OleDbDataReader dr= db.readsql(sql);
        // The reader stays open across all the HTTP requests and file writes made for each row.
        while (dr.Read()) {
             // This request is only read for the marker; the saved copy comes from url4 or url5,
             // which end in "&".
             System.Net.WebRequest wRequest2= System.Net.WebRequest.Create("http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?sortid=" + dr["id"].ToString() + "");
             System.IO.Stream str2= wRequest2.GetResponse().GetResponseStream();
             System.IO.StreamReader sr2= new System.IO.StreamReader(str2, System.Text.Encoding.GetEncoding("utf-8"));
             string text2= sr2.ReadToEnd();
             string zym2= "";
            if (text2.IndexOf("页数：") == -1) {
                zym2 = "0";
                string url4= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?sortid=" + dr["id"].ToString() + "&";
                string mc4= "../" + CategoryDir + "/sort" + dr["id"].ToString() + "" + FileExtension;
                GenerateStaticPage(url4, mc4);
                Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>生成分类成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/sort" + dr["id"].ToString() + "" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/sort" + dr["id"].ToString() + "" + FileExtension + "</a></td></tr></table>')</script>\n");
                Response.Flush();
            } else {
                string url5= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?sortid=" + dr["id"].ToString() + "&";
                string mc5= "../" + CategoryDir + "/sort" + dr["id"].ToString() + "" + FileExtension;
                GenerateStaticPage(url5, mc5);
                Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>生成分类成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/sort" + dr["id"].ToString() + "" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/sort" + dr["id"].ToString() + "" + FileExtension + "</a></td></tr></table>')</script>\n");
                Response.Flush();
                zym2 = text2.Substring(text2.IndexOf("页数："), text2.IndexOf("个分页") - text2.IndexOf("页数：")).Replace("页数：", "");
                int i24= 1;
                 for (int i2 = 0; i2 < int.Parse(zym2); i2++) {
                     string url6= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?sortid=" + dr["id"].ToString() + "&page=" + i24 + "&";
                     string mc6= "../" + CategoryDir + "/sort" + dr["id"].ToString() + "page" + i24 + "" + FileExtension;
                    GenerateStaticPage(url6, mc6);
                    Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>生成分页成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/sort" + dr["id"].ToString() + "page" + i24 + "" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/sort" + dr["id"].ToString() + "page" + i24 + "" + FileExtension + "</a></td></tr></table>')</script>\n");
                    Response.Flush();
                    i24 = i24 + 1;
                }
            }
            // Closed per category so each probe response is released before the next row is read.
            str2.Close();
            str2.Dispose();
            sr2.Close();
            sr2.Dispose();
        }
        dr.Close();
        Response.Write("<script>document.write('<table align=\"center;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;Font-weight:bold;\"><tr ><td><a href=\"html.aspx?action=lb\">返回上一页</a></td></tr></table>')</script>\n");
        Response.Flush();
    }
    protected void GenerateArticlesButton_Click(object sender, System.EventArgs e) {
        this.ArticlesPanel.Visible = false;
        Response.Write("<script>document.write('<table align=\"center\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;Font-weight:bold;color:#FF0000;\"><tr><td>正在生成，请勿刷新本页面.....</td></tr></table>')</script>\n");
        Response.Flush();
         // Every picture row is regenerated, newest id first, into CategoryDir under a file named
         // by its id.
         string sql= "select id from pic order by id desc";
         System.Data.OleDb.OleDbDataReader dr= db.readsql(sql);
        while (dr.Read()) {
             string url= "http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/pic.aspx?id=" + dr["id"].ToString() + "&";
             string mc= "../" + CategoryDir + "/" + dr["id"].ToString() + "" + FileExtension;
            GenerateStaticPage(url, mc);
            Response.Write("<script>document.write('<table align=\"left;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;\"><tr style=\"align=\"center\"><td>生成分页成功：</td><td><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/" + dr["id"].ToString() + "" + FileExtension + "\" target=\"_blank\">http://" + System.Web.HttpContext.Current.Request.Url.Host.ToString() + "/" + CategoryDir + "/" + dr["id"].ToString() + "" + FileExtension + "</a></td></tr></table>')</script>\n");
            Response.Flush();
        }
        dr.Close();
        Response.Write("<script>document.write('<table align=\"center;\" class=\"sc\" cellpadding=\"3\" cellspacing=\"1\" border=\"0\" style=\"Font-size:12px;color:#FF0000;Font-weight:bold;\"><tr ><td><a href=\"html.aspx?action=wz\">返回上一页</a></td></tr></table>')</script>\n");
        Response.Flush();
    }
    protected void SaveConfigButton_Click(object sender, System.EventArgs e) {
         // Only fields 1 and 2 change; the other fields loaded by ReadConfig during this request's
         // Page_Load are joined back unchanged.
         HtmlValues[1] = FileExtensionBox.Text.Trim(); HtmlValues[2] = CategoryDirBox.Text.Trim();
         string ys= string.Join(",", HtmlValues);
         // Doubling single quotes keeps the joined text inside the SQL string literal.
         string sql= "update data set [values]='" + ys.Replace("'", "''") + "' where name='html'";
        db.executesql(sql);
        Response.Write("<script>alert('保存成功！')</script>");
        // The redirect is a fresh request with blank boxes, so Page_Load fills them from the newly
        // stored values.
        Response.Write("<script>location.href='html.aspx?action=pz'</script>");
    }
    protected System.Web.Profile.DefaultProfile Profile {
        // Typed shortcut to the request's profile; the cast throws InvalidCastException if
        // Context.Profile is not a DefaultProfile.
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected System.Web.HttpApplication ApplicationInstance {
        get { return this.Context.ApplicationInstance; }
    }
    private valtaria.database db= new valtaria.database();
    public string CategoryDir= "";
    public string FileExtension= "";
    /// <summary>
    /// Filled by ReadConfig and written back whole by SaveConfigButton_Click, so its field order
    /// must match the stored row.
    /// </summary>
    public string[] HtmlValues;
}
