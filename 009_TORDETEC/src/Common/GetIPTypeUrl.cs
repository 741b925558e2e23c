/*
 * Turns an IP address string into the host form used in a URL. IPv6 addresses are wrapped in
 * square brackets, IPv4 addresses pass through unchanged, and anything that does not parse as an
 * address yields an empty string.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace TORDETEC.Common
{
    public static class GetIPTypeUrl
    {
        /// <summary>
        /// convert ipaddress to typeHost
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static string GetIpTypeUrl(string ip, bool isTypeUrl = true)
        {
            string result = string.Empty;

            IPAddress lthhostaddress;
            if (IPAddress.TryParse(ip, out lthhostaddress))
            {
                if (lthhostaddress.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    // With isTypeUrl false, an IPv6 address is returned exactly as given, without
                    // brackets.
                    if (!isTypeUrl)
                    {
                        result = ip;
                    }
                    else
                    {
                        if (ip[0] == '[')
                        {
                            result = ip;
                        }
                        else
                        {
                            result = "[" + ip + "]";
                        }

                        // Building a URI and reading Host back checks the bracketed text: fe80::1
                        // comes back as [fe80::1]. A URI that cannot be built yields an empty
                        // string.
                        Uri uri = null;
                        string httpString = "http://" + result;

                        try
                        {
                            uri = new Uri(httpString);
                            result = uri.Host;
                        }
                        catch (Exception)
                        {
                            result = string.Empty;
                        }
                    }

                }
                else
                {
                    result = ip;
                }
            }

            return result;
        }
    }
}
