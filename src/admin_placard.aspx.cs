/*
 * Manages announcement rows in the placard table that belong to the admin named in
 * Session["belderixadmin"]. Page_Load first compares a remote lookup for the request host against
 * "no", then checks the session login. It then branches on the "action" query value: add lists
 * rows, edit and new show the form, and del hides a row. The add and edit buttons validate the
 * title and content, then build insert or update SQL from the form fields. Every query filters on
 * uploadusername equal to the session name, and deletion sets enabled='false', which the list
 * filters out.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public class admin_placard: System.Web.UI.Page
{
    protected System.Web.UI.WebControls.Image Image1;
    protected Literal actionbt;
    protected TextBox titlel;
    protected TextBox entitlel;
    protected FredCK.FCKeditorV2.FCKeditor content;
    protected FredCK.FCKeditorV2.FCKeditor encontent;
    protected Button add;
    protected Button edit;
    protected Panel addedit;
    protected GridView GridView1;
    protected Literal tj;
    protected Panel placard;
    protected HtmlForm form1;

valtaria.database bj=new valtaria.database();
      ralbelia.dalvinex sb=new ralbelia.dalvinex();
  
                protected void Page_Load(object sender, EventArgs e)
                {
         // The request host name is appended to the URL; if the call returns "no", an alert and a
         // redirect script are written and the method returns before any session check.
         if(sb.readurl("http://license.example/yuan/yuan.aspx?yuan="+System.Web.HttpContext.Current.Request.Url.Host.ToString())=="no")
		{
		Response.Write("<script language='javascript'>alert('域名授权失败！请联系QQ:10000000 微信:support_example');</script>");                
	        Response.Write("<script language='javascript'>window.location='http://support.example/notice.php';</script>"); 
                return;
		}  
                       // Repeats the same comparison with no return afterwards, so the session
                       // check and action handling below still run whatever this yields.
                       if(sb.readurl("http://license.example/yuan/yuan.aspx?yuan="+System.Web.HttpContext.Current.Request.Url.Host.ToString())=="no")
		{
		Response.Write("<script language='javascript'>window.parent.location='notice.php';</script>");
		Response.Write("<script language='javascript'>alert('" + Session["belderixadmin"].ToString() + "');</script>");
		}     
                
                           // A missing or empty login name sends the parent frame to login.aspx
                           // and stops processing.
                           if (Session["belderixadmin"] == null || Session["belderixadmin"].ToString() == "")
                            {
                                Response.Write("<script language='javascript'>alert('登录时效已过，请重新登录!');</script>");
                                Response.Write("<script language='javascript'>window.parent.location.href='login.aspx';</script>");
                                return;
                            }
                
                   if (Session["belderix"] == "adminadd")
                    {
                        Response.Write("<script language='javascript'>alert('请先登陆!');</script>");
                        return;
                    }
                
                    // Each action is tested by its own if rather than else-if, but the values are
                    // distinct, so at most one branch runs; any other value leaves all panels as
                    // the markup sets them.
                    if(Request["action"] == "add")
                    {
                        this.placard.Visible = true;
			 readgg();
                    }
                
                    if (Request["action"] == "edit")
                    {
                        addedit.Visible = true;
                        actionbt.Text = "修改信息";
                        add.Visible = false;
                        // Loads the row only while the title box is empty. On a Save postback
                        // Page_Load runs before edit_Click, and this guard stops the stored values
                        // from overwriting what the user typed.
                        if (titlel.Text.Trim() == "")
                        {
                            readid();
                        }
                    }
                
                    if (Request["action"] == "new")
                    {
                        addedit.Visible = true;
                        actionbt.Text = "新增信息";
                    }
		  
                    if (Request["action"] == "del")
                    {
                        del();

                    }
                }

                /// <summary>
                /// Doubles single quotes so text stays inside a SQL string literal, for example
                /// O'Neil becomes O''Neil. A null input is returned unchanged.
                /// </summary>
                private string sqlstr(string s)
                {
                    return s == null ? s : s.Replace("'", "''");
                }

                /// <summary>
                /// TryParse leaves 0 for null or non-numeric input, for example "12a" gives 0, so
                /// number clauses always receive an integer.
                /// </summary>
                private int sqlnum(string s)
                {
                    int n;
                    int.TryParse(s, out n);
                    return n;
                }

                protected void add_Click(object sender, EventArgs e)
                {
                    if (titlel.Text.Trim() == "")
                    {
                        Response.Write("<script language='javascript'>alert('请输入标题!');</script>");
                    }
                    else
                    {
                        if (content.Value.Trim() == "")
                        {
                            Response.Write("<script language='javascript'>alert('请输入内容!');</script>");
                        }
                        else
                        {
                            // The English editor's content is stored in the endate column.
                            // uploadtime is DateTime.Now formatted by the server culture, and both
                            // uploadusername and plavarchar take the session name.
                            String strsql = "insert into placard (title,englishtitle,content,endate,uploadtime,uploadusername,plavarchar,enabled) values ('" + sqlstr(titlel.Text.Trim()) + "','" + sqlstr(entitlel.Text.Trim()) + "','" + sqlstr(content.Value.Trim()) + "','" + sqlstr(encontent.Value.Trim()) + "','" + DateTime.Now.ToString() + "','" + sqlstr(Session["belderixadmin"].ToString()) + "','" + sqlstr(Session["belderixadmin"].ToString()) + "','true')";
bj.executesql(strsql);
     Response.Write("<script language='javascript'>alert('信息已提交成功!请关闭本窗口并刷新主页面!');</script>");
                            actionbt.Text = "新增信息";
                        }
                    }
                }

                protected void edit_Click(object sender, EventArgs e)
                {
                    if (titlel.Text.Trim() == "")
                    {
                        Response.Write("<script language='javascript'>alert('请输入标题!');</script>");
                    }
                    else
                    {
                        if (content.Value.Trim() == "")
                        {
                            Response.Write("<script language='javascript'>alert('请输入内容!');</script>");
                        }
                        else
                        {
                            // The where clause needs both number and owner, so a number owned by
                            // another admin matches nothing and no row changes.
                            String strsql = "update placard set title='" + sqlstr(titlel.Text.Trim()) + "',englishtitle='" + sqlstr(entitlel.Text.Trim()) + "',content='" + sqlstr(content.Value.Trim()) + "',endate='" + sqlstr(encontent.Value.Trim()) + "',plavarchar='" + sqlstr(Session["belderixadmin"].ToString()) + "',enabled='true' where number='" + sqlnum(Request["number"]) + "' and uploadusername='" + sqlstr(Session["belderixadmin"].ToString()) + "'";
                            bj.executesql(strsql);
                            // JavaScriptStringEncode keeps quotes in the URL from ending the
                            // script string. Reloading with action=edit then reads the saved row
                            // back into the form.
                            Response.Write("<script language='javascript'>alert('信息已保存!');window.location='" + System.Web.HttpUtility.JavaScriptStringEncode(System.Web.HttpContext.Current.Request.Url.ToString()) + "';</script>");
                            actionbt.Text = "修改信息";
                        }
                    }
                }

                protected void del()
                {//删除公告信息
                  string strsql;
                  // Soft delete: the row stays but enabled='false' hides it from readgg. The owner
                  // filter limits the change to the session admin's rows.
                  strsql = "update placard set uploadusername='" + sqlstr(Session["belderixadmin"].ToString()) + "',enabled='false' where number=" + sqlnum(Request["number"]) + " and uploadusername='" + sqlstr(Session["belderixadmin"].ToString()) + "'";
                    bj.executesql(strsql);
                    Response.Write("<script language='javascript'>alert('信息已删除!');</script>");
                    // Returns the browser to the list view, which excludes the hidden row.
                    Response.Write("<script language='javascript'>window.location='admin_placard.aspx?action=add';</script>");
                }

                protected void readgg()
                {//读取公告信息
                    String strsql;
                    // Newest first, limited to this admin's enabled rows.
                    strsql = "select * from placard where uploadusername='" + sqlstr(Session["belderixadmin"].ToString()) + "' and enabled='true' order by uploadtime desc";
                    GridView1.DataSource = bj.adaptersql(strsql);
                    GridView1.DataBind();
                        if (GridView1.Rows.Count == 0)
                        {
					Response.Write("<script language='javascript'>alert('未检索到相关数据!');</script>");
                       }
                        else
                        {
                            // GridView.Rows holds only the rows on the current page, so with
                            // paging the count is capped at PageSize.
                            tj.Text = "检索到[" + GridView1.Rows.Count + "]条数据/共[0]条/每页[" +GridView1.PageSize + "]条";
                        }
                }

                protected void readid()
                {
                    String strsql;
                     // Reads only the first matching row. endate is loaded into encontent,
                     // matching where add_Click stores the English content.
                     strsql = "select * from placard where uploadusername='" + sqlstr(Session["belderixadmin"].ToString()) + "' and number=" + sqlnum(Request["number"]);
                    OleDbDataReader r;
                    r = bj.readsql(strsql);
                    r.Read();
                  titlel.Text=  r["title"].ToString();
entitlel.Text=  r["englishtitle"].ToString();
content.Value=  r["content"].ToString();
encontent.Value=  r["endate"].ToString();
                    r.Close();
                }

                protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
                {
                    // DataBind here reuses whatever DataSource was set in this request, which
                    // readgg assigns in Page_Load when action=add.
                    GridView1.PageIndex = e.NewPageIndex;
                    GridView1.DataBind();

                }
            }
