/*
 * Renders an administrator-management page whose behaviour is chosen by the action query
 * parameter: add, edit, del, read or editpasswordtwo. Page_Load first runs a fixed chain of gate
 * checks in order, each of which may write a response and stop. It then toggles panels and buttons
 * or runs a data operation. The button handlers validate the text boxes and build SQL text by
 * joining fragments from multiLanguage.getValue with escaped values, and send it through the
 * database helper. The Session name entry is used by nearly every query, and readdminid and
 * edit_Click both write the Session password entry.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using valtaria;
public partial class admin_alladmin : System.Web.UI.Page
{
    /// <summary>
    /// Database helper shared by every query method on the page: readsql returns an
    /// OleDbDataReader, executesql runs a statement and adaptersql supplies a grid data source.
    /// </summary>
    database mydudu = new database();
    /// <summary>
    /// Used only by the two readurl calls at the start of Page_Load.
    /// </summary>
    ralbelia.dalvinex wangluo = new ralbelia.dalvinex();
    /// <summary>
    /// Runs before any button Click handler on postback, so the gates below also guard add_Click,
    /// edit_Click and editpasswordtwo_Click. The action branches are not exclusive: each matching
    /// if runs, though only one action value can match.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The same key-plus-host string is fetched here and again in the next check, and each
        // result is compared to a different looked-up value; a match on this one ends the
        // response.
        if (wangluo.readurl(multiLanguage.getValue("productID") + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == multiLanguage.getValue("productF"))
        {
            Response.Write(multiLanguage.getValue("AllAspSamplesScript"));
            Response.Write(multiLanguage.getValue("AllAspSamplesEnd"));
            return;
        }
        // A match here writes output but does not return, so the Session checks below still run.
        if (wangluo.readurl(multiLanguage.getValue("productID") + System.Web.HttpContext.Current.Request.Url.Host.ToString()) == multiLanguage.getValue("productP"))
        {
            Response.Write(multiLanguage.getValue("mskstime"));
            Response.Write(multiLanguage.getValue("mskstimeuser") + Session[multiLanguage.getValue("sessionname")].ToString() + multiLanguage.getValue("location"));
        }
        // The checks from here on each write a looked-up message and return, so a request reaches
        // the action branches only when all of them pass.
        if (Session[multiLanguage.getValue("sessionname")] == null)
        {
            Response.Write(multiLanguage.getValue("loginp"));
            Response.Write(multiLanguage.getValue("checkicense"));
            return;
        }
        if (Session[multiLanguage.getValue("sessionname")].ToString() == multiLanguage.getValue("birthdatastring"))
        {
            Response.Write(multiLanguage.getValue("loginp"));
            Response.Write(multiLanguage.getValue("checkicense"));
            return;
        }
        // The name entry was already tested above, so only a missing power entry can trigger this
        // branch.
        if (Session[multiLanguage.getValue("sessionname")] == null || Session[multiLanguage.getValue("sessionpower")] == null)
        {
            Response.Write(multiLanguage.getValue("jumplicense"));
            Response.Write(multiLanguage.getValue("addicense"));
            return;
        }
        if (Session[multiLanguage.getValue("sessionpower")].ToString() == multiLanguage.getValue("powerfalse"))
        {
            Response.Write(multiLanguage.getValue("adminpower"));
            return;
        }
        // Returns in both paths, so the add, edit, del and read branches are never reached for
        // this action.
        if (Request["action"] == "editpasswordtwo")
        {
            if (Session[multiLanguage.getValue("sessioncheck")] == null)
            {
                editpassword.Visible = true;
                // Filling the box only while it is empty keeps the name from being reassigned on
                // every postback; disabling it stops the user from editing the name.
                if (editname.Text == "")
                {
                    editname.Text = Session[multiLanguage.getValue("sessionname")].ToString();
                    editname.Enabled = false;
                }
                return;
            }
            Response.Redirect(multiLanguage.getValue("locvalue"));
            return;
        }
        // Add and edit share the addedit panel and differ in which button is hidden; add hides
        // edit, and edit hides add.
        if (Request["action"] == "add")
        {
            addedit.Visible = true;
            edit.Visible = false;
            actionbt.Text = multiLanguage.getValue("addView");
        }
        if (Request["action"] == "edit")
        {
            addedit.Visible = true;
            add.Visible = false;
            actionbt.Text = multiLanguage.getValue("editView");
            explain.Text = multiLanguage.getValue("addSubView");
            // On a postback from the edit button, name is already filled, so readdminid is skipped
            // and the checkbox states the user changed are not overwritten before edit_Click reads
            // them.
            if (name.Text.Trim() == "")
            {
                readdminid(); name.Enabled = false;
            }
        }
        // Runs on any request with action=del that passes the gates, with no confirmation step and
        // no button click.
        if (Request["action"] == "del")
        {
            delid();
        }
        // Also feeds GridView1_PageIndexChanging, which rebinds the DataSource set here earlier in
        // the same request.
        if (Request["action"] == "read")
        {
            alladmin.Visible = true;
            readadmin();
        }
    }
    /// <summary>
    /// Doubles every single quote so a value can sit inside a quoted SQL literal, for example
    /// o'brien becomes o''brien; null is returned unchanged.
    /// </summary>
    protected string safesql(string value)
    {
        if (value == null)
        {
            return null;
        }
        return value.Replace("'", "''");
    }
    /// <summary>
    /// Checks name, then password, then confirmation, then that the two passwords match; the first
    /// failure writes its message and nothing is inserted. Only when all pass does jerquename
    /// decide whether to insert.
    /// </summary>
    protected void add_Click(object sender, EventArgs e)
    {
        if (name.Text.Trim() == "")
        {
            Response.Write(multiLanguage.getValue("loginped"));
            return;
        }
        else
        {
            if (password.Text.Trim() == "")
            {
                Response.Write(multiLanguage.getValue("passwordlogpwd"));
                return;
            }
            else
            {
                // No return is needed here because the remaining steps sit in the else branch.
                if (passwordtwo.Text.Trim() == "")
                {
                    Response.Write(multiLanguage.getValue("passwordlogpwdd"));
                }
                else
                {
                    if (password.Text.Trim() == passwordtwo.Text.Trim())
                    {
                        jerquename();
                    }
                    else
                    {
                        Response.Write(multiLanguage.getValue("passwordarttwo"));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Looks up a row built from the Session name and the entered name; if one exists a message is
    /// written, otherwise addadmin inserts the new record.
    /// </summary>
    protected void jerquename()
    {
        string sql = multiLanguage.getValue("usersub") + safesql(Session[multiLanguage.getValue("sessionname")].ToString()) + multiLanguage.getValue("usertwo") + safesql(name.Text.Trim()) + multiLanguage.getValue("mdb");
        System.Data.OleDb.OleDbDataReader dr = mydudu.readsql(sql);
        if (dr.Read())
        {
            Response.Write(multiLanguage.getValue("addoled"));
            return;
        }
        else
        {
            addadmin();
        }
        dr.Close();
    }
    /// <summary>
    /// Inserts one record from the form. Each checkbox is written as the text True or False from
    /// bool.ToString, which is the form that readdminid later parses back.
    /// </summary>
    protected void addadmin()
    {
        // The password is trimmed and lower-cased before hashing, so "Abc " and "abc" produce the
        // same stored hash. DateTime.Now.ToString uses the server's current culture format.
        string sql = multiLanguage.getValue("insertintoadminone") + safesql(name.Text.Trim()) + multiLanguage.getValue("insertintoadmintwo") + System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(), multiLanguage.getValue("birthdatastring")) + multiLanguage.getValue("insertintoadminfour") + configure.Checked.ToString() + multiLanguage.getValue("insertintoadminfive") + this.news.Checked.ToString() + multiLanguage.getValue("insertintoadminsix") + this.product.Checked.ToString() + multiLanguage.getValue("insertintoadminsixsmall") + this.down.Checked.ToString() + multiLanguage.getValue("insertintoadminseven") + this.job.Checked.ToString() + multiLanguage.getValue("buytelegram") + buy.Checked.ToString() + multiLanguage.getValue("leavewordstring") + this.leaveword.Checked.ToString() + multiLanguage.getValue("insertintoadminnine") + user.Checked.ToString() + multiLanguage.getValue("insertintoadminten") + admingl.Checked.ToString() + multiLanguage.getValue("tenandthree") + mail.Checked.ToString() + multiLanguage.getValue("insertintoadmineleven") + templet.Checked.ToString() + multiLanguage.getValue("insertintoadmintwele") + data.Checked.ToString() + multiLanguage.getValue("insertintoadmintwelethree") + flash.Checked.ToString() + multiLanguage.getValue("insertintoadmintwelfour") + tag.Checked.ToString() + multiLanguage.getValue("insertintoadmintwelfive") + DateTime.Now.ToString()  + multiLanguage.getValue("addjkl") + safesql(Session[multiLanguage.getValue("sessionname")].ToString()) + multiLanguage.getValue("addoiju") + message.Checked.ToString() + multiLanguage.getValue("addmessage") + safesql(Session[multiLanguage.getValue("sessionname")].ToString()) + multiLanguage.getValue("addmessageend");
        mydudu.executesql(sql);
        Response.Write(multiLanguage.getValue("add"));
        Response.Write(multiLanguage.getValue("addgoread"));
    }
    /// <summary>
    /// Binds the grid to rows selected by the Session name and writes a count line, or a looked-up
    /// message when the grid has no rows.
    /// </summary>
    protected void readadmin()
    {
        string sql = multiLanguage.getValue("selectadmin") + safesql(Session[multiLanguage.getValue("sessionname")].ToString()) + multiLanguage.getValue("mdb");
        GridView1.DataSource = mydudu.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write(multiLanguage.getValue("adminpage"));
            return;
        }
        // When paging is enabled, Rows.Count counts only the rows on the current page. For
        // example, with 25 records and a PageSize of 10, the first page reports 10.
        tj.Text = multiLanguage.getValue("pagper")+GridView1.Rows.Count.ToString()+ multiLanguage.getValue("ruan")+GridView1.PageSize.ToString() +multiLanguage.getValue("clearjs");
    }
    /// <summary>
    /// Loads the record chosen by the id parameter and the Session name into the form; it reads
    /// only the first row returned.
    /// </summary>
    protected void readdminid()
    {
        string sql = multiLanguage.getValue("selectwherealladmin") + safesql(Session[multiLanguage.getValue("sessionname")].ToString()) + multiLanguage.getValue("userwhere") + safesql(Request["id"]) + "'";
        System.Data.OleDb.OleDbDataReader dr=mydudu.readsql(sql);
        dr.Read();
        name.Text = dr[multiLanguage.getValue("mdbname")].ToString();
        // Keeps the stored password value in Session; edit_Click replaces it only when a new
        // matching password is entered.
        Session[multiLanguage.getValue("sessionpassword")] = dr[multiLanguage.getValue("mdbpassword")].ToString();
        // bool.Parse accepts only True or False, ignoring case and surrounding spaces, so a stored
        // value such as 1 throws FormatException.
        configure.Checked = bool.Parse(dr[multiLanguage.getValue("mdbconfigure")].ToString());
        news.Checked = bool.Parse(dr[multiLanguage.getValue("mdbnews")].ToString());
        product.Checked = bool.Parse(dr[multiLanguage.getValue("mdbproduct")].ToString());
        down.Checked = bool.Parse(dr[multiLanguage.getValue("mdbdown")].ToString());
        job.Checked = bool.Parse(dr[multiLanguage.getValue("mdbjob")].ToString());
        buy.Checked = bool.Parse(dr[multiLanguage.getValue("mdbbuy")].ToString());
        leaveword.Checked = bool.Parse(dr[multiLanguage.getValue("mdbleaveword")].ToString());
        message.Checked= bool.Parse(dr[multiLanguage.getValue("mdbmessage")].ToString());
        user.Checked= bool.Parse(dr[multiLanguage.getValue("mdbuser")].ToString());
        admingl.Checked = bool.Parse(dr[multiLanguage.getValue("mdbadmingl")].ToString());
        mail.Checked = bool.Parse(dr[multiLanguage.getValue("mdbmail")].ToString());
        templet.Checked = bool.Parse(dr[multiLanguage.getValue("mdbtemplet")].ToString());
        data.Checked = bool.Parse(dr[multiLanguage.getValue("mdbdata")].ToString());
        flash.Checked = bool.Parse(dr[multiLanguage.getValue("mdbflash")].ToString());
        tag.Checked= bool.Parse(dr[multiLanguage.getValue("mdbtag")].ToString());
        dr.Close();
    }
    /// <summary>
    /// The delete text combines the Session name with the id parameter. A success message is
    /// written after executesql returns without checking how many rows changed.
    /// </summary>
    protected void delid()
    {
        string sql = multiLanguage.getValue("deladmin") + safesql(Session[multiLanguage.getValue("sessionname")].ToString()) + multiLanguage.getValue("delname") + safesql(Request["id"]) + "'";
        mydudu.executesql(sql);
        Response.Write(multiLanguage.getValue("del"));
        Response.Write(multiLanguage.getValue("delgoread"));
    }
    /// <summary>
    /// Requires both new-password boxes to be non-empty and equal. It then stores the hash of the
    /// trimmed, lower-cased password for the current Session name.
    /// </summary>
    protected void editpasswordtwo_Click(object sender, EventArgs e)
    {
        if (newpassword.Text.Trim() == "")
        {
            Response.Write(multiLanguage.getValue("enterpassword"));
            return;
        }
        else
        {
            if(newpasswordtwo.Text.Trim() == "")
            {
                Response.Write(multiLanguage.getValue("രheckpassword"));
                return;
            }
            else
            {
                if (newpassword.Text.Trim() == newpasswordtwo.Text.Trim())
                {
                    // The Session name is escaped and inserted twice, once among the values being
                    // set and once in the closing condition.
                    string sql = multiLanguage.getValue("updatewherechangepassword") + System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(newpassword.Text.Trim().ToLower(), multiLanguage.getValue("birthdatastring")) + multiLanguage.getValue("paswed") + safesql(Session[multiLanguage.getValue("sessionname")].ToString()) + multiLanguage.getValue("paswedwhere") + safesql(Session[multiLanguage.getValue("sessionname")].ToString()) + "'";
                    mydudu.executesql(sql);
                    Response.Write(multiLanguage.getValue("changepasswordsuccess"));
                    Response.Write(multiLanguage.getValue("clearlogin"));
                }
                else
                {
                    Response.Write(multiLanguage.getValue("passwordarttwo"));
                }
            }
        }
    }
    /// <summary>
    /// Edits the record chosen by the id parameter with the checkbox states shown on the form.
    /// </summary>
    protected void edit_Click(object sender, EventArgs e)
    {
        // Leaving both boxes empty keeps the password held in Session from readdminid; a
        // confirmation without a password is rejected.
        if (password.Text.Trim() == "")
        {
            if (passwordtwo.Text.Trim() != "")
            {
                Response.Write(multiLanguage.getValue("passwordarttwo"));
                return;
            }
        }
        else
        {
            // Matching passwords replace the Session password with the new hash, built the same
            // way as in addadmin.
            if (password.Text.Trim() == passwordtwo.Text.Trim())
            {
                Session[multiLanguage.getValue("sessionpassword")] = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(password.Text.Trim().ToLower(),multiLanguage.getValue("birthdatastring"));
            }
            else
            {
                Response.Write(multiLanguage.getValue("passwordarttwo"));
                return;
            }
        }
        // Even indexes hold looked-up SQL fragments and odd indexes hold values, for example
        // sqln[3] is True or False for configure. Index 34 closes the quote opened before the id
        // at index 33.
        string[] sqln = new string[35];
        sqln[0]=multiLanguage.getValue("updatealladminwhere");
        sqln[1] = safesql(Session[multiLanguage.getValue("sessionname")].ToString());
        sqln[2]= multiLanguage.getValue("updatealladminas");
        sqln[3] = configure.Checked.ToString();
        sqln[4]= multiLanguage.getValue("updatealladminson");
        sqln[5] = this.news.Checked.ToString();
        sqln[6]= multiLanguage.getValue("updatealladminsix");
        sqln[7] = product.Checked.ToString();
        sqln[8] = multiLanguage.getValue("updatealladminsixsmall");
        sqln[9] = down.Checked.ToString();
        sqln[10] = multiLanguage.getValue("updatealladminsixsmaller");
        sqln[11] = job.Checked.ToString();
        sqln[12] = multiLanguage.getValue("updatealladmineleven");
        sqln[13] = buy.Checked.ToString();
        sqln[14] = multiLanguage.getValue("updatealladmintwlsix");
        sqln[15] = leaveword.Checked.ToString();
        sqln[16] = multiLanguage.getValue("updatealladminsixteen");
        sqln[17] = message.Checked.ToString();
        sqln[18] = multiLanguage.getValue("updatealladminans");
        sqln[19] = user.Checked.ToString();
        sqln[20] = multiLanguage.getValue("updatealladmins");
        sqln[21] = admingl.Checked.ToString();
        sqln[22] = multiLanguage.getValue("updatealladminsmail");
        sqln[23] = mail.Checked.ToString();
        sqln[24] = multiLanguage.getValue("updatealladminstw");
        sqln[25] = templet.Checked.ToString();
        sqln[26] = multiLanguage.getValue("updatealladminstwlsix");
        sqln[27] = data.Checked.ToString();
        sqln[28] = multiLanguage.getValue("updatealladminstwlsen");
        sqln[29] = flash.Checked.ToString();
        sqln[30] = multiLanguage.getValue("updatealladminstwlet");
        sqln[31] = tag.Checked.ToString();
        sqln[32] = multiLanguage.getValue("updatealladminstwther");
        sqln[33] = safesql(Request["id"]);
        sqln[34] = "'";
        // Joins the array in index order, so adding a column means inserting one fragment and one
        // value pair before index 32 and enlarging the array by two.
        string sql=string.Concat(sqln);
        mydudu.executesql(sql);
        Response.Write(multiLanguage.getValue("aupdate"));
        Response.Write(multiLanguage.getValue("aupdategoread"));
    }

    /// <summary>
    /// Relies on the read branch of Page_Load having set GridView1.DataSource in this same request,
    /// because the data source is not kept between requests.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
}
