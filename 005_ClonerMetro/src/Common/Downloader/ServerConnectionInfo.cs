namespace ClonerMetro.Common.Downloader
{
    using System.Collections.Generic;

    /// <summary>
    /// Class implements methods for getting server connection.
    /// </summary>
    public class ServerConnectionInfo
    {
        /// <summary>
        /// All three fields are set only by the constructor and never change afterwards.
        /// </summary>
        private string url;
        private string username;
        private string password;

        /// <summary>
        /// Gets url of server.
        /// </summary>
        public string Url
        {
            get
            {
                lock (this)
                {
                    return url;
                }
            }
        }

        /// <summary>
        /// Gets user name of server.
        /// </summary>
        public string UserName
        {
            get
            {
                lock (this)
                {
                    return username;
                }
            }
        }

        /// <summary>
        /// Gets password of server.
        /// </summary>
        public string Password
        {
            get
            {
                lock (this)
                {
                    return password;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the class <see cref="ServerConnectionInfo"/>.
        /// </summary>
        /// <param name="url">Location of server.</param>
        /// <param name="userName">The user name which will be used to access.</param>
        /// <param name="password">The password which will be used to access.</param>
        public ServerConnectionInfo(string url, string userName, string password)
        {
            this.url = url;
            this.username = userName;
            this.password = password;
        }

        /// <summary>
        /// Check equality of two url.
        /// </summary>
        public class EqualityComparer : IEqualityComparer<ServerConnectionInfo>
        {
            /// <summary>
            /// Identity is the URL alone, compared by exact, case-sensitive string equality. The
            /// same URL with other credentials counts as a duplicate. A null argument throws
            /// NullReferenceException.
            /// </summary>
            public bool Equals(ServerConnectionInfo x, ServerConnectionInfo y)
            {
                return x.url == y.url;
            }

            public int GetHashCode(ServerConnectionInfo obj)
            {
                // Uses only the URL, to stay consistent with Equals. A null url throws here.
                return obj.url.GetHashCode();
            }
        }
    }
}
