/*
 * Tests the HTTP server and client helpers, certificate policies, HTML posting, network
 * information and mail using local endpoints only. EchoServer is an HttpServer on a free loopback
 * port, a plain TcpListener serves the IsUrlAlive test, and SmtpSink receives mail. Send writes a
 * raw request and reads until the server closes, so whole responses, including header layout, can
 * be compared. Several tests set the log folder first because failures go to the error log, which
 * some assertions read. Process-wide settings such as the ServicePointManager callbacks and
 * HttpContext.Current are restored in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using TestSupport;
using TorveTia.ValraDex.Log;
using TorveTia.ValraDex.Network;
using TorveTia.ValraDex.Network.Html;
using TorveTia.ValraDex.Network.Http;
using TorveTia.ValraDex.Network.Smtp;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// Answers GET with the URL it was asked for, "/missing" with a failure, and POST with the
        /// body it received.
        /// </summary>
        private sealed class EchoServer : HttpServer
        {
            /// <summary>
            /// Bodies of all POSTs received; the lock is there because the server handles requests
            /// on threads other than the test's.
            /// </summary>
            public readonly List<String> Posted = new List<String>();

            public EchoServer(int port) : base(port, "EchoServer")
            {
                // The address is set before start so the server listens on loopback only.
                ip = IPAddress.Loopback;
                start();
            }

            public String Url
            {
                get { return "http://127.0.0.1:" + port + "/"; }
            }

            public override void handleGETRequest(HttpProcessor p)
            {
                // This path is answered with the server's failure response, which other assertions
                // expect to be a 404.
                if (p.HttpUrl == "/missing")
                {
                    p.writeFailure();
                    return;
                }
                p.writeSuccess();
                p.OutputStream.Write("GET " + p.UrlRequest);
            }

            public override void handlePOSTRequest(HttpProcessor p, StreamReader inputData)
            {
                String body = inputData.ReadToEnd();
                lock (Posted)
                    Posted.Add(body);
                p.writeSuccess();
                p.OutputStream.Write("POST " + body);
            }
        }

        /// <summary>
        /// Binds to port 0 so the system picks a free port, reads it back and releases it for the
        /// server to take.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static String Send(int port, String request)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(request);
                client.GetStream().Write(bytes, 0, bytes.Length);
                // ReadToEnd returns only once the server closes the connection, which the
                // "Connection:close" answer leads to.
                return new StreamReader(client.GetStream()).ReadToEnd();
            }
        }

        [Fact]
        public void HttpServerAnswersGetAndPostThroughItsProcessor()
        {
            LogFileHandler.setLogBaseFolder(Temp.NewFolder());
            EchoServer server = new EchoServer(FreePort());
            try
            {
                int port = new Uri(server.Url).Port;
                // Lowercase "get" is accepted, headers end with "\n" only, and UrlRequest joins
                // the Host header with the path and query.
                Assert.Equal("HTTP/1.0 200 OK\nServer:EchoServer\nContent-Type:text/html\nConnection:close\n\nGET here:1/a?b=c",
                    Send(port, "get /a?b=c HTTP/1.1\r\nHost: here:1\r\n\r\n"));
                // The body is read by Content-Length: "x=1&y=2" is exactly 7 bytes.
                Assert.EndsWith("\n\nPOST x=1&y=2", Send(port, "POST / HTTP/1.1\r\nContent-Length: 7\r\n\r\nx=1&y=2"));
                // A request line with four parts, or a header without a colon, gets the failure
                // answer.
                Assert.StartsWith("HTTP/1.0 404 File not found\n", Send(port, "GET / HTTP/1.1 extra\r\n\r\n"));
                Assert.StartsWith("HTTP/1.0 404 File not found\n", Send(port, "GET / HTTP/1.1\r\nno colon\r\n\r\n"));
                // An unsupported method gets no answer at all, so the read returns an empty
                // string.
                Assert.Equal("", Send(port, "DELETE / HTTP/1.1\r\n\r\n"));
            }
            finally
            {
                server.stop();
            }
        }

        [Fact]
        public async Task HttpClientPostsFormsAndChecksConnections()
        {
            LogFileHandler.setLogBaseFolder(Temp.NewFolder());
            EchoServer server = new EchoServer(FreePort());
            try
            {
                Task posts = Task.Run(() =>
                {
                    for (int i = 0; i < 3; i++)
                        HTTPFunctions.post(server.Url, new NameValueCollection { { "name", "a b&c" }, { "n", "1" } });
                });
                // WhenAny with a 20-second delay bounds the wait, so a hanging post fails the test
                // instead of blocking it.
                Assert.Same(posts, await Task.WhenAny(posts, Task.Delay(TimeSpan.FromSeconds(20))));
                // The space is encoded as '+' and '&' as %26, in the order the pairs were added,
                // once per post.
                Assert.Equal(Enumerable.Repeat("name=a+b%26c&n=1", 3), server.Posted);

                Assert.True(NetworkFunctions.ConnectionAvailable(server.Url));
                Assert.False(NetworkFunctions.ConnectionAvailable(server.Url + "missing"));
                // A failed check is logged with the URL in quotes.
                Assert.Contains("No connection to '" + server.Url + "missing'", File.ReadAllText(LogFileHandler.getLogFileError()));
            }
            finally
            {
                server.stop();
            }

            // The scheme test ignores case, and null gives false.
            Assert.True(HTTPFunctions.IsHttpsUrl("HTTPS://host/"));
            Assert.False(HTTPFunctions.IsHttpsUrl("http://host/"));
            Assert.False(HTTPFunctions.IsHttpsUrl(null));
        }

        [Fact]
        public void IsUrlAliveNeedsTheUrlsPortAndAnOkAnswer()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            String url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            Thread serve = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            StreamReader reader = new StreamReader(client.GetStream());
                            String requestLine = reader.ReadLine();
                            // Header lines are skipped up to the blank line that ends them before
                            // the answer is written.
                            while (!String.IsNullOrEmpty(reader.ReadLine())) { }
                            String status = requestLine != null && requestLine.Contains("/missing") ? "404 Not Found" : "200 OK";
                            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                            client.GetStream().Write(answer, 0, answer.Length);
                        }
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true };
            serve.Start();
            try
            {
                Assert.True(HTTPFunctions.IsUrlAlive(url, 5));
                Assert.False(HTTPFunctions.IsUrlAlive(url + "missing", 5));
                // A relative URL is rejected without any request.
                Assert.False(HTTPFunctions.IsUrlAlive("relative/url", 5));
            }
            finally
            {
                listener.Stop();
            }
            // The listener is stopped by now, so the same URL reports false.
            Assert.False(HTTPFunctions.IsUrlAlive(url, 1));
        }

        [Fact]
        public void CertificateChecksAcceptOnlyCertificatesWithoutProblems()
        {
            SSLCertificatePolicy policy = new SSLCertificatePolicy();
            // A zero problem code is accepted; the non-zero code passed next is rejected.
            Assert.True(policy.CheckValidationResult(null, null, null, 0));
            Assert.False(policy.CheckValidationResult(null, null, null, -2146762487));

#pragma warning disable 618
            SSLCertificatePolicy.AcceptAllCertificats();
            Assert.IsType<SSLCertificatePolicy>(ServicePointManager.CertificatePolicy);
            // Removing the policy takes it out of ServicePointManager again.
            SSLCertificatePolicy.RemoveAllCertificates();
            Assert.IsNotType<SSLCertificatePolicy>(ServicePointManager.CertificatePolicy);
            LogFileHandler.setLogBaseFolder(Temp.NewFolder());
            // The failing connection check does not install the policy on its own.
            Assert.False(NetworkFunctions.ConnectionAvailable("https://127.0.0.1:" + FreePort() + "/"));
            Assert.IsNotType<SSLCertificatePolicy>(ServicePointManager.CertificatePolicy);
#pragma warning restore 618

            RemoteCertificateValidationCallback before = ServicePointManager.ServerCertificateValidationCallback;
            // The installed callback accepts a certificate without errors and rejects a name
            // mismatch; it is process-wide, hence the restore in finally.
            TrustAllCert.trustAllCerts();
            try
            {
                Assert.True(ServicePointManager.ServerCertificateValidationCallback(null, null, null, SslPolicyErrors.None));
                Assert.False(ServicePointManager.ServerCertificateValidationCallback(null, null, null, SslPolicyErrors.RemoteCertificateNameMismatch));
            }
            finally
            {
                ServicePointManager.ServerCertificateValidationCallback = before;
            }
        }

        [Fact]
        public void HttpPostWritesAnAutoSubmittingFormIntoTheResponse()
        {
            StringWriter output = new StringWriter();
            // Post writes its page to the current response, so a context whose response writes
            // into the StringWriter captures it.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(output));
            try
            {
                HTTPPost post = new HTTPPost("https://target/pay?a=1&b=2", "post", "pay\"form");
                post.Add("amount", "<10>");
                post.Add("amount", "20");
                post.Add("id", "7");
                post.Post();
            }
            finally
            {
                HttpContext.Current = null;
            }

            String page = output.ToString();
            Assert.StartsWith("<html><head><title>Posting data to [pay&quot;form]</title></head>", page);
            Assert.Contains("<form name=\"pay&quot;form\" method=\"post\" action=\"https://target/pay?a=1&amp;b=2\" >", page);
            // The repeated key becomes one field with its values joined by a comma, and only '<'
            // in the value is encoded.
            Assert.Contains("<input name=\"amount\" type=\"hidden\" value=\"&lt;10>,20\">", page);
            Assert.Contains("<input name=\"id\" type=\"hidden\" value=\"7\">", page);
            Assert.EndsWith("</form></body></html>", page);
        }

        [Fact]
        public void NetworkInformationPingsChecksPortsAndBuildsUrls()
        {
            Assert.True(NetworkFunctions.IsPingable("127.0.0.1"));
            IPAddress.Parse(NetworkFunctions.GetLocalIPAddressAsString());
            Assert.Equal(Dns.GetHostName(), NetworkFunctions.GetLocalHostName());

            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                // The port counts as in use while the listener holds it, and as free again once it
                // is stopped.
                Assert.True(NetworkFunctions.PortIsInUse(IPAddress.Loopback, port, ProtocolType.Tcp));
                using (TcpClient client = new TcpClient("127.0.0.1", port))
                using (TcpClient accepted = listener.AcceptTcpClient())
                {
                    Assert.False(NetworkFunctions.PortIsAvailable(port));
                }
            }
            finally
            {
                listener.Stop();
            }
            Assert.False(NetworkFunctions.PortIsInUse(IPAddress.Loopback, port, ProtocolType.Tcp));
            Assert.True(NetworkFunctions.IsValidPortNumber(80));
            // 65536 is one past the 16-bit port range.
            Assert.False(NetworkFunctions.IsValidPortNumber(65536));

            Assert.Equal("https://host/a/b", NetworkFunctions.ComibineUrlParts("https", "host", "a/b"));
            // A trailing colon in the scheme and a leading slash in the path each appear only once
            // in the result.
            Assert.Equal("http://host/x", NetworkFunctions.ComibineUrlParts("http:", "host", "/x"));
            Assert.Equal("http://host", NetworkFunctions.AddScheme("http:", "host"));
            // A host that already carries a scheme is not given a second one.
            Assert.Equal("ftp://host", NetworkFunctions.AddScheme("ftp", "ftp://host"));
            String url = "http://host/one/two/three.html?q=1";
            // 0 returns all segments, -1 only the first and 1 only the last; the query is left
            // out, and a bare root gives an empty list.
            Assert.Equal(new List<String> { "one", "two", "three.html" }, NetworkFunctions.GetPathSegments(url, 0));
            Assert.Equal(new List<String> { "one" }, NetworkFunctions.GetPathSegments(url, -1));
            Assert.Equal(new List<String> { "three.html" }, NetworkFunctions.GetPathSegments(url, 1));
            Assert.Empty(NetworkFunctions.GetPathSegments("http://host/", 1));
            Assert.Equal("&lt;b&gt;", HtmlFunctions.HtmlEncode("<b>"));
            StringWriter writer = new StringWriter();
            HtmlFunctions.HtmlEncode("a&b", writer);
            Assert.Equal("a&amp;b", writer.ToString());
        }

        [Fact]
        public void MailManagerQueueSendsThroughItsRunLoop()
        {
            using (SmtpSink sink = new SmtpSink())
            {
                MailManager manager = new MailManager("127.0.0.1", sink.Port, "sender@example.com");
                manager.SendEmail("to@example.com", "queued body", "Queued", MailPriority.High);
                Thread run = new Thread(manager.Run);
                run.Start();
                // Polls up to 300 times 50 ms, at most 15 seconds, for the queued mail to arrive
                // before stopping the loop.
                for (int i = 0; i < 300 && sink.Messages.Count == 0; i++)
                    Thread.Sleep(50);
                // Terminate ends Run, so the thread must finish within the join timeout.
                manager.Terminate();
                Assert.True(run.Join(15000));

                String message = sink.Messages[0];
                Assert.Contains("To: to@example.com", message);
                Assert.Contains("Subject: Queued", message);
                Assert.Contains("queued body", message);
            }
        }

        [Fact]
        public void DirectMailCarriesAttachmentsAndThrowsOnFailure()
        {
            String attachment = Temp.NewFile("report.txt", "attached content");
            using (SmtpSink sink = new SmtpSink())
            {
                MailManager.testEmailSettings("to@example.com", "from@example.com", "Report", "see attachment", MailPriority.Normal,
                    new List<String> { attachment, null }, "127.0.0.1", sink.Port, null, null);
                MailManager.SendEmail("other@example.com", "from@example.com", "Plain", "plain body", MailPriority.Low, "127.0.0.1", sink.Port, "", "");

                // The sink decodes the attachment part back to the file's bytes.
                Assert.Equal("attached content", Encoding.UTF8.GetString(SmtpSink.Attachment(sink.Messages[0])));
                Assert.Contains("filename=report.txt", sink.Messages[0]);
                Assert.Contains("To: other@example.com", sink.Messages[1]);
            }
            // Nothing listens on a fresh free port, so delivery throws.
            Assert.ThrowsAny<Exception>(() => MailManager.testEmailSettings("to@example.com", "from@example.com", "S", "M", MailPriority.Normal, "127.0.0.1", FreePort()));
            // The missing attachment is reported as FileNotFoundException, not as a mail error.
            Assert.Throws<FileNotFoundException>(() => MailManager.testEmailSettings("to@example.com", "from@example.com", "S", "M", MailPriority.Normal,
                new List<String> { attachment + ".none" }, "127.0.0.1", 25, null, null));
        }
    }
}
