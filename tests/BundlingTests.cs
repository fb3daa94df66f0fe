/*
 * Checks the bundling demo over HTTP: the optimized page must link one bundle per folder, the
 * unoptimized page each file, and every link must load. Each bundle must come back with the
 * expected media type and exact minified body.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// IClassFixture gives all these tests one BundlingApp, started before the first test and
    /// disposed after the last.
    /// </summary>
    public class BundlingTests(BundlingApp app) : IClassFixture<BundlingApp>
    {
        [Fact]
        public void OptimizedPageLinksOneBundleEach()
        {
            Assert.Equal(new[] { "Content/css", "Scripts/js" }, Links("Default.aspx"));
        }

        [Fact]
        public void UnoptimizedPageLinksEveryFile()
        {
            var links = Links("_01_NonOttimizzato.aspx");
            Assert.Equal(new[] { "Content/message.css", "Content/site.css", "Scripts/greeting.js", "Scripts/page.js" }, links);
            Assert.All(links, link => Assert.Equal(HttpStatusCode.OK, app.Http.GetAsync(link).Result.StatusCode));
        }

        // The folder's files in name order, minified.
        [Theory]
        [InlineData("Scripts/js", "text/javascript", "function greeting(name){return \"Hello, \" + name + \"! // This text keeps its slashes.\";}\nwindow.onload=function(){var box=document.getElementById('message');box.textContent=greeting('bundles');};")]
        [InlineData("Content/css", "text/css", "#message{border:1px solid #336699;padding:1em;}body{font-family:Verdana,sans-serif;margin:0 auto;max-width:40em;}h1{color:#336699;}")]
        public void BundleJoinsTheFolderMinified(string bundle, string type, string content)
        {
            var response = app.Http.GetAsync(bundle).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(type, response.Content.Headers.ContentType.MediaType);
            // The script keeps "\n" after greeting's closing brace because '}' is not among "{;,",
            // and the "//" inside the string survives because quoted text is matched before
            // comments.
            Assert.Equal(content, response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// Collects every href and src in page order, so any other linked resource would break the
        /// exact comparisons above.
        /// </summary>
        private string[] Links(string page) =>
            Regex.Matches(app.Get(page), "(?:href|src)=\"([^\"]+)\"").Select(m => m.Groups[1].Value).ToArray();
    }
}
