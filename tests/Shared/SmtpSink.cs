using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TestSupport
{
    /// <summary>
    /// A small SMTP server on a free loopback port: it accepts every command and keeps the text of
    /// each message it receives.
    /// </summary>
    public sealed class SmtpSink : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<String> Messages = new List<String>();
        public int Port { get; private set; }

        public SmtpSink()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                        StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                        writer.WriteLine("220 localhost SMTP sink");
                        String line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                            {
                                writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                                StringBuilder message = new StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                    message.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                                lock (Messages)
                                    Messages.Add(message.ToString());
                                writer.WriteLine("250 OK");
                            }
                            else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                            {
                                writer.WriteLine("221 Bye");
                                break;
                            }
                            else
                            {
                                writer.WriteLine("250 OK");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        /// <summary>
        /// The bytes of the base64 attachment of a received message.
        /// </summary>
        public static byte[] Attachment(String message)
        {
            String[] lines = message.Replace("\r", "").Split('\n');
            int i = Array.FindIndex(lines, l => l.StartsWith("Content-Disposition: attachment", StringComparison.OrdinalIgnoreCase));
            while (lines[i].Length > 0)
                i++;
            StringBuilder base64 = new StringBuilder();
            for (i++; i < lines.Length && lines[i].Length > 0 && !lines[i].StartsWith("--"); i++)
                base64.Append(lines[i]);
            return Convert.FromBase64String(base64.ToString());
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
