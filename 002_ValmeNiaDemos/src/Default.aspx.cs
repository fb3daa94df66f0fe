/*
 * Holds an empty page code-behind and an asynchronous handler that downloads a remote page's text
 * and writes it, HTML-encoded, under a heading into the response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Threading.Tasks;
using System.Net;
using System.Data.SqlClient;

namespace ValmeNia.Demos {
    public partial class Default : System.Web.UI.Page {
        protected void Page_Load(object sender, EventArgs e) {
        }
    }

    public class MyAsyncHandler : HttpTaskAsyncHandler {
        public override async Task ProcessRequestAsync(HttpContext context) {
            var webClient = new WebClient();
            var downloadString = await webClient.DownloadStringTaskAsync("http://www.asp.net");

            context.Response.Write("<h1>Response is</h1>");
            // Encoding makes the downloaded markup appear as literal text instead of being
            // rendered by the browser.
            context.Response.Write(HttpUtility.HtmlEncode(downloadString));
        }
    }
}
