/*
 * Handles two flows on one page: new-account registration with per-account provisioning, and
 * password recovery through a security question. reguser_Click validates the form, inserts the
 * account row, stores the trimmed account name in Session["reg"], and then runs a fixed chain of
 * provisioning methods that read that session value. Those methods build SQL through the sj
 * database helper, mostly copying rows from source queries with the account name appended, and
 * copy template directory trees on disk. next_Click and xgpassword_Click make up the recovery
 * flow: the first shows the stored question and checks the answer, and the second checks the
 * answer again before it rewrites the password hash.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using FredCK.FCKeditorV2;
public partial class reg : System.Web.UI.Page
{
    /// <summary>
    /// Runs before any click handler on every request, postbacks included. When the request value
    /// under lx.xbl.zh equals lx.xbl.dl, it shows only the zhmm panel and hides the recovery
    /// answer, new-password and registration controls. A click handler that runs later in the same
    /// request can override these settings.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request[lx.xbl.zh] == lx.xbl.dl)
        {
            zhmm.Visible = true;
            zhwtlb.Visible = false;
            zhwt.Visible = false;
            zhda.Visible = false;
            zhdalb.Visible = false;
            xmmlb.Visible = false;
            xmm.Visible = false;
            xgpassword.Visible = false;
            preg.Visible = false;
        }
        // Indexing AppSettings gives null for a missing key, so calling ToString on it throws if
        // "ts" is absent from configuration.
        ts.Text = ConfigurationManager.AppSettings["ts"].ToString();
    }
    /// <summary>
    /// One helper instance per page object, shared by every handler and provisioning method within
    /// a single request.
    /// </summary>
    valtaria.database sj = new valtaria.database();
    /// <summary>
    /// Doubles each single quote so the text can sit inside a quoted SQL literal: O'Brien becomes
    /// O''Brien. Null gives an empty string. No other character is changed.
    /// </summary>
    private static string sqlzy(string zf)//转义SQL字符串中的单引号
    {
        if (zf == null)
            return "";
        return zf.Replace("'", "''");
    }
    /// <summary>
    /// Each check writes its message and returns at the first failure, so the user sees one problem
    /// at a time. Provisioning starts only after every field passes, the mail pattern matches and
    /// the name is not already in reg.
    /// </summary>
    protected void reguser_Click(object sender, EventArgs e)
    {
        if (username.Text.Trim() == "")//判断账户是否为空
        {
            Response.Write(lx.xbl.ts);//返回
            return;

        }
        // The trimmed name is later used as a path segment in MapPath calls, so it may not contain
        // slash, backslash or colon. Any "..", even inside the name as in "a..b", is rejected as
        // well.
        if (username.Text.Trim().IndexOfAny(new char[] { '/', '\\', ':' }) >= 0 || username.Text.Trim().Contains(".."))//账户名即案例的目录名
        {
            Response.Write("<script>alert('账户名不能含有路径字符！')</script>");
            return;
        }
        if (password.Text.Trim() == "")//判断密码
        {
            Response.Write(lx.xbl.tsmm);
            return;

        }
        if (passwordtwo.Text.Trim() == "")//判断再次输入密码
        {
            Response.Write(lx.xbl.qrmm);
            return;

        }
        // Both values are trimmed before comparison, so "abc " and "abc" count as equal.
        if (password.Text.Trim() != passwordtwo.Text.Trim())//两次判断密码是否一致
        {
            Response.Write(lx.xbl.mmbyz);
            return;


        }
        if (zhwt.Text.Trim() == "")//判断账户提问是否为空
        {
            Response.Write(lx.xbl.wt);
            return;

        }
        if (zhda.Text.Trim() == "")//判断账户答案是否为空
        {
            Response.Write(lx.xbl.wda);
            return;

        }
        if (zsxm.Text.Trim() == "")//判断真实姓名是否为空
        {
            Response.Write(lx.xbl.zsxm);
            return;

        }
        if (dh.Text.Trim() == "")//判断电话号码是否为空
        {
            Response.Write(lx.xbl.dhhm);
            return;
        }
        if (dz.Text.Trim() == "")//判断地址
        {
            Response.Write(lx.xbl.dz);
            return;

        }
   

        if (qq.Text.Trim() == "")//判断QQ是否为空
        {
            
            Response.Write(lx.xbl.qq);
            return;
        }
        else
        {
            if (mail.Text.Trim() == "")//判断邮箱是否为空
            {
                Response.Write(lx.xbl.mail);
                return;
            }
            else
            {
                String  pattern = @"^\w{1,}@([a-zA-Z0-9]{1,}\.){1,}(com|cn|net|edu)$";
                Regex regex = new Regex(pattern);
                

                if (regex.IsMatch(mail.Text.Trim()))//判断邮箱地址
                {
                     // Registration continues only when no row in reg already has this username.
                     if (sj.adaptersql("select * from reg where username='" + sqlzy(username.Text) + "'").Tables[0].Rows.Count == 0)//如果数据库里边不存在
                    {
                        string gmcdj = "";
                        // Checked.ToString() yields "True" or "False", and that text is compared
                        // to configured values. If both checks match, the mf value wins because it
                        // is assigned last. If neither matches, an empty string is inserted.
                        if (sy.Checked.ToString() == lx.xbl.syxz)
                        {
                             gmcdj = lx.xbl.sygm;
                        }
                        if (mf.Checked.ToString() == lx.xbl.mfxz)
                        {
                             gmcdj = lx.xbl.mfgm;
                        }
                        // Values typed by the user pass through sqlzy, while configuration values
                        // and timestamps are inserted as they are. The password is trimmed and
                        // lowercased before hashing, so "Secret" and "secret" store the same hash,
                        // and writeadmin and xgpassword_Click hash the same way. The expiry is now
                        // plus Web_time days (for example, "30" gives 30 days later). int.Parse
                        // throws if that setting is not an integer.
                        string sql = lx.sqlYM.pz1 + sqlzy(username.Text.Trim()) + lx.sqlYM.pz2 + FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), lx.xbl.md5) + lx.sqlYM.pz3 + sqlzy(zhwt.Text.Trim()) + lx.sqlYM.pz4 + sqlzy(zhda.Text.Trim()) + lx.sqlYM.pz5 + sqlzy(zsxm.Text.Trim()) + lx.sqlYM.pz6 + sqlzy(xb.Text.Trim()) + lx.sqlYM.pz7 + sqlzy(dh.Text.Trim()) + lx.sqlYM.pz8 + sqlzy(dz.Text.Trim()) + lx.sqlYM.pz9 + sqlzy(qq.Text.Trim()) + lx.sqlYM.pz10 + sqlzy(mail.Text.Trim()) + lx.sqlYM.pz11 + DateTime.Now + lx.sqlYM.pz12 + Convert.ToString(DateTime.Now.AddDays(int.Parse(ConfigurationManager.AppSettings["Web_time"].ToString()))) + lx.sqlYM.pz13 + gmcdj + lx.sqlYM.pz14 + ConfigurationManager.AppSettings["Web_Version"].ToString() + lx.sqlYM.pz15;

                        sj.executesql(sql);//插入数据
                        // Every provisioning method below reads this session value, so it has to
                        // be set before any of them runs.
                        Session["reg"] = username.Text.Trim();

                        // The steps run one after another with no surrounding transaction. An
                        // exception in one step stops the later ones, and work already done by
                        // earlier steps stays in place.
                        writeiis();//创建案例的虚拟目录
                        cjwjj();
                        writeconfigure();//创建案例的配置文件
                        writedata();//创建案例的数据库
                        writeadmin();//创建案例的管理员
                        writetemplet();//创建案例的模板  
                        writeshare();//创建案例的制度
                        writevate();//创建案例后台模块
                        writedns();//创建案例的域名
                        writemenu();//创建案例的菜单
                        qqkf();
                        preg.Visible = false;
                        tj.Text = lx.xbl.pzwei + username.Text.Trim() + lx.xbl.pzhwzi + ConfigurationManager.AppSettings["Web_Domainsss"].ToString() + lx.xbl.pzhpeizhio + username.Text.Trim() + lx.xbl.pzhlai + ConfigurationManager.AppSettings["Web_Domainsss"].ToString() + lx.xbl.pzhlai1;
                        regcg.Visible = true;
                    }
                    else
                    {
                        Response.Write(lx.xbl.yczh);
                    }
                }
                else
                {
                    Response.Write(lx.xbl.yxdzcc);//邮箱地址不对 

                }
            }
        }




    }
    protected void writeiis()
    {
        // Web_Name and Web_fz are placed into the stored-procedure call without escaping. Only the
        // account name goes through sqlzy.
        string sql = "exec sp_sqlTargetInit " + ConfigurationManager.AppSettings["Web_Name"].ToString() + lx.sqlYM.i1 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.i2 + ConfigurationManager.AppSettings["Web_fz"].ToString() + lx.sqlYM.i3;
        sj.executesql(sql);
    }
    protected void cjwjj()
    {
        string sql = lx.sqlYM.c1;
        OleDbDataReader sjk = sj.readsql(sql);
        // The Read result is not checked. If the query returns no row, the column access below
        // throws.
        sjk.Read();
        // Both account directories are created only when the first one is missing, so running this
        // again for the same account skips creating them.
        if (Directory.Exists(System.Web.HttpContext.Current.Server.MapPath(lx.sqlYM.c2 + Session["reg"].ToString() + "")) != true)
        {
            System.IO.Directory.CreateDirectory(System.Web.HttpContext.Current.Server.MapPath(lx.sqlYM.c3 + Session["reg"].ToString() + lx.sqlYM.c4));

            System.IO.Directory.CreateDirectory(System.Web.HttpContext.Current.Server.MapPath(lx.sqlYM.c5 + Session["reg"].ToString() + ""));

        }
        // Remove(LastIndexOf(...)) keeps only the text before the last occurrence of lx.sqlcol.w
        // in the column value. If that text does not occur, LastIndexOf returns -1 and Remove
        // throws ArgumentOutOfRangeException.
        string a = Server.MapPath(lx.sqlYM.c6 + sjk[lx.sqlcol.wfdz3].ToString().Remove(sjk[lx.sqlcol.wfdz3].ToString().LastIndexOf(lx.sqlcol.w)) + lx.sqlcol.f);
        string b = Server.MapPath(lx.sqlYM.c9 + Session["reg"].ToString() + lx.sqlYM.c10 + sjk[lx.sqlcol.wfdz3].ToString().Remove(sjk[lx.sqlcol.wfdz3].ToString().LastIndexOf(lx.sqlcol.w)) + lx.sqlYM.c11);
        string c = Server.MapPath(lx.sqlYM.c7);
        string d = Server.MapPath(lx.sqlYM.c8 + Session["reg"].ToString() + lx.sqlYM.c12);
        // Each pair copies one source template tree into the account's directory, merging into and
        // overwriting whatever is already there.
        CopyDir(a, b);
        CopyDir(c, d);




        sjk.Close();

    }
    /// <summary>
    /// Recursive copy. The trailing separator lets child names be appended directly, the target is
    /// created if needed, subdirectories recurse, and files are copied with overwrite enabled.
    /// </summary>
    protected void CopyDir(string srcPath, string aimPath)//复制目录
    {
        try
        {

            // 检查目标目录是否以目录分割字符结束如果不是则添加之
            if (aimPath[aimPath.Length - 1] != Path.DirectorySeparatorChar)
                aimPath += Path.DirectorySeparatorChar;
            // 判断目标目录是否存在如果不存在则新建之
            if (!Directory.Exists(aimPath))
                Directory.CreateDirectory(aimPath);
            // 得到源目录的文件列表，该里面是包含文件以及目录路径的一个数组
            string[] fileList = Directory.GetFileSystemEntries(srcPath);
            //遍历所有的文件和目录
            foreach (string file in fileList)
            {
                //先当作目录处理如果存在这个目录就递归Copy该目录下面的文件

                if (Directory.Exists(file))
                    CopyDir(file, aimPath + Path.GetFileName(file));
                //否则直接Copy文件
                else
                    File.Copy(file, aimPath + Path.GetFileName(file), true);
            }
        }
        catch (Exception e)
        {
            // Rewraps any failure in a plain Exception carrying the original's text, so callers
            // can no longer catch by the original exception type.
            throw new Exception(e.ToString());
        }
    }
    protected void writeconfigure()//写配置文件
    {
        // Runs one statement keyed by the escaped account name taken from the session.
        string sql = lx.sqlYM.cf1 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.cf2;
        sj.executesql(sql);

    }
    protected void writedata()//写数据库文件
    {
        string sql = lx.sqlYM.d1;
        OleDbDataReader sjk = sj.readsql(sql);
        while (sjk.Read())
        {


            // Runs one statement per source row. The mc and wfdz2 values are inserted as read,
            // without sqlzy, and the escaped account name is appended. The reader stays open while
            // each insert executes.
            string sql2 = lx.sqlYM.d2 + sjk[lx.sqlcol.mc].ToString() + lx.sqlYM.d3 + sjk[lx.sqlcol.wfdz2].ToString() + lx.sqlYM.d4 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.d5;
            sj.executesql(sql2);
        }
        sjk.Close();
        return;

    }
    protected void writeadmin()//写管理员数据库
    {
        // Lowercases and hashes the password exactly as the reg insert does, so both stored hashes
        // match for the same input.
        string sql = lx.sqlYM.wa1 + sqlzy(username.Text.Trim()) + lx.sqlYM.wa2 + FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), lx.xbl.md5) + lx.sqlYM.wa3 + DateTime.Now + lx.sqlYM.wa4 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.wa5;
        
        sj.executesql(sql);
    }
    protected void writetemplet()//写模板
    {
        string sql = lx.sqlYM.wt1;
        OleDbDataReader sjk = sj.readsql(sql);
        while (sjk.Read())
        {
            // Copies 27 column values from each template row, placed between fragments wt2 through
            // wt30, and ends with the escaped account name. The column values are not passed
            // through sqlzy.
            string sql2 = lx.sqlYM.wt2 + sjk[lx.sqlcol.mc2].ToString() + lx.sqlYM.wt3 + sjk[lx.sqlcol.zs].ToString() + lx.sqlYM.wt4 + sjk[lx.sqlcol.xs].ToString() + lx.sqlYM.wt5 + sjk[lx.sqlcol.nrd].ToString() + lx.sqlYM.wt6 + sjk[lx.sqlcol.etd].ToString() + lx.sqlYM.wt7 + sjk[lx.sqlcol.stc].ToString() + lx.sqlYM.wt8 + sjk[lx.sqlcol.sts].ToString() + lx.sqlYM.wt9 + sjk[lx.sqlcol.fntcc].ToString() + lx.sqlYM.wt10 + sjk[lx.sqlcol.fntct].ToString() + lx.sqlYM.wt11 + sjk[lx.sqlcol.fntz].ToString() + lx.sqlYM.wt12 + sjk[lx.sqlcol.fntd].ToString() + lx.sqlYM.wt13 + sjk[lx.sqlcol.fntc].ToString() + lx.sqlYM.wt14 + sjk[lx.sqlcol.fnts].ToString() + lx.sqlYM.wt15 + sjk[lx.sqlcol.fnts2].ToString() + lx.sqlYM.wt16 + sjk[lx.sqlcol.bsrdc].ToString() + lx.sqlYM.wt17 + sjk[lx.sqlcol.cks].ToString() + lx.sqlYM.wt18 + sjk[lx.sqlcol.crc].ToString() + lx.sqlYM.wt19 + sjk[lx.sqlcol.cm].ToString() + lx.sqlYM.wt20 + sjk[lx.sqlcol.ms].ToString() + lx.sqlYM.wt21 + sjk[lx.sqlcol.clmtc].ToString() + lx.sqlYM.wt22 + sjk[lx.sqlcol.smad].ToString() + lx.sqlYM.wt23 + sjk[lx.sqlcol.smuf].ToString() + lx.sqlYM.wt24 + sjk[lx.sqlcol.volday].ToString() + lx.sqlYM.wt25 + sjk[lx.sqlcol.exh].ToString() + lx.sqlYM.wt26 + sjk[lx.sqlcol.exia].ToString() + lx.sqlYM.wt27 + sjk[lx.sqlcol.exp].ToString() + lx.sqlYM.wt28 + sjk[lx.sqlcol.serv].ToString() + lx.sqlYM.wt29 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.wt30;
            sj.executesql(sql2);
        }
        sjk.Close();

    }
    protected void writeshare()//写共享设置
    {
        string sql = lx.sqlYM.r1;
        OleDbDataReader sjk = sj.readsql(sql);
        while (sjk.Read())
        {
            // Copies 12 column values from each source row in the same way, followed by the
            // escaped account name.
            string sql2 = lx.sqlYM.r2 + sjk[lx.sqlcol.mc4].ToString() + lx.sqlYM.r3 + sjk[lx.sqlcol.ts].ToString() + lx.sqlYM.r4 + sjk[lx.sqlcol.xzm].ToString() + lx.sqlYM.r5 + sjk[lx.sqlcol.dz].ToString() + lx.sqlYM.r6 + sjk[lx.sqlcol.jc].ToString() + lx.sqlYM.r7 + sjk[lx.sqlcol.sl].ToString() + lx.sqlYM.r8 + sjk[lx.sqlcol.de].ToString() + lx.sqlYM.r9 + sjk[lx.sqlcol.smf].ToString() + lx.sqlYM.r10 + sjk[lx.sqlcol.wd].ToString() + lx.sqlYM.r11 + sjk[lx.sqlcol.jgd].ToString() + lx.sqlYM.r12 + sjk[lx.sqlcol.fjs].ToString() + lx.sqlYM.r13 + sjk[lx.sqlcol.xh].ToString() + lx.sqlYM.r14 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.r15;
            
            sj.executesql(sql2);
        }
        sjk.Close();
        return;
    }

    protected void writedns()//写域名配置
    {
        // Uses the trimmed username.Text instead of the session value. It is the same string that
        // reguser_Click stored in Session["reg"]. Web_Domain is inserted without escaping.
        string sql = lx.sqlYM.dns1 + sqlzy(username.Text.Trim()) + lx.sqlYM.dns2 + ConfigurationManager.AppSettings["Web_Domain"].ToString() + lx.sqlYM.dns3 + sqlzy(username.Text.Trim()) + lx.sqlYM.dns4;
        sj.executesql(sql);

    }
    protected void writevate()//写模块等级
    {
        string sql = lx.sqlYM.vate1;
        OleDbDataReader sjk = sj.readsql(sql);

        while (sjk.Read())
        {

            string buzi;
            // Only rows whose hdic column equals lx.sqlYM.hdic keep their activrelao text, with
            // every occurrence of lx.sqlYM.li replaced by the escaped account name. All other rows
            // contribute an empty string in that position.
            if (sjk[lx.sqlcol.hdic].ToString() != lx.sqlYM.hdic)
                buzi = "";
            else
                buzi = sjk[lx.sqlcol.activrelao].ToString().Replace(lx.sqlYM.li, sqlzy(Session["reg"].ToString())).ToString();

            string sql2 = lx.sqlYM.vate2 + sjk[lx.sqlcol.hdic2].ToString() + lx.sqlYM.vate3 + sjk[lx.sqlcol.userr].ToString() + lx.sqlYM.vate4 + sjk[lx.sqlcol.passworrd].ToString() + lx.sqlYM.vate5 + buzi + lx.sqlYM.vate6 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.vate7;
            sj.executesql(sql2);
    
        }
        sjk.Close();
    }
    protected void writemenu()//写菜单配置文件
    {
        string sql = lx.sqlYM.m1;
        OleDbDataReader sjk = sj.readsql(sql);
        while (sjk.Read())
        {
         // Copies seven column values from each menu row and appends the escaped account name. The
         // column values are not escaped.
         string sql2 = lx.sqlYM.m2 + sjk[lx.sqlcol.m].ToString() + lx.sqlYM.m3 + sjk[lx.sqlcol.m2].ToString() + lx.sqlYM.m4 +sjk[lx.sqlcol.m3].ToString() + lx.sqlYM.m5 +sjk[lx.sqlcol.mc3].ToString() + lx.sqlYM.m6
            + sjk[lx.sqlcol.dz4].ToString() + lx.sqlYM.m7 + sjk[lx.sqlcol.mk].ToString() + lx.sqlYM.m8 + sjk[lx.sqlcol.id].ToString() + lx.sqlYM.m9 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.m10;
        
        sj.executesql(sql2);
        }
        sjk.Close();
        return;

    }


    protected void next_Click(object sender, EventArgs e)
    {
        // The text is not trimmed here, so a name of only spaces gets past this check and is then
        // looked up as an empty string.
        if (zhname.Text == "")//判断账户是否为空
        {
            Response.Write(lx.xbl.ts);//返回
            return;
        }
        else
        {
            // Same lookup that xgpassword_Click repeats. The first row supplies the question and
            // the stored answer.
            string sql = lx.sqlYM.nxt1 + sqlzy(zhname.Text.Trim()) + lx.sqlYM.nxt2;
            DataTable dt = new DataTable();
            dt = sj.adaptersql(sql).Tables[0];
            if (dt.Rows.Count == 0)
            {
                Response.Write(lx.xbl.cwyhm);//账户不存在 
                return;
            }
            else
            {
                zhwtlb.Visible = true;
                // Disabling the name box keeps the answer and the later password change tied to
                // the account that was looked up.
                zhname.Enabled = false;
                zhwtt.Text = dt.Rows[0]["zhwt"].ToString();
                String zhdat = dt.Rows[0]["zhda"].ToString();
                zhwtt.Visible = true;
                zhdaa.Visible = true;
                zhdalb.Visible = true;
                // On the first click the answer box is still empty, so only the question is shown.
                // On a later click a non-empty answer is compared as an exact, case-sensitive
                // string after trimming.
                if (zhdaa.Text.Trim() != "")
                {
                    if (zhdaa.Text.Trim() == zhdat)
                    {
                        // A correct answer swaps the question controls for the new-password
                        // controls and hides the next button.
                        xgpassword.Visible = true;
                        next.Visible = false;
                        xmmlb.Visible = true;
                        xmm.Visible = true;
                        zhwtlb.Visible = false;
                        zhwtt.Visible = false;
                        zhdaa.Visible = false;
                        zhdalb.Visible = false;

                    }
                    else
                    {

                        Response.Write(lx.xbl.cwda);//答案不对 
                    }
                }
            }
        }
    }
    protected void xgpassword_Click(object sender, EventArgs e)
    {
        if (xmm.Text == "")//判断新密码是否为空
        {
            Response.Write(lx.xbl.ts);//返回
            Response.Write(lx.xbl.cods);
            return;
        }
        else
        {
            // The account and answer are checked again here, so the password change does not rest
            // only on which controls next_Click made visible.
            DataTable dt = sj.adaptersql(lx.sqlYM.nxt1 + sqlzy(zhname.Text.Trim()) + lx.sqlYM.nxt2).Tables[0];
            // The change is refused when no row matches, when the answer is blank, or when it
            // differs from the stored answer.
            if (dt.Rows.Count == 0 || zhdaa.Text.Trim() == "" || zhdaa.Text.Trim() != dt.Rows[0]["zhda"].ToString())
            {
                Response.Write(lx.xbl.cwda);//答案不对 
                return;
            }
            // Both statements store the same lowercased, hashed new password and run in order. The
            // second one still runs if the first changes no rows.
            String re = lx.sqlYM.xgpwd1 + FormsAuthentication.HashPasswordForStoringInConfigFile(xmm.Text.Trim().ToLower(), lx.xbl.md5) + lx.sqlYM.xgpwd2 + sqlzy(zhname.Text.Trim()) + lx.sqlYM.xgpwd3;

            String ira = lx.sqlYM.xgpwd4 + FormsAuthentication.HashPasswordForStoringInConfigFile(xmm.Text.Trim().ToLower(), lx.xbl.md5) + lx.sqlYM.xgpwd5 + sqlzy(zhname.Text.Trim()) + lx.sqlYM.xgpwd6;
            sj.executesql(re);
            sj.executesql(ira);
            Response.Write(lx.xbl.yzhcg);
            Response.Write(lx.xbl.goog);
        }
    }
   

   
    /// <summary>
    /// Runs last in registration. It adds the three account rows only when the lookup finds none,
    /// then copies a template tree only when the account's target file does not already exist, so a
    /// second run changes nothing.
    /// </summary>
    protected void qqkf()
    {
    string sql = lx.sqlYM.qqaq1 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.qqaq2;
    OleDbDataReader sjk = sj.readsql(sql);
    if (sjk.Read() == false)
            {
                string sql2 = lx.sqlYM.qqaq8 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.qqaq9;
                string sql3 = lx.sqlYM.qqaq10 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.qqaq11;
                string sql4 = lx.sqlYM.qqaq12 + sqlzy(Session["reg"].ToString()) + lx.sqlYM.qqaq13;
                sj.executesql(sql2);
                sj.executesql(sql3);
                sj.executesql(sql4);
            }
    // The reader is closed before the file check and copy, whichever branch ran above.
    sjk.Close();
    if (System.IO.File.Exists(Server.MapPath(lx.sqlYM.qqaq3+Session["reg"].ToString()+lx.sqlYM.qqaq4)) == false)
            {
                string a = Server.MapPath(lx.sqlYM.qqaq5);
                string b = Server.MapPath(lx.sqlYM.qqaq6 + Session["reg"].ToString() + lx.sqlYM.qqaq7);
                CopyDir(a, b);
            }
    }
}
