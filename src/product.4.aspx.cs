/*
 * Builds parts of a product detail page from an OleDb database, scoped to the site id held in
 * session. chilsort walks the category tree depth-first and collects descendant ids into
 * listcondition. addlooknumber increments a record's view counter. up and next fill the ##href##
 * and ##hrefs## placeholders in contenthtml with links to the records whose id is one below or one
 * above the requested id.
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


public partial class product : System.Web.UI.Page
{
  
    /// <summary>
    /// Recurses through sortother rows of kind 'case' under sortid. It appends each child id, then
    /// descends before moving to the next sibling. Example: children 2 and 3 of 1, with 5 under 2,
    /// give ",2,5,3".
    /// </summary>
    protected void chilsort()
    {
        OleDbDataReader ldr = x876598eb8c854e4b.readsql("select id from [sortother] where siteid=" + Session["siteid"].ToString() + " and fathersortid=" + sortid + "  and kind='case' order by [order]" + "");

        while (ldr.Read())
        {
            listcondition += "," + ldr["id"].ToString() + "";
            // sortid is overwritten here and not restored, so after the call it holds the last id
            // visited. A caller that needs the starting id must keep its own copy.
            sortid = int.Parse(ldr["id"].ToString());
            chilsort();
        }
        ldr.Close();

    }

    protected void addlooknumber()
    {
        // This is a read followed by a write, with no single atomic update. If no row matches,
        // Read returns false and the column access below throws.
        OleDbDataReader ldr = x876598eb8c854e4b.readsql("select looknumber from [case] where siteid=" + Session["siteid"].ToString() + " and id=" + int.Parse(Request["id"]) + "" + "");
        ldr.Read();

        x876598eb8c854e4b.executesql("update [case] set looknumber=" + (int.Parse(ldr["looknumber"].ToString()) + 1) + " where id=" + int.Parse(Request["id"]) + "" + "");

        ldr.Close();
    }
    protected void up()
    {
        // Only the adjacent id is tried. For id=10 it looks up 9, and if 9 does not exist in this
        // site the link becomes "#" even when 8 exists.
        OleDbDataReader ldr = x876598eb8c854e4b.readsql("select * from [case] where siteid=" + Session["siteid"].ToString() + " and id=" + (int.Parse(Request["id"]) - 1) + "" + "");
        if (ldr.Read())
        {
            // Only sites 61 and 62 are handled, so for any other site the ##href## placeholder is
            // left in the page.
            if (HttpContext.Current.Session["siteid"].ToString() == "61")
            {
                if (HttpContext.Current.Request["method"] == "en")
                {
                    // With method=en, site 61 links to the no-picture page under cndirectory,
                    // passing kzm rather than the record's own picname.
                    contenthtml = contenthtml.Replace("##href##", "./" + cndirectory + "/showproductnopic.aspx?id=" + ldr["id"].ToString() + "" + "&picurl=" + kzm + "&titlename=" + ldr["name"].ToString() + "&seconload=MPN ");
                }
                else
                {
                    contenthtml = contenthtml.Replace("##href##", "./en/showproduct.aspx?id=" + ldr["id"].ToString() + "&picurl=" + ldr["picname"].ToString() + "");
                }
            }
            if (HttpContext.Current.Session["siteid"].ToString() == "62")
            {
                // Site 62 links a neighbour only when it has a non-blank picname; otherwise it
                // gets "#".
                if (ldr["picname"].ToString().Trim() != "")
                {
                    if (HttpContext.Current.Request["method"] == "en")
                    {
                        contenthtml = contenthtml.Replace("##href##", "./" + endirectory + "/showproductnopic.aspx?id=" + ldr["id"].ToString() + "" + "&picurl=" + kzm + "&titlename=" + ldr["name"].ToString() + "&seconload=MPN ");
                    }
                    else
                    {
                        contenthtml = contenthtml.Replace("##href##", "./en/showproduct.aspx?id=" + ldr["id"].ToString() + "&picurl=" + ldr["picname"].ToString() + "");
                    }
                }
                else
                {
                    contenthtml = contenthtml.Replace("##href##", "#");
                }
            }
        }
        else
        {
            if (HttpContext.Current.Session["siteid"].ToString() == "61")
            {
                contenthtml = contenthtml.Replace("##href##", "#");
            }
            if (HttpContext.Current.Session["siteid"].ToString() == "62")
            {
                contenthtml = contenthtml.Replace("##href##", "#");
            }
        }
        ldr.Close();

    }
    protected void next()
    {
        // Mirrors up for id+1 and fills ##hrefs## instead of ##href##, so both placeholders can
        // coexist in contenthtml.
        OleDbDataReader ldr = x876598eb8c854e4b.readsql("select * from [case] where siteid=" + Session["siteid"].ToString() + " and id=" + (int.Parse(Request["id"]) + 1) + "" + "");
        if (ldr.Read())
        {
            if (HttpContext.Current.Session["siteid"].ToString() == "61")
            {
                if (HttpContext.Current.Request["method"] == "en")
                {
                    // Unlike up, this link is relative to the current folder, with no directory
                    // prefix.
                    contenthtml = contenthtml.Replace("##hrefs##", "./showproductnopic.aspx?id=" + ldr["id"].ToString() + "" + "&picurl=" + kzm + "&titlename=" + ldr["name"].ToString() + "&seconload=MPN ");
                }
                else
                {
                    contenthtml = contenthtml.Replace("##hrefs##", "./en/showproduct.aspx?id=" + ldr["id"].ToString() + "&picurl=" + ldr["picname"].ToString() + "");
                }
            }
            if (HttpContext.Current.Session["siteid"].ToString() == "62")
            {
                if (ldr["picname"].ToString().Trim() != "")
                {
                    if (HttpContext.Current.Request["method"] == "en")
                    {
                        contenthtml = contenthtml.Replace("##hrefs##", "./showproductnopic.aspx?id=" + ldr["id"].ToString() + "" + "&picurl=" + kzm + "&titlename=" + ldr["name"].ToString() + "&seconload=MPN ");
                    }
                    else
                    {
                        contenthtml = contenthtml.Replace("##hrefs##", "./en/showproduct.aspx?id=" + ldr["id"].ToString() + "&picurl=" + ldr["picname"].ToString() + "");
                    }
                }
                else
                {
                    contenthtml = contenthtml.Replace("##hrefs##", "#");
                }
            }
        }
        else
        {
            if (HttpContext.Current.Session["siteid"].ToString() == "61")
            {
                contenthtml = contenthtml.Replace("##hrefs##", "#");
            }
            if (HttpContext.Current.Session["siteid"].ToString() == "62")
            {
                contenthtml = contenthtml.Replace("##hrefs##", "#");
            }
        }
        ldr.Close();


    }



}
