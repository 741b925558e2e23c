/*
 * Reports whether a server answers at a URL, serialising calls on one instance and turning any
 * failure inside the check into false.
 */
using ClonerMetro.Common.Downloader;
using System;

namespace ClonerMetro.Common
{
    public class CheckServerConnectionEnable
    {
        public bool IsServerConnectionEnable(string url)
        {
            lock (this)
            {
                bool IsEnable = false;
                // The Uri constructor sits outside the try, so a null or malformed URL throws to
                // the caller instead of yielding false.
                new Uri(url);
                try
                {
                    InternalCheckSeverConnectionEnable internalServer = new InternalCheckSeverConnectionEnable();
                    IsEnable = internalServer.IsServerConnectionEnable(url);
                }
                catch (Exception)
                {
                    IsEnable = false;
                }
                return IsEnable;
            }
        }
    }
}
