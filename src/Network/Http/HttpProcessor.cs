using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Text;

using TorveTia.ValraDex.Log;

namespace TorveTia.ValraDex.Network.Http
{
    /// <summary>
    /// Serves one accepted connection. It parses the request line and headers, passes GET or POST
    /// to the owning HttpServer, then flushes and closes the socket.
    /// </summary>
    public class HttpProcessor
    {

        public TcpClient Socket;
        private HttpServer _httpServer;

        private Stream _inputStream;
        public StreamWriter OutputStream;

        private const int BUF_SIZE = 4096;

        public string HttpMethod;
        public string HttpUrl;
        public IPAddress HttpClientIpAddress;

        public string UrlRequest;

        public string HttpProtocolVersionString;
        public Hashtable HttpHeaders = new Hashtable(StringComparer.OrdinalIgnoreCase);

        private static int MAX_POST_SIZE = 10 * 1024 * 1024; // 10MB

        public HttpProcessor(TcpClient s, HttpServer srv)
        {
            this.Socket = s;
            this._httpServer = srv;
        }

        /// <summary>
        /// Reads raw bytes up to '\n' and drops every '\r'. Each byte becomes one char, so a
        /// multi-byte UTF-8 character comes out as several separate chars. It throws at end of
        /// stream and when a line grows past MAX_POST_SIZE chars.
        /// </summary>
        private string streamReadLine(Stream inputStream)
        {
            StringBuilder data = new StringBuilder();
            while (true)
            {
                int next_char = inputStream.ReadByte();
                if (next_char == '\n') { break; }                   //end of line
                if (next_char == '\r') { continue; }
                if (next_char == -1)
                {
                    //if we arrive at end of stream => the client has closed the connection
                    throw new Exception("client disconnected while reading line");
                }
                // The length check runs before the append, so a returned line holds at most
                // MAX_POST_SIZE chars.
                if (data.Length >= MAX_POST_SIZE)
                {
                    throw new Exception("http line too long for this simple server");
                }
                data.Append(Convert.ToChar(next_char));
            }
            return data.ToString();
        }

        public void process()
        {
            // we can't use a StreamReader for input, because it buffers up extra data on us inside it's
            // "processed" view of the world, and we want the data raw after the headers
            _inputStream = new BufferedStream(Socket.GetStream());

            // we probably shouldn't be using a streamwriter for all output from handlers either
            OutputStream = new StreamWriter(new BufferedStream(Socket.GetStream()));
            // Any exception from parsing or from a handler is logged and answered with
            // writeFailure(). Methods other than GET and POST get no reply at all: the connection
            // is only flushed and closed.
            try
            {
                parseRequest();
                parseHeaders();
                if (HttpMethod.Equals("GET"))
                {
                    handleGETRequest();
                }
                else if (HttpMethod.Equals("POST"))
                {
                    handlePOSTRequest();
                }
            }
            catch (Exception e)
            {
                LogFileHandler.writeToLogFileError("HttpProcessor.process(): ", e);
                writeFailure();
            }
            // The flush must come before Close, otherwise buffered response bytes never reach the
            // client. The socket is closed even when the client is gone and the flush fails.
            try
            {
                OutputStream.Flush();
            }
            finally
            {
                _inputStream = null; OutputStream = null;
                Socket.Close();
            }

        }

        public void parseRequest()
        {
            LogFileHandler.writeToLogFileDev("HttpProcessor.parseRequest(): parsing request...", 0x2);
            String request = streamReadLine(_inputStream);
            // Exactly "METHOD URL VERSION" is accepted. A URL with a space in it, or a missing
            // version, gives a token count other than 3 and is rejected.
            String[] tokens = request.Split(' ');

            if (tokens.Length != 3)
            {
                LogFileHandler.writeToLogFileError("HttpProcessor.parseRequest(): invalid http request line received: " + request);
                throw new Exception("invalid http request line");
            }
            // The method is upper-cased so that "get" still matches "GET" in process(). The URL
            // and version stay as sent.
            HttpMethod = tokens[0].ToUpper();
            HttpUrl = tokens[1];
            HttpProtocolVersionString = tokens[2];

            // The client address is only used for logging, so a failure here is ignored and
            // HttpClientIpAddress stays null.
            try
            {
                HttpClientIpAddress = ((IPEndPoint)Socket.Client.RemoteEndPoint).Address;
                LogFileHandler.writeToLogFileDev("HttpProcessor.parseRequest(): client=" + HttpClientIpAddress.ToString(), 0x2);
            }
            catch (Exception) { }

            LogFileHandler.writeToLogFileDev("HttpProcessor.parseRequest(): request=" + request, 0x2);
        }

        public void parseHeaders()
        {
            LogFileHandler.writeToLogFileDev("HttpProcessor.parseHeaders(): parsing headers...", 0x2);

            String line;
            // streamReadLine never returns null, because it throws at end of stream. The blank
            // line that ends the header block is the only normal way out.
            while ((line = streamReadLine(_inputStream)) != null)
            {
                if (line.Equals(""))
                {
                    break;
                }

                int separator = line.IndexOf(':');
                if (separator == -1)
                {
                    LogFileHandler.writeToLogFileError("HttpProcessor.parseHeaders(): invalid http header line: " + line);
                    throw new Exception("invalid http header line: " + line);
                }

                // Keys keep the case they were sent in, and lookups ignore case as HTTP does, so
                // "content-length" is found as "Content-Length". A repeated header keeps its last
                // value. Only spaces after the first colon are stripped:
                // "Host:  a:80" gives key "Host" and value "a:80".
                String key = line.Substring(0, separator);
                int pos = separator + 1;
                while ((pos < line.Length) && (line[pos] == ' '))
                {
                    pos++; // strip any spaces
                }

                String value = line.Substring(pos, line.Length - pos);
                LogFileHandler.writeToLogFileDev(String.Format("HttpProcessor.parseHeaders(): {0}:{1}", key, value), 0x4);
                HttpHeaders[key] = value;
            }
            // With "Host: a:80" and URL "/x" this gives "a:80/x". With no Host header the null
            // lookup concatenates as empty, giving just "/x".
            UrlRequest = HttpHeaders["Host"] + HttpUrl;
        }

        public void handleGETRequest()
        {
            _httpServer.handleGETRequest(this);
        }

        public void handlePOSTRequest()
        {

            LogFileHandler.writeToLogFileDev("HttpProcessor.handlePOSTRequest(): get post data start", 0x2);

            // this post data processing just reads everything into a memory stream.
            // this is fine for smallish things, but for large stuff we should really
            // hand an input stream to the request processor. However, the input stream 
            // we hand him needs to let him see the "end of the stream" at this content 
            // length, because otherwise he won't know when he's seen it all! 

            int content_len = 0;
            MemoryStream ms = new MemoryStream();
            if (this.HttpHeaders.ContainsKey("Content-Length"))
            {
                // Convert.ToInt32 throws on a non-numeric value. A negative length skips the read
                // loop, so the handler gets an empty body.
                content_len = Convert.ToInt32(this.HttpHeaders["Content-Length"]);
                if (content_len > MAX_POST_SIZE)
                {
                    throw new Exception(
                        String.Format("POST Content-Length({0}) too big for this simple server", content_len));
                }
                byte[] buf = new byte[BUF_SIZE];
                int to_read = content_len;
                while (to_read > 0)
                {
                    // It never asks for more than the bytes still owed, so nothing past the
                    // declared body is consumed.
                    int numread = this._inputStream.Read(buf, 0, Math.Min(BUF_SIZE, to_read));
                    if (numread == 0)
                    {
                        if (to_read == 0)
                        {
                            break;
                        }
                        else
                        {
                            throw new Exception("client disconnected during post");
                        }
                    }
                    to_read -= numread;
                    ms.Write(buf, 0, numread);
                }
                // The stream is rewound so the handler's StreamReader starts at the first body
                // byte.
                ms.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                // The handler is still called without Content-Length, with an empty stream.
                LogFileHandler.writeToLogFileError("HttpProcessor.handlePOSTRequest(): header 'content-length' not found in incoming request!");
            }

            LogFileHandler.writeToLogFileDev("HttpProcessor.handlePOSTRequest(): get post data end", 0x2);

            this._httpServer.handlePOSTRequest(this, new StreamReader(ms));
        }

        /// <summary>
        /// The response header uses bare '\n' line ends, and the trailing blank line ends it, so
        /// handlers write the body after this call.
        /// </summary>
        public void writeSuccess()
        {
            OutputStream.Write("HTTP/1.0 200 OK\n");
            OutputStream.Write("Server:" + _httpServer.ServerName + "\n");
            OutputStream.Write("Content-Type:text/html\n");
            OutputStream.Write("Connection:close\n");
            OutputStream.Write("\n");
        }

        public void writeFailure()
        {
            OutputStream.Write("HTTP/1.0 404 File not found\n");
            OutputStream.Write("Server:" + _httpServer.ServerName + "\n");
            OutputStream.Write("Connection:close\n");
            OutputStream.Write("\n");
        }
    }
}
