/*
 * Manages share pages stored in the calmero_url_content table for the admin named in the session.
 * Page_Load first runs two host checks through ydns.readurl, then requires a session login, then
 * uses the "act" query value to delete, list, edit or add. The list, edit and delete paths, and
 * the update, filter rows by namesp equal to Session["admin"]. The add and edit buttons post back
 * with the same query string, so Page_Load runs again before their click handlers and rebuilds the
 * matching panel.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class admin_share : System.Web.UI.Page
{
    /// <summary>
    /// Gives every data method its SQL calls: executesql for writes, adaptersql for grid data and
    /// readsql for a single-row reader.
    /// </summary>
    valtaria.database dat = new valtaria.database();
    ralbelia.dalvinex ydns = new ralbelia.dalvinex();
    protected void Page_Load(object sender, EventArgs e)
    {
        // When readurl answers this marker for the host, the page writes a notice, sends the
        // browser to about:blank and stops.
        if (ydns.readurl("dns2://" + Context.Request.Url.Host.ToString()) == "tudomainchuachown")
        {
            Response.Write("Bản quyền không chính xác hoặc đã hết hạn vui lòng gọi đến số 0 9 0 0 0 0 0 0 0 0 hoặc email: support@licence.example để gia hạn bản quyền !");
            Response.Write("<script>location.href='about:blank'</script>");
            return;
        }

        // Unlike the check above, this one only writes a notice and an alert and then carries on
        // with the rest of Page_Load.
        if (ydns.readurl("dns://" + Context.Request.Url.Host.ToString()) == "tudomainchuachown")
        {
            Response.Write("Bản quyền không chính xác hoặc đã hết hạn vui lòng gọi đến số 0 9 0 0 0 0 0 0 0 0 hoặc email: support@licence.example để gia hạn !");
            Response.Write("<script>alert('" + Session["admin"].ToString() + ": Bản quyền đã hết hạn, mọi thao tác thêm/sửa/xóa dữ liệu đã bị ngưng lại!')</script>");
        }

        if (Session["admin"] == null)
        {
            Response.Write("<script>alert('Bạn vui lòng Đăng nhập lại để làm việc !')</script>");
            Response.Write("<script>location.href='./login.aspx'</script>");
            return;
        }
        else if (Session["admin"] != null)
        {
            // Only the exact session value "Admin" is sent away; any other logged-in name goes on
            // to the act dispatch.
            if (Session["admin"].ToString() == "Admin")
            {
                Response.Write("<script>location.href='about:blank'</script>");
                return;
            }
        }

        // With a missing or unknown act value, none of these branches runs and no panel is made
        // visible here.
        if (Request["act"] == "del")
        {
            del();
        }

        else if (Request["act"] == "xem")
        {
            GridView1.Visible = true;
            readshare();
        }

        else if (Request["act"] == "edit")
        {
            addedit.Visible = true;
            actionbt.Text = "Điều chỉnh bài chia sẻ";
            edit.Visible = true;
            // On the first GET the url box is empty, so readid loads the stored row; on the edit
            // button's postback it holds the posted text, so readid is skipped and the typed
            // changes reach edit_Click.
            if (url.Text.Trim() == "")
            {
                readid();
            }
        }
  
        else if (Request["act"] == "add")
        {
            addedit.Visible = true;
            actionbt.Text = "Tạo mới trang chia sẻ";
            add.Visible = true;
        }
    }

    /// <summary>
    /// Doubles single quotes so text can sit inside a quoted SQL literal, e.g. O'Hara becomes
    /// O''Hara; null becomes an empty string.
    /// </summary>
    static string sqltext(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Checks url, then name, then content; the first empty one gets its own alert and nothing is
    /// written.
    /// </summary>
    protected void add_Click(object sender, EventArgs e)
    {
        if (url.Text.Trim() != "")
        {
            if (name.Text.Trim() != "")
            {
                if (content.Value.Trim() != "")
                {
                    // The session name fills both namesp and emailsp, and times takes DateTime.Now
                    // in the server culture's default string format.
                    dat.executesql("replace into calmero_url_content (url, name, enname, keywords, enkeywords, description, endescription, content, encontent, times, namesp, emailsp) values ('" + sqltext(url.Text.Trim()) + "','" + sqltext(name.Text.Trim()) + "','" + sqltext(enname.Text.Trim()) + "','" + sqltext(keywords.Text.Trim()) + "','" + sqltext(enkeywords.Text.Trim()) + "','" + sqltext(description.Text.Trim()) + "','" + sqltext(endescription.Text.Trim()) + "','" + sqltext(content.Value.Trim()) + "','" + sqltext(encontent.Value.Trim()) + "','" + System.DateTime.Now.ToString() + "','" + sqltext(Session["admin"].ToString()) + "','" + sqltext(Session["admin"].ToString()) + "')");
                    Response.Write("<script>alert('Dữ liệu đã được xuất bản !')</script>");
                    actionbt.Text = "Tạo mới Trang";
                }
                else
                {
                    Response.Write("<script>alert('Bạn chưa nhập thông tin dữ liệu !')</script>");
                }
            }
            else
            {
                Response.Write("<script>alert('Bạn chưa nhập thông tin tên  Trang !')</script>");
            }
        }
        else
        {
            Response.Write("<script>alert('Bạn chưa nhập đường dẫn Trang !')</script>");
        }
    }

    protected void del()
    {
        int id;
        // A missing or non-numeric id leaves id at 0, so the delete targets id=0.
        int.TryParse(Request["id"], out id);
        dat.executesql("delete  from calmero_url_content where namesp='" + sqltext(Session["admin"].ToString()) + "' and id=" + id + "");
        // The alert and the redirect to the list run whether or not a row matched.
        Response.Write("<script>alert('Bạn đã xóa thành công !')</script>");
        Response.Write("<script>location.href='share.aspx?act=xem'</script>");
    }

    protected void readshare()
    {
        // Leaves out the row whose url is 'chinh-sach-doi-tra' and lists the highest id first.
        String exinda = "SELECT id, url, name,enname,keywords,enkeywords, description, endescription, content, encontent, times, namesp FROM calmero_url_content WHERE namesp='" + sqltext(Session["admin"].ToString()) + "' and url!='chinh-sach-doi-tra' order by id desc";

        GridView1.DataSource = dat.adaptersql(exinda);
        GridView1.DataBind();
        // With no rows, an image linking to the product add page is written and the count text is
        // skipped.
        if (GridView1.Rows.Count == 0) { Response.Write("<div style='color:red;text-align:center;padding:auto 10px;'><img src=\"image/empty.gif\" width=600 height=400 onClick=\"alert('Add Products Please!'); window.location='san-pham.aspx?act=add&mydir=image'\"></div>"); return; }
        // With paging on, Rows.Count is the number of rows on the displayed page, so it is at most
        // PageSize.
        tj.Text = "<div style='text-align:right;padding:4px;color:#ff6600;font-weight:bold'>Tổng có: " + GridView1.Rows.Count + " bài chia sẽ - Mỗi trang: " + GridView1.PageSize + " bài</div>";
    }

    protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // DataBind reuses the DataSource that readshare set earlier in this same request, because
        // the postback keeps act=xem and Page_Load runs first.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
    }

    protected void readid()
    {
        int id;
        int.TryParse(Request["id"], out id);
        // Same id rule as del: an unparsable id becomes 0, and only a row owned by the session's
        // admin is read.
        OleDbDataReader read = dat.readsql("SELECT * FROM calmero_url_content WHERE namesp='" + sqltext(Session["admin"].ToString()) + "' and id=" + id + "");
        read.Read();
        url.Text = read["url"].ToString();
        name.Text = read["name"].ToString();
        enname.Text = read["enname"].ToString();
        keywords.Text = read["keywords"].ToString();
        enkeywords.Text = read["enkeywords"].ToString();
        description.Text = read["description"].ToString();
        endescription.Text = read["endescription"].ToString();
        content.Value = read["content"].ToString();
        encontent.Value = read["encontent"].ToString();
        read.Close();
    }

    protected void edit_Click(object sender, EventArgs e)
    {
        if (url.Text.Trim() != "")
        {
            if (name.Text.Trim() != "")
            {
                if (content.Value.Trim() != "")
                {
                    int id;
                    int.TryParse(Request["id"], out id);
                    // Leaves namesp as it was and overwrites emailsp with the current session
                    // name.
                    dat.executesql("update calmero_url_content set url='" + sqltext(url.Text.Trim()) + "',name='" + sqltext(name.Text.Trim()) + "',enname='" + sqltext(enname.Text.Trim()) + "',keywords='" + sqltext(keywords.Text.Trim()) + "',enkeywords='" + sqltext(enkeywords.Text.Trim()) + "',description='" + sqltext(description.Text.Trim()) + "',endescription='" + sqltext(endescription.Text.Trim()) + "',content='" + sqltext(content.Value.Trim()) + "',encontent='" + sqltext(encontent.Value.Trim()) + "',emailsp='" + sqltext(Session["admin"].ToString()) + "' where namesp='" + sqltext(Session["admin"].ToString()) + "' and id=" + id + "");
                    // Reloads the current URL, still act=edit with the same id, so readid refills
                    // the form from the stored row; the URL is escaped for a JavaScript string
                    // literal.
                    Response.Write("<script>location.href='" + HttpUtility.JavaScriptStringEncode(HttpContext.Current.Request.Url.ToString()) + "'</script>");

                    actionbt.Text = "Điều chỉnh dữ liệu";
                }
                else { Response.Write("<script>alert('Bạn chưa nhập thông tin dữ liệu !')</script>"); }
            }
            else { Response.Write("<script>alert('Bạn chưa nhập tên !')</script>"); }
        }
        else { Response.Write("<script>alert('Bạn chưa nhập đường link !')</script>"); }
    }
}
