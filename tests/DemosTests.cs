/*
 * Drives the demos app over HTTP, reading table rows out of returned HTML and replaying GridView
 * postbacks by copying the page's hidden and text inputs into a form post with event target and
 * argument set. Editing tests change the shared database file, so later reads see saved rows.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class DemosTests(DemosApp app) : IClassFixture<DemosApp>
    {
        [Fact]
        public void DefaultPageShowsItsForm()
        {
            Assert.Contains("id=\"form1\"", app.Get("Default.aspx"));
        }

        [Fact]
        public void RepeaterShowsTheThreeCustomers()
        {
            // Each row's cells are joined by single spaces, so the bool column reads as True or
            // False.
            Assert.Equal(["1 Luca Verdi True", "2 Marco Verdi False", "3 Paolo Verdi True"], Rows(app.Get("01-Repeater.aspx")));
        }

        [Fact]
        public void ModelBinderListsProductsFilteredByKeyword()
        {
            Assert.Equal(5, Rows(app.Get("02-ModelBinder.aspx")).Length);
            // The first cell is the product id; keyword=Tart must give exactly products 2 and 5.
            Assert.Equal(["2", "5"], Rows(app.Get("02-ModelBinder.aspx?keyword=Tart")).Select(r => r.Split(' ')[0]));
        }

        [Fact]
        public void ModelBinderSavesAnEditedRowButNotAnEmptyName()
        {
            const string bread = "4 Rye Bread French-style bread 2.5 bread.jpg";
            // Edit$0 puts row 0 in edit mode; Update$0 then posts "Rye Bread", keeps the second
            // box and sends "2.50", which reads back as 2.5.
            Assert.Contains(bread, Rows(PostBack("Update$0", PostBack("Edit$0", app.Get("02-ModelBinder.aspx?keyword=Bread")), "Rye Bread", null, "2.50")));
            Assert.Contains(bread, Rows(app.Get("02-ModelBinder.aspx")));
            // An empty name must leave the stored row unchanged, which the next line checks
            // against the whole table.
            PostBack("Update$0", PostBack("Edit$0", app.Get("02-ModelBinder.aspx?keyword=Bread")), "");
            Assert.Contains(bread, Rows(app.Get("02-ModelBinder.aspx")));
        }

        [Fact]
        public void AsyncHandlerShowsTheDownloadedPageEncoded()
        {
            // The fetched page must arrive HTML-encoded, so its opening "<!--" shows as "&lt;!--".
            Assert.StartsWith("<h1>Response is</h1>&lt;!-- Stand-in", app.Get("MyAsyncHandler.axd"));
        }

        /// <summary>
        /// Only rows whose first cell starts with a digit count; "&lt;td&gt;1&lt;/td&gt;
        /// &lt;td&gt;Luca&lt;/td&gt;" becomes "1 Luca " and trims to "1 Luca".
        /// </summary>
        private static string[] Rows(string page) => Regex.Matches(page, @"<td>(\d.*?)</tr>", RegexOptions.Singleline)
            .Select(row => Regex.Replace(row.Groups[1].Value, @"\s*</td>\s*(<td>)?", " ").Trim()).ToArray();

        // Posts the form as __doPostBack('Products', argument) does, the text boxes taking the values given (null: kept).
        private string PostBack(string argument, string page, params string[] values)
        {
            // Hidden fields put name before value and text boxes after it; only one group matches,
            // so joining groups 2 and 4 gives the key.
            var form = Regex.Matches(page, "<input type=\"(hidden|text)\" (?:name=\"(__\\w+)\" id=\"\\w+\" )?value=\"([^\"]*)\"(?: name=\"(\\S+)\")?")
                .ToDictionary(m => m.Groups[2].Value + m.Groups[4].Value, m => WebUtility.HtmlDecode(m.Groups[3].Value));
            // Zip stops at the shorter list, so only the first values.Length boxes named Products$
            // change.
            foreach (var (name, value) in form.Keys.Where(k => k.StartsWith("Products$")).Zip(values).ToList())
                form[name] = value ?? form[name];
            form["__EVENTTARGET"] = "Products";
            form["__EVENTARGUMENT"] = argument;
            // Decoding turns "&amp;" back into "&", so the query string, keyword included,
            // survives the post.
            string action = WebUtility.HtmlDecode(Regex.Match(page, "action=\"([^\"]+)\"").Groups[1].Value);
            return app.Http.PostAsync(action, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }
    }
}
