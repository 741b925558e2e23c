using System;
using System.Net;

namespace ClonerMetro.Common
{
    public static class GetIPTypeUrl
    {
        /// <summary>
        /// An IPv4 address returns unchanged; text that is not an IP address (a host name too)
        /// gives an empty string.
        /// </summary>
        public static string GetIpTypeUrl(string ip, bool isTypeUrl= true)
        {
            string value = string.Empty;

            IPAddress hostIPAddress;
            if (IPAddress.TryParse(ip, out hostIPAddress))
            {
                if (hostIPAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                {
                    // When isTypeUrl is false, IPv6 is returned without brackets.
                    if (!isTypeUrl)
                    {
                        // check case ip is typeUrl. ex: FD01::10:10:20:30 <- false
                        value = ip;
                    }
                    else
                    {
                        // add [ and ] around ipv6 to make ipv6 address legal base Url
                        if (ip[0] == '[')
                        {
                            value = ip;
                        }
                        else
                        {
                            value = "[" + ip + "]";
                        }

                        string testUrl = "http://" + value;

                        // check case ip is url. 
                        // ex:  "http://[FD01::10:10:20:30]" <- true
                        // ex:  "http://{FD01::10:10:20:30}" <- false
                        // ex:  "http://[FD01::10:10:20:30]:4000" <- false
                        // ex:  "http://[FD01::10:10:20:30]hello" <- false
                        Uri result = null;

                        try
                        {
                            // Parsing it as a URI makes sure the bracketed address is a legal
                            // host; Host keeps the brackets.
                            result = new Uri(testUrl);
                            value = result.Host;
                        }
                        catch (Exception)
                        {
                            // Text the Uri cannot parse gives an empty string, not an exception.
                            value = string.Empty;
                        }
                            
                    }
                }
                else
                {
                    value = ip;
                }
             
            }
           
            return value;
        }
    }
}
