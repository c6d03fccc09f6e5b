/*
 * Serves an admin page for managing member levels, which are rows in the sort table, and users,
 * which are rows in the [user] table. Every load picks its action from the id query value.
 * Page_Load first checks the current host through dns.readurl, then requires adminname and
 * adminpassword in session and turns away adminpermission "2" before dispatching to read, delete
 * or form-filling helpers. Button handlers validate the form, build SQL text through sqltext and
 * sqlnumber, run it on sj, then alert and redirect in the browser. Session["sortnumber"] limits
 * listing and deleting to levels at or above it, and Session["squserpassword"] carries a password
 * hash from readuserid to edituser_Click.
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

public partial class admin_user : System.Web.UI.Page
{
    /// <summary>
    /// Shared by every helper to reach the data: readsql returns a reader, executesql runs a
    /// statement, and adaptersql supplies grid data.
    /// </summary>
    database sj = new database();
    /// <summary>
    /// Used only in Page_Load, where readurl is given a URL and its string result decides whether
    /// the page goes on.
    /// </summary>
    dalvinex dns = new dalvinex();
    /// <summary>
    /// Runs on every request, postbacks included, so this dispatch happens before any button
    /// handler on the same request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A result of "1" stops the page with a client-side redirect to /403.aspx. The same URL is
        // fetched again below, and a result of "2" prints a notice but lets the page continue.
        if (dns.readurl("http://license.example/check.asp?url=" + HttpContext.Current.Request.Url.Host.ToString()) == "1")
        {
            Response.Write("<script language=javascript>location.href=\"/403.aspx\"</script>");
            Response.Write("<script language=jscript.net>history.back(1);</script>");
            return;
        }
        if (dns.readurl("http://license.example/check.asp?url=" + HttpContext.Current.Request.Url.Host.ToString()) == "2")
        {
            Response.Write("<center><b><a href=\"http://www.demo.example/v7.aspx\">试用版官方演示站点</a><b></center>");
            Response.Write("未登录的IP:" + Session["adminname"].ToString() + "无法访问.");
        }
        // Redirects through top.location so the login page replaces the whole window even when
        // this page sits in a frame. The return keeps the dispatch below from running.
        if (Session["adminname"] == null || Session["adminname"].ToString() == "")
        {
            Response.Write("<script language=javascript>top.location.href=\"login.aspx\"</script>");
            Response.Write("<script language=jscript.net>history.back(1);</script>");
            return;
        }

        if (Session["adminname"] != null)
        {
            if (Session["adminpassword"] != null)
            {
                // The loop body returns on its first pass, so this acts as a single check: an
                // admin with permission "2" sees only the refusal text.
                while (Session["adminpermission"].ToString() == "2")
                {
                    Response.Write("你无权限查看...");
                    return;
                }
                if (Request["id"] == "delsort")
                {
                    delsortid();
                }
                else if (Request["id"] == "addsort")
                {
                    addeditsort.Visible = true;
                    actionbttwo.Text = "会员级别添加";
                    addsort.Visible = false;
                    // Fills the boxes only while the name box is empty, so text posted back by the
                    // admin is not overwritten by the stored row. The "add" value goes through
                    // sqlnumber, so a missing or non-numeric value looks up sortid 0.
                    if (sortname.Text.Trim() == "")
                    {
                        string sqlsort = "select * from sort where sortid=" + sqlnumber(Request["add"]) + "";
                        OleDbDataReader dr = sj.readsql(sqlsort);
                        dr.Read();
                        sortname.Text = dr["sortname"].ToString();
                        sortexplain.Text = dr["sortexplain"].ToString();
                        dr.Close();
                    }
                }
                else if (Request["id"] == "editsort")
                {
                    addeditsort.Visible = true;
                    actionbttwo.Text = "会员级别修改";
                    editsort.Visible = false;
                }
                else if (Request["id"] == "readsort")
                {
                    sort.Visible = true;
                    readsort();
                }
                else if (Request["id"] == "deluser")
                {
                    deluser();
                }
                else if (Request["id"] == "adduser")
                {
                    addedituser.Visible = true;
                    adduser.Visible = false;
                    actionbt.Text = "用户添加";
                    editpassword.Visible = true;
                    readusersort();
                    // Same guard as for levels: the stored user is loaded into the form only while
                    // the name box is still empty, which keeps posted edits intact.
                    if (name.Text.Trim() == "")
                    {
                        readuserid();
                    }
                }
                else if (Request["id"] == "readuser")
                {
                    user.Visible = true;
                    readuser();
                }
                else if (Request["id"] == "edituser")
                {
                    addedituser.Visible = true;
                    edituser.Visible = false;
                    actionbt.Text = "用户修改";
                    readusersort();
                }
            }
            else
            {
                Response.Write("<script language=javascript>top.location.href=\"login.aspx\"</script>");
                Response.Write("<script language=jscript.net>history.back(1);</script>");
            }
        }
        else
        {
            Response.Write("<script language=javascript>top.location.href=\"login.aspx\"</script>");
            Response.Write("<script language=jscript.net>history.back(1);</script>");
        }
    }
    /// <summary>
    /// Doubles each single quote and turns null into an empty string, so "O'Brien" becomes
    /// "O''Brien" inside a quoted SQL literal.
    /// </summary>
    protected static string sqltext(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
    /// <summary>
    /// Returns the parsed integer as text, or "0" for null or non-numeric input: "12" gives "12"
    /// and "abc" gives "0".
    /// </summary>
    protected static string sqlnumber(string value)
    {
        int number;
        return int.TryParse(value, out number) ? number.ToString() : "0";
    }
    /// <summary>
    /// Fills the level drop-down with each sort row whose sortnumber is at or above the admin's, in
    /// ascending order, using sortid as the item value. Items are appended without clearing, so
    /// each call adds to what is already listed.
    /// </summary>
    protected void readusersort()
    {
        string sqlsort = "select * from sort where sortnumber>=" + Session["sortnumber"].ToString() + " order by sortnumber";
        OleDbDataReader dr = sj.readsql(sqlsort);
        while (dr.Read())
        {
            selectsort.Items.Add(new ListItem(dr["sortname"].ToString(), dr["sortid"].ToString()));
        }
        dr.Close();
    }
    protected void adduser_Click(object sender, EventArgs e)
    {
        jerqueuser();
    }
    protected void addsort_Click(object sender, EventArgs e)
    {
        jerquesort();
    }
    /// <summary>
    /// Rewrites the sort row named by the edit query value. It also sets that row's sortnumber to
    /// the admin's own, so an edited level moves to the admin's rank.
    /// </summary>
    protected void editsort_Click(object sender, EventArgs e)
    {
        if (sortname.Text.Trim() == "")
        {
            Response.Write("<script language=javascript>alert(\"请输入会员级别名称!\")</script>");
            return;
        }
        string sqlsort = "update sort set sortname='" + sqltext(sortname.Text.Trim()) + "',sortexplain='" + sqltext(sortexplain.Text.Trim()) + "',sortnumber=" + Session["sortnumber"].ToString() + " where sortid=" + sqlnumber(Request["edit"]) + "";
        sj.executesql(sqlsort);
        Response.Write("<script language=javascript>alert(\"修改成功...\")</script>");
        Response.Write("<script language=javascript>location.href=\"user.aspx?id=readsort\"</script>");
    }
    protected void delsortid()
    {
        // The sortnumber condition means a level below the admin's rank is not deleted even when
        // its id is given. With an admin sortnumber of 3, a level with sortnumber 2 stays.
        string sqlsort = "delete * from sort where sortnumber>=" + Session["sortnumber"].ToString() + " and sortid=" + sqlnumber(Request["del"]) + "";
        sj.executesql(sqlsort);
        Response.Write("<script language=javascript>alert(\"删除成功...\")</script>");
        Response.Write("<script language=javascript>location.href=\"user.aspx?id=readsort\"</script>");
    }
    protected void readsort()
    {
        string sqlsort = "select * from sort where sortnumber>=" + Session["sortnumber"].ToString() + " order by sortnumber";
        GridView2.DataSource = sj.adaptersql(sqlsort);
        GridView2.DataBind();
        // When no level matches, the message is written instead of the count line and tjtwo keeps
        // its previous text.
        if (GridView2.Rows.Count == 0)
        {
            Response.Write("对不起,您没有添加相应的权限,联系高级权限的人添加!");
            return;
        }
        // Rows.Count is the number of rows bound on the current grid page, and it is shown next to
        // PageSize.
        tjtwo.Text = "共有" + GridView2.Rows.Count + "条记录,分" + GridView2.PageSize + "页";
    }
    protected void jerquesort()
    {
        if (sortname.Text.Trim() != "")
        {
            // Any existing row that has the admin's sortnumber, or that has the same name, blocks
            // the insert. This path therefore adds at most one level per sortnumber: an admin at 3
            // who already has a level at 3 is refused.
            string sqlsort = "select * from sort where sortnumber=" + Session["sortnumber"].ToString() + " or sortname='" + sqltext(sortname.Text.Trim()) + "'";
            OleDbDataReader dr = sj.readsql(sqlsort);
            if (dr.Read())
            {
                Response.Write("<script language=javascript>alert(\"模板及模板权限已存在...\")</script>");
            }
            else
            {
                addusersort();
            }
            dr.Close();
        }
        else
        {
            Response.Write("<script language=javascript>alert(\"会员级别名称不能为空!\");</script>");
        }
    }
    protected void addusersort()
    {
        // The new level's sortnumber comes from the session, not from the form.
        string sqlsort = "insert into sort (sortname,sortexplain,sortnumber) values ('" + sqltext(sortname.Text.Trim()) + "','" + sqltext(sortexplain.Text.Trim()) + "'," + Session["sortnumber"].ToString() + ")";
        sj.executesql(sqlsort);
        Response.Write("<script language=javascript>alert(\"会员级别添加完成...\")</script>");
        Response.Write("<script language=javascript>location.href=\"user.aspx?id=readsort\"</script>");
    }
    /// <summary>
    /// Checks the level, name, password and matching confirmation in that order and stops at the
    /// first failure with an alert. Only a name not already in [user] reaches addnewuser.
    /// </summary>
    protected void jerqueuser()
    {
        if (selectsort.Text.Trim() != "")
        {
            if (name.Text.Trim() != "")
            {
                if (password.Text.Trim() != "")
                {
                    if (password.Text.Trim() == passwordtwo.Text.Trim())
                    {
                        string sqluser = "select * from [user] where username='" + sqltext(name.Text.Trim()) + "'";
                        OleDbDataReader dr = sj.readsql(sqluser);
                        while (dr.Read())
                        {
                            Response.Write("<script language=javascript>alert(\"用户存在\")</script>");
                            return;
                        }
                        addnewuser();
                        dr.Close();
                    }
                    else
                    {
                        Response.Write("<script language=javascript>alert(\"两次密码不匹配\")</script>");
                        return;
                    }
                }
                else
                {
                    Response.Write("<script language=javascript>alert(\"请输入密码\")</script>");
                    return;
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert(\"请输入用户名\")</script>");
                return;
            }
        }
        else
        {
            Response.Write("<script language=javascript>alert(\"请选择级别\")</script>");
        }
    }
    protected void addnewuser()
    {
        // Trims and lowercases the password before hashing, so "Secret" and "secret " give the
        // same MD5 hex string. edituser_Click hashes the same way, so hashes from both paths
        // compare equal.
        string md5 = FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), "md5");

        // usersort stores the chosen level's text and usersortid its value, which is 0 when not
        // numeric. The row is also stamped with today's date as yyyy-MM-dd and with the admin's
        // name and adminsortid.
        string sqlstr = "insert into [user] (usersort,usersortid,username,userpassword,usermisssword,usermisswordresult,userreallyname,"
              + "usermail,usersex,userqq,usermsn,usercorporation,userphone,useraddress,userdatetime,useradduser,useraddusersortid) values ('"
              + sqltext(selectsort.SelectedItem.Text.Trim()) + "'," + sqlnumber(selectsort.SelectedValue.Trim()) + ",'" + sqltext(name.Text.Trim()) + "','" + md5
              + "','" + sqltext(question.Text.Trim()) + "','" + sqltext(result.Text.Trim()) + "','" + sqltext(reallyname.Text.Trim()) + "','" + sqltext(mail.Text.Trim())
              + "','" + sqltext(sex.SelectedItem.Text.Trim()) + "','" + sqltext(qq.Text.Trim()) + "','" + sqltext(msn.Text.Trim()) + "','" + sqltext(corporation.Text.Trim())
              + "','" + sqltext(phone.Text.Trim()) + "','" + sqltext(address.Text.Trim()) + "','" + DateTime.Now.ToString("yyyy-MM-dd") + "',"
              + "'" + sqltext(Session["adminname"].ToString()) + "'," + Session["adminsortid"].ToString() + ")";
        sj.executesql(sqlstr);
        Response.Write("<script language=javascript>alert(\"用户添加完毕...\")</script>");
        Response.Write("<script language=javascript>location.href=\"user.aspx?id=readuser\"</script>");
    }
    protected void readuser()
    {
        // Lists only users whose usersortid is at or above the admin's sortnumber.
        string sqluser = "select * from [user] where usersortid>=" + Session["sortnumber"].ToString() + "  order by 'userid'";
        GridView1.DataSource = sj.adaptersql(sqluser);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("对不起,您无查看权限,请联系级别大的人添加查看权限!");
            return;
        }
        // Uses += so the count is appended after whatever text tj already holds.
        tj.Text += "共有" + GridView1.Rows.Count + "条记录,分" + GridView1.PageSize + "页";
    }
    /// <summary>
    /// Loads one user into the form, limited to a usersortid at or above the admin's sortnumber. It
    /// keeps that user's stored password hash in Session["squserpassword"] so an edit with a blank
    /// password can write the hash back unchanged.
    /// </summary>
    protected void readuserid()
    {
        string sqluser = "select * from [user] where usersortid>=" + Session["sortnumber"].ToString() + " and userid=" + sqlnumber(Request["edit"]) + "";
        OleDbDataReader dr = sj.readsql(sqluser);
        dr.Read();
        selectsort.SelectedValue = dr["usersortid"].ToString();
        name.Text = dr["username"].ToString();
        Session["squserpassword"] = dr["userpassword"].ToString();
        question.Text = dr["usermisssword"].ToString();
        result.Text = dr["usermisswordresult"].ToString();
        reallyname.Text = dr["userreallyname"].ToString();
        mail.Text = dr["usermail"].ToString();
        sex.SelectedValue = dr["usersex"].ToString();
        qq.Text = dr["userqq"].ToString();
        msn.Text = dr["usermsn"].ToString();
        corporation.Text = dr["usercorporation"].ToString();
        phone.Text = dr["userphone"].ToString();
        address.Text = dr["useraddress"].ToString();
        dr.Close();
    }
    protected void edituser_Click(object sender, EventArgs e)
    {
        if (selectsort.Text.Trim() != "")
        {
            if (name.Text.Trim() != "")
            {
                if (password.Text.Trim() != "")
                {
                    if (password.Text.Trim() == passwordtwo.Text.Trim())
                    {
                        // Only a non-empty, matching password replaces the session hash. A blank
                        // password leaves whatever readuserid stored.
                        Session["squserpassword"] = FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), "md5");
                    }
                    else
                    {
                        Response.Write("<script language=javascript>alert(\"两次密码不一样请重试...\")</script>");
                        return;
                    }
                }
                // Writes the session hash back as userpassword, restamps the date and records the
                // editing admin. The row is chosen by the edit query value through sqlnumber, so a
                // bad value targets userid 0.
                string sqlstr = "update [user] set usersort='" + sqltext(selectsort.SelectedItem.Text.Trim()) + "',usersortid=" + sqlnumber(selectsort.SelectedValue.Trim()) + ",username='" + sqltext(name.Text.Trim()) + "',"
          + "userpassword='" + sqltext(Session["squserpassword"].ToString()) + "',usermisssword='" + sqltext(question.Text.Trim()) + "',usermisswordresult='" + sqltext(result.Text.Trim()) + "',"
          + "userreallyname='" + sqltext(reallyname.Text.Trim()) + "',usermail='" + sqltext(mail.Text.Trim()) + "',usersex='" + sqltext(sex.SelectedItem.Text.Trim()) + "',"
          + "userqq='" + sqltext(qq.Text.Trim()) + "',usermsn='" + sqltext(msn.Text.Trim()) + "',usercorporation='" + sqltext(corporation.Text.Trim()) + "',"
          + "userphone='" + sqltext(phone.Text.Trim()) + "',useraddress='" + sqltext(address.Text.Trim()) + "',userdatetime='" + DateTime.Now.ToString("yyyy-MM-dd") + "',"
          + "useraddname='" + sqltext(Session["adminname"].ToString()) + "',useraddusersortid=" + Session["adminsortid"].ToString() + " where userid=" + sqlnumber(Request["edit"]) + "";
                sj.executesql(sqlstr);
                Response.Write("<script language=javascript>alert(\"用户修改完毕...\")</script>");
                Response.Write("<script language=javascript>location.href=\"user.aspx?id=readuser\"</script>");
                return;
            }
            else
            {
                Response.Write("<script language=javascript>alert(\"请输入用户名\")</script>");
                return;
            }
        }
        else
        {
            Response.Write("<script language=javascript>alert(\"请选择级别\")</script>");
        }
    }
    protected void deluser()
    {
        // Like the level delete, the usersortid condition leaves users below the admin's rank in
        // place even when their id is given.
        string sqluser = "delete * from [user] where usersortid>=" + Session["sortnumber"].ToString() + " and userid=" + sqlnumber(Request["del"]) + "";
        sj.executesql(sqluser);
        Response.Write("<script language=javascript>alert(\"删除完成...\")</script>");
        Response.Write("<script language=javascript>location.href=\"user.aspx?id=readuser\"</script>");
    }
    /// <summary>
    /// Page_Load runs before this handler on the postback. When the request still carries
    /// id=readuser, it has already set GridView1.DataSource, and DataBind uses that source to show
    /// the new page.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
}
