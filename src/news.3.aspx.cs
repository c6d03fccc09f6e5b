/*
 * Builds parts of a news page for the current website: it gathers nested category ids into a list
 * filter, raises an article's view count, and fills the previous and next category links in the
 * page HTML. chilsort walks the nsort tree depth first, adding to listcondition and overwriting
 * sortid as it goes. up and next look up the category whose id is one below or above the nsort
 * request value, then replace a placeholder in contenthtml. The link chosen depends on
 * admin_right, admin_level and the yulan flag. Every lookup is limited to Session["websiteid"].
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
public partial class news : System.Web.UI.Page 
{
    /// <summary>
    /// Recurses once per child, opening a nested reader while the parent's is still open. Only rows
    /// with an empty remark2 count, in orders then id order. Example: under 5 sit 7 and 9, and 12
    /// sits under 7; the clauses are added for 7, 12, 9.
    /// </summary>
    protected void chilsort()//定位下面的子欄?
    {
        string sql="select * from nsort where websiteid="+Session["websiteid"].ToString()+" and shang="+sortid+" and remark2='' order by orders,id";
        OleDbDataReader dr = x876598eb8c854e4b.readsql(sql); 
        while (dr.Read())
        {
        listcondition=listcondition+" or nsort="+dr["id"].ToString()+" ";
        // Set before recursing so the nested query uses this child as its parent; after the loop
        // sortid holds the last id visited.
        sortid=int.Parse(dr["id"].ToString());
        chilsort();
        }
        dr.Close();
    }
    protected void addlooknumber()//添加欄?點?次數
    {
        string sql="select * from news where websiteid="+Session["websiteid"].ToString()+" and id="+int.Parse(Request["newid"])+" ";
        OleDbDataReader dr = x876598eb8c854e4b.readsql(sql);
        dr.Read();
        // Writes back the stored count plus one, for example 41 becomes 42.
        string sql1 = "update news set looknumber="+(int.Parse(dr["looknumber"].ToString())+1)+" where  id=" + int.Parse(Request["newid"]) + "";
        x876598eb8c854e4b.executesql(sql1);
        dr.Close();
    }
 
protected void up() 
{
    // The neighbour is found by numeric id, not by the orders column: nsort=8 looks up id 7.
    string sql="select * from nsort where websiteid="+Session["websiteid"].ToString()+" and id="+(int.Parse(Request["nsort"])-1)+"";
    OleDbDataReader dr = x876598eb8c854e4b.readsql(sql);
    if(dr.Read()) {
    // In preview mode the link points to news.aspx under cndirectory with kzm appended; otherwise
    // it points to frmaspstorage.aspx.
    if(System.Web.HttpContext.Current.Session["admin_right"].ToString()==("1"))//判?是否?理???
    {
        if (System.Web.HttpContext.Current.Request["yulan"] == "yes")//判?是否??模式
        {
            contenthtml = contenthtml.Replace("<!--uptext-->", "<a href='" + cndirectory + "/news.aspx?nsort=" + dr["id"].ToString() + "" + kzm + "'>"+dr["remark2"].ToString()+"</a>");
        }
        else
        {
            contenthtml = contenthtml.Replace("<!--uptext-->", "<a href='frmaspstorage.aspx?nsort=" + dr["id"].ToString() + "'>"+dr["remark2"].ToString()+"</a>");
        }
    }
    // This block can run after the admin block, but once the placeholder has been replaced,
    // Replace finds nothing to change, so the first block that matches wins.
    if(System.Web.HttpContext.Current.Session["admin_level"].ToString()=="0")
    {
        if(dr["remark2"].ToString().Trim()=="")
        {
            contenthtml = contenthtml.Replace("<!--uptext-->", "");
        }
        else if(System.Web.HttpContext.Current.Request["yulan"]=="yes")//判?是否??模式
        {
            contenthtml = contenthtml.Replace("<!--uptext-->", "<a href='" + endirectory + "/news.aspx?nsort=" + dr["id"].ToString() + "" + kzm + "'>"+dr["remark2"].ToString()+"</a>");
        }
        else
        {
            contenthtml = contenthtml.Replace("<!--uptext-->", "<a href='index.aspx?nsort=" + dr["id"].ToString() + "'>"+dr["remark2"].ToString()+"</a>");
        }
    }
    }
    else
    {
        // No category has that id: admins get a link to the category page, and level 0 gets an
        // empty placeholder.
        if(System.Web.HttpContext.Current.Session["admin_right"].ToString()==("1"))//判?是否?理???
        {
            contenthtml = contenthtml.Replace("<!--uptext-->", "<a href='nsort.aspx' >分??理</a>");
        }
        if(System.Web.HttpContext.Current.Session["admin_level"].ToString()=="0")
        {
            contenthtml = contenthtml.Replace("<!--uptext-->", "");
        }
    }
dr.Close();
}
protected void next()
{
    // Mirrors up with id plus one and the nexttext placeholder.
    string sql="select * from nsort where websiteid="+Session["websiteid"].ToString()+" and id="+(int.Parse(Request["nsort"])+1)+"";
    OleDbDataReader dr = x876598eb8c854e4b.readsql(sql);
    if(dr.Read()) {
    if(System.Web.HttpContext.Current.Session["admin_right"].ToString()==("1"))//判?是否?理???
    {
        if (System.Web.HttpContext.Current.Request["yulan"] == "yes")//判?是否??模式
        {
            // Unlike up, the preview link here has no directory prefix.
            contenthtml = contenthtml.Replace("<!--nexttext-->", "<a href='news.aspx?nsort=" + dr["id"].ToString() + "" + kzm + "'>"+dr["remark2"].ToString()+"</a>");
        }
        else{
            contenthtml = contenthtml.Replace("<!--nexttext-->", "<a href='frmaspstorage.aspx?nsort=" + dr["id"].ToString() + "'>"+dr["remark2"].ToString()+"</a>");
        }
    }
    if(System.Web.HttpContext.Current.Session["admin_level"].ToString()=="0")
    {
        if(dr["remark2"].ToString().Trim()=="")
        {
            contenthtml = contenthtml.Replace("<!--nexttext-->", "");
        }
        else if(System.Web.HttpContext.Current.Request["yulan"]=="yes")//判?是否??模式
        {
            contenthtml = contenthtml.Replace("<!--nexttext-->", "<a href='news.aspx?nsort=" + dr["id"].ToString() + "" + kzm + "'>"+dr["remark2"].ToString()+"</a>");
        }
        else
        {
            contenthtml = contenthtml.Replace("<!--nexttext-->", "<a href='index.aspx?nsort=" + dr["id"].ToString() + "'>"+dr["remark2"].ToString()+"</a>");
        }
    }
    }
    else
    {
        if(System.Web.HttpContext.Current.Session["admin_right"].ToString()==("1"))//判?是否?理???
        {
            contenthtml = contenthtml.Replace("<!--nexttext-->", "<a href='nsort.aspx' >分??理</a>");
        }
        if(System.Web.HttpContext.Current.Session["admin_level"].ToString()=="0")
        {
            contenthtml = contenthtml.Replace("<!--nexttext-->", "");
        }
    }
dr.Close();

}



}
