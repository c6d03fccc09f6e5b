/*
 * Builds HTML fragments for the site from an OleDb database: two product-category dropdowns, a
 * top-level menu bar, and record counts. The dropdowns go into the shared fields selechsort and
 * fastselechsort, while the menu and counts are written into templethtml by replacing
 * placeholders. readmakeconfig loads kzm, cndirectory and endirectory from the data table's 'html'
 * row, and the dropdown builders read those fields when the request has html=yes, so it needs to
 * run first for those links to be right. productselechsort walks the top-level categories and
 * calls productchlid, which recurses through child categories using the shared sortid and i
 * fields. Labels and link styles depend on the session's language and ft values and on the
 * request's html parameter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Web.Configuration;
namespace valtaria {
    public partial class database {
        //生成下拉菜单式产品选择
        protected void productselechsort() {
            // Top-level categories are the rows whose attributeid is 0. selechsort posts the
            // chosen category id, while fastselechsort navigates to the option's URL as soon as
            // the selection changes.
            string sql_str = "select * from productsort where attributeid=0";
            OleDbDataReader myr = readsql((sql_str));
            // fastselechsort is reset on every call and starts with an option that links to
            // product.aspx.
            fastselechsort = "<select name='sldd' onchange='location.href=this.options[this.selectedIndex].value;'>";
            if (HttpContext.Current.Session["language"] == "cn") {
                fastselechsort += "<option value='product.aspx'>全部产品</option>";
                selechsort = "<select name='productsort'>";//数据库操作下拉菜单式
                selechsort += "<option value='all'>全部分类</option>";
            } else if (HttpContext.Current.Session["language"] == "en") {
                fastselechsort += "<option value='product.aspx'>allproduct</option>";
                selechsort = "<select name='productsort'>";//数据库操作下拉菜单式
                selechsort += "<option value='all'>allsort</option>";
            }
            while (myr.Read()) {
                if (HttpContext.Current.Session["language"] == "cn") {
                    if (HttpContext.Current.Request["html"] == "yes") {
                        selechsort += "<option value='" + myr["id"].ToString() + "'>" + myr["name"] + "</option>";//数据库操作下拉菜单式
                        // Static link form: for id 12 this gives
                        // /{cndirectory}/product/12/productsort-12 followed directly by kzm.
                        fastselechsort += "<option value='/" + cndirectory + "/product/" + myr["id"].ToString() + "/productsort-" + myr["id"].ToString() + "" + kzm + "'>" + myr["name"] + "</option>";
                    } else {
                        selechsort += "<option value='" + myr["id"].ToString() + "'>" + myr["name"] + "</option>";//数据库操作下拉菜单式
                        fastselechsort += "<option value='productsort-" + myr["id"].ToString() + ".aspx'>" + myr["name"] + "</option>";
                    }
                }
                // In en mode a category with a blank enname gets no option, but the lines after
                // this block still run, so its children are still listed.
                if (HttpContext.Current.Session["language"] == "en" && myr["enname"].ToString().Trim() != "") {
                    if (HttpContext.Current.Request["html"] == "yes") {
                        selechsort += "<option value='" + myr["id"].ToString() + "'>" + myr["enname"] + "</option>";//数据库操作下拉菜单式
                        fastselechsort += "<option value='/" + endirectory + "/product/" + myr["id"].ToString() + "/productsort-" + myr["id"].ToString() + "" + kzm + "'>" + myr["enname"] + "</option>";
                    } else {
                        selechsort += "<option value='" + myr["id"].ToString() + "'>" + myr["enname"] + "</option>";//数据库操作下拉菜单式
                        fastselechsort += "<option value='productsort-" + myr["id"].ToString() + ".aspx'>" + myr["enname"] + "</option>";
                    }
                }
                // productchlid reads sortid and i as shared fields. Clearing i starts each
                // top-level subtree with no indent.
                sortid = int.Parse(myr["id"].ToString());
                i = "";
                productchlid();
            }
            selechsort += "</select>";
            fastselechsort += "</select>";
            myr.Close();
        }
        //生成下拉菜单式产品类型子选择
        protected void productchlid() {
            // attributeid holds the previous row's parent id and starts at 0, so the first row
            // normally differs from it. ii keeps this level's indent across the recursive calls.
            int attributeid = 0;
            string ii = "";
            string sql_str = "select * from productsort where attributeid=" + sortid + "";
            OleDbDataReader myr = readsql((sql_str));
            while (myr.Read()) {
                // Trace for parent 5 with children 7 and 8. Row 7: 0 differs from 5, so i becomes
                // one full-width space. Row 8: the previous parent id is also 5, so i is restored
                // from ii to one space, even though the recursion under 7 lengthened i.
                if (int.Parse(myr["attributeid"].ToString()) != attributeid) {
                    i = i + "　";
                } else {
                    i = ii;
                }
                if (HttpContext.Current.Session["language"] == "cn") {
                    if (HttpContext.Current.Request["html"] == "yes") {
                        selechsort += "<option value='" + myr["id"].ToString() + "'>" + i + "" + myr["name"] + "</option>";//数据库操作下拉菜单式
                        fastselechsort += "<option value='/" + cndirectory + "/product/" + myr["id"].ToString() + "/productsort-" + myr["id"].ToString() + "" + kzm + "'>" + i + "" + myr["name"] + "</option>";
                    } else {
                        selechsort += "<option value='" + myr["id"].ToString() + "'>" + i + "" + myr["name"] + "</option>";//数据库操作下拉菜单式
                        fastselechsort += "<option value='productsort-" + myr["id"].ToString() + ".aspx'>" + i + "" + myr["name"] + "</option>";
                    }
                }
                if (HttpContext.Current.Session["language"] == "en" && myr["enname"].ToString().Trim() != "") {
                    if (HttpContext.Current.Request["html"] == "yes") {
                        selechsort += "<option value='" + myr["id"].ToString() + "'>" + i + "" + myr["enname"] + "</option>";//数据库操作下拉菜单式
                        fastselechsort += "<option value='/" + endirectory + "/product/" + myr["id"].ToString() + "/productsort-" + myr["id"].ToString() + "" + kzm + "'>" + i + "" + myr["enname"] + "</option>";
                    } else {
                        selechsort += "<option value='" + myr["id"].ToString() + "'>" + i + "" + myr["enname"] + "</option>";//数据库操作下拉菜单式
                        fastselechsort += "<option value='productsort-" + myr["id"].ToString() + ".aspx'>" + i + "" + myr["enname"] + "</option>";
                    }
                }
                // sortid moves to this row so the recursive call lists its children. The recursion
                // stops at a category that has no child rows.
                sortid = int.Parse(myr["id"].ToString());//指针跳转
                attributeid = int.Parse(myr["attributeid"].ToString());//指针跳转
                // This saves this level's indent before the recursive call changes the shared i.
                ii = i;
                productchlid();
            }
            myr.Close();
        }
        //统计
        protected void stat() {
            // Each count loads the whole table and takes Rows.Count. The count then replaces the
            // matching placeholder in templethtml.
            string sql_str = "select * from news";
            DataTable datatable = adaptersql((sql_str)).Tables[0];
            templethtml = templethtml.Replace("{$news}", datatable.Rows.Count.ToString());
            sql_str = "select * from product";
            datatable = adaptersql((sql_str)).Tables[0];
            templethtml = templethtml.Replace("{$product}", datatable.Rows.Count.ToString());
            // The brackets quote the table name user in the SQL.
            sql_str = "select * from [user]";
            datatable = adaptersql((sql_str)).Tables[0];
            templethtml = templethtml.Replace("{$user}", datatable.Rows.Count.ToString());
        }
        //栏目菜单
        protected void menuu() {
            // Only top-level menu rows are used, with the highest px first.
            string sql_str = "select * from menu where  attributeid=0 order by px desc";
            OleDbDataReader myr = readsql((sql_str));
            string str = "<script language=\"JavaScript\" type=\"text/JavaScript\" src=\"/js/menujs.js\"></script>\n";
            str += "<table class='menu' cellpadding='3' cellspacing='1'><tr>";
            while (myr.Read()) {
               // en is checked first, so the ft value only affects sessions that are not en. Each
               // cell gets the id "menu" plus the row id, and its target comes from the ct column.
               if (HttpContext.Current.Session["language"] == "en") {
                    if (HttpContext.Current.Request["html"] == "yes") {
                        str += "<td><a id=\"menu" + myr["id"].ToString() + "\" href='" + myr["enhtmlurl"].ToString() + "' target='" + myr["ct"].ToString() + "'>" + myr["enname"].ToString() + "</a></td>";
                    } else {
                        str += "<td><a id=\"menu" + myr["id"].ToString() + "\" href='" + myr["url"].ToString() + "' target='" + myr["ct"].ToString() + "'>" + myr["enname"].ToString() + "</a></td>";
                    }
                } else if (HttpContext.Current.Session["ft"] == "ft") {
                   if (HttpContext.Current.Request["html"] == "yes") {
                        str += "<td><a id=\"menu" + myr["id"].ToString() + "\" href='" + myr["fthtmlurl"].ToString() + "' target='" + myr["ct"].ToString() + "'>" + myr["name"].ToString() + "</a></td>";
                    } else {
                        str += "<td><a id=\"menu" + myr["id"].ToString() + "\" href='" + myr["url"].ToString() + "' target='" + myr["ct"].ToString() + "'>" + myr["name"].ToString() + "</a></td>";
                    }
                } else {
                    if (HttpContext.Current.Request["html"] == "yes") {
                        // With html=yes each language variant uses its own static URL column.
                        // Otherwise all variants share url.
                        str += "<td><a id=\"menu" + myr["id"].ToString() + "\" href='" + myr["cnhtmlurl"].ToString() + "' target='" + myr["ct"].ToString() + "'>" + myr["name"].ToString() + "</a></td>";
                    } else {
                        str += "<td><a id=\"menu" + myr["id"].ToString() + "\" href='" + myr["url"].ToString() + "' target='" + myr["ct"].ToString() + "'>" + myr["name"].ToString() + "</a></td>";
                    }
                }
            }
            str += "</tr></table>";
            // The trailing script is chosen only for cn or en. Any other language value gets no
            // script, and ft is not checked here.
            if (HttpContext.Current.Session["language"] == "cn") {
                if (HttpContext.Current.Request["html"] == "yes") {
                    str += "<script language=\"JavaScript\" type=\"text/JavaScript\" src=\"/js/cnhtmlmenu.js\" charset=\"gb2312\"></script>\n";
                } else {
                    str += "<script language=\"JavaScript\" type=\"text/JavaScript\" src=\"/js/menu.js\" charset=\"gb2312\"></script>\n";
                }
            } else if (HttpContext.Current.Session["language"] == "en") {
                if (HttpContext.Current.Request["html"] == "yes") {
                    str += "<script language=\"JavaScript\" type=\"text/JavaScript\" src=\"/js/enhtmlmenu.js\" charset=\"gb2312\"></script>\n";
                } else {
                    str += "<script language=\"JavaScript\" type=\"text/JavaScript\" src=\"/js/enmenu.js\" charset=\"gb2312\"></script>\n";
                }
            }
            templethtml = templethtml.Replace("{$menu}", str);
            myr.Close();
        }
        protected void readmakeconfig() {
            // Only the first matching row is read. Its values column is a comma-separated list,
            // and positions 1 to 4 are used.
            string sql_str = "select * from data where name='html'";
            OleDbDataReader myr = readsql((sql_str));
            myr.Read();
            // kzm is appended directly after "productsort-{id}" in the static dropdown links.
            kzm = myr["values"].ToString().Split(',')[1];
            // With ft set, cndirectory comes from field 4 instead of field 2, so the list needs
            // five fields in that case and four otherwise.
            if (HttpContext.Current.Session["ft"] == "ft") {
                cndirectory = myr["values"].ToString().Split(',')[4];
            } else {
                cndirectory = myr["values"].ToString().Split(',')[2];
            }
            endirectory = myr["values"].ToString().Split(',')[3];
            myr.Close();
        }
    }
}
