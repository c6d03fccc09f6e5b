// Stand-in for FredCK.FCKeditorV2.FCKeditor, the rich text editor control, which no package
// registry serves. It renders a plain textarea and hands the posted text back through Value.
namespace FredCK.FCKeditorV2
{
    using System.Collections.Specialized;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class FCKeditor : Control, IPostBackDataHandler
    {
        public string Value
        {
            get { return (string)ViewState["Value"] ?? ""; }
            set { ViewState["Value"] = value; }
        }

        public bool FullPage
        {
            get { return ViewState["FullPage"] != null && (bool)ViewState["FullPage"]; }
            set { ViewState["FullPage"] = value; }
        }

        public Unit Width { get; set; }

        public Unit Height { get; set; }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Value)
            {
                return false;
            }
            Value = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        /// <summary>
        /// Width, Height and FullPage are ignored here, so the textarea always has 12 rows and 80
        /// columns; the real FCKeditor sizes its editor frame from Width and Height.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<textarea id=\"" + ClientID + "\" name=\"" + UniqueID + "\" rows=\"12\" cols=\"80\">");
            writer.Write(HttpUtility.HtmlEncode(Value));
            writer.Write("</textarea>");
        }
    }
}
