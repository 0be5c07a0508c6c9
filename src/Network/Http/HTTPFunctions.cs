using System.Collections.Specialized;
using System.Web;
using System.Net;
using System;
using System.Text;
using System.IO;
using System.Net.Sockets;
using TorveTia.ValraDex.Log;

namespace TorveTia.ValraDex.Network.Http
{
    public class HTTPFunctions
    {
        /// <summary>
        /// Makes an http/https post request to a specific url.
        /// </summary>
        /// <param name="url">The http/https url to be requested</param>
        /// <param name="postVariables">The variables to be posted</param>
        public static void post(string url, NameValueCollection postVariables)
        {
            StringBuilder postRequestParamBuilder = new StringBuilder();
            //Add in the post variables
            foreach (string key in postVariables.Keys)
            {
                // Values are URL-encoded and every pair ends with "&", so {a=1, b=x y} gives
                // "a=1&b=x+y&" before the trim.
                postRequestParamBuilder.Append(key + "=" + HttpUtility.UrlEncode(postVariables.Get(key)) + "&");
            }
            //Remove the last ampersand
            if (postRequestParamBuilder.Length > 0)
            {
                // The guard stops an empty collection from removing a character from an empty
                // body.
                postRequestParamBuilder.Remove(postRequestParamBuilder.Length - 1, 1);
            }

            DebugFunctions.WriteToLogFileDev("C:\\MIDOWALogInfo.txt", "post(): " + postRequestParamBuilder.ToString());

            StreamWriter myWriter = null;

            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(url);
            objRequest.Method = "POST";
            objRequest.ContentType = "application/x-www-form-urlencoded";
            objRequest.ContentLength = postRequestParamBuilder.ToString().Length;
            try
            {
                myWriter = new StreamWriter(objRequest.GetRequestStream());
                myWriter.Write(postRequestParamBuilder.ToString());
            }
            finally
            {
                if (myWriter != null)
                {
                    // Closing the writer also closes the request stream, which ends the posted
                    // body.
                    myWriter.Close();
                }
            }
            objRequest.GetResponse().Close();
        }

        /// <summary>
        /// Check whether URL starts with "https://"
        /// </summary>
        /// <param name="url">Web address</param>
        /// <returns>TRUE: "https://" FALSE: "http://"</returns>
        public static bool IsHttpsUrl(string url)
        {
            bool httpsUrl = false;

            if (url != null)
            {
                httpsUrl = url.ToLower().StartsWith("https://", StringComparison.InvariantCultureIgnoreCase);
            }

            return httpsUrl;
        }

        /// <summary>
        /// Check whether URL is alive by requesting the HTTP header of it.
        /// If the target responds with OK within aTimeoutSeconds seconds return TRUE.
        /// Return FALSE otherwise.
        /// </summary>
        /// <param name="aUrl">String of the URL to check</param>
        /// <param name="aTimeoutSeconds">Time until the URL will be accepted.</param>
        /// <returns>Bool of reachability.</returns>
        public static bool IsUrlAlive(string aUrl, int aTimeoutSeconds)
        {
            /*
             * Every TCP connection commits itself to a 4-way close.
             * Closing a socket is done by calling HttpWebResponse.Close method.
             * [Time Wait] about 4 minutes.
            */
            bool isAlive = false;
            try
            {
                LogFileHandler.writeToLogFileDev(String.Format("HTTPFunctions.IsUrlAlive({0}, {1}): ", aUrl, aTimeoutSeconds), 0);
                // The TCP probe of the url's port runs first, so a host that refuses it counts as
                // dead without any HEAD request. The two waits add up, so a 5-second limit can
                // take about 10 seconds. A relative or malformed url makes the Uri constructor
                // throw, which gives false.
                System.Uri uri = new System.Uri(aUrl);
                if (IsDomainAlive(uri.Host, uri.Port, aTimeoutSeconds))
                {
  
                    // Downloads only the HTTP-header informations.
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(aUrl);
                    // HEAD asks only for the status and headers, not the body.
                    httpWebRequest.Method = "HEAD";
                    // Timeout times 1000 => milliseconds
                    httpWebRequest.Timeout = aTimeoutSeconds * 1000;
                    // For example, 5 seconds gives 5000 ms for the connection and for each read or
                    // write.
                    httpWebRequest.ReadWriteTimeout = aTimeoutSeconds * 1000;
                    LogFileHandler.writeToLogFileDev(String.Format("HTTPFunctions.IsUrlAlive({0}, {1}): connecting ... ", aUrl, aTimeoutSeconds), 0);
                    // GetResponse throws for 4xx and 5xx statuses, and the catch turns that into
                    // false. Redirects are followed by default, so the final status is the one
                    // that counts.
                    HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    // Only 200 counts. Other success codes such as 204 give false.
                    isAlive = httpWebResponse.StatusCode == HttpStatusCode.OK;
                    // Closing the established TCP connection.
                    httpWebResponse.Close();
                }
            }
            catch
            {
                // Do nothing. isAlive is false.
            }
            LogFileHandler.writeToLogFileDev(String.Format("HTTPFunctions.IsUrlAlive({0}, {1}): " + isAlive, aUrl, aTimeoutSeconds), 0);
            return isAlive;
        }

        /// <summary>
        /// Check whether Domain is alive by opening a TCP connection to the given port.
        /// This method is primarily for IsURLAlive to determine whether an URL offers http connections and shall not be but can be used for other purposes too.
        /// If the connection is established within aTimeoutSeconds seconds return TRUE.
        /// Return FALSE otherwise.
        /// </summary>
        /// <param name="aDomain">String of the Domain to check</param>
        /// <param name="aPort">The port to connect to, e.g. 80 for http and 443 for https.</param>
        /// <param name="aTimeoutSeconds">Time until the Domain will be accepted.</param>
        /// <returns>Bool of reachability.</returns>
        private static bool IsDomainAlive(string aDomain, int aPort, int aTimeoutSeconds)
        {
            bool isAlive = false;
            try
            {
                LogFileHandler.writeToLogFileDev(String.Format("HTTPFunctions.IsDomainAlive({0}, {1}): ", aDomain, aTimeoutSeconds), 0);
                // The using block disposes the client, which closes the probe connection whether
                // or not it succeeded.
                using (TcpClient client = new TcpClient())
                {        
                    // Start connecting to the port
                    IAsyncResult result = client.BeginConnect(aDomain, aPort, null, null);
        
                    // Waiting for that connection ...
                    isAlive = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(aTimeoutSeconds));
        
                    if (isAlive)
                    {
                        client.EndConnect(result);
                    }
                }
            }
            catch
            {
                // A refused connection completes the wait and then fails in EndConnect.
                isAlive = false;
            }
            LogFileHandler.writeToLogFileDev(String.Format("HTTPFunctions.IsDomainAlive({0}, {1}): " + isAlive, aDomain, aTimeoutSeconds), 0);
            return isAlive;
        }
    }
}
