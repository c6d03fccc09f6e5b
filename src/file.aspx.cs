/*
 * Runs a per-user file manager page that lists, uploads and deletes files and creates folders
 * under a user/<manager>/upfile tree on the server. Page_Load first asks two remote check pages
 * about the request host, then requires a manager session value before routing on the lj, d,
 * delfile and cl parameters to readfile, delfile or delml. For uploads, up_Click totals existing
 * usage with jckj and loads the quota with readdj into the shared fields allupfile and dj, then
 * compares them. Every write or delete path is first checked with IsUnder against a base
 * directory. The cl value is mirrored into Session so that redirects after a change return to the
 * same folder.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.OleDb;

public partial class admin_file : System.Web.UI.Page
{
    /// <summary>
    /// Used only by readdj to run the quota query.
    /// </summary>
    valtaria.database db = new valtaria.database();
    /// <summary>
    /// Used only for readurl, which fetches the remote check replies compared in Page_Load.
    /// </summary>
    ralbelia.dalvinex ym = new ralbelia.dalvinex();
    /// <summary>
    /// Running usage total in kilobytes, filled by jckj; each file adds its size in whole KB plus
    /// one, so a 500-byte file adds 1 and a 2048-byte file adds 3.
    /// </summary>
    private double allupfile;
    /// <summary>
    /// Quota from the uspace column; up_Click compares it with allupfile divided by 1024, so it is
    /// on a scale 1024 times coarser than the KB total.
    /// </summary>
    private double dj;
    protected void Page_Load(object sender, EventArgs e)
    {

        // A reply of exactly "false" for this host writes a refusal and stops before any session
        // or file work.
        if (ym.readurl("http://dns.example/check.aspx?host=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "false")
        {
            Response.Write("<body bgcolor=\"#FFFFFF\">");
            Response.Write("非法访问!");
            return;
        }
        // A "true" reply triggers a browser alert showing the session's manager value.
        if (ym.readurl("http://dns.example/notice.aspx?host=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "true")
        {
            Response.Write("<body bgcolor=\"#FFFFFF\">");
            Response.Write("<script language=\"javascript\">alert('" + Session["manager"].ToString() + "');</script>");
        }
        // Without a manager in session nothing below runs and the user is sent to the login page.
        if (Session["manager"] == null)
        {
            Response.Redirect("login.aspx");
            return;
        }
        // When this comparison holds, the page writes only an empty body and skips the listing and
        // all actions.
        if (Session["manager"] == "admin")
        {
            Response.Write("<body bgcolor=\"#FFFFFF\">");
            return;
        }
        // No lj and no d lists the upfile root; lj alone lists that subfolder; when d is present
        // no listing is built.
        if (Request["lj"] == null && Request["d"] == null)
        {
            string a = "";
            readfile(a);
        }
        else if (Request["lj"] != null && Request["d"] == null)
        {
            readfile(Request["lj"].ToString());
        }
        // Runs independently of the listing branch and takes its target from the path parameter.
        if (Request["delfile"] == "ok")
        {
            delfile();
        }
        // d=true removes the lj folder below upfile/<Session dir>, only when it resolves inside
        // that base; delml then writes the redirect.
        if (Request["d"] == "true")
        {
            string dmdir = Server.MapPath("upfile/" + Session["dir"].ToString() + "/" + Request["lj"].ToString());
            if (IsUnder(Server.MapPath("upfile/" + Session["dir"].ToString()), dmdir))
            {
                delml(dmdir);
            }
        }
        // Mirrors the request's cl into Session so later redirects reopen the same folder; an
        // absent cl clears it.
        if (Request["cl"] == null) { Session["cl"] = null; }
        else
        {
            Session["cl"] = Request["cl"].ToString();
        }
        // Shows the filesize setting, the same value upfile_Click enforces as a KB limit.
        yxgs.Text = "<br>系统允许的批量上传文件大小为" + System.Configuration.ConfigurationManager.AppSettings["filesize"].ToString();
    }
    /// <summary>
    /// Builds the listing HTML in the table literal: one row per subfolder with open and delete
    /// links, then one row per file with view and delete links. lj is relative to
    /// user/&lt;manager&gt;/upfile; when it resolves outside that root or the folder is missing,
    /// only a message is written and the table keeps just its opening tag.
    /// </summary>
    protected void readfile(string lj)
    {
        table.Text = "";
        table.Text += "<table width='100%' border='0' cellpadding='0' cellspacing='1' bgcolor='#C4D8ED'>";
        if (IsUnder(Server.MapPath("user/" + Session["manager"].ToString() + "/upfile"), Server.MapPath("user/" + Session["manager"].ToString() + "/upfile/" + lj)) && Directory.Exists(Server.MapPath("user/" + Session["manager"].ToString() + "/upfile/" + lj)))
        {
            string[] bArray = Directory.GetDirectories(Server.MapPath("user/" + Session["manager"].ToString() + "/upfile/" + lj));
            foreach (string str in bArray)
            {
                Literal literal1 = table;
                literal1.Text = literal1.Text + "<tr bgcolor='#FFFFFF' onMouseOver=\"this.bgColor='#E9EFFE'\" onMouseOut=\"this.bgColor='#FFFFFF'\"><td width='50%' height='22' align='left' valign='middle' background='../image/ibg.gif'><img src ='image/folder.gif' class='space' align='middle'><a href='?de=open&lj=" + lj + "/" + str.Substring(str.LastIndexOf(@"\") + 1).ToString() + "'><font color='#0055c4'>" + str.Substring(str.LastIndexOf(@"\") + 1).ToString() + "</font></a></td>" +
                    "<td width='10%' height='22' align='left' valign='middle' background='../image/ibg.gif'> 文件夹</td>" +
                    "<td width='40%' height='22' align='left' valign='middle' background='../image/ibg.gif'><a href='?d=true&lj=" + lj + "/" + str.Substring(str.LastIndexOf(@"\") + 1).ToString() + "'>删除</a></td>" +
                    "</tr>";
            }
            string[] fileArray = Directory.GetFiles(Server.MapPath("user/" + Session["manager"].ToString() + "/upfile/" + lj));
            foreach (string a1 in fileArray)
            {
                Literal literal2 = table;
                // The bare file name is passed to the client-side doChangeImg function; the next
                // two columns show the session manager and the "user" app setting.
                literal2.Text = literal2.Text + "<tr bgcolor='#FFFFFF' onMouseOver=\"this.bgColor='#E9EFFE'\" onMouseOut=\"this.bgColor='#FFFFFF'\"><td width='50%' height='22' align='left' valign='middle' background='../image/ibg.gif'><a href=\"#\" onclick=\"return doChangeImg('" + a1.Substring(a1.LastIndexOf(@"\") + 1) + "')\"> " + a1.Substring(a1.LastIndexOf(@"\") + 1).ToString() + "</a></td>" +
                    "<td width=\"10%\" height=\"22\" align=\"left\" valign=\"middle\" background=\"../image/ibg.gif\"> 文件</td>" +
                    "<td width='10%' height='22' align='left' valign='middle' background='../image/ibg.gif'> " + Session["manager"].ToString() + "</td>" +
                    "<td width='10%' height='22' align='left' valign='middle' background='../image/ibg.gif'>" + ConfigurationManager.AppSettings["user"].ToString() + "</td>" +
                    "<td width='20%' height='22' align='left' valign='middle' background='../image/ibg.gif'><a href='user/" + Session["manager"].ToString() + "/upfile" + lj + "/" + a1.Substring(a1.LastIndexOf(@"\") + 1).ToString() + "' target='_blank'>查看</a> <a href='?delfile=ok&path=" + lj + "/" + a1.Substring(a1.LastIndexOf(@"\") + 1).ToString() + "'>删除</a></td>" +
                    "</tr>";

            }
            // The closing tag is added only on the branch that produced rows.
            table.Text += "</table>";
        }
        else
        {
            Response.Write("目录不存在,<a href='file.aspx'>返回图片管理</a>");
        }
    }
    /// <summary>
    /// Resolves the path parameter under the user's upfile root and deletes the file only when
    /// IsUnder holds; the closing script and refresh are written either way.
    /// </summary>
    protected void delfile()
    {
        string delpath = Server.MapPath("user/" + Session["manager"].ToString() + "/" + "upfile/" + Request["path"].ToString());
        if (IsUnder(Server.MapPath("user/" + Session["manager"].ToString() + "/upfile"), delpath))
        {
            File.Delete(delpath);
        }
        // Sets window.returnValue and closes the window, for pages opened as dialogs.
        Response.Write("<script language=\"javascript\">window.returnValue ='true'; window.close();</script>");
        if (Session["manager"] == null)
        {
            Response.Write("<meta http-equiv='Refresh' content='0; url=login.aspx'>");
            return;
        }
        Response.Write("<meta http-equiv='Refresh' content='0; url=file.aspx?cl=" + Session["cl"].ToString() + "'>");
    }
    /// <summary>
    /// Hides the other panels, recomputes usage and quota, and shows the upload panel one only
    /// while usage is within quota. Example: three 2048-byte files give 9 KB, and 9/1024 is about
    /// 0.0088, which passes for any dj of at least that.
    /// </summary>
    protected void up_Click(object sender, EventArgs e)
    {
        up.Visible = false;
        cjml.Visible = false;
        cj.Visible = false;
        // jckj adds to allupfile rather than resetting it, so it runs once per request before the
        // comparison.
        jckj(Server.MapPath("user/" + Session["manager"].ToString() + "/upfile"));
        readdj();
        if ((allupfile / 1024) <= dj)
        {
            one.Visible = true;
        }
        else
        {
            upfile.Enabled = false;
            Response.Write("用户空间已满,请申请扩大空间再上传!");

        }
    }
    protected void upfile_Click(object sender, EventArgs e)
    {
        int j = 0;
        if (fileup.PostedFile.FileName.ToString().Trim() == "") { Response.Write("你还没选择文件"); return; }
        else
        {
            string ff;
            // Takes the text after the last dot; a name with no dot yields the whole name, since
            // LastIndexOf returns -1 and Substring starts at 0.
            string fil = fileup.PostedFile.FileName.Substring(fileup.PostedFile.FileName.LastIndexOf(".") + 1);
            string ml;
            ff = System.Configuration.ConfigurationManager.AppSettings["fileup"].ToString();
            char[] chArray1 = new char[] { Convert.ToChar(",") };
            string[] chArray2 = ff.Split(chArray1);
            // Exact, case-sensitive match against each comma-separated entry of the fileup
            // setting: with "jpg,gif", a.jpg passes and a.JPG does not.
            for (int i = 0; i < chArray2.Length; i++)
            {
                if (chArray2[i].ToString() == fil)
                {
                    j++;
                }
            }
            if (j == 0)
            {
                Response.Write("非法文件类型!");
                return;
            }
            // Integer division truncates, so a file of 100*1024+1023 bytes counts as 100 KB and
            // passes a limit of 100.
            if (((fileup.PostedFile.ContentLength / 1024) > int.Parse(ConfigurationManager.AppSettings["filesize"].ToString())))
            {
                Response.Write("限制文件只能上传小于" + ConfigurationManager.AppSettings["filesize"].ToString() + "KB的文件!");
                return;
            }
            if (!(Request["cl"] == null))
            {
                // Keeps only the part after the last backslash, since some browsers send the full
                // client path; spaces are then removed from the saved name.
                ml = fileup.PostedFile.FileName.Substring(fileup.PostedFile.FileName.LastIndexOf(@"\") + 1).ToString().Trim();
                string savepath = Server.MapPath("user/" + Session["manager"].ToString() + "/upfile/" + Request["cl"].ToString() + "/") + ml.Trim().Replace(" ", "");
                // Rejects names or cl values that resolve outside the upfile root.
                if (!IsUnder(Server.MapPath("user/" + Session["manager"].ToString() + "/upfile"), savepath))
                {
                    Response.Write("非法访问!");
                    return;
                }
                fileup.PostedFile.SaveAs(savepath);
                Response.Write("<script language=\"javascript\">window.returnValue=\"ok\"; window.close();</script>");
                Response.Write("<meta http-equiv='Refresh' content='0; url=file.aspx?cl=" + Session["cl"].ToString() + "'>");
            }
            else
            {
                ml = fileup.PostedFile.FileName.Substring(fileup.PostedFile.FileName.LastIndexOf(@"\") + 1).ToString().Trim();
                string savepath = Server.MapPath("user/" + Session["manager"].ToString() + "/upfile/") + ml.Trim().Replace(" ", "");
                if (!IsUnder(Server.MapPath("user/" + Session["manager"].ToString() + "/upfile"), savepath))
                {
                    Response.Write("非法访问!");
                    return;
                }
                fileup.PostedFile.SaveAs(savepath);
                Response.Write("<script language=\"javascript\">window.returnValue=\"ok\"; window.close();</script>");
                Response.Write("<meta http-equiv='Refresh' content='0; url=file.aspx'>");
            }
        }
    }

    /// <summary>
    /// Deletes files, recurses into subfolders, then removes the folder itself with a recursive
    /// Directory.Delete; afterwards it writes the same closing script and refresh as delfile.
    /// </summary>
    protected void delml(string dir)
    {
        if (Directory.Exists(dir)) //如果存在这个文件夹删除之 
        {
            string[] files = Directory.GetFileSystemEntries(dir);
            foreach (string filespwc in files)
            {
                if (File.Exists(filespwc))
                {
                    File.Delete(filespwc);
                } //如果是文件，删除文件
                else
                {
                    delml(filespwc);
                } //否则删除文件夹
            }
            Directory.Delete(dir, true);
        }
        Response.Write("<script language=\"javascript\">window.returnValue ='true'; window.close();</script>");
        if (Session["manager"] == null)
        {
            Response.Write("<meta http-equiv='Refresh' content='0; url=login.aspx'>");
            return;
        }
        Response.Write("<meta http-equiv='Refresh' content='0; url=file.aspx?cl=" + Session["cl"].ToString() + "'>");
    }
    protected void kscj_Click(object sender, EventArgs e)
    {
        string str = mc.Text.Trim();
        // IsMatch is true when the name contains at least one character of this class (CJK,
        // whitespace, digits 1 to 9, the listed punctuation); "abc" contains none and is refused,
        // while "abc1" is accepted.
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"[\u4e00-\u9fa5\s123456789`\!@#\$%\^&\(\)\[\]\{\}+=_;\',~·！@#￥%……（）＋、，。]");
        if (mc.Text.Trim() == "") { Response.Write("<script language=\"javascript\">window.returnValue ='false'; window.close();</script>"); return; }
        else
        {
            if (reg.IsMatch(str)) {
                string newdir;
                // With cl the new folder goes inside that subfolder, otherwise it goes in the
                // upfile root.
                if (Request["cl"] == null) { newdir = Server.MapPath("user/" + Session["manager"].ToString() + "/upfile/" + mc.Text.Trim()); }
                else { newdir = Server.MapPath("user/" + Session["manager"].ToString() + "/upfile/" + Request["cl"].ToString() + "/" + mc.Text.Trim()); }
                // A folder that would resolve outside the upfile root is refused the same way as
                // an empty name.
                if (!IsUnder(Server.MapPath("user/" + Session["manager"].ToString() + "/upfile"), newdir)) { Response.Write("<script language=\"javascript\">window.returnValue ='false'; window.close();</script>"); return; }
                Directory.CreateDirectory(newdir);


            }
            else { Response.Write("<script language=\"javascript\">window.returnValue ='false'; window.close();</script>"); return; }
            // Reloads the page on the current folder, or goes to login when the session has
            // lapsed.
            if (Session["manager"] != null)
            {
                Response.Write("<meta http-equiv='Refresh' content='0; url=file.aspx?cl=" + Session["cl"].ToString() + "'>");
            }
            else
            {
                Response.Write("<meta http-equiv='Refresh' content='0; url=login.aspx'>");
            }
        }
    }
    protected void cj_Click(object sender, EventArgs e)
    {
        cjml.Visible = true;
        up.Visible = false;
        cj.Visible = false;
    }
    /// <summary>
    /// Walks the tree recursively and adds each file's size to allupfile with the per-file rounding
    /// described on that field.
    /// </summary>
    protected void jckj(string user)
    {
        string[] MonarchyName = Directory.GetFileSystemEntries(user);
        foreach (string Monarch in MonarchyName)
        {
            if (File.Exists(Monarch))
            {
                FileInfo fi = new FileInfo(Monarch);
                allupfile += (Convert.ToInt32(fi.Length / 1024)) + 1;
            }
            else
            {
                jckj(Monarch);
            }
        }
    }
    private static bool IsUnder(string baseDir, string path)
    {
        string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// Doubles single quotes in the manager name to keep it inside the SQL string literal, then
    /// reads uspace from the first matching row into dj.
    /// </summary>
    protected void readdj()
    {
        string sql = "select * from usermaster where username='" + Session["manager"].ToString().Replace("'", "''") + "'";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        dj = double.Parse(dr["uspace"].ToString());
        dr.Close();
    }
}
