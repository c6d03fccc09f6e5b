/*
 * Admin-only manager for files and folders under the site's /upload/ directory: it lists, uploads,
 * creates folders and deletes. Page_Load sends visitors without Session["admin"] to the login
 * page. For others it renders the listing for the minpath query value through readfile, runs a
 * file or folder delete when seplx asks for one, and copies MinPathValue into Session["filecs"] so
 * that later redirects return to the same folder. Paths built from request values go through
 * InUploadFolder before readfile, delfile, the folder delete, uploads and nested folder creation
 * touch the disk. The click handlers run on postback after Page_Load, so the session value is
 * already set when they redirect.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class web_file : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Button up;
    protected Button cj;
    protected FileUpload fileup;
    protected Button upfile;
    protected Literal yxgs;
    protected System.Web.UI.WebControls.Image Image1;
    /// <summary>
    /// Panel one holds the upload form and cjml the folder-creation form; both are switched on by
    /// the button handlers below.
    /// </summary>
    protected Panel one;
    protected TextBox mc;
    protected Button kscj;
    protected Panel cjml;
    /// <summary>
    /// Receives the whole HTML listing built by readfile.
    /// </summary>
    protected Literal table;
    protected HtmlForm form1;

    /// <summary>
    /// The listing is built before any delete runs, so it can still show the removed entry; the
    /// delete methods write a redirect script, which reloads the page with the current listing.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["admin"] == null)
        { Response.Redirect("/login.aspx"); }
        else
        {
            if (Session["admin"].ToString() == "super")
            {
                Response.Write(" | <a href='/plug-in/ShowImage/byimg.aspx?bytag=filetag' target='_blank'>水印设置</a>");
            }
            if (Request["minpath"] != null)
            {
                readfile(Request["minpath"].ToString());
            }
            else
            {
                // An empty path makes readfile map "/upload//", which resolves to the upload root
                // itself.
                string aa = "";
                readfile(aa);
            }
            if (Request["seplx"] == "dele1")
            {
                delfile();
            }
            if (Request["seplx"] == "del")
            {
                // Unlike readfile, this maps minpath from the site root rather than from /upload/,
                // so the check passes only when the value itself begins with upload/.
                string deldir = Server.MapPath("/" + Request["minpath"].ToString());
                if (InUploadFolder(deldir))
                {
                    delml(deldir);
                }
                else
                {
                    Response.Write("<script>alert('非法请求！');location.href='?';</script>");
                }
            }
            // Cleared when absent, so redirects after a delete or create in a request without
            // MinPathValue go back to the root listing.
            if (Request["MinPathValue"] != null)
            {
                Session["filecs"] = Request["MinPathValue"].ToString();
            }
            else
            {
                Session["filecs"] = null;
            }
            // Throws if the Upfilelx app setting is missing, because ToString is called on null.
            yxgs.Text = "允许上传的文件扩展名：" + ConfigurationManager.AppSettings["Upfilelx"].ToString();//获取可以上传的文件类型
        }
    }
    /// <summary>
    /// Folder rows link back to this page with the path extended, e.g. lj "a" and subfolder "b"
    /// give ?minpath=a/b; file rows link to a preview under Ins_WebUrl/UploadFiles/ and to a dele1
    /// delete with the relative name.
    /// </summary>
    protected void readfile( string lj)
    {
        table.Text = "";
        table.Text += "<table width='100%' border='0' cellspacing='1' cellpadding='0'>";
        if (Directory.Exists(Server.MapPath("/upload/" + lj + "/")) == true && InUploadFolder(Server.MapPath("/upload/" + lj + "/")))
        {
            string[] er;//子目录
            er = Directory.GetDirectories(Server.MapPath("/upload/" + lj + "/"));
            foreach (string dir in er)
            {
                table.Text += "<tr><td colspan='2' align='left' bgcolor='#FFFFFF' ><div style=\"padding-left:10px;\"><img border='0' src='image/folder.gif'/> <a href='?minpath=" + lj + "/" + Path.GetFileName(dir) + "'>" + Path.GetFileName(dir) + "</a></div></td></tr>";
            }
            string[] allfile = Directory.GetFiles(Server.MapPath("/upload/" + lj + "/"));//文件

            foreach (string ss in allfile)
            {

                table.Text += "<tr><td align='left' bgcolor='#FFFFFF' ><div style=\"padding-left:10px;\"><img border=0 src='image/page_white.gif' alt='" + Path.GetFileName(ss) + "'/> " + Path.GetFileName(ss) + "</div></td><td width='150' align='center' bgcolor='#FFFFFF' ><a target='_blank'  href='" + ConfigurationManager.AppSettings["Ins_WebUrl"].ToString() + "/UploadFiles/" + lj + "/" + Path.GetFileName(ss) + "'>预览</a> | <a href='?seplx=dele1&filename=" + lj + "/" + Path.GetFileName(ss) + "'>删除</a></td></tr>";
            }
            table.Text += "</table>";
        }
        else
        {
            // On failure only the opening table tag has been written to the Literal.
            Response.Write("<script>alert('非法请求，文件夹不存在！');location.href='?';</script>");
        }

    }
    private bool InUploadFolder(string path)
    {
        string root = Path.GetFullPath(Server.MapPath("/upload/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }
    protected void delfile()
    {
        // filename is relative to /upload/, matching the links readfile writes.
        string delpath = Server.MapPath("/upload/" + Request["filename"].ToString());
        if (!InUploadFolder(delpath))
        {
            Response.Write("<script>alert('非法请求！');location.href='?';</script>");
            return;
        }
        File.Delete(delpath);
        Response.Write("<script>alert('删除成功！');</script>");
        if (Session["filecs"] != null)
        {
            // JavaScriptStringEncode escapes the folder value so it stays inside the quoted script
            // string.
            Response.Write("<script>location.href='?MinPathValue=" + HttpUtility.JavaScriptStringEncode(Session["filecs"].ToString()) + "';</script>");
        }
        else
        {
            Response.Write("<script>location.href='?';</script>");
        }

    }
    protected void up_Click(object sender, EventArgs e)
    {
        one.Visible = true;
        up.Visible = false;
        cjml.Visible = false;
        cj.Visible = false;
    }
    protected void upfile_Click(object sender, EventArgs e)
    {
        if (fileup.PostedFile.FileName.ToString().Trim() == "")
        {
            Response.Write("<script>alert('文件名为空！');location.href='';</script>");
            return;
        }
        else
        {
            // The extension is the text after the last dot, or the whole name if there is no dot.
            // It is compared case-sensitively and exactly against each comma-separated entry, so
            // "a.JPG" fails against "jpg" and entries padded with spaces never match.
            string sfilelx= fileup.PostedFile.FileName.Substring(fileup.PostedFile.FileName.LastIndexOf(".") + 1);//得到文件后缀 不含点
            string filelx = ConfigurationManager.AppSettings["Upfilelx"].ToString();//允许上传的类型
            string[] crr = filelx.Split(',');
            int okie = 0;
            for (int i = 0; i < crr.Length; i++)
            {
                if (crr[i].ToString() == sfilelx)
                { okie = 1; break; }
            }
            if (okie == 0)
            {
                Response.Write("<script>alert('请上传" + ConfigurationManager.AppSettings["Upfilelx"].ToString() + "类型文件！');location.href='';</script>");
                return;
            }
            // Integer division truncates, so with Upfilemax 100 a file of 102399 bytes counts as
            // 99 K and passes, while 103424 bytes counts as 101 K and is rejected.
            if ((fileup.PostedFile.ContentLength / 1024) > int.Parse(ConfigurationManager.AppSettings["Upfilemax"].ToString()))
            {
                Response.Write("<script>alert('单个文件大小不允许超过" + ConfigurationManager.AppSettings["Upfilemax"].ToString() + "K！');location.href='';</script>");
                return;

            }
        }
        if (Request["MinPathValue"] != null)
        {
            // Only the text after the last "/" of the posted name is kept, with spaces removed,
            // and the resolved target is checked before saving.
            string savepath = Server.MapPath("/upload/" + Request["MinPathValue"].ToString() + "/") + fileup.PostedFile.FileName.Substring(fileup.PostedFile.FileName.LastIndexOf("/") + 1).Replace(" ", "");
            if (!InUploadFolder(savepath))
            {
                Response.Write("<script>alert('非法请求！');location.href='?';</script>");
                return;
            }
            fileup.PostedFile.SaveAs(savepath);//上传
            Response.Write("<script>alert('上传成功！');</script>");
            // Session["filecs"] is non-null here because Page_Load stored the same MinPathValue
            // earlier in this request.
            Response.Write("<script>location.href='?MinPathValue=" + HttpUtility.JavaScriptStringEncode(Session["filecs"].ToString()) + "';</script>");
            return;
        }
        else
        {
            string savepath = Server.MapPath("/upload/") + fileup.PostedFile.FileName.Substring(fileup.PostedFile.FileName.LastIndexOf("/") + 1).Replace(" ", "");
            if (!InUploadFolder(savepath))
            {
                Response.Write("<script>alert('非法请求！');location.href='?';</script>");
                return;
            }
            fileup.PostedFile.SaveAs(savepath);//上传
            Response.Write("<script>alert('上传成功！');</script>");
            Response.Write("<script>location.href='?';</script>");
            return;
        }
    }

    /// <summary>
    /// Files are deleted and subfolders handled by recursion before the final recursive
    /// Directory.Delete. Each call, nested ones included, writes its own alert and redirect, so a
    /// folder with two subfolders writes three. A missing folder still reports success.
    /// </summary>
    protected void delml(string dir)
    {
        if (Directory.Exists(dir))
        {
            string[] dirs = Directory.GetFileSystemEntries(dir);//获取文件夹信息

            for (int i = 0; i < dirs.Length; i++)
            {
                string file = dirs[i];

                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                else
                {
                    delml(file);

                }

            }
            Directory.Delete(dir, true);//执行完删除最下文件夹
        }
        Response.Write("<script>alert('删除成功！');</script>");
        if (Session["filecs"] != null)
        {
            Response.Write("<script>location.href='?MinPathValue=" + HttpUtility.JavaScriptStringEncode(Session["filecs"].ToString()) + "';</script>");
        }
        else
        {
            Response.Write("<script>location.href='?';</script>");
        }
    }
    protected void kscj_Click(object sender, EventArgs e)
    {
        if (mc.Text.Trim() == "")
        {
            Response.Write("<script>alert('填入文件名！');</script>");
            return;
        }
        string name = mc.Text.Trim();

        // Allows only CJK ideographs, underscore, ASCII letters and digits, so the name cannot
        // hold separators, dots or spaces.
        Regex r = new Regex(@"^[\u4e00-\u9fa5_a-zA-Z0-9]+$");
        if (r.IsMatch(name))
        {
            if (Request["MinPathValue"] != null)
            {
                string newdir = Server.MapPath("/upload/" + Request["MinPathValue"].ToString() + "/" + mc.Text.Trim());
                if (!InUploadFolder(newdir))
                {
                    Response.Write("<script>alert('非法请求！');location.href='?';</script>");
                    return;
                }
                // CreateDirectory does nothing if the folder already exists, so a duplicate name
                // still reports success.
                Directory.CreateDirectory(newdir);
            }
            else
            {
                Directory.CreateDirectory(Server.MapPath("/upload/" + mc.Text.Trim()));
            }
            if (Session["filecs"] != null)
            {
                Response.Write("<script>alert('创建文件夹成功！');location.href='?MinPathValue=" + HttpUtility.JavaScriptStringEncode(Session["filecs"].ToString()) + "';</script>");
            }
            else
            {
                Response.Write("<script>alert('创建文件夹成功！');location.href='?';</script>");
            }

        }
        else
        {
            Response.Write("<script>alert('只能是数字和字母！');</script>");
            return;
        }
    }
    /// <summary>
    /// Shows the folder-creation panel and hides both action buttons; the upload panel keeps its
    /// current visibility.
    /// </summary>
    protected void cj_Click(object sender, EventArgs e)
    {
        cjml.Visible = true;
        up.Visible = false;
        cj.Visible = false;
    }
}
