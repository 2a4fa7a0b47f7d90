/*
 * Checks the network in two ways. GetConnectionStatus makes a blocking HTTP request to checkURL
 * and reports whether it finished without an error. GetConnectionType only maps Unity's
 * reachability flag to a small enum, with no network traffic.
 */
using System.IO;
using System.Net;
using UnityEngine;

namespace lib
{
    public class ConnectionHandler
    {
        public enum ConnectionType
        {
            WIFI,
            MOBILENET,
            NOTREACHABLE
        }

        /// <summary>
        /// A page of the download server; the connection is up when it answers.
        /// </summary>
        public static string checkURL = "http://127.0.0.1:5123/index.html";

        /// <summary>
        /// Returns true when GetResponse and the optional read finish without an exception, and
        /// false when anything in between throws; the calling thread waits until then.
        /// </summary>
        public static bool GetConnectionStatus()
        {
            string htmlText = string.Empty;
            var httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(checkURL);

            try
            {
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // Status codes 200 to 298 read up to the first 80 characters of the body.
                    if ((int)httpWebResponse.StatusCode >= 200 && (int)httpWebResponse.StatusCode < 299)
                    {
                        using (TextReader textReader = new StreamReader(httpWebResponse.GetResponseStream()))
                        {
                            char[] charBuffer = new char[80];
                            textReader.Read(charBuffer, 0, charBuffer.Length);
                            foreach (char c in charBuffer)
                                htmlText += c.ToString();
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports how Unity thinks the device reaches the network, e.g. a local area connection
        /// becomes WIFI; it never contacts the server.
        /// </summary>
        public static ConnectionType GetConnectionType()
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                return ConnectionType.WIFI;
            else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                return ConnectionType.MOBILENET;
            else
                return ConnectionType.NOTREACHABLE;
        }
    }
}
