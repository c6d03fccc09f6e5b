/*
 * Handles member registration, profile editing and password recovery on one page, chosen by the
 * action value. Page_Load first settles the session language. With action=edit it requires a
 * session name, shows the edit panels and loads the profile through readuser. With reg, tjuser
 * writes a registration form built from a template. That form posts to regg, which runs jerque: it
 * checks that the name is free and calls adduser to insert the row and log the new member in. With
 * zh, only the name field of the recovery panel is shown; next_Click then checks the stored
 * answer, and xgpassword_Click writes the new password hash.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using valtaria;
public partial class user_user : System.Web.UI.Page
{
    private database db = new database();
    /// <summary>
    /// Page markup that tjuser builds from the active template and writes out at its end.
    /// </summary>
    private string html;
    /// <summary>
    /// Doubles single quotes for use inside a quoted SQL literal, e.g. O'Hara becomes O''Hara; null
    /// is returned as null.
    /// </summary>
    private static string safesql(string s)//转义SQL字符串
    {
        return s == null ? s : s.Replace("'", "''");
    }
    protected void Page_Load(object sender, EventArgs e)//页面进入
    {
        //判断用户是否有选择语言类别
        if (HttpContext.Current.Session["language"] == null)
        {
            HttpContext.Current.Session["language"] = "cn";
        }
        //根据用户选择进入的语言类别执行操作
        if (HttpContext.Current.Request["action"] == "en")
        {
            HttpContext.Current.Session["language"] = "en";
        }
        if (HttpContext.Current.Request["action"] == "cn")
        {
            HttpContext.Current.Session["language"] = "cn";
        }
        //判断用户是否对页面有操作
        if (Request["action"] == "edit")
        {
            //页面权限验证
            if (Session["name"] == null)
            {
                // Response.End stops the request here, so none of the edit setup below runs for a
                // visitor without a session name.
                Response.Write("<script>location.href='/default.aspx'</script>");
                Response.End();
                return;
            }
            //页面修改显示
            regedit.Visible = true;
            reguser.Visible = false;
            editpassword.Visible = true;
            userbt.Text = "修改资料(*必填)";
            //进入页面是显示会员资料
            if (name.Text.Trim() == "")
            {
                //页面权限验证
                if (Session["name"] == null)
                {
                    Response.Write("<script>location.href='/default.aspx'</script>");
                    return;
                }
                readuser();
            }
        }
        //点击注册按钮后发生操作
        if (Request["action"] == "reg")
        {
            tjuser();
        }
        // regg is the target of the form that tjuser writes; its fields arrive as plain posted
        // values, which is why jerque and adduser read Request rather than server controls.
        if (Request["action"] == "regg")
        {
            jerque();
        }
        //忘记密码发生操作
        if (Request["action"] == "zh")
        {
            zhmm.Visible = true;
            zhwtlb.Visible = false;
            zhwt.Visible = false;
            zhda.Visible = false;
            zhdalb.Visible = false;
            xmmlb.Visible = false;
            xmm.Visible = false;
            xgpassword.Visible = false;
        }
    }
    /// <summary>
    /// Checks the server form's fields in order (name, password, confirmation, then whether they
    /// match), stops at the first failure with an alert, and hands off to jerque.
    /// </summary>
    protected void reguser_Click(object sender, EventArgs e)//注册按钮
    {
        //验证用户名
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('用户名不能为空！')</script>");
            return;
        }
        //验证密码
        if (password.Text.Trim() == "")
        {
            Response.Write("<script>alert('密码不能为空！')</script>");
            return;
        }
        else
        {
            if (passwordtwo.Text.Trim() == "")
            {
                Response.Write("<script>alert('确认密码不能为空！')</script>");
                return;
            }
            else
            {
                if (password.Text.Trim() != passwordtwo.Text.Trim())
                {
                    Response.Write("<script>alert('两次输入密码不相同！')</script>");
                    return;
                }
            }
        }
        jerque();
    }
    protected void jerque()//判断用户名是否重复
    {
        // One matching row is enough to refuse the name; when none exists, adduser performs the
        // insert.
        string zhi = "select * from [user] where name='" + safesql(Request["name"].Trim()) + "'";
        OleDbDataReader sq = db.readsql(zhi);
        if (sq.Read())
        {
            // Closed here because this return skips the Close call at the end of the method.
            sq.Close();
            Response.Write("<script>alert('此用户名已存在！')</script>");
            return;
        }
        else
        {
            adduser();
        }
        sq.Close();
    }
    protected void adduser()//添加用户
    {
        //验证用户名
        if (Request["name"].Trim() == "")
        {
            Response.Write("<script>alert('用户名称不能为空！')</script>");
            Response.Write("<script>javascript:window.history.go(-1);</script>");
            return;
        }
        //验证密码
        if (Request["password"].Trim() == "")
        {
            Response.Write("<script>alert('密码不能为空！')</script>");
            Response.Write("<script>javascript:window.history.go(-1);</script>");
            return;
        }
        else
        {
            if ((Request["passwordtwo"].Trim() == ""))
            {
                Response.Write("<script>alert('确认密码不能为空！')</script>");
                Response.Write("<script>javascript:window.history.go(-1);</script>");
                return;
            }
            else
            {
                if ((Request["password"].Trim() != Request["passwordtwo"].Trim()))
                {
                    Response.Write("<script>alert('二次密码输入的不正确！')</script>");
                    Response.Write("<script>javascript:window.history.go(-1);</script>");
                    return;
                }
            }
        }
        //添加用户操作
        string yzh = "insert into [user]([name],[password],[question],[result],[reallyname],[mail],[sex],[qq],[msn],[corporation],[phone],[address],[sj],[number],[qx])values('" + safesql(Request["name"]) + "','" + FormsAuthentication.HashPasswordForStoringInConfigFile(Request["password"].ToLower(), "MD5") + "','" + safesql(Request["question"]) + "','" + safesql(Request["result"]) + "','" + safesql(Request["reallyname"]) + "','" + safesql(Request["mail"]) + "','" + safesql(Request["sex"]) + "','" + safesql(Request["qq"]) + "','" + safesql(Request["msn"]) + "','" + safesql(Request["corporation"]) + "','" + safesql(Request["phone"]) + "','" + safesql(Request["address"]) + "','" + DateTime.Now.ToString() + "','1','2')";
        db.executesql(yzh);
        //退出相应界面
        Response.Cookies["user"].Value = name.Text.Trim();
        edituser.Visible = false;
        Response.Write("<script>alert('注册成功！')</script>");
        // Logs the new member in at once by setting the login cookies and the name and qx session
        // keys directly, with a login count of 1.
        Response.Cookies["name"].Value = HttpUtility.UrlEncode(Request["name"].ToString(), System.Text.Encoding.GetEncoding("UTF-8"));
        Response.Cookies["djs"].Value = "1";
        Response.Cookies["sf"].Value = "新客户";
        Response.Cookies["qx"].Value = "2";
        Session["name"] = Request["name"].ToString();
        Session["qx"] = "2";
        Response.Write("<script>location.href='/default.aspx'</script>");
    }
    /// <summary>
    /// Saves the edit form. The password column is rewritten on every save, either with the new
    /// hash or with the current one.
    /// </summary>
    protected void edituser_Click(object sender, EventArgs e)//编辑
    {
        //验证用户名
        if (name.Text.Trim() == "")
        {
            Response.Write("<script>alert('用户名不能为空！')</script>");
            return;
        }
        //验证密码
        string xinmima = Request.Cookies["password"].Value.ToString();
        if (password.Text.Trim() != "" || passwordtwo.Text.Trim() != "")
        {
            if (password.Text.Trim() != passwordtwo.Text.Trim())
            {
                Response.Write("<script>alert('两次输入密码不相同！')</script>");
                return;
            }
            // Hashed the same way as the login check (trimmed, lowercased, MD5), so the new
            // password works at the next login.
            xinmima = FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), "MD5");
        }
        //修改操作
        string gai = "update [user] set [name]='" + safesql(name.Text.Trim()) + "',[password]='" + safesql(xinmima) + "',[question]='" + safesql(question.Text.Trim()) + "',[result]='" + safesql(result.Text.Trim()) + "',[reallyname]='" + safesql(reallyname.Text.Trim()) + "',[mail]='" + safesql(mail.Text.Trim()) + "',[sex]='" + safesql(sex.SelectedItem.Text.Trim()) + "',[qq]='" + safesql(qq.Text.Trim()) + "',[msn]='" + safesql(msn.Text.Trim()) + "',[corporation]='" + safesql(corporation.Text.Trim()) + "',[phone]='" + safesql(phone.Text.Trim()) + "',[address]='" + safesql(address.Text.Trim()) + "' where name='" + safesql(Session["name"].ToString()) + "'";
        db.executesql(gai);
        Response.Cookies["name"].Value = HttpUtility.UrlEncode(name.Text.Trim(), System.Text.Encoding.GetEncoding("UTF-8"));
        Session["name"] = name.Text.Trim();
        Response.Write("<script>alert('修改成功！')</script>");
        // Reloads with action=edit so Page_Load reads the saved row back into the form.
        Response.Write("<script>window.location.href='user.aspx?action=edit'</script>");
    }
    protected void readuser()//读取会员资料
    {
        string dqu = "select * from [user] where name='" + safesql(Session["name"].ToString()) + "'";
        OleDbDataReader dedq = db.readsql(dqu);
        dedq.Read();
        name.Text = dedq["name"].ToString();
        // Keeps the stored hash in a cookie; edituser_Click falls back to it when no new password
        // is entered.
        Response.Cookies["password"].Value = dedq["password"].ToString();
        question.Text = dedq["question"].ToString();
        result.Text = dedq["result"].ToString();
        reallyname.Text = dedq["reallyname"].ToString();
        mail.Text = dedq["mail"].ToString();
        sex.SelectedValue = dedq["sex"].ToString();
        qq.Text = dedq["qq"].ToString();
        msn.Text = dedq["msn"].ToString();
        corporation.Text = dedq["corporation"].ToString();
        phone.Text = dedq["phone"].ToString();
        address.Text = dedq["address"].ToString();
        dedq.Close();
    }
    /// <summary>
    /// Used twice in the recovery flow. The first click finds the user and shows the stored
    /// question with an answer box. A later click, with an answer filled in, compares it to the
    /// stored result and, if they are equal, swaps the question fields for the new-password field.
    /// </summary>
    protected void next_Click(object sender, EventArgs e)//验证问题
    {
        if (zhname.Text == "")
        {
            Response.Write("<script>alert('请输入你的用户名！')</script>");
            return;
        }

        String sql = "select * from [user] where [name]='" + safesql(zhname.Text.Trim()) + "'";
        DataTable da = new DataTable();
        // Only the first table of the adapter result is used; an empty table means no such user.
        da = db.adaptersql(sql).Tables[0];
        if (da.Rows.Count == 0)
        {           
            Response.Write("<script>alert('不存在此用户！')</script>");
            return;
        }

        zhwtlb.Visible = true;
        // The name box is disabled once the user is found; xgpassword_Click later reads it to
        // choose the row to update.
        zhname.Enabled = false;
        zhwt.Text = da.Rows[0]["question"].ToString();
        string answer=da.Rows[0]["result"].ToString();
        zhwt.Visible = true;
        zhda.Visible = true;
        zhdalb.Visible = true;
        if (zhda.Text != "")
        {
            // Exact string comparison with no trimming or case folding, so "Blue" does not match a
            // stored "blue".
            if (zhda.Text == answer)
            {
                xgpassword.Visible = true;
                next.Visible = false;
                xmmlb.Visible = true;
                xmm.Visible = true;
                zhwtlb.Visible = false;
                zhwt.Visible = false;
                zhda.Visible = false;
                zhdalb.Visible = false;
            }
            else
            {
                Response.Write("<script>alert('答案不正确！')</script>");
            }
        }
    }
    protected void xgpassword_Click(object sender, EventArgs e)//重设密码
    {
        //验证密码
        if (xmm.Text == "")
        {
            Response.Write("<script>alert('新密码不能为空！')</script>");
            return;
        }
        //修改密码
        string gaimm = "update [user] set [password]='" + FormsAuthentication.HashPasswordForStoringInConfigFile(xmm.Text.Trim().ToLower(), "MD5") + "' where [name]='" + safesql(zhname.Text.Trim()) + "'";
        db.executesql(gaimm);
        Response.Write("<script>alert('修改成功！')</script>");
        Response.Write("<script>location.href='/default.aspx'</script>");
    }
    protected void fhsy_Click(object sender, EventArgs e)
    {
        Response.Redirect("/default.aspx");
    }
    #region 页面前台生成
    /// <summary>
    /// Builds the registration page from the template row whose state is √. db.templet merges its
    /// share and css columns. The date, editor and read-count placeholders are removed together
    /// with their labels, keywords and description are emptied, and {$content} becomes a form
    /// posting to action=regg.
    /// </summary>
    protected void tjuser()
    {
        string sql = "select * from templet where state='√'";
        OleDbDataReader zds = db.readsql(sql);
        zds.Read();
        html = db.templet(zds["share"].ToString(), zds["css"].ToString());
        //替换标题
        html = html.Replace("{$title}", "用户注册（*必填）");
        //替换文章发布日期
        html = html.Replace("更新时间：{$sj}", "");
        //替换管理员
        html = html.Replace("责任编辑：{$admin}", "");
        //替换阅读次数
        html = html.Replace("阅读次数:{$looknumber}", "");
        //替换关键词
        html = html.Replace("{$keywords}", "");
        //替换描述
        html = html.Replace("{$description}", "");
        // Closed only after both template columns have been read, since the reader must stay open
        // while its fields are accessed.
        zds.Close();
        //生成正文
        string content = " <form name=\"form1\" method=\"post\" action=\"/user/user.aspx?action=regg\">";
content+="<table width=\"548\" border=\"0\" cellpadding=\"3\" cellspacing=\"1\" class=\"usertable\">";
content+=" <tr>";
content+=" <td width=\"18%\"> 用户名：</td>";
content+="<td width=\"82%\"><input name=\"name\" type=\"text\" id=\"name\"  style=\"width:200px;\" />";
content+="  *</td>";
content+="</tr>";
content+="<tr>";
content+="   <td width=\"18%\"> 密码：</td>";
content+="  <td><input name=\"password\" type=\"password\" id=\"password\"  style=\"width:200px;\" />";
content+="   *&nbsp; </td>";
content+=" </tr>";
content+=" <tr>";
content+=" <td width=\"18%\"> 确认密码：</td>";
content+=" <td><input name=\"passwordtwo\" type=\"password\" id=\"passwordtwo\"  style=\"width:200px;\" />";
content+=" *</td>";
content+=" </tr>";
content+="<tr>";
content+=" <td width=\"18%\"> 密码提示问题：</td>";
content+=" <td><input name=\"question\" type=\"text\" id=\"question\"  style=\"width:200px;\" /></td>";
content+=" </tr>";
content+=" <tr>";
content+="  <td width=\"18%\"> 密码提示答案：</td>";
content+=" <td><input name=\"result\" type=\"text\" id=\"result\"  style=\"width:200px;\" /></td>";
content+=" </tr>";
content+="<tr>";
content+="  <td width=\"18%\"> 真实姓名：</td>";
content+="   <td><input name=\"reallyname\" type=\"text\" id=\"reallyname\"  style=\"width:200px;\" /></td>";
content+="</tr>";
content+=" <tr>";
content+="  <td width=\"18%\"> 电子邮箱：</td>";
content+=" <td><input name=\"mail\" type=\"text\" id=\"mail\"  style=\"width:200px;\" /></td>";
content+=" </tr>";
content+=" <tr>";
content+="  <td width=\"18%\"> 性 别： </td>";
content+=" <td><select name=\"sex\" id=\"sex\" class=\"downlist\">";
content+="     <option value=\"男\">男</option>";
content+="    <option value=\"女\">女</option>";
content+=" </select></td>";
content+=" </tr>";
content+=" <tr>";
content+="  <td width=\"18%\"> QQ：</td>";
content+="  <td><input name=\"qq\" type=\"text\" id=\"qq\"  style=\"width:200px;\" /></td>";
content+=" </tr>";
content+=" <tr>";
content+="  <td width=\"18%\"> MSN： </td>";
content+=" <td><input name=\"msn\" type=\"text\" id=\"msn\"  style=\"width:200px;\" /></td>";
content+="  </tr>";
content+=" <tr>";
content+="<td width=\"18%\"> 公司名称：</td>";
content+="  <td><input name=\"corporation\" type=\"text\" id=\"corporation\"  style=\"width:200px;\" /></td>";
content+="  </tr>";
content+=" <tr>";
content+="  <td width=\"18%\"> 联系电话： </td>";
content+="  <td><input name=\"phone\" type=\"text\" id=\"phone\"  style=\"width:200px;\" /></td>";
content+=" </tr>";
content+="  <tr>";
content+="   <td width=\"18%\"> 联系地址：</td>";
content+="  <td><textarea name=\"address\" rows=\"2\" cols=\"20\" id=\"address\"  style=\"height:58px;width:436px;\"></textarea></td>";
content+=" </tr>";
content+=" <tr>";
content+="   <td colspan=\"2\" style=\"text-align: center\"><input type=\"submit\" name=\"reguser\" value=\"注 册\" id=\"reguser\" style=\"width:80px;\" /></td>";
content+=" </tr>";
content+=" </table>";
content+="</form>";
        html = html.Replace("{$content}",content);
        //输出页面前台
        Response.Write(html);
    }
    #endregion
}
