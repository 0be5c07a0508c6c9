/*
 * Static helpers for network checks and URL strings: probing a URL with an HTTP request, pinging a
 * host, testing whether a TCP port is taken (by connecting to it or by reading the system's TCP
 * tables), switching on a framework setting through reflection, reading the local host name and
 * first DNS address, and joining or splitting URL parts. The methods share no state of their own.
 * ConnectionAvailable and SetAllowUnsafeHeaderParsing20 change process-wide framework state, and
 * ConnectionAvailable resets its change before returning. The string helpers only add separators
 * and do not validate the scheme or host.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using System.Reflection;
using System.Collections.Generic;

using TorveTia.ValraDex.Security;
using TorveTia.ValraDex.Text;
using TorveTia.ValraDex.Log;
using TorveTia.ValraDex.Compare;
using TorveTia.ValraDex.Network.Http;

namespace TorveTia.ValraDex.Network
{
    public class NetworkFunctions
    {
        /// <summary>
        /// Highest value a 16-bit port number can take; used as the upper bound in
        /// IsValidPortNumber.
        /// </summary>
        public const int MAX_PORT_NUMBER = 65535;

        /// <summary>
        /// Returns true only when the request to url gets status 200. A WebException, which
        /// GetResponse throws for error statuses such as 404, is logged and gives false. Other
        /// exceptions, for example UriFormatException for a malformed url, are not caught and reach
        /// the caller after the finally block runs.
        /// </summary>
        public static bool ConnectionAvailable(String url)
        {
            bool ret = false;
            try
            {
                // For https the certificate policy is set before the request and cleared in the
                // finally block, also when the request fails.
                if (HTTPFunctions.IsHttpsUrl(url)) { SSLCertificatePolicy.AcceptAllCertificats(); }
                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse response = (HttpWebResponse)webReq.GetResponse();
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    response.Close();
                    ret = true;
                }
                else
                {
                    response.Close();
                    ret = false;
                }
            }
            catch (WebException e)
            {
                // An error response still holds an open response stream, so it is closed here as
                // on the success path.
                if (e.Response != null) { e.Response.Close(); }
                LogFileHandler.writeToLogFileError("No connection to '" + url + "': ", e);
                ret = false;
            }
            finally
            {
                if (HTTPFunctions.IsHttpsUrl(url)) { SSLCertificatePolicy.RemoveAllCertificates(); }
            }

            return ret;
        }


        /// <param name="hostname">host ip oder hostname</param>
        /// <see cref="http://stackoverflow.com/questions/1667022/how-to-ping-a-server-using-c"/>
        public static bool IsPingable(string hostname)
        {
            // Sends one echo request with the default timeout. Only IPStatus.Success gives true,
            // so a timeout or an unreachable host gives false. A hostname that cannot be resolved
            // makes Send throw, and that exception is not caught here.
            bool ret = false;
            PingReply pingReply;
            using (Ping ping = new Ping())
                pingReply = ping.Send(hostname);

            if (pingReply.Status == IPStatus.Success)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Delegates the range test to CompareFunctions.isBetween with the bounds 1 and
        /// MAX_PORT_NUMBER.
        /// </summary>
        public static bool IsValidPortNumber(int port)
        {
            return CompareFunctions.isBetween(port, 1, MAX_PORT_NUMBER);
        }

        /// <see cref="http://stackoverflow.com/questions/570098/in-c-how-to-check-if-a-tcp-port-is-available"/>
        public static bool PortIsInUse(IPAddress ipAddress, int portNumber, ProtocolType protocolType)
        {
            // Treats the port as in use when a connect to ipAddress:portNumber succeeds, meaning
            // something accepts connections there. Any SocketException gives false, and other
            // exceptions propagate. The socket is IPv4 only.
            bool ret = false;
            try
            {
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, protocolType))
                {
                    socket.Connect(ipAddress, portNumber);
                    if (socket.Connected)
                        ret = true;
                    socket.Close();
                }
            }
            catch (SocketException e)
            {
                if (e.ErrorCode == (int)SocketError.ConnectionRefused)
                    //no one listening on the port
                    ret = false;
                else
                    ret = false;
            }
            return ret;
        }

        /// <see cref="http://stackoverflow.com/questions/7414473/check-if-a-port-is-free"/>
        public static bool PortIsAvailable(int port)
        {

            // Unlike PortIsInUse, opens no socket: returns false if any active TCP connection or
            // listener on this machine uses the port locally, on any address.
            bool ret = true;

            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();

            TcpConnectionInformation[] activeTcpConnections = properties.GetActiveTcpConnections();

            for (int i = 0; i < activeTcpConnections.Length; i++)
            {

                // Only the local end is compared, so a connection whose remote port equals port
                // does not count.
                if (activeTcpConnections[i].LocalEndPoint.Port == port)
                {

                    ret = false;
                    break;
                }
            }

            // A listening socket has no connection yet, but binding its port fails all the same.
            foreach (IPEndPoint listener in properties.GetActiveTcpListeners())
            {
                if (listener.Port == port)
                    ret = false;
            }


            return ret;
        }

        /// <see cref="http://stackoverflow.com/questions/9585641/how-to-set-useunsafeheaderparsing-in-client-side-without-app-config/"/>
        public static bool SetAllowUnsafeHeaderParsing20()
        {
            //Get the assembly that contains the internal class
            Assembly aNetAssembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
            // Each reflection lookup can come back empty on a framework whose internals differ;
            // the method then returns false without changing anything.
            if (aNetAssembly != null)
            {
                //Use the assembly in order to get the internal type for the internal class
                Type aSettingsType = aNetAssembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                if (aSettingsType != null)
                {
                    //Use the internal static property to get an instance of the internal settings class.
                    //If the static instance isn't created allready the property will create it for us.
                    object anInstance = aSettingsType.InvokeMember("Section",
                      BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });

                    if (anInstance != null)
                    {
                        //Locate the private bool field that tells the framework is unsafe header parsing should be allowed or not
                        FieldInfo aUseUnsafeHeaderParsing = aSettingsType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (aUseUnsafeHeaderParsing != null)
                        {
                            // The flag is set on the shared settings instance, so it applies to
                            // later requests across the application domain.
                            aUseUnsafeHeaderParsing.SetValue(anInstance, true);
                            return true;
                        }

                    }
                }
            }
            return false;
        }

        public static string GetLocalIPAddressAsString()
        {
            IPHostEntry host;
            host = Dns.GetHostEntry(Dns.GetHostName());
            // AddressList[0] is whichever address DNS lists first for the host name and may be an
            // IPv6 address. An empty list throws IndexOutOfRangeException.
            return host.AddressList[0].ToString();
        }

        public static IPAddress GetLocalIPAddress()
        {
            IPHostEntry host;
            host = Dns.GetHostEntry(Dns.GetHostName());
            // Same lookup as GetLocalIPAddressAsString, returning the IPAddress object instead of
            // its text.
            return host.AddressList[0];
        }

        public static String GetLocalHostName()
        {
            return Dns.GetHostName();
        }

        /// <see href="http://stackoverflow.com/questions/9683902/how-to-combine-uri-with-path"/>
        public static String ComibineUrlParts(String Scheme, String Host, String AbsolutePath)
        {
            String url = Scheme;
            if (!url.EndsWith("//"))
            {
                if (url.EndsWith(":"))
                {
                    url = url + "//";
                }
                else
                {
                    url = url + "://";
                }
            }
            url = url + Host;
            if (!AbsolutePath.StartsWith("/"))
            {
                url = url + "/";
            }
            url = url + AbsolutePath;
            return url;
        }

        /// <param name="mode">-1=first,0=all,1=last</param>
        /// <see cref="http://stackoverflow.com/questions/1657098/howto-get-specific-url-parts-with-absolutepath-and-such"/>
        public static List<String> GetPathSegments(String url, int mode)
        {
            List<String> ret = new List<string>();
            Uri uri = new Uri(url);

            String p = "";
            foreach (String seg in uri.Segments)
            {
                p = seg.Replace("/","");
                if (p.Length > 0)
                {
                    ret.Add(p);
                }
            }

            // Mode -1 keeps ["a"], 1 keeps ["b"] and 0 keeps both. Any negative mode acts like -1
            // and any positive one like 1. A url with no path segments returns an empty list in
            // every mode.
            if (mode != 0 && ret.Count > 0)
            {
                ret = new List<string>() { mode < 0 ? ret[0] : ret[ret.Count - 1] };
            }

            return ret;
        }

        public static String AddScheme(String Scheme, String Url)
        {
            if (!Scheme.EndsWith("//"))
            {
                if (Scheme.EndsWith(":"))
                {
                    Scheme = Scheme + "//";
                }
                else
                {
                    Scheme = Scheme + "://";
                }
            }
            if (!Url.StartsWith(Scheme, StringComparison.InvariantCultureIgnoreCase))
            {
                Url = Scheme + Url;
            }


            return Url;
        }
    }
}
