/*
 * Shows an admin dashboard of server and runtime facts plus the four newest templates, or sends
 * the visitor to adminlogin.aspx when the session has no "admin" value. Page_Load fills the labels
 * from the server, the request, DNS and the runtime, then calls readmb. readmb reads the templet
 * table through the page's database helper and builds one HTML table string for the mb label.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class adminmain : System.Web.UI.Page                                    //创建 adminmain 类
{
    /// <summary>
    /// One database helper per page instance; readmb runs its query through it.
    /// </summary>
    valtaria.database db = new valtaria.database();                             //建立数据库连接，调用database类
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the presence of Session["admin"] is checked, so any non-null value lets the page
        // render.
        if (Session["admin"] == null)
        {
            Response.Redirect("adminlogin.aspx");
            return;
        }
        else
        {
            webname.Text = Server.MachineName;//主机名字
            webport.Text = Request.ServerVariables["SERVER_PORT"];//端口
            weblanguage.Text = System.Globalization.CultureInfo.InstalledUICulture.EnglishName;//语言
            webtime.Text = DateTime.Now.ToString();//服务器时间
            weburl.Text = "http://" + HttpContext.Current.Request.Url.Host.ToString();//网站域名
            xn.Text = Request.ApplicationPath.ToString();//应用程序虚拟目录
            wl.Text = Server.MapPath("~");//应用程序物理文件路径
            webtime.Text = DateTime.Now.ToString();//服务器时间
            // Server.ScriptTimeout is in seconds, so a value of 90 is shown as 00:01:30.
            gettime.Text = TimeSpan.FromSeconds(Server.ScriptTimeout).ToString();

            string hostName = System.Net.Dns.GetHostName();       //获取计算机名称
             string aa = "";

            // Each address the host name resolves to is appended with a newline, and the label is
            // reassigned on every pass, so after the loop it holds the full list; with no
            // addresses the label keeps its previous text.
            System.Net.IPHostEntry ipEntry = System.Net.Dns.GetHostByName(hostName);    //获取真实IP地址
            foreach (System.Net.IPAddress ip in ipEntry.AddressList)
            {
                aa = aa + ip.ToString() + "\n";
                webip.Text = aa;
            }

            webnet.Text = Environment.Version.ToString();  //.NET版本
           

            readmb();
        }

    }
    protected void readmb()//读取模板
    {
        // "top 4 ... order by id desc" keeps the four highest ids.
        string readsql = "select top 4 * from templet order by id desc";              //查找
        OleDbDataReader read = db.readsql(readsql);                        //调用database类的 readsql 方法，读取templet表记录集
        // Opens a single row; each record adds one cell to it, so the templates sit side by side.
        string line = "<table cellpadding='3' cellspacing='1'  boder='0'><tr>";
        while (read.Read())
        {

            // The image and the edit text link to templet.aspx with action=edit, and the other
            // text links with action=default, all passing the record's id; name and pic are
            // inserted into the markup as stored.
            line = line + "<td><table  cellpadding='3' class='mbtable' cellspacing='1' boder='0' ><tr><td colspan='2' style='font-weight:bold; color:#333333;'>" + read["name"] + "</td></tr><tr><td colspan='2'><a href='templet.aspx?action=edit&id=" + read["id"] + "'><img class='mbimg' width='160' height='150' border='0' src='" + read["pic"] + "'/></a></td></tr><tr ><td ><a href='templet.aspx?action=default&id=" + read["id"] + "'>使用此模板风格</a></td><td ><a href='templet.aspx?action=edit&id=" + read["id"] + "'>修改编辑此模板</a></td></tr></table></td>";


        }
        line += "</tr></table>";
        mb.Text = line;
        // The reader is closed only after every row has been turned into markup, because it
        // streams rows from the open query.
        read.Close();//关闭记录集
    }
}
