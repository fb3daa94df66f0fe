// Stand-in for System.Web.Optimization, which neither Mono nor NuGet serves: from EnableDefaultBundles() on,
// <folder>/js answers the folder's .js files in name order, joined and minified, and <folder>/css its .css files.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Routing;

namespace System.Web.Optimization
{
    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();
    }

    public class BundleCollection : IRouteHandler, IHttpHandler
    {
        private const string Punctuation = "{}()[];,:=<>*/!&|?";

        public void EnableDefaultBundles()
        {
            RouteTable.Routes.Add(new Route("{*bundle}", null, new RouteValueDictionary { { "bundle", ".*/(js|css)" } }, this));
        }

        public bool IsReusable => true;

        public IHttpHandler GetHttpHandler(RequestContext requestContext) => this;

        public void ProcessRequest(HttpContext context)
        {
            string folder = Path.GetDirectoryName(context.Request.PhysicalPath);
            string type = Path.GetFileName(context.Request.PhysicalPath);
            context.Response.ContentType = type == "js" ? "text/javascript" : "text/css";
            foreach (string file in Directory.GetFiles(folder, "*." + type).OrderBy(f => f, StringComparer.Ordinal))
                context.Response.Write(Minify(File.ReadAllText(file), type == "js"));
        }

        // Strings stay; comments go ("//" ones in scripts only); white space goes next to punctuation, else one space
        // stays, or in scripts a line break where a statement may end on it.
        private static string Minify(string code, bool script)
        {
            const string text = @"(""|')(\\.|(?!\1).)*\1|";
            code = Regex.Replace(code, text + @"/\*[\s\S]*?\*/" + (script ? "|//.*" : ""), m => m.Groups[1].Success ? m.Value : "");
            return Regex.Replace(code, text + @"\s+", m =>
            {
                char last = m.Index > 0 ? code[m.Index - 1] : ';';
                char next = m.Index + m.Length < code.Length ? code[m.Index + m.Length] : ';';
                if (m.Groups[1].Success)
                    return m.Value;
                if (script && m.Value.Contains("\n") && "{;,".IndexOf(last) < 0)
                    return "\n";
                return Punctuation.IndexOf(last) < 0 && Punctuation.IndexOf(next) < 0 ? " " : "";
            });
        }
    }
}
