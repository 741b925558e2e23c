/*
 * Downloads one URL to folderPath/fileName with WebClient.DownloadFileAsync while the calling
 * thread blocks, then turns HTTP failures into redirects, credential prompts or rethrown errors.
 * ProcessRequest calls ProcessDownload and, on success, records the final URL and credentials.
 * ProcessDownload builds a fresh ClonerWebClient, starts the download on a separate thread and
 * starts a 3-second timer. Its TimerProc cancels the client after too many ticks without progress,
 * or when RmPrinter.rmPrinterFlag is set. The completion handler stores any error in gEx and
 * signals the waiting thread. The error is then rethrown, so the catch block can retry through
 * recursion.
 */
namespace ClonerMetro.Common.Downloader
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Net.Security;
    using System.Reflection;
    using System.Net;
    using ClonerMetro.Common.Downloader;
    using System.Threading;
    using System.Windows.Forms;
    using ClonerMetro.Common.CommandFile;
    using ClonerMetro.Common;

    /// <summary>
    /// Implement logic download a file from WebServer.
    /// </summary>
    [DesignerCategory("Code")]
    public class InternalDownloadChangeSpec : BaseDownloadChain
    {
        /// <summary>
        /// Target folder and file name; the folder is created if it is missing, and the download is
        /// written to the combined path.
        /// </summary>
        private string folderPath;
        private string fileName;
        /// <summary>
        /// Public, and replaced by a new ClonerWebClient at the start of every ProcessDownload, so
        /// TimerProc and CancelDownload act on the client of the latest attempt.
        /// </summary>
        public ClonerWebClient webClient = new ClonerWebClient();
        /// <summary>
        /// Static, so it holds the thread started by the most recent download of any instance.
        /// </summary>
        private static Thread downloadThread;
        /// <summary>
        /// Error reported by the completion handler or the starter thread. It is written on those
        /// threads and read by ProcessDownload after the wait handle is signalled.
        /// </summary>
        private Exception gEx;
        /// <summary>
        /// Timer ticks since the last progress event. TimerProc increments it and each
        /// DownloadProgressChanged resets it to 0, so the limit measures inactivity rather than
        /// total download time.
        /// </summary>
        public int counter;

        /// <summary>
        /// Initializes a new instance of the class <see cref="InternalDownload"/>.
        /// </summary>
        /// <param name="folderPath">Location will be saved file downloaded.</param>
        /// <param name="fileName">The file name will be downloaded.</param>
        public InternalDownloadChangeSpec(string folderPath, string fileName)
        {
            lock (this)
            {
                this.folderPath = folderPath;
                this.fileName = fileName;
            }
        }

        /// <summary>
        /// Override method with body on client side.
        /// </summary>
        /// <param name="url">Location of downloaded file.</param>
        /// <param name="userName">The user name of account which will be used to authentication when downloading is required.</param>
        /// <param name="password">The password of account which will be used to authentication when downloading is required.</param>
        /// <param name="currentStepStatus">The status of detail working step.</param>
        /// <param name="outUrl">URL of successful downloaded file.</param>
        /// <param name="outUserName">The user name which will be used to authentication with above successful URL.</param>
        /// <param name="outPassword">The password which will be used to authentication with above successful URL.</param>
        /// <returns>Returns true if be success, otherwise return false.</returns>
        public override bool ProcessRequest(
            string url,
            string userName,
            string password,
            out DownloadResult currentStepStatus,
            out string outUrl,
            out string outUserName,
            out string outPassword)
        {
            // Reentrant lock: the recursive ProcessDownload calls in the catch block take it again
            // on the same thread without blocking.
            lock (this)
            {
                try
                {
                    bool success = false;
                    // The out values come from the last attempt, so after a redirect or a prompt
                    // they carry the final URL and the credentials typed in.
                    success = ProcessDownload(url, userName, password, out currentStepStatus, out outUrl, out outUserName, out outPassword);
                    if (success)
                    {
                        // Only successful downloads are recorded with ServersConnected; a false
                        // result or an exception records nothing.
                        ServersConnected.AddServerConnectionInfo(outUrl, outUserName, outPassword, true);
                    }
                    return success;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Timer callback on a thread-pool thread, every 3000 ms once the download has started. It
        /// converts the timeout configured for timeoutType into a tick count; DefaultTimeout and
        /// WidgetRepositoryAccessTimeout both fall back to accessURLTimeout.
        /// </summary>
        private void TimerProc(object state)
        {
            try
            {
                int timeout = AppSetting.gAppSetting.accessURLTimeout;

                if (timeoutType == TimeoutType.BackupTimeout)
                {
                    timeout = AppSetting.gAppSetting.accessBkupFileTimeout;
                }
                else if (timeoutType == TimeoutType.GetPrinterInfoTimeout)
                {
                    timeout = AppSetting.gAppSetting.accessPrinterWgInfoTimeout;
                }

                // Ceiling of timeout / 3000. Example: 10000 ms gives 3.33, whose fraction is above
                // 0, so 4 ticks; 9000 ms gives exactly 3. The first tick comes at once, so with 3
                // ticks and no progress the download is cancelled after about 6 s. A timeout of 0
                // cancels on the first tick.
                timeout = (timeout / 3000.0) - Math.Truncate(timeout / 3000.0) > 0 ? (int)Math.Truncate(timeout / 3000.0) + 1 : (int)Math.Truncate(timeout / 3000.0);

                counter += 1;
                lock (typeof(RmPrinter))
                {
                    // Cancels when the inactivity limit is reached or rmPrinterFlag is set. The
                    // flag is read under the same lock the completion handler uses to clear it.
                    if ((webClient != null && counter >= timeout) || RmPrinter.rmPrinterFlag)
                    {
                        // CancelAsync ends the download through DownloadFileCompleted, which then
                        // releases the waiting thread; UserCanceled is left unchanged here.
                        webClient.CancelAsync();
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are only logged, so a failing tick does not propagate out of the
                // timer thread.
                Trace.WriteLine("TimerProc exception: " + e.Message);
                Trace.WriteLine("TimerProc exception stacktrace: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Returns true with status Successfully once the download completes without error.
        /// Otherwise it either throws or returns the result of a retry made by calling itself with
        /// a new URL or new credentials.
        /// </summary>
        private bool ProcessDownload(string url, string userName, string password, out DownloadResult downloadStatus, out string outUrl, out string outUserName, out string outPassword)
        {
            lock (this)
            {
                // Built without a due time; it starts ticking only when the starter thread calls
                // Change after DownloadFileAsync returns.
                System.Threading.Timer timer_check = new System.Threading.Timer(new TimerCallback(TimerProc));
                // Reset for each attempt, so a retry starts a fresh inactivity count.
                counter = 0;

                //net_ssl_validation
                bool isSuccessfull = false;
                downloadStatus = DownloadResult.False;

                //set out value
                outUrl = url;
                outUserName = userName;
                outPassword = password;

                ICredentials credential = null;
                // A NetworkCredential is attached only when the user name or the password is
                // non-empty.
                if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                {
                    credential = new NetworkCredential(userName, password);
                }
                AsyncCompletedEventHandler downloadCompleteHandler = null;
                // Cleared so an error left from an earlier attempt on this instance is not
                // rethrown for this one.
                gEx = null;

                try
                {
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    // A new client for each attempt. The TimeoutType constructor also sets every
                    // request's Timeout from the same settings that TimerProc reads.
                    webClient = new ClonerWebClient(timeoutType);
                    {
                        webClient.CertificateValidation = CertificateValidation;
                        webClient.Headers.Add("user-agent", defaultUserAgent);
                        webClient.Proxy = defaultProxy;

                        if (credential != null)
                        {
                            webClient.Credentials = credential;
                        }

                        // Passed as the userState of DownloadFileAsync, which is how the
                        // completion handler reaches it through e.UserState.
                        ManualResetEvent downloadCompleted = new ManualResetEvent(false);

                        // Runs once when the download finishes, fails or is cancelled. It stops
                        // the watchdog and clears rmPrinterFlag, since a flag left set would
                        // cancel the next download on its first tick. It then keeps the error and
                        // releases the waiting thread.
                        webClient.DownloadFileCompleted +=
                            downloadCompleteHandler = (s, e) =>
                            {
                                timer_check.Dispose();
                                Trace.WriteLine("timer_check was Disposed.");
                                lock (typeof(RmPrinter)) { RmPrinter.rmPrinterFlag = false; }
                                if (e.Error != null)
                                {
                                    gEx = e.Error;
                                }
                                (e.UserState as ManualResetEvent).Set();
                                Trace.WriteLine("end DownloadFileCompleted event.");
                            };
                        DownloadProgressChangedEventHandler downloadProgressHandler = null;
                        // Any progress report resets the inactivity count, so a slow but moving
                        // download is not cancelled.
                        webClient.DownloadProgressChanged += downloadProgressHandler = (s, e) => { counter = 0; };

                        // DownloadFileAsync is started on its own thread. The calling thread
                        // blocks below until the completion handler, or the catch here, sets
                        // downloadCompleted.
                        downloadThread = new Thread(() =>
                        {
                            try
                            {
                                webClient.DownloadFileAsync(new Uri(url), Path.Combine(folderPath, fileName), downloadCompleted);
                            }
                            catch (Exception ex)
                            {
                                // A synchronous failure, such as a malformed url rejected by new
                                // Uri, raises no DownloadFileCompleted. This path therefore stops
                                // the timer and sets the event itself; otherwise WaitOne would
                                // never return.
                                gEx = ex;
                                timer_check.Dispose();
                                downloadCompleted.Set();
                                return;
                            }
                            Trace.WriteLine("end DownloadFileAsync method");
                            Trace.WriteLine("start timer_check.Change");
                            try
                            {
                                // Starts the watchdog: first tick now, then every 3000 ms. The
                                // completion handler may already have disposed the timer if the
                                // download ended quickly, which is why ObjectDisposedException is
                                // ignored.
                                timer_check.Change(0, 3000);
                            }
                            catch (ObjectDisposedException)
                            {
                            }
                            Trace.WriteLine("end timer_check.Change");
                        });
                        downloadThread.Start();

                        // Spins while the client reports a pending operation. WaitOne then covers
                        // the window in which the starter thread has not yet called
                        // DownloadFileAsync and IsBusy is still false.
                        do
                        {
                        } while (webClient.IsBusy);
                        
                        downloadCompleted.WaitOne();
                        downloadCompleted.Close();
                    }
                    if (gEx != null)
                    {
                        // After a failure, a zero-length file left behind is deleted, while a
                        // non-empty partial file stays. If the delete itself fails, the original
                        // download error is thrown instead.
                        if (File.Exists(Path.Combine(folderPath, fileName)) && new FileInfo(Path.Combine(folderPath, fileName)).Length == 0)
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

                        // Rethrown so the catch below handles errors from the asynchronous path
                        // the same way as synchronous ones.
                        throw gEx;
                    }

                    isSuccessfull = true;
                    downloadStatus = DownloadResult.Successfully;
                }
                catch (Exception e)
                {
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + " : " + e.Message);

                    Trace.WriteLine("Log error: " + e.StackTrace);

                    // Only WebExceptions that carry an HTTP response get special handling; all
                    // other errors go to UnknownExceptionHandle and are rethrown.
                    if (e is WebException)
                    {
                        WebException we = (WebException)e;
                        HttpWebResponse response = (HttpWebResponse)we.Response;
                        if (response != null)
                        {
                            // For codes 300 to 307 the download is retried at the Location header
                            // with the same credentials; without that header the attempt ends with
                            // AccessError.
                            if (((int)response.StatusCode) >= ((int)HttpStatusCode.MultipleChoices)
                                && ((int)response.StatusCode) <= ((int)HttpStatusCode.TemporaryRedirect))
                            {
                                string newLocation = response.Headers["Location"];
                                if (!string.IsNullOrEmpty(newLocation))
                                {
                                    return ProcessDownload(newLocation, userName, password, out downloadStatus, out outUrl, out outUserName, out outPassword);
                                }
                                else
                                {
                                    downloadStatus = DownloadResult.AccessError;
                                    return false;
                                }
                            }
                            else if (response.StatusCode == HttpStatusCode.Unauthorized
                                || response.StatusCode == HttpStatusCode.Forbidden)
                            {
                                // The status records which of the two codes was seen; a successful
                                // retry replaces it with the retry's own status.
                                if (response.StatusCode == HttpStatusCode.Unauthorized)
                                {
                                    downloadStatus = DownloadResult.UnAuthorized;
                                }
                                else
                                {
                                    downloadStatus = DownloadResult.Forbidden;
                                }

                                // Only printer servers are retried with new credentials; for other
                                // server types false is returned with UnAuthorized or Forbidden.
                                if (serverType == ServerType.Printer)
                                {
                                    // Same URL: the user is asked for an ID and password and the
                                    // download is retried with them, while cancelling sets
                                    // IsCancelAuthentical and returns false. A different response
                                    // URI is retried with the current credentials.
                                    if (response.ResponseUri.AbsoluteUri == url)
                                    {
                                        //get ID and Password
                                        DlgInputPasscode passcodeDlg = new DlgInputPasscode(parrent, DlgInputPasscode.TypeInputDialog.Normal);
                                        passcodeDlg.url = url;
                                        if (passcodeDlg.ShowDialog(parrent) == DialogResult.OK)
                                        {
                                            return ProcessDownload(response.ResponseUri.AbsoluteUri, passcodeDlg.cert_id, passcodeDlg.cert_pass, out downloadStatus, out outUrl, out outUserName, out outPassword);
                                        }
                                        else
                                        {
                                            IsCancelAuthentical = true;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        return ProcessDownload(response.ResponseUri.AbsoluteUri, userName, password, out downloadStatus, out outUrl, out outUserName, out outPassword);
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                            {
                                // For a 407, the proxy credentials go into ProxySetting, and into
                                // the proxy INI file when the user chooses to save them, and the
                                // same URL is downloaded again. Cancelling returns false with
                                // status False.
                                DlgInputPasscode passcodeDlg = new DlgInputPasscode(parrent, DlgInputPasscode.TypeInputDialog.Proxy);
                                if (passcodeDlg.ShowDialog(parrent) == DialogResult.OK)
                                {
                                    ProxySetting.PassProxyUserName = passcodeDlg.cert_id;
                                    ProxySetting.PassProxyPassword = passcodeDlg.cert_pass;

                                    if (passcodeDlg.cert_bSavePass)
                                    {
                                        IniFileHandle pIniFileHandle = new IniFileHandle(AppSetting.gProxySettingFilePath);
                                        pIniFileHandle.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyUsername, passcodeDlg.cert_id);
                                        pIniFileHandle.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyPassword, passcodeDlg.cert_pass);
                                    }
                                    return ProcessDownload(url, userName, password, out downloadStatus, out outUrl, out outUserName, out outPassword);
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                // Any other HTTP status is reported and rethrown unchanged to
                                // ProcessRequest.
                                UnknownExceptionHandle(MethodBase.GetCurrentMethod().Name, e, url);
                                throw e;
                            }
                        }
                        else
                        {
                            UnknownExceptionHandle(MethodBase.GetCurrentMethod().Name, e, url);
                            throw e;
                        }
                    }
                    else
                    {
                        UnknownExceptionHandle(MethodBase.GetCurrentMethod().Name, e, url);
                        throw e;
                    }
                }

                // Reached only on success; every failure path in the catch block either returns or
                // throws.
                return isSuccessfull;
            }

        }

        /// <summary>
        /// Can be called from another thread while ProcessDownload waits. Setting UserCanceled
        /// marks a user cancel, so it can be told apart from a watchdog cancel by TimerProc, which
        /// leaves UserCanceled unchanged.
        /// </summary>
        public override void CancelDownload()
        {
            if (webClient != null)
            {
                webClient.CancelAsync();
                webClient.UserCanceled = true;
            }
        }
    }
}
