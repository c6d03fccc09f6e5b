/*
 * Looks up the machine row whose domain matches the session domain and splits its comma-separated
 * kzm column, keeping items one, two and three as kzm, cndirectory and endirectory.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using valtaria;
using ralbelia;
public partial class job : System.Web.UI.Page
{
    public string yzm = "";
    database db = new database();

    protected void readkzm()
    {
        // Doubling single quotes keeps the domain inside the SQL string literal.
        string sql = "SELECT * FROM machine where domain='" + Session["domain"].ToString().Replace("'", "''") + "'";
        OleDbDataReader dr = db.readsql(sql);
        dr.Read();
        kzm = dr["kzm"].ToString().Split(',')[1];
        cndirectory = dr["kzm"].ToString().Split(',')[2];
        endirectory = dr["kzm"].ToString().Split(',')[3];
        dr.Close();
    }

    dalvinex dns = new dalvinex();
}
