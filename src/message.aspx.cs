/*
 * Runs a messaging page where a signed-in user writes, edits, deletes and lists messages, with the
 * mode chosen by query-string values. Page_Load first asks a remote check about the current host
 * and then tests session entries, stopping the response if either check fails. It then switches on
 * panels and buttons for the chosen mode and fills the recipient list, the form or the grid. All
 * SQL text is built by joining resource strings with session values, request ids and form text,
 * then run through the shared st helper: executesql for changes, readsql for a reader, and
 * adaptersql for a grid data source.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class admin_message : System.Web.UI.Page
{
    /// <summary>
    /// Shared database helper for every query on the page; one instance lives for each request.
    /// </summary>
    valtaria.database st = new valtaria.database();
    /// <summary>
    /// Helper whose readurl returns a string for a given address, used below to check the current
    /// host.
    /// </summary>
    ralbelia.dalvinex dalvinex = new ralbelia.dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        ////网站授权验证开始///////
        if (dalvinex.readurl(Resources.Resource._148914 + Request.Url.Host.ToString()) == Resources.Resource._149293)
        {
            Response.Write(Resources.Resource._149304);
            Response.Write(Resources.Resource._149305);
            return;
        }
        ////////网站授权验证结束///
        if (dalvinex.readurl(Resources.Resource._148915 + Request.Url.Host.ToString()) == Resources.Resource._149294)
        {
            Response.Write(Resources.Resource._149724);
            Response.Write(Resources.Resource._149810 + Session[Resources.Resource._149900].ToString() + Resources.Resource._149903);
        }
        ////////////权限验证开始//////
        if (Session[Resources.Resource._149435] == null || Session[Resources.Resource._149438].ToString() == Resources.Resource._149732)
        {
            Response.Write(Resources.Resource._149757);
            Response.Write(Resources.Resource._149769);
            return;
        }
        // object.Equals gives false rather than throwing when the session entry is null.
        if (object.Equals(Session[Resources.Resource._149316], Resources.Resource._149429))
        {
            Response.Write(Resources.Resource._149430);
            return;
        }
        ////////////权限验证结束//////
        if (Request[Resources.Resource._149677] == Resources.Resource._149666)
        {
            addedit.Visible = true;
            edit.Visible = false;
            acbt.Text = Resources.Resource._149992;
            readuser();
        }
        if (Request[Resources.Resource._149698] == Resources.Resource._149645)
        {
            addedit.Visible = true;
            // Edit mode hides the send button, while add mode hides edit, so each form submits
            // through a single handler.
            send.Visible = false;
            acbt.Text = Resources.Resource._149948;
            readuser();
            // The stored message is loaded only while the title box is empty, so a postback keeps
            // what the user typed instead of reloading the saved record.
            if (titlel.Text.Trim() == "")
            {
                readid();
            }
        }
        if (Request[Resources.Resource._149571] == Resources.Resource._149621)
        {
            delid();
        }
        if (Request[Resources.Resource._149552] == Resources.Resource._149640)
        {
            all.Visible = true;
            readmysend();
        }
        if (Request[Resources.Resource._149590] == Resources.Resource._149583)
        {
            all.Visible = true;
            readmincome();
        }
        if (Request[Resources.Resource._149867] == Resources.Resource._149489)
        {
            all.Visible = true;
            readall();
        }
    }
    protected void send_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "")
        {
            Response.Write(Resources.Resource._149985);
            Response.Write(Resources.Resource._150043);
            return;
        }
        if (content.Value.Trim() == "")
        {
            Response.Write(Resources.Resource._149998);
            Response.Write(Resources.Resource._150023);
            return;
        }
        // Doubling apostrophes keeps the typed text inside a quoted SQL literal, so O'Brien
        // becomes O''Brien. The timestamp uses the server culture's default date format.
        string sql = Resources.Resource._150036 + titlel.Text.Trim().Replace("'", "''") + Resources.Resource._150026 + content.Value.Trim().Replace("'", "''") + Resources.Resource._150008 + DateTime.Now.ToString() + Resources.Resource._149841 + Session[Resources.Resource._149935].ToString() + Resources.Resource._149512 + sjr.SelectedValue.Trim().Replace("'", "''") + Resources.Resource._150022;

        st.executesql(sql);
        Response.Write(Resources.Resource._150015);
        Response.Write(Resources.Resource._149980);
    }
    protected void readuser()
    {
        string sql = Resources.Resource._149963 + Session[Resources.Resource._149467].ToString() + Resources.Resource._150016 + Session[Resources.Resource._149981].ToString() + Resources.Resource._149867;
        // The reader stays open until Close, so it must be closed before st runs another query.
        OleDbDataReader dr = st.readsql(sql);
        while (dr.Read())
        {
            // Each row becomes a recipient item: the first column is the shown text and the second
            // is the value saved with the message.
            sjr.Items.Add(new ListItem(dr[Resources.Resource._150025].ToString(), dr[Resources.Resource._149451].ToString()));
        }
        dr.Close();
    }
    protected void readid()
    {
        int id;
        // TryParse leaves id as 0 on a missing or non-numeric value, so "abc" gives 0 and "42"
        // gives 42.
        int.TryParse(Request[Resources.Resource._149621], out id);
        string sql = Resources.Resource._149512 + Session[Resources.Resource._150030].ToString() + Resources.Resource._150015 + id.ToString() + Resources.Resource._150050;
        OleDbDataReader dr = st.readsql(sql);
        // Only the first row is read, and it fills the recipient choice, title and body.
        dr.Read();
        sjr.SelectedValue = dr[Resources.Resource._150064].ToString();
        titlel.Text = dr[Resources.Resource._150054].ToString();
        content.Value = dr[Resources.Resource._150070].ToString();
        dr.Close();
    }
    protected void delid()
    {
        int id;
        // A bad id parses to 0, the same as in readid.
        int.TryParse(Request[Resources.Resource._149994], out id);
        string sql = Resources.Resource._150014 + Session[Resources.Resource._150024].ToString() + Resources.Resource._150044 + id.ToString() + Resources.Resource._150050;
        st.executesql(sql);
        Response.Write(Resources.Resource._150037);
        Response.Write(Resources.Resource._149998);
    }
    protected void readmysend()
    {
        string sql = Resources.Resource._149899 + Session[Resources.Resource._150008].ToString() + Resources.Resource._150033 + Session[Resources.Resource._149980].ToString() + Resources.Resource._149867;
        GridView1.DataSource = st.adaptersql(sql);
        GridView1.DataBind();
        // An empty result writes a notice and leaves tj unset.
        if (GridView1.Rows.Count == 0)
        {
            Response.Write(Resources.Resource._150055);
            return;
        }
        // Rows.Count counts only the rows shown on the current grid page, so with paging on, a
        // PageSize of 10 and 25 records, the first page reports 10.
        tj.Text = Resources.Resource._149455 + GridView1.Rows.Count + Resources.Resource._399645 + GridView1.PageSize + Resources.Resource._149857;
    }
    protected void readall()
    {
        // Unlike the other two lists, this query uses only one session value.
        string sql = Resources.Resource._150006 + Session[Resources.Resource._149825].ToString() + Resources.Resource._150003;
        GridView1.DataSource = st.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count != 0)
        {
            tj.Text = Resources.Resource._150035 + GridView1.Rows.Count + Resources.Resource._149784 + GridView1.PageSize + Resources.Resource._150049;
        }
        else
        {
            Response.Write(Resources.Resource._149396);
            return;
        }
    }
    protected void readmincome()
    {
        string sql = Resources.Resource._149690 + Session[Resources.Resource._149795].ToString() + Resources.Resource._149691 + Session[Resources.Resource._150013].ToString() + Resources.Resource._150005;
        GridView1.DataSource = st.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count != 0)
        {
            tj.Text = Resources.Resource._149822 + GridView1.Rows.Count + Resources.Resource._399646 + GridView1.PageSize + Resources.Resource._400566;
        }
        else
        {
            Response.Write(Resources.Resource._150050);
            return;
        }
    }
    /// <summary>
    /// Page_Load runs before this event and, while the query string still selects a list, sets
    /// GridView1.DataSource again, and DataBind here reuses that source at the new index.
    /// </summary>
    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }
    protected void edit_Click(object sender, EventArgs e)
    {
        if (titlel.Text.Trim() == "")
        {
            Response.Write(Resources.Resource._149988);
            Response.Write(Resources.Resource._150048);
            return;
        }
        if (content.Value.Trim() == "")
        {
            Response.Write(Resources.Resource._150002);
            Response.Write(Resources.Resource._150021);
            return;
        }
        int id;
        // The record to update comes from the query string, and a bad value gives id 0, as in
        // readid.
        int.TryParse(Request[Resources.Resource._150022], out id);
        // The same apostrophe doubling as in send_Click protects the title, body and recipient,
        // and the timestamp is refreshed on every edit.
        string sql = Resources.Resource._150034 + titlel.Text.Trim().Replace("'", "''") + Resources.Resource._149822 + content.Value.Trim().Replace("'", "''") + Resources.Resource._150020 + DateTime.Now.ToString() + Resources.Resource._149504 + sjr.SelectedValue.Trim().Replace("'", "''") + Resources.Resource._150004 + id.ToString() + Resources.Resource._149453;
        st.executesql(sql);
        Response.Write(Resources.Resource._149586);
        Response.Write(Resources.Resource._150029);
    }
}
