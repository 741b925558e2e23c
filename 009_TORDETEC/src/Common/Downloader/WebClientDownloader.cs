/*
 * Prepares and runs downloads of one URL through InternalDownload. BuildProcessChainManager resets
 * the chain, stores the normalized URL and adds a single InternalDownload, giving a count of 1.
 * ProcessRequest then runs the handler at the given index with that URL and returns its
 * DownloadResult. BuildProcessChainManager must be called first, or the chain is empty.
 */
using System;
using System.Collections.Generic;
using TORDETEC.Common.CommandFile;

namespace TORDETEC.Common.Downloader
{
    class WebClientDownloader : IDownloader
    {
        List<InternalDownload> handlerChain = new List<InternalDownload>();
        string url;

        public bool BuildProcessChainManager(string printerInfoFileUrl,
            string folderPath, string fileName,
            out int totalProcessChain)
        {
            bool result = true;
            totalProcessChain = 0;
            try
            {
                handlerChain.Clear();

                url = printerInfoFileUrl;
                // Invalid inputs only make the result false; the handler is still created and
                // counted, so check the returned bool, not totalProcessChain.
                if (string.IsNullOrEmpty(url))
                {
                    result = false;
                }
                else
                {
                    UpdateUrl(url);
                }

                if (string.IsNullOrEmpty(folderPath))
                {
                    result = false;
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    result = false;
                }

                //Create process chain
                {
                    InternalDownload proxyDownloader = new InternalDownload(folderPath, fileName);
                    handlerChain.Add(proxyDownloader);
                }

                totalProcessChain = handlerChain.Count;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                result = false;
            }

            return result;
        }



        public DownloadResult ProcessRequest(int index, string username, string password)
        {
            DownloadResult retrunCode = DownloadResult.NotDefine;
            try
            {
                InternalDownload proxyDownloader = handlerChain[index];
                // On true the status is forced to Successfully; on false the status set by
                // InternalDownload is returned. An index outside the chain throws, and the
                // exception is logged and rethrown.
                if (proxyDownloader.ProcessRequest(url, username, password, out retrunCode))
                {
                    retrunCode = DownloadResult.Successfully;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                retrunCode = DownloadResult.False;
                throw ex;
            }

            return retrunCode;
        }

        public void UpdateUrl(string url)
        {

            // The test uses Contains rather than StartsWith, so a URL that holds either scheme
            // string anywhere is left as it is; any other URL gets Constant.HTTP put in front.
            if (!url.Contains(Constant.HTTP) && !url.Contains(Constant.HTTPS))
            {
                url = Constant.HTTP + url;
            }

            this.url = url;
        }
    }
}
