/*
 * Fills the manage-menu placeholders of the template: {managetype} and {managetype1} get
 * selechsort in a list item only when the session's manageuser value is "1" or "2", and are
 * otherwise cleared, while {managetype2} always gets fastselechsort.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace valtaria
{
    /// <summary>
    /// database 的摘要说明
    /// </summary>
    public partial class database
    {
        protected void BuildManageMenu()
        {
            // Runs before the replacements, which rewrite templethtml in place.
            LoadTemplate();

            string xab29adc9079bd3e6 = "";

            string xb5ce2916e7360906 = "";

            // Session["manageuser"] must be set; for any value other than "1" or "2", both strings
            // stay empty.
            if (System.Web.HttpContext.Current.Session["manageuser"].ToString() == "1")
            {
                xab29adc9079bd3e6 = "<li>" + selechsort + "</li>";
                xb5ce2916e7360906 = "<li>" + selechsort + "</li>";
            }

            if (System.Web.HttpContext.Current.Session["manageuser"].ToString() == "2")
            {
                xab29adc9079bd3e6 = "<li>" + selechsort + "</li>";
                xb5ce2916e7360906 = "<li>" + selechsort + "</li>";
            }

            // "{managetype}" ends with a brace, so it cannot match inside "{managetype1}" and the
            // order of these replacements does not matter.
            templethtml = templethtml.Replace("{managetype}", xab29adc9079bd3e6);
            templethtml = templethtml.Replace("{managetype1}", xb5ce2916e7360906);
            templethtml = templethtml.Replace("{managetype2}", fastselechsort);
        }
    }

}
