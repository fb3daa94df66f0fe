/*
 * Test fixture base that takes a free loopback port by opening a listener on port 0 and closing
 * it, runs the command through bash with that port appended from four folders above the test
 * output, then polls the root URL every half second.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    // Starts an app with the README's command on a free port, waits until it answers, and stops it.
    public abstract class App : IDisposable
    {
        private readonly Process process;

        protected App(string command)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            process = Process.Start(new ProcessStartInfo("bash", $"-c \"{command} {Port}\"") { WorkingDirectory = AppContext.BaseDirectory + "../../../../" });
            Http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{Port}/") };
            // IsCompletedSuccessfully is true for any HTTP status, even 404, so any answer counts
            // as up; after 120 tries, about a minute, the constructor returns anyway.
            for (int i = 0; i < 120 && !Http.GetAsync("").ContinueWith(t => t.IsCompletedSuccessfully).Result; i++)
                Thread.Sleep(500);
        }

        public int Port { get; }
        public HttpClient Http { get; }

        public string Get(string path) => Http.GetStringAsync(path).Result;

        /// <summary>
        /// Kill(true) ends the whole process tree, so the app bash started stops too.
        /// </summary>
        public void Dispose() => process.Kill(true);
    }

    public class BundlingApp() : App("./run.sh 001_04BuindlingMinification");

    /// <summary>
    /// Deleting bakery.db first lets the stub rebuild it from its .sql file, so every run starts
    /// from the same rows.
    /// </summary>
    public class DemosApp() : App("rm -f 002_ValmeNiaDemos/src/App_Data/bakery.db; ./run.sh 002_ValmeNiaDemos");

    public class WebSocketsApp() : App("dotnet 003_ValmeNiaWebSockets/src/bin/ValmeNia.WebSockets.dll");
}
