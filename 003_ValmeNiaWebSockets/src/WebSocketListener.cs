/*
 * Accepts WebSocket upgrade requests, tags each connection with a fresh GUID, and keeps every open
 * connection in a shared static list. Each connection's handler loops on receive. Text messages up
 * to 1024 bytes are prefixed with the sender's ID and broadcast to every listed socket, the sender
 * included. Binary messages, oversize messages and close frames end the connection. The list is
 * read and changed only while socketsLock is held, and the finally block unregisters the socket
 * however the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.WebSockets;

namespace ValmeNia.WebSockets
{
  public class WebSocketListener : IHttpHandler
  {
    private const int maxMessageSize = 1024;

    /// <summary>
    /// Created lazily by Sockets; every access in this class happens under socketsLock.
    /// </summary>
    private static List<Tuple<string, WebSocket>> sockets;

    // Guards the list; a socket takes one send at a time.
    private static readonly SemaphoreSlim socketsLock = new SemaphoreSlim(1);
    
    /// <summary>
    /// Returning true is workable because the instance holds no per-request state; the connection
    /// list is static.
    /// </summary>
    public bool IsReusable
    {
      get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
      if (context.IsWebSocketRequest)
      {
        // HandleWebSocket later reads this header name back as the client's ID.
        context.Request.Headers.Add("X-ClientID", Guid.NewGuid().ToString());
        context.AcceptWebSocketRequest(HandleWebSocket);
      }
      else
      {
        context.Response.StatusCode = 400;
      }
    }

    private static List<Tuple<string, WebSocket>> Sockets
    {
      get
      {
        if (sockets == null)
          sockets = new List<Tuple<string, WebSocket>>();

        return sockets;
      }
    }

    private async Task HandleWebSocket(WebSocketContext wsContext)
    {
      byte[] buffer = new byte[maxMessageSize];
      WebSocket socket = wsContext.WebSocket;

      var kvp = new Tuple<string, WebSocket>(wsContext.Headers["X-ClientID"], socket);
      
      await socketsLock.WaitAsync();
      // Tuple equality compares both items, so the same ID and socket pair is never registered
      // twice.
      int index = Sockets.IndexOf(kvp);
      if (index == -1)
        Sockets.Add(kvp);
      socketsLock.Release();
      
      try
      {
        // After any CloseAsync below, the state leaves Open and the loop exits.
        while (socket.State == WebSocketState.Open)
        {
          var rcvResult = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
          switch (rcvResult.MessageType)
          {
            case WebSocketMessageType.Binary:
              await socketsLock.WaitAsync();
              Sockets.Remove(kvp);
              socketsLock.Release();
              await socket.CloseAsync(WebSocketCloseStatus.InvalidMessageType, "Not supported", CancellationToken.None);
              break;
            case WebSocketMessageType.Close:
              await socketsLock.WaitAsync();
              Sockets.Remove(kvp);
              socketsLock.Release();
              await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, String.Empty, CancellationToken.None);
              break;
            case WebSocketMessageType.Text:
              int count = rcvResult.Count;
              while (!rcvResult.EndOfMessage)
              {
                // A message still unfinished after filling all 1024 bytes is rejected with close
                // code 1009 (message too big).
                if (count >= maxMessageSize)
                {
                  string closeMessage = String.Format("Too big. Max size {0} bytes.", maxMessageSize);
                  await socketsLock.WaitAsync();
                  Sockets.Remove(kvp);
                  socketsLock.Release();
                  await socket.CloseAsync(WebSocketCloseStatus.MessageTooBig, closeMessage, CancellationToken.None);
                  return;
                }

                // Each fragment lands after the previous ones. For example, if 600 bytes arrive
                // first, the next read gets offset 600 and room for 424; a message ending at
                // exactly 1024 bytes is accepted.
                rcvResult = await socket.ReceiveAsync(new ArraySegment<byte>(buffer, count, maxMessageSize - count), CancellationToken.None);
                count += rcvResult.Count;
              }

              string receivedString = Encoding.UTF8.GetString(buffer, 0, count);
              var msg = wsContext.Headers["X-ClientID"] + " > " + receivedString;

              ArraySegment<byte> outBuffer = new ArraySegment<byte>(Encoding.UTF8.GetBytes(msg));

              // Holding the lock for the whole broadcast keeps other handlers from sending at the
              // same time.
              await socketsLock.WaitAsync();
              foreach (var kvpSocket in Sockets)
              {
                WebSocket destSocket = kvpSocket.Item2;
                if (destSocket != null)
                  try
                  {
                    // Failures are swallowed so one broken peer does not stop delivery to the rest
                    // or skip the release.
                    await destSocket.SendAsync(outBuffer, WebSocketMessageType.Text, true, CancellationToken.None);
                  }
                  catch (Exception)
                  {
                    // Its own handler removes a dropped socket.
                  }
              }
              socketsLock.Release();
              break;
          }
        }
      }
      finally
      {
        // Runs on normal exit, early return or exception; removing an already-removed pair does
        // nothing.
        await socketsLock.WaitAsync();
        Sockets.Remove(kvp);
        socketsLock.Release();
      }
    }
  }
}
