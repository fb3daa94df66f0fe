/*
 * Connects ClientWebSocket clients to the chat handler on the fixture's port and checks the relay:
 * each text reaches every client, sender included, as a 36-character sender id, " > " and the
 * text. A client that aborts, or is closed for a bad message, drops out while the others keep
 * working, and a plain GET is refused.
 */
using System;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    public class WebSocketTests(WebSocketsApp app) : IClassFixture<WebSocketsApp>
    {
        [Fact]
        public void RelaysEachTextToEveryClientWithTheSendersId()
        {
            WebSocket a = Connect(), b = Connect();
            Send(a, "hello");
            // "hello" arrives as "<id> > hello", so cutting the suffix leaves a's id, and a must
            // get the same message.
            string hello = Receive(b), id = hello.Replace(" > hello", "");
            Assert.Equal(hello, Receive(a));
            Send(b, "hi");
            // (?!{id}) demands a different sender than a, and .{36} an id of the same length.
            Assert.Matches($"^(?!{id}).{{36}} > hi$", Receive(b));
            a.Abort();
            // The pause lets the abort reach the server before b sends again.
            Thread.Sleep(500);
            Send(b, "bye");
            Assert.EndsWith(" > bye", Receive(b));
            Close(b);
        }

        // The closed client leaves the relay, which goes on.
        [Theory]
        [InlineData(1025, WebSocketMessageType.Text, WebSocketCloseStatus.MessageTooBig, "Too big. Max size 1024 bytes.")]
        [InlineData(3, WebSocketMessageType.Binary, WebSocketCloseStatus.InvalidMessageType, "Not supported")]
        public void ClosesOnABadMessage(int size, WebSocketMessageType type, WebSocketCloseStatus status, string reason)
        {
            WebSocket a = Connect(), c = Connect();
            // 1025 zero bytes is one over the 1024-byte limit named in the close reason; the
            // binary case needs only 3 bytes.
            a.SendAsync(new byte[size], type, true, default).Wait();
            // What comes back is the server's close frame, whose status and description are
            // compared.
            var result = a.ReceiveAsync(new byte[64], default).Result;
            Assert.Equal((status, reason), (result.CloseStatus.Value, result.CloseStatusDescription));
            Send(c, "still here");
            Assert.EndsWith(" > still here", Receive(c));
            Close(c);
        }

        [Fact]
        public void PlainRequestIsRefused()
        {
            Assert.Equal(HttpStatusCode.BadRequest, app.Http.GetAsync("chat").Result.StatusCode);
        }

        private WebSocket Connect()
        {
            var socket = new ClientWebSocket();
            socket.ConnectAsync(new Uri($"ws://127.0.0.1:{app.Port}/chat"), default).Wait();
            return socket;
        }

        // A client's close takes it out of the relay.
        private static void Close(params WebSocket[] sockets)
        {
            foreach (var socket in sockets)
                socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", default).Wait();
        }

        private static void Send(WebSocket socket, string text) =>
            socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, default).Wait();

        private static string Receive(WebSocket socket)
        {
            var buffer = new byte[2048];
            // Reads a single receive of at most 2048 bytes, so a longer message would come back
            // cut; if nothing arrives within 9 seconds, the cancelled receive throws.
            return Encoding.UTF8.GetString(buffer, 0, socket.ReceiveAsync(buffer, new CancellationTokenSource(9000).Token).Result.Count);
        }
    }
}
