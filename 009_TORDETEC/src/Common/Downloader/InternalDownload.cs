/*
 * Downloads one URL to folderPath/fileName with a PIWebClient and turns the outcome into a bool
 * plus a DownloadResult. ProcessRequest locks the instance and calls ProcessDownload.
 * ProcessDownload starts the asynchronous download on a separate STA thread and blocks on a
 * ManualResetEvent until the completed handler signals it, then maps any error. A one-second timer
 * counts ticks since the last progress event. It cancels the download after accessBkupFileTimeout
 * ticks, or as soon as RmPrinter.rmPrinterFlag is set. Redirects and some 401/403 responses are
 * followed by calling ProcessDownload again with the new address.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using TORDETEC.Common.CommandFile;

namespace TORDETEC.Common.Downloader
{
    [DesignerCategory("Code")]
    public class InternalDownload
    {
        public PIWebClient webClient = new PIWebClient();
        private string folderPath;
        private string fileName;

        private static Thread downloadThread;
        /// <summary>
        /// Error handed over by the completed handler; it is read after the wait and rethrown so
        /// the catch in ProcessDownload can map it.
        /// </summary>
        private Exception gEx;

        /// <summary>
        /// Seconds since the last progress event: TimerProc adds one per tick, and
        /// DownloadProgressChanged sets it back to zero.
        /// </summary>
        public int counter;


        public InternalDownload(string folderPath, string fileName)
        {
            lock (this)
            {
                this.folderPath = folderPath;
                this.fileName = fileName;
            }
        }

        public bool ProcessRequest(string url, string userName, string password, out DownloadResult currentStepStatus)
        {
            lock (this)
            {
                try
                {

                    return ProcessDownload(url, userName, password, out currentStepStatus);
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                    throw ex;
                }
            }

        }

        private void TimerProc(object state)
        {
            // Example with a 30-second setting: if no progress arrives for 30 ticks, the counter
            // reaches 30 and the download is cancelled; any progress event restarts the count.
            int timeCheck = AppSetting.gAppSetting.accessBkupFileTimeout;//sec
            this.counter += 1;
            lock (typeof(RmPrinter))
            {
                LogCtrl.WritelogInfo(string.Format(LogMessage.TIME_PROC, counter));
                Console.WriteLine(counter);
                // A set flag cancels at once, whatever the counter holds; the completed handler
                // clears the flag afterwards.
                if ((webClient != null && counter >= timeCheck) || RmPrinter.rmPrinterFlag)
                {
                    LogCtrl.WritelogInfo(LogMessage.TIME_PROC_CANCEL);
                    webClient.CancelAsync();
                }
            }
        }

        private bool AcceptAllCertifications(Object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }

        private bool CheckUriFormat(string url)
        {
            try
            {
                // Only a string that Uri accepts as an absolute URI passes; a null, relative or
                // malformed one is logged, and ProcessDownload returns PortError.
                Uri u = new Uri(url);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }


        private bool ProcessDownload(string url, string userName, string password, out DownloadResult downloadStatus)
        {
            lock (this)
            {
                if (!CheckUriFormat(url))
                {
                    downloadStatus = DownloadResult.PortError;
                    return false;
                }

                Timer timer_check = new Timer(TimerProc);
                // Reset on every call, including the recursive ones made for redirects.
                counter = 0;
                bool results = false;
                downloadStatus = DownloadResult.False;
                ICredentials credentials = null;
                gEx = null;

                // Credentials are attached when either the user name or the password is non-empty,
                // so a password with an empty user name is still sent.
                if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                {
                    credentials = new NetworkCredential(userName, password);
                }

                try
                {
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    webClient = new PIWebClient();
                    {
                        // The printer's own (self-signed) certificate is accepted, for this client's requests only.
                        webClient.CertificateValidation = new RemoteCertificateValidationCallback(AcceptAllCertifications);
                        // This ServicePointManager setting is process-wide and affects every later
                        // request in the application, not only this client.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                        if (credentials != null)
                        {
                            webClient.Credentials = credentials;
                        }

                        // Passed as UserState to DownloadFileAsync; the completed handler gets it
                        // back through e.UserState and sets it.
                        ManualResetEvent downloadCompleted = new ManualResetEvent(false);

                        //Add event
                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler((s, e) =>
                        {
                            // Stopping the timer first means no later tick can cancel a download
                            // that has already ended.
                            timer_check.Dispose();
                            lock (typeof(RmPrinter))
                            {
                                RmPrinter.rmPrinterFlag = false;
                            }

                            if (e.Error != null)
                            {
                                gEx = e.Error;
                            }
                            (e.UserState as ManualResetEvent).Set();
                        });

                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler((s, e) =>
                        {
                            this.counter = 0;
                        });

                        downloadThread = new Thread(() =>
                        {
                            // The timer starts only after the asynchronous call is issued. If the
                            // download has already finished and disposed the timer, Change throws
                            // ObjectDisposedException, which is ignored.
                            webClient.DownloadFileAsync(new System.Uri(url), Path.Combine(folderPath, fileName), downloadCompleted);
                            try
                            {
                                timer_check.Change(0, 1000);
                            }
                            catch (ObjectDisposedException)
                            {
                            }
                        });

                        downloadThread.SetApartmentState(ApartmentState.STA);
                        downloadThread.Start();

                        // This loop can end at once if the thread has not yet begun the download;
                        // WaitOne is what holds until the completed handler has run.
                        while (webClient.IsBusy)
                        {
                        }

                        downloadCompleted.WaitOne();
                        downloadCompleted.Close();
                    }

                    if (gEx != null)
                    {
                        #region Delete empty file
                        // A failed download can leave a zero-length file behind. Only such an
                        // empty file is deleted, and if the delete fails, the original download
                        // error is thrown instead of the delete error.
                        if (File.Exists(Path.Combine(folderPath, fileName)) && (new FileInfo(Path.Combine(folderPath, fileName)).Length == 0))
                        {
                            try
                            {
                                File.Delete(Path.Combine(folderPath, fileName));
                            }
                            catch
                            {
                                throw gEx;
                            }
                        }
                        #endregion

                        throw gEx;
                    }

                    results = true;
                    downloadStatus = DownloadResult.Successfully;
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                    if (ex is WebException)
                    {
                        WebException webex = (WebException)ex;
                        // A cancelled request reported with status RequestCanceled ends here as
                        // FileNotNeedToBeDownload, whatever caused the cancel.
                        if (webex.Status == WebExceptionStatus.RequestCanceled)
                        {
                            downloadStatus = DownloadResult.FileNotNeedToBeDownload;
                            return false;
                        }

                        HttpWebResponse response = (HttpWebResponse)webex.Response;
                        if (response != null)
                        {
                            // For status 300 to 307 inclusive with a Location header, the download
                            // is retried there recursively, re-entering the same lock, and that
                            // call's result and status are returned. Without a Location header the
                            // result is AccessError.
                            if ((response.StatusCode >= HttpStatusCode.MultipleChoices) && (response.StatusCode <= HttpStatusCode.TemporaryRedirect))
                            {
                                string newUrl = response.Headers["Location"];
                                if (!string.IsNullOrEmpty(newUrl))
                                {
                                    return ProcessDownload(newUrl, userName, password, out downloadStatus);
                                }
                                else
                                {
                                    downloadStatus = DownloadResult.AccessError;
                                    return false;
                                }
                            }
                            else if ((response.StatusCode == HttpStatusCode.Unauthorized) || (response.StatusCode == HttpStatusCode.Forbidden))
                            {
                                if (response.StatusCode == HttpStatusCode.Unauthorized)
                                {
                                    downloadStatus = DownloadResult.UnAuthorized;
                                }
                                else
                                {
                                    downloadStatus = DownloadResult.Forbidden;
                                }

                                // When the failing response came from the requested URL, the
                                // status is final. When it came from another address, as after a
                                // redirect the request followed on its own, the download is
                                // retried at that address.
                                if (response.ResponseUri.AbsoluteUri == url)
                                {
                                    return false;
                                }
                                else
                                {
                                    return ProcessDownload(response.ResponseUri.AbsoluteUri, userName, password, out downloadStatus);
                                }
                            }
                            else if (response.StatusCode == HttpStatusCode.NotFound)
                            {
                                // A 404 leaves results false and falls through to the final return
                                // with PortError.
                                downloadStatus = DownloadResult.PortError;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            results = false;
                            if (webex.Status == WebExceptionStatus.RequestCanceled)
                            {
                                downloadStatus = DownloadResult.AccessError;
                            }
                            else
                            {
                                // With no response at all, as on a failed connection or timeout,
                                // the result is PortError.
                                downloadStatus = DownloadResult.PortError;
                            }
                        }

                    }
                    else
                    {
                        // Errors that are not web errors, such as a failure to create the folder,
                        // return false with DownloadResult.False.
                        return false;
                    }
                }
                return results;
            }
        }
    }
}
