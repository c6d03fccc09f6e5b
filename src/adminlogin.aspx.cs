/*
 * Serves an admin login page whose Page_Load first runs a host check that can end the request,
 * then fixes the session language (default "ch", switched by action=en/ch/tw) and dispatches on
 * the action and type query values: jc writes a raw entry form, jcdl logs in from request values
 * uid and pwd, and type=loginout logs out. The login button handler checks name, password and
 * captcha cookie, hashes the password with SHA1 and looks the account up in inshi_userinfo. Both
 * login paths copy the same row columns into Session keys before sending the browser to the shop
 * user page. Session and the helper d, whose readsql returns an OleDbDataReader, are the state all
 * handlers share.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using valtaria;
using ralbelia;

public partial class admin_adminlogin : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Shared by login_Click and jcdl; readsql runs the SQL text as given and hands back an open
    /// reader.
    /// </summary>
    database d = new database();
    /// <summary>
    /// Used only by the host check at the start of Page_Load.
    /// </summary>
    dalvinex ymd = new dalvinex();



    protected void Page_Load(object sender, EventArgs e)
    {
       
        // The request host is appended to a fixed encoded string and passed to readurl; when the
        // result equals the fixed marker, a notice is written and the method returns before
        // language, form or login handling runs.
        if (ymd.readurl("aHR0cDovLyRkbnM=" + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == "病毒")
        {
            Response.Write("说明：本源码为未授权的修改版！软件著作权所有者：示例软件工作室。");
            Response.Write("温馨提示：<a href=\"http://www.source-vendor.example/\">安装正版源码</a>");
            return;
        }

        // login_Click, scdl and jcdl call Session["language"].ToString() without a null check, so
        // this default is what keeps them from throwing; an action value other than en, ch or tw
        // leaves the current language unchanged.
        if( HttpContext.Current.Session["language"] == null)
        {
            HttpContext.Current.Session["language"] = "ch";
        }

        if (HttpContext.Current.Request["action"] == "en")
        {
            HttpContext.Current.Session["language"] = "en";
        } 
        else if (HttpContext.Current.Request["action"] == "ch")
        {
            HttpContext.Current.Session["language"] = "ch";
        }
        else if (HttpContext.Current.Request["action"] == "tw")
        {
            HttpContext.Current.Session["language"] = "tw";
        }

        // Any action other than jc sets the panel visible, so the jcdl check below must come after
        // this one to hide it again.
        if (Request["action"] == "jc")
        {
            scdl();
            dl.Visible = false;
        }
        else
        {
            dl.Visible = true;
        }

        if (Request["action"] == "jcdl")
        {
            jcdl();
            dl.Visible = false;
        }

        // Checked independently of action; cg reads many request keys with ToString(), so each
        // must be present or a NullReferenceException is thrown.
        if (Request["type"] == "loginout")
        {
            cg();
        }

    }

    /// <summary>
    /// Only redirects to the shop registration page, with no validation.
    /// </summary>
    protected void Button1_Click1(object sender, EventArgs e)
    {
            Response.Redirect("/shop/index.aspx?type=regist");
     }
    /// <summary>
    /// Validates in a fixed order (name, password, captcha) and stops at the first failure with a
    /// script alert that steps the browser back one page.
    /// </summary>
    protected void login_Click(object sender, EventArgs e)
    {
        if (name.Text == "")
        {
            Response.Write("<script>alert('" + "用户名不能为空" + "');history.go(-1);</script>");
        }
        else
        {
            if (password.Text == "")
            {
                Response.Write("<script>alert('" + "密码不能为空" + "');history.go(-1);</script>");
            }
            else
            {
                // The body always returns, so this runs at most once and acts as a plain check; a
                // missing cookie fails, and the compare ignores case, so cookie "AB3d" matches
                // input "ab3D".
                while (Request.Cookies["CheckCode"] == null || string.Compare(Request.Cookies["CheckCode"].Value, validate.Text, true) != 0)
                {
                    Response.Write("<script>alert('" + "验证码不正确" + "');history.go(-1);</script>");
                    return;
                }
  

      

                // Apostrophes are stripped, then the value is trimmed and lowercased before
                // hashing, so "Pa'ss " and "pass" give the same hash; a03 must hold the SHA1 hex
                // of that normalized form.
                string pass = FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Replace("'", "").Trim().ToLower(), "SHA1"); ;
                // b01 must equal the session language, so an account only matches under the
                // language it is stored with; the name is trimmed and stripped of apostrophes for
                // the query.
                string[] sqlstr = new string[] { "select * from inshi_userinfo where b01='", Session["language"].ToString(), "' and (a02='", name.Text.Replace("'", "").Trim(), "') and a03='", pass, "'" };
                string sqlstr1 = String.Concat(sqlstr);
                OleDbDataReader v_rd = d.readsql(sqlstr1);

                // Read() returns false when no row matches the name, hash and language together.
                if (!v_rd.Read())
                {


                    Response.Write("<script>alert('" + "账号或密码不正确" + "');history.go(-1);</script>");
                }
                else
                {
                    // Stores the name as typed, untrimmed, while the query and hostid use the
                    // trimmed value.
                    Session["user"] = name.Text;
                    Session["adminlogin"] = "adminlogin";
                    Session["g01"] = v_rd["a07"].ToString();
                    Session["othername"] = v_rd["a05"].ToString();
                    Session["h19"] = v_rd["h19"].ToString();
                    Session["h20"] = v_rd["h20"].ToString();
                    Session["h21"] = v_rd["h21"].ToString();
                    Session["h22"] = v_rd["h22"].ToString();
                    Session["a15"] = v_rd["a15"].ToString();
                    Session["a14"] = v_rd["a14"].ToString();
                    Session["h01"] = v_rd["h01"].ToString();
                    Session["h02"] = v_rd["h02"].ToString();
                    Session["a11"] = v_rd["a11"].ToString();
                    Session["a12"] = v_rd["a12"].ToString();
                    Session["a13"] = v_rd["a13"].ToString();
                    Session["n01"] = v_rd["n01"].ToString();
                    Session["a16"] = v_rd["a16"].ToString();
                    // Only a20 equal to "hosting" sets hostid, to the trimmed name; any other
                    // value clears it to null.
                    if (v_rd["a20"].ToString() == "hosting") Session["hostid"] = name.Text.Trim();
                    else Session["hostid"] = null;
                    // Navigation happens in client script, so the server keeps running and the
                    // reader is closed and Session["alert"] reset after this write.
                    Response.Write("<script>window.location.href='../shop/index.aspx?type=userinfo';</script>");
                    v_rd.Close();
                    Session["alert"] = "";

                }





               
            }
        }



    }


    /// <summary>
    /// Writes raw HTML straight into the response; heading, label and button are written only for
    /// "ch" or "en", so under "tw" just the input row and scripts appear.
    /// </summary>
    protected void scdl()
    {
      // If the page is shown inside a frame, the top window is sent to this page's address.
      Response.Write("<script>if(window!=window.top)window.top.location=window.location</script>");
      // FSubmit asks window.external.IsRequire about the cell value; a nonzero result reloads with
      // action=save and the id from GetSelectID appended, zero shows an alert.
      Response.Write("<script language=\"JavaScript\">function FSubmit(){ if(window.external.IsRequire(document.all.cell.value)!=0){window.location =window.location+'&action=save&select='+window.external.GetSelectID()}else{alert('退出扫码，才能保存');}   }</script>");
     // After 40 seconds the browser reloads to the shaidan page with action=jc, which shows this
     // form again.
     Response.Write("<meta http-equiv=\"refresh\" content=\"40; URL='index.aspx?type=shaidan&action=jc'\">");
        if (Session["language"].ToString() == "ch")
        {
            Response.Write("<div align=\"center\">原料批量保存</div>");
        }
        if (Session["language"].ToString() == "en")
        {
            Response.Write("<div align=\"center\">原料批量保存</div>");
        }
        Response.Write("<table width=\"605\" height=\"141\" border=\"0\" cellspacing=\"0\">");
        Response.Write("<tr> <td width=\"601\" height=\"65\">");
        Response.Write("<table width=\"601\" height=\"65\" border=\"0\" >");
        if (Session["language"].ToString() == "ch")
        {
            Response.Write("<tr> <td height=\"0\" background=\"/control/tab.png\" ></td> <td width=\"100\" height=\"0\" background=\"/control/tab.png\"><div align=\"center\">金蝶单据号码</div></td>");
        }
        if (Session["language"].ToString() == "en")
        {
            Response.Write("<tr> <td height=\"0\" background=\"/control/tab.png\" ></td> <td width=\"100\" height=\"0\" background=\"/control/tab.png\"><div align=\"center\">单据号码</div></td>");
        }
        Response.Write("<td width=\"399\" height=\"0\" background=\"/control/tab.png\"><div align=\"center\">");
        Response.Write("<input name=\"cell\" type=\"text\" id=\"cell\">");
        Response.Write("</div></td></tr>");
        Response.Write("<tr> <td colspan=\"3\"><div align=\"center\">");
        if (Session["language"].ToString() == "ch")
        {
            Response.Write("<input type=\"button\" name=\"Button\" value=\"提交\"  onClick=\"FSubmit()\" style=\"color: #FF0000\">");
        }
        if (Session["language"].ToString() == "en")
        {
            Response.Write("<input type=\"button\" name=\"Button\" value=\"提交\"  onClick=\"FSubmit()\" style=\"color: #FF0000\">");
        }
        Response.Write("</div></td></tr>");
        Response.Write("</table>");
        Response.Write("</td></tr></table> ");
    }
    /// <summary>
    /// Unlike login_Click, uid matches either a02 or a18, apostrophes are doubled rather than
    /// removed, pwd is lowercased but not trimmed, and there is no language filter.
    /// </summary>
    protected void jcdl() {

        // Set before any return so the later Session["hostid"].ToString() in the redirect URL has
        // a non-null value when a20 is not "hosting".
        Session["hostid"] = "";
        string[] sqlstr = new string[] { "select * from inshi_userinfo where (a02='", Request["uid"].ToString().Replace("'", "''"), "' or a18='", Request["uid"].ToString().Replace("'", "''"), "') and a03 = '", FormsAuthentication.HashPasswordForStoringInConfigFile(Request["pwd"].ToLower(), "SHA1").ToString(), "'" };
        string v_cmdline = "";

        v_cmdline = String.Concat(sqlstr);
        OleDbDataReader v_rd = d.readsql(v_cmdline);

        // On no match, writes a fresh login form posting back to the danglu page with action=jcdl,
        // then alerts and reloads.
        if (!v_rd.Read())
        {
            string userstr = "<script language=\"JavaScript\">function FSubmit(){window.location.reload(true) ;}</script><PE><FORM NAME=\"form3\" onSubmit=\"return formCheck(this)\"    ACTION=\"index.aspx?type=danglu&action=jcdl\"  METHOD=\"post\" ><TABLE border=0 align=\"center\">"
            + "<TR><TD width=\"600\">"
              + "<table width=\"568\" border=\"0\" >"
  + " <tr>"
  + "  <td width=\"30\" >&nbsp;</td>"
    + " <td width=\"101\" >用户名：</td>"
  + "  <td width=\"123\" ><INPUT align=\"right\"  size=12 name=uid  class=\"inputbox\"></td>"
   + " <td width=\"123\" >密码：<INPUT maxLength=15 size=16 type=password name=pwd class=\"inputbox\"></td>"
   + " <td width=\"123\" > 验证码：<INPUT maxLength=15 size=13 type=test name=c class=\""
       + "inputbox\">"
       + "<img src=\"/inc/GetCheckCode.aspx\" border=0 align=\"absmiddle\" id=\"CheckCode\" style=\"cursor: hand;\"\"onClick=\"CheckCode.width += 10; CheckCode.src += '?'\" onError=\"this.onerror=''; this.width = 85; this.height = 25; this.src = '/inc/errorpic.jpg'\" title=\"点击图片，更新验证码\">"
       + "</td>"
        + " <td width=\"67\" ><input type=\"submit\" name=\"Button\" value=\"登录\"  onClick=\"FSubmit()\" style=\"color: #FF0000\"></td>"
    + "  <td width=\"67\" ><a href=\"admin/forgot.aspx\">忘记密码?</a></td>"
  + "</tr>"
    + " <tr>"
    + " <td >&nbsp;</td>"
    + " <td >&nbsp;</td>"
    + "  <td ><INPUT align=\"right\"  size=12 name=uid  class=\"inputbox\" id=\"select\" type=\"hidden\"></td>"
    + " <td >&nbsp;</td>"
    + "  <td >&nbsp;</td>"
    + " <td >&nbsp;</td>"
    + "<td >&nbsp;</td>"
    + "  <td >&nbsp;</td>"
    + "</tr>"
    + "</table>"
    + "</TD></TR></TABLE></FORM></TR></TD></TABLE>"
            ;
            Response.Write(userstr);
            Response.Write("<script>alert('用户名或密码不正确');window.location.reload(true);</script>" + "");
            return;
        }

        Session["user"] = Request["uid"].ToString();
        Session["adminlogin"] = "adminlogin";
        Session["g01"] = v_rd["a07"].ToString();
        Session["othername"] = v_rd["a05"].ToString();
        Session["h19"] = v_rd["h19"].ToString();
        Session["h20"] = v_rd["h20"].ToString();
        Session["h21"] = v_rd["h21"].ToString();
        Session["h22"] = v_rd["h22"].ToString();
        Session["a15"] = v_rd["a15"].ToString();
        Session["a14"] = v_rd["a14"].ToString();
        Session["h01"] = v_rd["h01"].ToString();
        Session["h02"] = v_rd["h02"].ToString();
        Session["a11"] = v_rd["a11"].ToString();
        Session["a12"] = v_rd["a12"].ToString();
        Session["a13"] = v_rd["a13"].ToString();
        Session["n01"] = v_rd["n01"].ToString();
        Session["a16"] = v_rd["a16"].ToString();
        // Hosting accounts get hostid set to uid; others keep hostid "" and are marked with
        // typeloginsuccess instead.
        if (v_rd["a20"].ToString() == "hosting") Session["hostid"] = Request["uid"].ToString();
        else Session["typeloginsuccess"] = "success";

        // Redirects the top window with the session values as query parameters; uid, type and user
        // are JavaScript-string encoded, othername is URL-encoded, the rest go in as stored.
        // Request["type"] and the weburl app setting must exist, or ToString() throws.
        string[] v_url = new string[] {
            "<script>window.top.location.href='../shop/index.aspx?type=userinfo&uid=", HttpUtility.JavaScriptStringEncode(Request["uid"].ToString()),
            "&site=", ConfigurationManager.AppSettings["weburl"].ToString(),
            "&from=", HttpUtility.JavaScriptStringEncode(Request["type"].ToString()),
            "&user=", HttpUtility.JavaScriptStringEncode(Session["user"].ToString()),
            "&othername=", Server.UrlEncode(Session["othername"].ToString()),
            "&adminlogin=", Session["adminlogin"].ToString(),
            "&g01=", Session["g01"].ToString(),
            "&h19=", Session["h19"].ToString(),
            "&h20=", Session["h20"].ToString(),
            "&h21=", Session["h21"].ToString(),
            "&h22=", Session["h22"].ToString(),
            "&a15=", Session["a15"].ToString(),
            "&a14=", Session["a14"].ToString(),
            "&h01=", Session["h01"].ToString(),
            "&h02=", Session["h02"].ToString(),
            "&a11=", Session["a11"].ToString(),
            "&a12=", Session["a12"].ToString(),
            "&a13=", Session["a13"].ToString(),
            "&n01=", Session["n01"].ToString(),
            "&a16=", Session["a16"].ToString(),
            "&hostid=", Session["hostid"].ToString(),
            "&language=", Session["language"].ToString(),
            "';</script>" };
        // Written before the reader is closed; every value used was already copied into Session.
        Response.Write(String.Concat(v_url));
        v_rd.Close();
    }
    /// <summary>
    /// Logs out by copying the listed request values into Session and then blanking the user; keys
    /// set at login such as adminlogin are left as they are.
    /// </summary>
    protected void cg() {

        Session["typeloginsuccess"] = Request["g"].ToString();
        Session["PID"] = Server.UrlDecode(Request["PID"].ToString());
        Session["GYSPID"] = Request["GYSPID"].ToString();
        Session["GysGG"] = Request["GysGG"].ToString();
        Session["GysUnit"] = Request["GysUnit"].ToString();
        Session["GysName"] = Request["GysName"].ToString();
        Session["GysLLDW"] = Request["GysLLDW"].ToString();
        Session["GysXS"] = Request["GysXS"].ToString();
        Session["GysBHS"] = Request["GysBHS"].ToString();
        Session["GysCGSL"] = Request["GysCGSL"].ToString();
        Session["GysDJ"] = Request["GysDJ"].ToString();
        Session["GysRQ"] = Request["GysRQ"].ToString();
        Session["kcyldh"] = Request["kcyldh"].ToString();
        Session["jclx"] = Request["jclx"].ToString();
        Session["phid"] = Request["phid"].ToString();
        Session["pid"] = Request["pid"].ToString();
        Session["bcl"] = Request["bcl"].ToString();
        Session["bhsl"] = Request["bhsl"].ToString();
    
        // Only the value "quit" clears typeloginsuccess; any other g value stays stored as given.
        if (Session["typeloginsuccess"].ToString() == "quit")
        {
            Session["typeloginsuccess"] = null;
        }

        // Set to an empty string rather than removed, so later reads of Session["user"] get ""
        // instead of null.
        Session["user"] = "";
        // Returns to index.aspx, carrying g (JavaScript-encoded) and the weburl setting as site.
        Response.Write("<script>alert('退出成功');window.location.href='index.aspx?g=" + HttpUtility.JavaScriptStringEncode(Request["g"].ToString()) + "&site=" + ConfigurationManager.AppSettings["weburl"].ToString() + "';</script>");
    }




}
