/*
 * Checks the news pivot and the startup message against a local python3 server that serves files
 * from a folder the test writes. The app reaches that server through the http_proxy that Phone.Run
 * sets. Without a server, requests go to a closed port and the error text must show. The
 * changelog's first line appears once for each new value, and no longer appears after messages are
 * disabled.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests
{
    public class NewsTests
    {
        /// <summary>The news server's stand-in on a free port, serving a folder of the test's.</summary>
        sealed class NewsServer : IDisposable
        {
            readonly Process process;
            public readonly string Folder = Phone.NewData();
            public readonly string Proxy;

            public NewsServer()
            {
                // Binding to port 0 lets the system choose a free port. The listener is stopped
                // straight away so that the server script can bind the same port.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                var start = new ProcessStartInfo("python3") { RedirectStandardError = true };
                // The script path is taken four folders up from the build output.
                start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/News/server.py"));
                start.ArgumentList.Add(port.ToString());
                start.ArgumentList.Add(Folder);
                process = Process.Start(start);
                Proxy = "http://127.0.0.1:" + port;
                // Waits until the server accepts a connection. Failed tries are caught while tries
                // is below 50, with 100 ms between them, so about five seconds pass before the
                // SocketException escapes and fails the test.
                for (var tries = 0; ; tries++)
                {
                    try { new TcpClient("127.0.0.1", port).Dispose(); break; }
                    catch (SocketException) when (tries < 50) { Thread.Sleep(100); }
                }
            }

            /// <summary>
            /// Killing the process ends the server when the using block in each test exits.
            /// </summary>
            public void Dispose() { process.Kill(); }
        }

        [Fact]
        public void RefreshShowsTheNewsAndTheTime()
        {
            using (var server = new NewsServer())
            {
                File.WriteAllText(server.Folder + "/newsSuperTimer.txt", "timers got faster");
                // The 1.5-second wait gives the refresh time to finish before "show" prints the
                // screen.
                var output = Phone.Run(Phone.NewData(), Phone.FirstStart + "tap news; tap refreshNews; wait 1.5; show", null, server.Proxy);
                Assert.Equal("newsText: \"timers got faster\"", Phone.Shown(output, "newsText"));
                Assert.Matches(@"newsStatus: ""updated on \S+ \d\d:\d\d:\d\d"" \(gray\)", Phone.Shown(output, "newsStatus"));
                Assert.Equal("refreshNews: image refresh.png", Phone.Shown(output, "refreshNews"));
            }
        }

        [Fact]
        public void UnreachableServerGivesTheErrorText()
        {
            var output = Phone.Run(Phone.NewData(), Phone.FirstStart + "tap news; tap refreshNews; wait 1.5; show");
            Assert.Equal("newsStatus: \"error updating news, please check your connection and try again later\" (gray)", Phone.Shown(output, "newsStatus"));
            Assert.Equal("newsText: \"\"", Phone.Shown(output, "newsText"));
        }

        [Fact]
        public void StartupMessageShowsEachNewFirstLineOnce()
        {
            using (var server = new NewsServer())
            {
                var data = Phone.NewData();
                File.WriteAllText(server.Folder + "/changelog.txt", "new icons\nmore");
                // Only the first line of "new icons\nmore" is shown. An unchanged changelog shows
                // nothing on the next run, a new first line shows again, and after disableMessages
                // a change is not shown.
                Assert.Contains("message box: MESSAGE\n  new icons\n", Phone.Run(data, Phone.FirstStart + "wait 1.5; ok", null, server.Proxy));
                Assert.DoesNotContain("MESSAGE", Phone.Run(data, "wait 1.5", null, server.Proxy));
                File.WriteAllText(server.Folder + "/changelog.txt", "faster timers");
                Assert.Contains("message box: MESSAGE\n  faster timers\n", Phone.Run(data, "wait 1.5; ok; tap settings; tap disableMessages", null, server.Proxy));
                File.WriteAllText(server.Folder + "/changelog.txt", "not shown");
                Assert.DoesNotContain("MESSAGE", Phone.Run(data, "wait 1.5", null, server.Proxy));
            }
        }
    }
}
