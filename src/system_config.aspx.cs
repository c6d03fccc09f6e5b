/*
 * An admin page for the site's settings and admin password, both stored in the appSettings section
 * of web.config. Page_Load turns visitors without a userplace session value away to login.aspx,
 * shows panels chosen by query string, and fills the settings boxes from appSettings.
 * saveconfig_Click checks that the required boxes are filled, then writes each value through
 * config(). It then replaces the domain table row, points the image bucket at the authorized
 * domain, clears the session and sends the user to log in again. savepas_Click replaces the dbpwd
 * setting once the old password matches it.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using valtaria;
public partial class system_config : System.Web.UI.Page
{
    /// <summary>
    /// One database object per page instance, shared by deladmin, writeadmin and upsjk to run SQL
    /// text.
    /// </summary>
    private database cn = new database();
    protected void Page_Load(object sender, EventArgs e)
     {
         if (Session["userplace"] == null)
         {
             Response.Redirect("login.aspx");
         }
         else
         {
             // Query string flags such as error=notdel and type=pas only make the con and pas
             // panels visible.
             if (Request["error"] == "notdel")
             {
                 con.Visible = true;
             }
             if (Request["type"] == "pas")
             {
                 pas.Visible = true;
             }
             // On a postback the box already holds the posted text, so settings are loaded from
             // web.config only while the domain box is empty, and user edits survive until the
             // click handler runs.
             if (domain.Text.Trim() == "")
            {
                readconfig();
            }
         }
     }
    /// <summary>
    /// Fields are checked in order, and the first empty one stops the save with a browser alert
    /// that goes back one page.
    /// </summary>
    protected void saveconfig_Click(object sender, EventArgs e)
    {
        if (domain.Text.Trim() == "")
        {
            Response.Write("<script>alert('域名地址不能为空');history.back();</script>");
            return;
        }
        if (domainall.Text.Trim() == "")
        {
            Response.Write("<script>alert('授权域名不能为空');history.back();</script>");
            return;
        }
        if (siteid.Text.Trim() == "")
        {
            Response.Write("<script>alert('站点ID不能为空');history.back();</script>");
            return;
        }
        
        if (ip.Text.Trim() == "")
        {
            // The domain is JavaScript-encoded because it is placed inside a script string
            // literal.
            Response.Write("<script>alert('请安装授权域名:" + HttpUtility.JavaScriptStringEncode(domainall.Text.Trim()) + "添加相应的DNS解析');history.back();</script>");
            return;
        }
        if (test.Text.Trim() == "")
        {
            Response.Write("<script>alert('测试接口不能为空');history.back();</script>");
            return;
        }
        if (filesize.Text.Trim() == "")
        {
            Response.Write("<script>alert('上传文件大小不能为空');history.back();</script>");
            return;
        }
        // Each config call opens, changes and saves web.config on its own.
        config("domain", domain.Text.Trim());
        config("siteId", siteid.Text.Trim());
        config("ip", ip.Text.Trim());
        config("domainAll", domainall.Text.Trim());
        config("test", test.Text.Trim());
        config("fy", fy.Text.Trim());
        config("kj", kj.Text.Trim());
        config("test", test.Text.Trim());
        config("filesize", filesize.Text.Trim());
        config("gs", gs.Text.Trim());
        config("shh", shh.Text.Trim());
        config("md5", md5.Text.Trim());
        config("gg", gg.Text.Trim());

        // The old domain row is deleted before a new one is inserted. For an authorized domain d,
        // the new dns value is "s." followed by d.
        deladmin();
        writeadmin("s." + domainall.Text.Trim());
        upsjk();
        Session["userplace"] = "";      //更改授权域名则退出，加强授权域名的安全性，防止被非法修改授权域名非法使用
        Response.Write("<script>alert('修改成功，请重新登录后台');document.location='login.aspx'</script>");
    }
    
    //参数配置
    protected void readconfig()
    {
        domain.Text = ConfigurationManager.AppSettings["domain"].ToString();
        domainall.Text = ConfigurationManager.AppSettings["domainAll"].ToString();
        siteid.Text = ConfigurationManager.AppSettings["siteId"].ToString();
        ip.Text = ConfigurationManager.AppSettings["ip"].ToString();
        test.Text = ConfigurationManager.AppSettings["test"].ToString();
        fy.Text = ConfigurationManager.AppSettings["fy"].ToString();
        filesize.Text = ConfigurationManager.AppSettings["filesize"].ToString();
        gs.Text = ConfigurationManager.AppSettings["gs"].ToString();
        kj.Text = ConfigurationManager.AppSettings["kj"].ToString();
        shh.Text = ConfigurationManager.AppSettings["shh"].ToString();
        md5.Text = ConfigurationManager.AppSettings["md5"].ToString();
        gg.Text = ConfigurationManager.AppSettings["gg"].ToString();
    }
    /// <summary>
    /// Opens web.config at the application path and writes key=value into appSettings. An existing
    /// key is removed and added again, and a missing key is just added, so the save runs in both
    /// cases.
    /// </summary>
    protected void config(string key, string value)
    {
        System.Configuration.Configuration config = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(System.Web.HttpContext.Current.Request.ApplicationPath);
    System.Configuration.AppSettingsSection nSetting = (System.Configuration.AppSettingsSection)config.GetSection("appSettings");

    if (nSetting.Settings[key] != null)
    {
        nSetting.Settings.Remove(key);
        nSetting.Settings.Add(key, value);
        config.Save();
    }
    else
    {
        nSetting.Settings.Add(key, value);
        config.Save();
    }
    }
    /// <summary>
    /// The old password is compared as plain text with the dbpwd setting. The new one is saved only
    /// when both new entries match and the old one is correct.
    /// </summary>
    protected void savepas_Click(object sender, EventArgs e)
    {
        if (oldpas.Text.Trim() == "")
        {
            Response.Write("<script>alert('原密码不能为空');history.back();</script>");
            return;
        }

        if (pasone.Text.Trim() == "")
        {
            Response.Write("<script>alert('用户密码不能为空');history.back();</script>");
            return;
        }

        if (pastwo.Text.Trim() == "")
        {
            Response.Write("<script>alert('确认密码不能为空');history.back();</script>");
            return;
        }

        if (pasone.Text.Trim() != pastwo.Text.Trim())
        {
            Response.Write("<script>alert('两次输入的密码不一致');history.back();</script>");
        }
        else
        {
            //写入
            if (oldpas.Text.Trim() == ConfigurationManager.AppSettings["dbpwd"].ToString())
            {
                config("dbpwd", pasone.Text.Trim());
                Response.Write("<script>alert('修改成功，请重新登录后台');document.location='login.aspx'</script>");
            }
            else
            {
                Response.Write("<script>alert('原密码不正确');history.back();</script>");
                return;
            }
        }
    }
    //授权域名写入数据库,写入',系统的验证方便点
    protected void writeadmin(string dns)
    {
        // Single quotes are doubled so the values stay inside their SQL string literals. The row
        // always gets domainId 1 and the cmsKey taken from appSettings.
        string sql = "insert into domain (domainId,cmsKey,dns) values (1,'" + ConfigurationManager.AppSettings["cmsKey"].ToString().Replace("'", "''") + "','" + dns.Replace("'", "''") + "')";
        cn.executesql(sql);
    }
    //删除授权域名
    protected void deladmin()
    {
        // Deletes the rows whose cmsKey and siteId match the current appSettings values.
        string sql = "delete from domain where cmsKey='" + ConfigurationManager.AppSettings["cmsKey"].ToString().Replace("'", "''") + "' and siteId='" + ConfigurationManager.AppSettings["siteId"].ToString().Replace("'", "''") + "'";
        cn.executesql(sql);
    }
    //更新金山加速上传的空间
    protected void upsjk()
    {
        // Sets the bucket of the image row with id 1 to the authorized domain from the form.
        string sql = "update image set bucket= '" + domainall.Text.Trim().Replace("'", "''") + "' where id =1";
        cn.executesql(sql);
    }
}
