/*
 * Runs an admin page that lists, adds, edits and deletes rows of the kztemplet table, and edits
 * the template file that a row points to. Page_Load first checks the session, then reads the bt
 * query value to show panels and load data. The button handlers then write SQL or the file, and a
 * script sends the browser back to bt=Edit. A row's url value is passed on as filename to the
 * template editor, and templetpath resolves that name for both reading and saving.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.IO;
public partial class admin_kztemplet : System.Web.UI.Page
{
    /// <summary>
    /// Shared database helper. Its executesql, adaptersql and readsql methods carry every query on
    /// this page.
    /// </summary>
    valtaria.database execute = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {

        if (Session["admin"] == null ||
                Session["admin"].ToString() == "") { Response.Write("<script>alert('检查您的登录状态');"); Response.Write("location.href='default.aspx';</script>"); Response.End(); }
        else if (Session["admin_templet"].ToString() == "False") { Response.Write("<script>alert('检查您的登录状态');location.href='default.aspx';</script>"); Response.End(); return; }
        else
        {
          
                // These are separate ifs on one query value, so at most one branch matches per
                // request.
                if (Request["bt"] == "onlinetemplet") {
                    {
                        onlinetemplet.Visible = true;
                        // The file is loaded only while the editor is empty. On a save postback
                        // the submitted text is kept, because save_Click runs after Page_Load.
                        if (content.Value.Trim() == "") { readtemplet(); }
                    }
                }
                if (Request["bt"] == "Del") {
                    {
                        delid();
                    }
                }
                if (Request["bt"] == "Edit") {   
                    {
                        readkz();
                        all.Visible = true;
                    }
                    }
                if (Request["bt"] == "EditID")
                {
                    // EditID and Add share the ac form. Each hides the other's button, so only the
                    // matching click handler can fire.
                    ac.Visible = true;
                    add.Visible = false;
                    acbt.Text = "修改扩展";
                    onedit.Visible = true;
                    if (name.Text.Trim() == "") { readid(); }
                }
                    if (Request["bt"] == "Add") {
                        {
                            ac.Visible = true;
                            edit.Visible = false;
                            acbt.Text = "增加扩展";
                        }
                    }
        }
        content.FullPage = true;
        
    }

    protected void add_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "") { Response.Write("<script>alert('请填入扩展名');history.back();</script>"); }
        else if (url.Text.Trim() == "") { Response.Write("<script>alert('请填入手机url');history.back();</script>"); }
        else
        {
            // Single quotes are doubled to fit the SQL string literals. The types column gets a
            // fixed text, jurisdiction gets the session's admin_templet value, and filename is
            // always empty.
            string strSql = "insert into kztemplet([name],[url],[types],[jurisdiction],[filename]) values('" + name.Text.Trim().Replace("'", "''") + "','" + url.Text.Trim().Replace("'", "''") + "','肥皂泡ASP.NET -会员手机扩展','" + Session["admin_templet"].ToString().Replace("'", "''") + "','')";
            execute.executesql(strSql);
            Response.Write("<script>alert('添加完毕');");
            Response.Write("location.href='kztemplet.aspx?bt=Edit';</script>");
        }
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "") { Response.Write("<script>alert('请填入扩展名');history.back();</script>"); }
        else if (url.Text.Trim() == "") { Response.Write("<script>alert('请填手机url');history.back();</script>"); }
        else
        {
            // The row id comes from the query string through int.Parse, so a missing or
            // non-numeric id throws instead of running the update.
            string strSql = "update kztemplet set [name]='" + name.Text.Trim().Replace("'", "''") + "',[url]='" + url.Text.Trim().Replace("'", "''") + "',[jurisdiction]='" + Session["admin_templet"].ToString().Replace("'", "''") + "',[filename]='" + "" + "' where id=" + int.Parse(Request["id"].ToString());
            execute.executesql(strSql);
            Response.Write("<script>alert('修改完毕');");
            Response.Write("location.href='kztemplet.aspx?bt=Edit';</script>");
                
        }
    }
    
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Sets the new page index, then rebinds to show that page.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    protected void readkz()
    {
        // jurisdiction is renamed to a Chinese alias, which becomes the grid's column header.
        string strSql = "select id ,[name],[url],[jurisdiction] as [权限] from [kztemplet] ";
        GridView1.DataSource = execute.adaptersql(strSql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0) { Response.Write("当前没有任何手机扩展"); }
        else { tj.Text = tj.Text + "总共有" + GridView1.Rows.Count + "条扩展记录,每页显示" + GridView1.PageSize + "条记录,"; }
    }
    protected void readid()
    {
        string sql = "select * from [kztemplet] where id=" + int.Parse(Request["id"].ToString()) + "";
        OleDbDataReader reader = execute.readsql(sql);
        reader.Read();
        name.Text = reader["name"].ToString();
        url.Text = reader["url"].ToString();
        reader.Close();

    }
    protected void delid()
    {

        // Only rows whose text column is 0 are deleted. For any other row the statement matches
        // nothing, but the success alert still appears.
        string sql = "delete from kztemplet where text=0 and id=" + int.Parse(Request["id"].ToString()) + "";
        execute.executesql(sql);
        Response.Write("<script>alert('操作成功');</script>");
        Response.Write("<script>location.href='kztemplet.aspx?bt=Edit';</script>");
        
    }
    protected void black_Click(object sender, EventArgs e)
    {
        // The return URL has three dashes and the page value appended, so page=5 gives
        // kztemplet.aspx?bt=Edit---5. JavaScriptStringEncode keeps the value inside the script
        // string.
        Response.Write("<script>alert('操作成功');location.replace('kztemplet.aspx?bt=Edit'+'-'+'-'+'-" + HttpUtility.JavaScriptStringEncode(Request["page"]) + "');</script>");
        
    }
    protected void save_Click(object sender, EventArgs e)
    {
        System.Text.Encoding encode = System.Text.Encoding.GetEncoding("utf-8");
        string path = templetpath();
        if (path == null)
        {
            Response.Write("<script>alert('模板文件路径无效');history.back();</script>");
            return;
        }
        // Passing false overwrites the whole file, or creates it if it is missing, so saving also
        // rebuilds a deleted template.
        System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false, encode);
        sw.Write(content.Value);
        sw.Flush();
        sw.Close();
        sw.Dispose();
        Response.Write("<script>alert('操作成功');</script>");
        Response.Write("<script>location.replace('kztemplet.aspx?bt=Edit'+'-'+'-'+'-" + HttpUtility.JavaScriptStringEncode(Request["page"]) + "');</script>");
    }
    protected void onedit_Click(object sender, EventArgs e)
    {
        // The record's url becomes the filename the editor opens, and its id travels on as page,
        // which the save and back buttons later add to their return URL.
        Response.Redirect("kztemplet.aspx?bt=onlinetemplet&filename=" + url.Text.Trim() + "&page=" + Request["id"].ToString() + "");
    }
    protected void readtemplet()
    {
        try
        {
            System.Text.Encoding encode = System.Text.Encoding.GetEncoding("utf-8");
            string path = templetpath();
            // An invalid path is thrown into the catch, so the user sees the same message as for a
            // missing file.
            if (path == null) { throw new UnauthorizedAccessException(); }
            System.IO.StreamReader sr = new System.IO.StreamReader(path, encode);
            content.Value = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
        }
        catch
        {
            Response.Write("<script>");
            Response.Write("alert('没有发现模板文件:" + HttpUtility.JavaScriptStringEncode(Request["filename"]) + "，是否已经被删除？可直接保存重建模板');</script>");
        }
    }
    private string templetpath()
    {
        // The base is the parent folder of this page, with a trailing separator added. Without the
        // separator, a sibling folder such as C:\webX would pass a prefix check against C:\web.
        string basePath = Path.GetFullPath(Server.MapPath("../"));
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) { basePath += Path.DirectorySeparatorChar; }
        // GetFullPath resolves ".." segments before the check. With base C:\web\, filename ../x
        // resolves to C:\x, fails StartsWith, and returns null.
        string fullPath = Path.GetFullPath(Server.MapPath("../" + Request["filename"]));
        if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)) { return null; }
        return fullPath;
    }

    
}
