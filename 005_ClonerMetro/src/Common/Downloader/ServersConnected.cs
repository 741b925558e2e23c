namespace ClonerMetro.Common.Downloader
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The logins that succeeded, one per server host, so later downloads from the same host
    /// reuse them. Entries are found by host: a file url and a bare address of the same host
    /// match.
    /// </summary>
    public static class ServersConnected
    {
        private static readonly List<ServerConnectionInfo> serverConnectionInfos = new List<ServerConnectionInfo>();
        private static readonly ServerConnectionInfo.EqualityComparer comparer = new ServerConnectionInfo.EqualityComparer();

        /// <summary>
        /// The saved login of the url's host, or null.
        /// </summary>
        public static ServerConnectionInfo GetServerConnectionInfo(string url, string userName, string password)
        {
            lock (serverConnectionInfos)
            {
                ServerConnectionInfo key = new ServerConnectionInfo(GetHost(url), userName, password);
                return serverConnectionInfos.FirstOrDefault(info => comparer.Equals(info, key));
            }
        }

        /// <summary>
        /// Saves the login of the url's host; an existing entry is replaced only when overwrite is
        /// set.
        /// </summary>
        public static void AddServerConnectionInfo(string url, string userName, string password, bool overwrite)
        {
            lock (serverConnectionInfos)
            {
                ServerConnectionInfo info = new ServerConnectionInfo(GetHost(url), userName, password);
                int index = serverConnectionInfos.FindIndex(item => comparer.Equals(item, info));
                if (index < 0)
                {
                    serverConnectionInfos.Add(info);
                }
                else if (overwrite)
                {
                    serverConnectionInfos[index] = info;
                }
            }
        }

        /// <summary>
        /// Forgets the login of the host (a url or a bare address).
        /// </summary>
        public static void RemoveServerConnectionInfo(string urlOrHost, string userName, string password)
        {
            lock (serverConnectionInfos)
            {
                ServerConnectionInfo key = new ServerConnectionInfo(GetHost(urlOrHost), userName, password);
                serverConnectionInfos.RemoveAll(info => comparer.Equals(info, key));
            }
        }

        /// <summary>
        /// "http://[fd01::1]:8080/data/x.bin", "[FD01::1]" and "fd01::1" all give "fd01::1".
        /// </summary>
        private static string GetHost(string urlOrHost)
        {
            string host = urlOrHost ?? string.Empty;
            Uri uri;
            if (Uri.TryCreate(host, UriKind.Absolute, out uri) && !string.IsNullOrEmpty(uri.Host))
            {
                host = uri.Host;
            }
            return host.Trim('[', ']').ToLowerInvariant();
        }
    }
}
