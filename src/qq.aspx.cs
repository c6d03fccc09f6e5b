/*
 * Admin page where a logged-in user manages their own rows of QQ numbers and nicknames in the qq
 * table, and regenerates that user's JavaScript file under ~/js from the rows whose shezhi flag is
 * '1'. Page_Load first checks the domain and the session values. It then calls pdqq to make sure
 * the user's js file and at least one table row exist, and picks a mode from the action query
 * value: shezhi, add, update or del. The three button handlers and del change the table and then
 * call wrjs to rewrite the js file. Every query is filtered by the session user and built as a
 * string, with values shaped by sqlstr and sqlid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using valtaria;
using ralbelia;

public class admin_qq : System.Web.UI.Page
{
    protected RadioButton yes;
    protected RadioButton no;
    protected GridView allqq;
    protected Literal ts;
    protected Button save;
    protected Panel sz;
    protected Literal bt;
    protected TextBox qqhm;
    protected TextBox nc;
    protected Button add;
    protected Button edit;
    protected Panel ac;
    protected HtmlForm form1;

    //操作类
    database sh = new database(); //数据库操作类
    dalvinex bh = new dalvinex(); //看系统是不是更换 域名
    protected void Page_Load(object sender, EventArgs e)
    {
        // The page only works when bh.readurl on the prefixed host differs from new
        // web.wzym().wz[0]. When the two are equal, the page shows the mismatch alert and sends
        // the top frame to login.aspx.
        if (bh.readurl(new webcn.wzym().wz[0] + HttpContext.Current.Request.Url.Host.ToString()) != new web.wzym().wz[0])
        {
            if (Session["admin_user"] == null)
            {
                Response.Write("<script>top.parent.location.replace('index.aspx');</script>");
            }
            else
            {
                if (Session["admin_pass"] != null)
                {
                    // A session whose admin_pass is "sh" is sent back to index.aspx, the same as a
                    // missing login.
                    if (Session["admin_pass"].ToString() != "sh")
                    {
                        // pdqq runs before any mode, so that rdpz and wrjs later find the js file
                        // and at least one row for this user.
                        pdqq();
                        if (Request["action"] == "shezhi")
                        {
                            sz.Visible = true;
                            bool stb = yes.Checked;
                            // rdpz only runs when neither radio button is checked. On a postback
                            // the posted choice keeps one checked, so the stored value does not
                            // overwrite what the user just picked.
                            if (stb.ToString() == "False")
                            {
                                bool stj = no.Checked;
                                if (stj.ToString() == "False")
                                {
                                    rdpz();
                                }
                            }
                        }
                        if (Request["action"] == "add")
                        {
                            ac.Visible = true;
                            bt.Text = "操作多说设置";
                            edit.Visible = false;
                        }
                        if (Request["action"] == "update")
                        {
                            ac.Visible = true;
                            bt.Text = "操作多说设置";
                            add.Visible = false;
                            // rdqq only fills the boxes while qqhm is empty, so on the edit
                            // postback the typed values are kept rather than reloaded from the
                            // database.
                            if (qqhm.Text.Trim() == "")
                            {
                                rdqq();
                            }
                        }
                        if (Request["action"] == "del")
                        {
                            del();
                        }
                    }
                    else
                    {
                        Response.Write("<script>top.parent.location.replace('index.aspx');</script>");
                    }
                }
                else
                {
                    Response.Write("<script>top.parent.location.replace('index.aspx');</script>");
                }
            }
        }
        else
        {
            Response.Write("<script type='text/javascript'>alert('您的系统域名与授权不一致请与作者联系!');</script>");
            Response.Write("<SCRIPT language=javascript>parent.frames.top.location.href='login.aspx';</SCRIPT>");
        }
    }
    /// <summary>
    /// Binds all of the user's rows to the grid, then opens a second reader and sets the radios
    /// from the shezhi of the first row only: '0' checks no, and any other value checks yes.
    /// </summary>
    protected void rdpz()
    {
        string dscx = "select * from qq where `user`='" + sqlstr(Session["admin_user"].ToString()) + "'";
        OleDbDataReader szReader = sh.readsql(dscx);
        allqq.DataSource = szReader;
        allqq.DataBind();
        if (allqq.Rows.Count == 0)
        {
            ts.Text = "暂无数据请先设置多说参数!";
        }
        szReader.Close();
        string cx = "select * from qq where `user`='" + sqlstr(Session["admin_user"].ToString()) + "'";
        OleDbDataReader qReader = sh.readsql(cx);
        qReader.Read();
        if (qReader["shezhi"].ToString() == "0")
        {
            yes.Checked = false;
            no.Checked = true;
            qReader.Close();
        }
        else
        {
            yes.Checked = true;
            no.Checked = false;
            qReader.Close();
        }
    }
    /// <summary>
    /// Loads one row, matched by user and the id query value, into the two text boxes. Here the id
    /// is quoted as a string, unlike edit and del, which pass it through sqlid.
    /// </summary>
    protected void rdqq()
    {
        string cx = "select * from qq where user='" + sqlstr(Session["admin_user"].ToString()) + "' and id='" + sqlstr(Request["id"].ToString()) + "'";
        OleDbDataReader sqlReader = sh.readsql(cx);
        sqlReader.Read();
        qqhm.Text = sqlReader["qq"].ToString();
        nc.Text = sqlReader["nc"].ToString();
        sqlReader.Close();
    }
    //添加QQ
    protected void add_Click(object sender, EventArgs e)
    {
        if (qqhm.Text.Trim() == "")
        {
            Response.Write("<script language/=javascript>alert('QQ号码为空，设置失败!');</script>");
        }
        else
        {
            if (nc.Text.Trim() == "")
            {

                Response.Write("<script language/=javascript>alert('QQ昵称不能为空设置失败!');</script>");
            }
            else
            {
                // New rows start with shezhi '0', so they stay out of the js file until save_Click
                // sets the flag to '1' for the user.
                string addsql = "insert into qq (qq,nc,user,shezhi) values('" + sqlstr(qqhm.Text) + "','" + sqlstr(nc.Text) + "','" + sqlstr(Session["admin_user"].ToString()) + "','0')";
                sh.executesql(addsql);
                wrjs();
                Response.Write("<script>alert('设置成功!');top.location.reload();</script>");
            }
        }
    }
    //修改QQ
    protected void edit_Click(object sender, EventArgs e)
    {
        if (qqhm.Text.Trim() == "")
        {
            Response.Write("<script language/=javascript>alert('QQ号码不能为空，修改失败!');</script>");
        }
        else
        {
            if (nc.Text.Trim() == "")
            {

                Response.Write("<script language/=javascript>alert('QQ昵称不能为空!，修改失败');</script>");
            }
            else
            {
                // Editing also resets shezhi to '0'. The id goes through sqlid, so a non-numeric
                // id becomes 0.
                string qqedit = "update qq set qq='" + sqlstr(qqhm.Text) + "',nc='" + sqlstr(nc.Text) + "',user='" + sqlstr(Session["admin_user"].ToString()) + "',shezhi='0' where `user`='" + sqlstr(Session["admin_user"].ToString()) + "' and id = " + sqlid(Request["id"]) + "";
                sh.executesql(qqedit);
                wrjs();
                Response.Write("<script>alert('修改成功!');window.location.href='qq.aspx';</script></script>");
            }

        }
    }
    //设置按钮
    protected void save_Click(object sender, EventArgs e)
    {
        string zt = "";
        bool fzt = yes.Checked;
        if (fzt == true)
        {
            zt = "1";
        }
        else
        {
            zt = "0";
        }
        // The flag is written to every row of the user at once, not per row: yes gives '1',
        // otherwise '0'.
        string qqpz = "update qq set shezhi ='" + zt + "' where `user`='" + sqlstr(Session["admin_user"].ToString()) + "'";
        sh.executesql(qqpz);
        wrjs();
        Response.Write("<script>alert('保存成功！');top.location.reload();</script>");
    }
    /// <summary>
    /// Builds one string of qq|nc entries, each followed by a comma, from the user's rows with
    /// shezhi '1', with both parts JavaScript-string encoded. For rows (123, Tom) and (456, Ann) it
    /// yields "123|Tom,456|Ann,". The user's js file is then read whole as UTF-8, the text "var
    /// qq=[" is replaced by that string, timeles('三秒') is replaced by a call carrying the encoded
    /// user name, and the file is overwritten.
    /// </summary>
    protected void wrjs()
    {
        string nc = "";
        string qqcx = "select * from qq where `user`='" + sqlstr(Session["admin_user"].ToString()) + "'and shezhi='1'";
        OleDbDataReader qqReader = sh.readsql(qqcx);
        while (qqReader.Read())
        {
            nc += HttpUtility.JavaScriptStringEncode(qqReader["qq"].ToString()) + "|" + HttpUtility.JavaScriptStringEncode(qqReader["nc"].ToString()) + ",";
        }
        qqReader.Close();
        System.Text.Encoding code = System.Text.Encoding.GetEncoding("utf-8");
        // The file is named after the session user; pdqq is what creates it from shezhi.js.
        System.IO.StreamReader readfile = new System.IO.StreamReader(Server.MapPath("~/js/" + @"" + Session["admin_user"].ToString() + ".js"), code);
        string filecntent = readfile.ReadToEnd().ToString();
        readfile.Close();
        readfile.Dispose();
        filecntent = filecntent.Replace(@"var qq=[", nc);
        filecntent = filecntent.Replace(@"timeles('三秒')", @"timeles('" + HttpUtility.JavaScriptStringEncode(Session["admin_user"].ToString()) + "')");
        System.IO.StreamWriter sw = new System.IO.StreamWriter(Server.MapPath("~/js/" + @"" + Session["admin_user"].ToString() + ".js"), false, code);
        sw.Write(filecntent);
        sw.Close();
        sw.Dispose();
    }
    //js删除QQ
    protected void del()
    {
        string delsql = "delete from qq where `user`='" + sqlstr(Session["admin_user"].ToString()) + "' and `id`=" + sqlid(Request["id"]) + "";
        sh.executesql(delsql);
        wrjs();
        Response.Write("<script language/=javascript>alert('删除成功!');window.parent.location.reload()</script></script>");
    }
    //判断js文件是否存在
    protected void pdqq()
    {
        // If the user has no js file, ~/js/shezhi.js is passed to CopyDir with the user's file
        // name as the target.
        if (System.IO.File.Exists(Server.MapPath("~/js/" + Session["admin_user"].ToString() + ".js")) == false)
        {
            string yjs = Server.MapPath("~/js/shezhi.js");
            string xjs = Server.MapPath("~/js/" + Session["admin_user"].ToString() + ".js");
            CopyDir(yjs, xjs);
        }
        string cx = "select * from qq where `user`='" + sqlstr(Session["admin_user"].ToString()) + "'";
        OleDbDataReader sqlReader = sh.readsql(cx);
        // Only the first Read is checked, so any existing row skips the three sample inserts,
        // which are created with shezhi '1'.
        if (sqlReader.Read() == false)
        {
            string addsql = "insert into qq (qq,user,nc,shezhi) values ('100000001','" + sqlstr(Session["admin_user"].ToString()) + "','为了你,在不经意间','1')";
            string addsql2 = "insert into qq (qq,user,nc,shezhi) values ('100000002','" + sqlstr(Session["admin_user"].ToString()) + "','为了他,都会让我潸然泪下','1')";
            string addsql3 = "insert into qq (qq,user,nc,shezhi) values ('100000003','" + sqlstr(Session["admin_user"].ToString()) + "','为了我，都会让你丧失理智','1')";
            sh.executesql(addsql);
            sh.executesql(addsql2);
            sh.executesql(addsql3);
        }
        sqlReader.Close();
    }
    //复制文件夹
    protected void CopyDir(string srcPath, string aimPath)
    {
        try
        {
            if (aimPath[aimPath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                aimPath += System.IO.Path.DirectorySeparatorChar;
            if (!System.IO.Directory.Exists(aimPath))
                System.IO.Directory.CreateDirectory(aimPath);
            string[] fileList = System.IO.Directory.GetFileSystemEntries(srcPath);
            foreach (string file in fileList)
            {
                if (System.IO.Directory.Exists(file))
                    CopyDir(file, aimPath + System.IO.Path.GetFileName(file));
                else
                    System.IO.File.Copy(file, aimPath + System.IO.Path.GetFileName(file), true);
            }
        }
        catch (Exception ee)
        {
            throw new Exception(ee.ToString());
        }
    }
    //SQL字符串转义
    protected string sqlstr(string value)
    {
        // Null becomes an empty string and each single quote is doubled, so O'Neil becomes O''Neil
        // inside the quoted literal.
        return value == null ? "" : value.Replace("'", "''");
    }
    //SQL编号参数
    protected string sqlid(string value)
    {
        int id;
        // TryParse leaves id at 0 on failure, so "12" gives "12" while "12a" or null gives "0".
        int.TryParse(value, out id);
        return id.ToString();
    }
}
