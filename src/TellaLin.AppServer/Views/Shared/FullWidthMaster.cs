/*
 * Renders a page-title content placeholder to markup, then parses that markup as XML to return
 * only its text content.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Web.Mvc;

namespace TellaLin.AppServer.Views.Shared {
    public class FullWidthMaster : ViewMasterPage {
        public string ExtractPageTitle(ContentPlaceHolder pageTitle) {

            var stringBuilder = new System.Text.StringBuilder();
            var writer = new HtmlTextWriter(new System.IO.StringWriter(stringBuilder));
            pageTitle.RenderControl(writer);
            var doc = new XmlDocument();
            // A null resolver keeps the parser from fetching external entities or DTDs referenced
            // by the markup.
            doc.XmlResolver = null;
            // Throws if the rendered markup is not well-formed XML, for example with several
            // top-level elements or with bare text.
            doc.LoadXml(stringBuilder.ToString());
            return doc.InnerText;
        }
    }
}
