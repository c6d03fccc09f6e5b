/*
 * Shows a per-unit message page where a signed-in user lists, writes, edits and deletes messages
 * in one "message" table. Page_Load checks host settings from dnsip and the session, then picks a
 * mode from the id, shanchu and xzypd request values. Each query is built as SQL text, with
 * session values and input passed through sqlstr or sqlid first. Session["cz"], set by the xzypd
 * modes, is later read by readid and delid. Rows are scoped to the user's unit by zt =
 * Session["dwid"].
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.SessionState;
using System.Web.Profile;
using System.DirectoryServices;
using valtaria;
using ralbelia;
public partial class user_message : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Runs every SQL statement on the page: executesql for writes, readsql for readers, adaptersql
    /// for grid data.
    /// </summary>
    private database ado = new database();
    /// <summary>
    /// Its readurl answers for "domain" and "notice" keys built from the request host gate the page
    /// at the start of Page_Load.
    /// </summary>
    private dalvinex dnsip = new dalvinex();

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil.
    /// </summary>
    private static string sqlstr(string value)
    {
        return value.Replace("'", "''");
    }

    /// <summary>
    /// Yields the request id as digits only: "42" gives "42", while a missing or non-numeric id
    /// such as "12abc" fails TryParse and gives "0".
    /// </summary>
    private string sqlid()
    {
        int id;
        int.TryParse(Request["id"], out id);
        return id.ToString();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // A host whose domain key reads "0" gets the login dialog, the window closes and nothing
        // else runs.
        if (dnsip.readurl("domain" + Request.Url.Host.ToString()) == "0")
        {
            Response.Write(" <script> window.showModalDialog('/login.htm', '', 'dialogHeight: 350px; dialogWidth: 312px') </script>");
            Response.Write(" <script> window.close() </script>");
            return;
        }

        if (dnsip.readurl("notice" + Request.Url.Host.ToString()) == "1")
        {
            Response.Write("<script language=JavaScript>");
            Response.Write("alert('" + Session["onlineuse"].ToString() + "');</script>");
        }

        // Unlike the host and user checks, this branch does not return, so processing continues to
        // the user check below.
        if (Session["onlineuse"] == null)
        {
            Response.Write(" <script> window.showModalDialog('/login.htm', '', 'dialogHeight: 350px; dialogWidth: 312px') </script>");
            Response.Write(" <script> window.close() </script>");
        }

        // Without Session["user"] the status dialog opens and no mode below runs.
        if (Session["user"] == null)
        {
            Response.Write(" <script> window.showModalDialog('status.asp','','dialogHeight: 505px; dialogWidth: 640px') </script>");
            return;
        }

        // Edit mode shows the form with the edit button hidden and the caption reading "edit
        // message information".
        if (Request["id"] == "up")
        {
            addedit.Visible = true;
            edit.Visible = false;
            acbt.Text = "修改留言信息";
            readuser();
        }

        if (Request["id"] == "tj")
        {
            addedit.Visible = true;
            send.Visible = false;
            readuser();
            // An empty title means nothing has been entered or posted yet, so the stored message
            // is loaded without overwriting text the user already typed.
            if (titlel.Text.Trim() == "")
            {
                readid();
            }
        }

        // This runs before the xzypd branches below set Session["cz"], so delid reads the value
        // left by an earlier request.
        if (Request["shanchu"] == "id")
        {
            delid();
        }

        if (Request["xzypd"] == "js")
        {
            Session["cz"] = "js";
            all.Visible = true;
            readfj();
        }

        if (Request["xzypd"] == "qb")
        {
            Session["cz"] = "qb";
            all.Visible = true;
            readsj();
        }
    }
    protected void send_Click(object sender, EventArgs e)
    {
        // Each failed check alerts and steps the browser back one page instead of saving.
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script language=JavaScript>alert('请填写留言标题2!');");
            Response.Write("history.go(-1)</script>");
            return;
        }
        if (content.Value.Trim() == "")
        {
            Response.Write("<script language=JavaScript>alert('请填写留言内容!');");
            Response.Write("history.go(-1)</script>");
            return;
        }
        // New rows get type 1, yj 2, fj 1 and zt set to the user's unit, with the signed-in user
        // as sender and the picked name as recipient.
        String mysql = "insert into message (title,content,time,sender,recipient,type,yj,fj,zt)values('" + sqlstr(titlel.Text.Trim()) + "','" + sqlstr(content.Value.Trim()) + "','" + DateTime.Now.ToString() + "','" + sqlstr(Session["onlineuse"].ToString()) + "','" + sqlstr(sjr.SelectedValue.Trim()) + "','1','2','1','" + sqlstr(Session["dwid"].ToString()) + "')";
        ado.executesql(mysql);
        Response.Write("<script language=JavaScript>alert('留言发送成功!');");
        Response.Write("location.href('?xzypd=qb')</script>");
    }
    protected void readuser()
    {
        String mysql = "select dwxs from AOSHUOBAO_L_dwxs where id=" + sqlstr(Session["dwid"].ToString()) + " and xid in(select dwqxb from fx_lxr where dlm='" + sqlstr(Session["onlineuse"].ToString()) + "') union select sjxm,dlm from fx_lxr where jsid<>7";
        OleDbDataReader dr = ado.readsql(mysql);
        // The blank first item lets the recipient list start with no one selected.
        sjr.Items.Add(new ListItem("", ""));
        while (dr.Read())
        {
            // Each item shows the sjxm column and uses the dlm login name as its value, which
            // send_Click stores as recipient.
            sjr.Items.Add(new ListItem(dr["sjxm"].ToString(), dr["dlm"].ToString()));
        }
        dr.Close();
    }
    protected void readid()
    {
        String mysql = "select * from message where yj=1 and fj=2 and zt='" + sqlstr(Session["dwid"].ToString()) + "' and number=" + sqlid() + "";
        OleDbDataReader dr = ado.readsql(mysql);
        // The single Read assumes a matching row exists for this id in the user's unit.
        dr.Read();
        sjr.SelectedValue = dr["sender"].ToString();
        sjr.SelectedItem.Text = dr["sender"].ToString();
        titlel.Text = dr["title"].ToString();
        content.Value = dr["content"].ToString();
        dr.Close();
        acbt.Text = "回复留言";
        // The break makes the body run at most once, so this acts as a check that, in the qb mode,
        // swaps the "reply" caption for the edit caption and hides the edit button.
        while (Session["cz"].ToString() == "qb")
        {
            edit.Visible = false;
            acbt.Text = "修改留言信息";
            break;
        }
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "")
        {
            Response.Write("<script language=JavaScript>alert('请填写留言标题!');");
            Response.Write("history.go(-1)</script>");
            return;
        }
        else if (content.Value.Trim() == "")
        {
            Response.Write("<script language=JavaScript>alert('请填写留言内容!');");
            Response.Write("history.go(-1)</script>");
            return;
        }
        // The update matches the row by number and by the user's unit, and rewrites sender, type 2
        // and zt '1'.
        String mysql = "update message set title='" + sqlstr(titlel.Text.Trim()) + "',content='" + sqlstr(content.Value.Trim()) + "',time='" + DateTime.Now.ToString() + "',recipient='" + sqlstr(sjr.SelectedValue.Trim()) + "',type='2',sender='" + sqlstr(Session["onlineuse"].ToString()) + "',zt='1' where number=" + sqlid() + " and zt='" + sqlstr(Session["dwid"].ToString()) + "'";
        ado.executesql(mysql);
        Response.Write("<script language=JavaScript>alert('留言修改成功!');");
        Response.Write("location.href='?xzypd=js'</script>");
    }
    protected void readfj()
    {
        String mysql = "select * from message where yj=1 and fj=2 and type=2 and sender='" + sqlstr(Session["onlineuse"].ToString()) + "' and zt='" + sqlstr(Session["dwid"].ToString()) + "'";
        GridView1.DataSource = ado.adaptersql(mysql);
        GridView1.DataBind();
        // An empty result alerts and leaves the count label unset.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script language=JavaScript>alert('对不起，您未发送留言!');</script>");
            return;
        }
        tj.Text = "共" + GridView1.Rows.Count + "条记录,每页显示" + GridView1.PageSize + "记录";
    }
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Rebinding here relies on Page_Load having set DataSource again in this same request
        // through readfj or readsj.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    protected void delid()
    {
        // Both branches run the same delete, limited to the user's own rows in the unit, and
        // differ only in which list they go back to.
        if (Session["cz"].ToString() == "qb")
        {
            String mysql = "delete from message where zt='" + sqlstr(Session["dwid"].ToString()) + "' and number=" + sqlid() + " and sender='" + sqlstr(Session["onlineuse"].ToString()) + "'";
            ado.executesql(mysql);
            Response.Write("<script>");
            Response.Write(" location.href('message.asp?xzypd=qb')</script>");
        }
        else
        {
            String mysql = "delete from message where zt='" + sqlstr(Session["dwid"].ToString()) + "' and number=" + sqlid() + " and sender='" + sqlstr(Session["onlineuse"].ToString()) + "'";
            ado.executesql(mysql);
            Response.Write("<script>");
            Response.Write(" location.href('message.asp?xzypd=js')</script>");
        }
    }
    protected void readsj()
    {
        // Lists type 1 rows sent by the current user in the unit, and alerts instead when there
        // are none.
        String mysql = "select * from message where yj=1 and fj=2 and type=1 and zt='" + sqlstr(Session["dwid"].ToString()) + "' and sender='" + sqlstr(Session["onlineuse"].ToString()) + "'";
        GridView1.DataSource = ado.adaptersql(mysql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write("<script language=JavaScript>alert('对不起，您未收到留言!');</script>");
            return;
        }
        tj.Text = "共" + GridView1.Rows.Count + "条记录,每页显示" + GridView1.PageSize + "记录";
    }
}
