using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

using TorveTia.ValraDex.Log;

namespace TorveTia.ValraDex.Network.Http
{
    public abstract class HttpServer
    {
        protected int port;
        protected IPAddress ip = IPAddress.Any;
        public String ServerName;

        // this is a socket object
        TcpListener tcpListener;
        volatile bool running;
        private Thread httpProcessorThread;
        private Thread runningThread;


        public HttpServer(int port, String ServerName)
        {
            this.port = port;
            this.ServerName = ServerName;
        }

        public void start()
        {
            tcpListener = new TcpListener(ip, port);
            // Start throws if the port is already bound; in that case running stays false and no
            // thread is created.
            tcpListener.Start();

            running = true;

            runningThread = new Thread(run);
            runningThread.Start();
        }

        public void stop()
        {
            running = false;

            // Only the most recently started connection thread is tracked, so only that one is
            // aborted here.
            if (httpProcessorThread != null)
            {
                httpProcessorThread.Abort();
            }
            // Stopping the listener makes the blocking AcceptTcpClient in run() throw. The loop
            // then sees running == false and exits, so the Join below returns.
            tcpListener.Stop();

            //wait for run thread to stop
            runningThread.Join();
        }

        private void run()
        {
            while (running)
            {
                try
                {
                    TcpClient clientSocket = tcpListener.AcceptTcpClient();
                    HttpProcessor httpProcessor = new HttpProcessor(clientSocket, this);
                    httpProcessorThread = new Thread(httpProcessor.process);
                    httpProcessorThread.Start();
                    Thread.Sleep(1);
                }
                catch (Exception e)
                {
                    // An interrupted call means the listener was stopped. Any other error is
                    // logged and accepting continues.
                    int lastSocketError = Marshal.GetLastWin32Error();
                    if (lastSocketError == (int)SocketError.Interrupted)
                    {
                        //we aren't listening anymore => running = false
                        running = false;
                    }
                    else
                    {
                        LogFileHandler.writeToLogFileError("HttpServer.run():", e);
                    }
                }

            }
        }

        /// <summary>
        /// Triggers on a http connection GET-Request
        /// </summary>
        /// <param name="p">Http_Processor object</param>
        public abstract void handleGETRequest(HttpProcessor p);

        /// <summary>
        /// Triggers on a http connection POST-Request
        /// </summary>
        /// <param name="p">Http_Processor object</param>
        /// <param name="inputData">Get the POST data in inputData</param>
        public abstract void handlePOSTRequest(HttpProcessor p, StreamReader inputData);
    }
}
