// Stand-in for IIS 8's WebSocket support: what a handler calls, over HttpListener, and a host on 127.0.0.1 at the
// port given for the handlers that ../Web.config registers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace System.Web
{
    public interface IHttpHandler
    {
        void ProcessRequest(HttpContext context);
    }

    public class HttpContext
    {
        private readonly HttpListenerContext context;
        private Func<WebSocketContext, Task> webSocketFunc;

        private HttpContext(HttpListenerContext context)
        {
            this.context = context;
        }

        public bool IsWebSocketRequest => context.Request.IsWebSocketRequest;
        public HttpListenerRequest Request => context.Request;
        public HttpListenerResponse Response => context.Response;

        // The host accepts the WebSocket once ProcessRequest has returned, then runs userFunc until it ends.
        public void AcceptWebSocketRequest(Func<WebSocketContext, Task> userFunc)
        {
            webSocketFunc = userFunc;
        }

        public static async Task Main(string[] args)
        {
            var handlers = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "../Web.config"))
                .Descendants("handlers").Elements("add")
                .ToDictionary(add => "/" + (string)add.Attribute("path"),
                              add => (IHttpHandler)Activator.CreateInstance(Type.GetType((string)add.Attribute("type"))));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            while (true)
            {
                var context = new HttpContext(await listener.GetContextAsync());
                _ = context.Serve(handlers.GetValueOrDefault(context.Request.Url.AbsolutePath));
            }
        }

        private async Task Serve(IHttpHandler handler)
        {
            if (handler == null)
                Response.StatusCode = 404;
            else
                handler.ProcessRequest(this);
            if (webSocketFunc == null)
            {
                Response.Close();
                return;
            }
            var webSocketContext = await context.AcceptWebSocketAsync(null);
            using (webSocketContext.WebSocket)
                await webSocketFunc(webSocketContext);
        }
    }
}

// The handler names this namespace and calls nothing of it.
namespace System.Web.WebSockets
{
}
