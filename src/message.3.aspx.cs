/*
 * Runs an admin page for the message table behind a session admin_message flag and key cookie
 * check, dispatching on action to compose, view and change, delete, or list messages. add and edit
 * share one form, told apart by hiding either the edit or the send button. Both first fill the
 * recipient list sjr through readuser. Each row stores sender and recipient as plain names in send
 * and income, so readmysend and readmincome filter on the session admin name while readall shows
 * every row. send_Click inserts a row and edit_Click rewrites one, both after the same blank title
 * and content checks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
//引用
using System.Data.OleDb;

public partial class admin_message : System.Web.UI.Page
{
    valtaria.database db = new valtaria.database();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["admin"] == null || Session["admin_message"].ToString() == "False")
        {
            Response.Write("<script>alert('没有此项操作权限，请联系网站管理员！')</script>");
            Response.Write("<script>window.location.href='adminmain.aspx'</script>");
            Response.End();
        }
        else
        { 
            if (Request.Cookies["key"].Value.ToString() == "no")
            {
                Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>你的系统为商业版，请输入商业版序列号！！</td></tr></table></td></tr></table>");
            }
        else
        { 
            if(Request["action"]=="add"){
                addedit.Visible=true;
                // Hiding edit on the add form leaves send as the only submit path, and the edit
                // branch below does the reverse.
                this.edit.Visible = false;
                acbt.Text="写短信息";
       readuser();
}
            if(Request["action"]=="edit"){
            addedit.Visible=true;
            this.send.Visible = false;
            acbt.Text = "查看修改";
      
        // readuser must run before readid, because readid selects the stored recipient in sjr and
        // that name has to be among the items already added.
        readuser();
        // The database row is loaded only while titlel is blank, so a postback carrying edited
        // text keeps it for edit_Click.
        if (titlel.Text.Trim() == "")
        {
            readid();
        }

}
if(Request["action"]=="del"){
    delid();
}
if(Request["action"]=="mysend"){
all.Visible=true;
readmysend();
}
if(Request["action"]=="myincome"){
all.Visible=true;
readmincome();
}
if(Request["action"]=="all"){
all.Visible=true;
readall();
}}}}
protected string sqlstr(string value)
{
    return value == null ? "" : value.Replace("'", "''");
}
/// <summary>
/// Returns "0" when the id query value is missing or not an integer.
/// </summary>
protected string sqlid()
{
    int id;
    int.TryParse(Request["id"], out id);
    return id.ToString();
}
protected void send_Click(object sender,EventArgs e){
// A blank title or body writes an alert and sends the browser to a fresh add form, so the typed
// input is not kept.
if(titlel.Text.Trim()==""){
     Response.Write("<script>alert('标题不能为空！');</script>");
    Response.Write("<script>location.href='message.aspx?action=add'</script>");
}
else
{ 
if(content.Value.Trim()==""){
 Response.Write("<script>alert('内容不能为空！');</script>");
    Response.Write("<script>location.href='message.aspx?action=add'</script>");
}
else
{
    // The row gets the current time, the session admin as sender, the chosen sjr value as
    // recipient and the fixed flags '发送' and '接收' in sendzt and incomezt.
    string sql = "insert into message([titlel],[content],[sj],[send],[income],[sendzt],[incomezt])values('" + sqlstr(titlel.Text.Trim()) + "','" + sqlstr(content.Value.Trim()) + "','" + DateTime.Now.ToString() + "','" + sqlstr(Session["admin"].ToString()) + "','" + sqlstr(sjr.SelectedValue.Trim()) + "','发送','接收')";
                db.executesql(sql);
                Response.Write("<script>alert('发送成功！');</script>");
                Response.Write("<script>location.href='message.aspx?action=all'</script>");
}}
}
protected void readuser(){
// Leaves out the current admin's own name so it cannot be chosen as recipient; the id descending
// order lists the newest users first.
string sql = "select * from [user] where name<>'" + sqlstr(Session["admin"].ToString()) + "' order by id desc";
      OleDbDataReader tru = db.readsql(sql);
            while (tru.Read())
            {
                sjr.Items.Add(new ListItem(tru["name"].ToString(), tru["name"].ToString()));
            }
tru.Close();
  
}
protected void readid(){
string sql="select * from message where id="+sqlid()+"";
OleDbDataReader drr = db.readsql(sql);
            // Only the recipient, title and body are loaded; the stored time is not, since
            // edit_Click overwrites it with the current time.
            drr.Read();        sjr.SelectedValue = drr["income"].ToString();
            titlel.Text = drr["titlel"].ToString();
            content.Value = drr["content"].ToString();
drr.Close();
}

protected void delid(){
// Deletes the row for sqlid's value, which is id 0 when the query value does not parse.
string sql="delete * from message where id="+sqlid()+"";
db.executesql(sql);
                Response.Write("<script>alert('删除成功！');</script>");
                Response.Write("<script>location.href='message.aspx?action=all'</script>");
}
protected void readmysend(){

    // Matches send against the session admin name passed through sqlstr, the same form in which
    // send_Click stored it, so only messages this admin wrote appear.
    string sql = "select * from message where send='" + sqlstr(Session["admin"].ToString()) + "' order by id desc";  //建立SQL语句，并且让表反序按照编号读取内容
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有您发的短消息！</td></tr></table></td></tr></table>");
        }
        else
        {
            tj.Text = "您共发了" + GridView1.Rows.Count.ToString() + "条短消息，每页显示" + GridView1.PageSize.ToString() + "条";
        }

}

protected void readall(){
 string sql = "select * from message order by id desc";  //建立SQL语句，并且让表反序按照编号读取内容
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有短消息！</td></tr></table></td></tr></table>");
        }
        else
        {
            tj.Text = "系统共有" + GridView1.Rows.Count.ToString() + "条短消息，每页显示" + GridView1.PageSize.ToString() + "条";

        }

}
protected void readmincome(){
// Mirrors readmysend on the income column, listing messages addressed to the session admin.
string sql = "select * from message where income='" + sqlstr(Session["admin"].ToString()) + "' order by id desc";  //建立SQL语句，并且让表反序按照编号读取内容
        GridView1.DataSource = db.adaptersql(sql);
        GridView1.DataBind();
        if (GridView1.Rows.Count == 0)
        {
            Response.Write(@"<table width='90' height='150' border='0' align='center' cellpadding='0' cellspacing='0'><tr><td>&nbsp;</td></tr></table><table width='350' border='0' align='center' cellpadding='1' cellspacing='1' bgcolor='#00FFFF' class='ts'style='font-size:12px;color:#ff0000;'><tr><td height='27' bgcolor='#0099FF' style='font-weight:bold;color:#FFFFFF; text-align:center;'>操作提示</td></tr><tr><td bgcolor='#FFFFFF'><table width='100%' border='0' cellpadding='0' cellspacing='0'><tr><td><div align='center'><img border='0' src='/image/no.gif'/></div></td><td style='font-size:12px; color:#FF0000;'>没有发你的短消息！</td></tr></table></td></tr></table>");
        }
        else
        {
            tj.Text = "您共有" + GridView1.Rows.Count.ToString() + "条短消息，每页显示" + GridView1.PageSize.ToString() + "条";
           
        }

}

protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Page_Load has already rebound GridView1 for the current action in this postback, so
        // DataBind here only moves to the new page.
        GridView1.PageIndex = e.NewPageIndex;
        GridView1.DataBind();
}
protected void edit_Click(object sender, EventArgs e)
{
    if (titlel.Text.Trim() == "")
    {
        Response.Write("<script>alert('标题不能为空！');</script>");
        Response.Write("<script>location.href='message.aspx?action=add'</script>");
    }
    else
    {
        if (content.Value.Trim() == "")
        {
            Response.Write("<script>alert('内容不能为空！');</script>");
            Response.Write("<script>location.href='message.aspx?action=add'</script>");
        }
        else{ 
// Rewrites title, body, time and recipient of the row named by the id query value; the sender and
// the two flag columns keep the values send_Click inserted.
string sql="update message set [titlel]='"+sqlstr(titlel.Text.Trim())+"',[content]='"+sqlstr(content.Value.Trim())+"',[sj]='"+DateTime.Now.ToString()+"',[income]='"+sqlstr(sjr.SelectedValue.Trim())+"' where id="+sqlid()+"";
db.executesql(sql);
Response.Write("<script>alert('修改成功！');</script>");
Response.Write("<script>location.href='message.aspx?action=all'</script>");
}
}
}
}
