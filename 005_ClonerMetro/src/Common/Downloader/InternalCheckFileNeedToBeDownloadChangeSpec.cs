/*
 * Decides whether the file saved at folderPath/fileName must be fetched again. It asks the server
 * about the URL and compares the response's Last-Modified time with the local file's last write
 * time. ProcessRequest delegates to IsNeedToDownLoad and, on a true result, records the final URL
 * and credentials with ServersConnected. IsNeedToDownLoad follows redirects, prompts for printer
 * or proxy credentials, or asks for another HTTP port, each time by calling itself again with the
 * new URL, port or credentials. While a request is pending, a 3-second timer runs TimerCancel,
 * which aborts the shared req when RmPrinter.rmPrinterFlag is set.
 */
namespace ClonerMetro.Common.Downloader
{
    using ClonerMetro.Common.CommandFile;
    using ClonerMetro.Common.Downloader;
    using ClonerMetro.Common.Extension;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Class implements checking file status before downloading.
    /// </summary>
    [DesignerCategory("Code")]
    public class InternalCheckFileNeedToBeDownloadChangeSpec : BaseDownloadChain
    {
        /// <summary>
        /// Folder and file name of the local copy; IsNeedToDownLoad combines them to find the file
        /// whose date is compared with the server's.
        /// </summary>
        private string folderPath;
        private string fileName;

        /// <summary>
        /// The request currently in flight, kept in a field so the timer callback TimerCancel can
        /// abort it from another thread; IsNeedToDownLoad sets it to null when it starts and again
        /// when an attempt finishes or fails.
        /// </summary>
        public WebRequest req;
        
        /// <summary>
        /// Initializes a new instance of the class <see cref="InternalCheckFileNeedToBeDownload"/>.
        /// </summary>
        /// <param name="folderPath">Path to location will be saved any downloaded files.</param>
        /// <param name="fileName">The file name will be downloaded.</param>
        public InternalCheckFileNeedToBeDownloadChangeSpec(string folderPath, string fileName)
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
            // lock(this) serializes checks on one instance; Monitor locks are reentrant, so the
            // recursive IsNeedToDownLoad calls take the same lock again on the same thread without
            // blocking.
            lock (this)
            {
                try
                {
                    bool success = false;
                    // The out values come from the last recursive attempt, so after a redirect or
                    // a credential prompt they hold the final URL and the credentials the user
                    // typed in, not the ones passed in.
                    success = IsNeedToDownLoad(url, userName, password, out currentStepStatus, out outUrl, out outUserName, out outPassword);
                    if (success)
                    {
                        // Only a positive result is recorded; a false result, such as no download
                        // needed or a cancelled prompt, leaves ServersConnected unchanged.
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
        /// Timer callback, run on a thread-pool thread every 3000 ms while a request is pending. It
        /// reads rmPrinterFlag under the lock on typeof(RmPrinter), the same lock
        /// InternalDownloadChangeSpec holds when it clears the flag.
        /// </summary>
        private void TimerCancel(object state)
        {
            lock (typeof(RmPrinter))
            {
                if (RmPrinter.rmPrinterFlag)
                {
                    if (req != null)
                    {
                        // Aborting makes the pending response call end in an exception inside the
                        // inner try block, which is then handled by the inner catch below.
                        req.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the file has to be downloaded. The outputs start as the inputs, and
        /// any recursive call overwrites them and supplies the value returned.
        /// </summary>
        private bool IsNeedToDownLoad(string url, string userName, string password, out DownloadResult isNeedToDownloadStatus, out string outUrl, out string outUserName, out string outPassword)
        {
            lock (this)
            {
                // Created with no due time, so it does not fire until Change is called once a
                // request exists; every call, including each recursive one, has its own timer.
                System.Threading.Timer timer_check = new System.Threading.Timer(new TimerCallback(TimerCancel));
                req = null;

                bool isNeedToDownLoad = false;
                isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;

                //set out value
                outUrl = url;
                outUserName = userName;
                outPassword = password;

                ICredentials credential = null;
                // A NetworkCredential is built only when the user name or the password is
                // non-empty; when both are empty, null is passed on.
                if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                {
                    credential = new NetworkCredential(userName, password);
                }

                string filePath = Path.Combine(folderPath, fileName);
                // For a missing file this returns a fixed early date instead of throwing; the
                // value is used only after File.Exists succeeds below.
                DateTime downloadedFileDate = File.GetLastWriteTime(filePath);

                try
                {
                    // Downloading is the default: a missing local file skips the server query
                    // entirely and returns true with FileNeedToBeDownload.
                    isNeedToDownLoad = true;
                    isNeedToDownloadStatus = DownloadResult.FileNeedToBeDownload;

                    if (File.Exists(filePath))
                    {
                        GetHttpWebRequest getWebRequest = new GetHttpWebRequest(url, credential, defaultUserAgent, defaultProxy);
                        getWebRequest.TimeoutType = timeoutType;
                        req = getWebRequest.ResultHttpWebRequest;
                        ((HttpWebRequest)req).ServerCertificateValidationCallback = CertificateValidation;

                        // Starts polling immediately and then every 3000 ms, so an abort requested
                        // through rmPrinterFlag takes effect within about three seconds.
                        timer_check.Change(0, 3000);

                        try
                        {
                            using (HttpWebResponse hrep = req.BetterGetResponse() as HttpWebResponse)
                            {
                                // Codes 300 to 307 are the redirect range; a Location header
                                // restarts the whole check at the new URL with the same
                                // credentials.
                                if (((int)hrep.StatusCode) >= ((int)HttpStatusCode.MultipleChoices)
                                    && ((int)hrep.StatusCode) <= ((int)HttpStatusCode.TemporaryRedirect))
                                {
                                    string newLocation = hrep.Headers["Location"];
                                    if (!string.IsNullOrEmpty(newLocation))
                                    {
                                        return IsNeedToDownLoad(newLocation, userName, password, out isNeedToDownloadStatus, out outUrl, out outUserName, out outPassword);
                                    }
                                    else
                                    {
                                        isNeedToDownLoad = false;
                                        isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                                    }
                                }
                                else if (
                                    hrep.StatusCode == HttpStatusCode.Unauthorized
                                    || hrep.StatusCode == HttpStatusCode.Forbidden
                                    )
                                {
                                    // Only printer servers get a credential prompt. For other
                                    // server types, a 401 or 403 means no download, and the date
                                    // comparison below can only keep it false.
                                    if (serverType == ServerType.Printer)
                                    {
                                        // When the response came from the requested URL, the user
                                        // is asked for an ID and password. When it came from a
                                        // different URI, the check is first repeated there with
                                        // the current credentials.
                                        if (hrep.ResponseUri.AbsoluteUri == url)
                                        {
                                            //get ID and Password
                                            DlgInputPasscode passcodeDlg = new DlgInputPasscode(parrent, DlgInputPasscode.TypeInputDialog.Normal);
                                            passcodeDlg.url = url;
                                            IsCancelAuthentical = false;
                                            if (passcodeDlg.ShowDialog(parrent) == DialogResult.OK)
                                            {
                                                return IsNeedToDownLoad(hrep.ResponseUri.AbsoluteUri, passcodeDlg.cert_id, passcodeDlg.cert_pass, out isNeedToDownloadStatus, out outUrl, out outUserName, out outPassword);
                                            }
                                            else
                                            {
                                                // Cancelling the prompt returns false with the
                                                // status left at FileNeedToBeDownload.
                                                // IsCancelAuthentical, reset before the dialog
                                                // opened, now marks that the user gave up.
                                                IsCancelAuthentical = true;
                                                return false;
                                            }
                                        }
                                        else
                                        {
                                            return IsNeedToDownLoad(hrep.ResponseUri.AbsoluteUri, userName, password, out isNeedToDownloadStatus, out outUrl, out outUserName, out outPassword);
                                        }
                                    }
                                    else
                                    {
                                        isNeedToDownLoad = false;
                                        isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                                    }
                                }
                                else if (hrep.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                                {
                                    // A 407 asks for proxy credentials. They are stored in
                                    // ProxySetting, and also in the proxy INI file when the user
                                    // ticks save, before the same URL is checked again.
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
                                        return IsNeedToDownLoad(url, userName, password, out isNeedToDownloadStatus, out outUrl, out outUserName, out outPassword);
                                    }
                                    else
                                    {
                                        isNeedToDownLoad = false;
                                        isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                                    }
                                }
                                else if (hrep.StatusCode == HttpStatusCode.NotFound)
                                {
                                    // A 404 means the server has nothing to fetch, so the local
                                    // copy is kept.
                                    isNeedToDownLoad = false;
                                    isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                                }

                                // Runs for any status not returned above, including 200. Example:
                                // local file written at 10:00 and server Last-Modified at 09:00
                                // gives Compare > 0, so there is no download. Equal times or a
                                // newer server copy keep the result true. LastModified falls back
                                // to the current time when the header is missing, which makes the
                                // local file older.
                                if (DateTime.Compare(downloadedFileDate, hrep.LastModified) > 0)
                                {
                                    isNeedToDownLoad = false;
                                    isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                                }
                            }
                        }
                        catch (Exception e1)
                        {
                            e1.ToString();
                            // Any failure while building or sending the request, including an
                            // abort by TimerCancel, ends here. The user may enter another port,
                            // and the check restarts at the URL rebuilt with that port.
                            DlgSetHttpPort dlg = new DlgSetHttpPort(parrent, DlgSetHttpPort.TypeInputDialog.Normal);
                            dlg.url = url;
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                UriBuilder uBuilder = new UriBuilder(url);
                                // Int32.Parse throws on non-numeric input; that exception leaves
                                // this catch and reaches the outer one.
                                uBuilder.Port = Int32.Parse(dlg.cert_port);
                                return IsNeedToDownLoad(uBuilder.ToString(), userName, password, out isNeedToDownloadStatus, out outUrl, out outUserName, out outPassword);
                            }
                            else
                            {
                                // Declining the port dialog reports the printer as disconnected
                                // and asks the application to quit.
                                MainForm.DisplayMessage(APP_ERROR.APP_MSG_PRINTER_DISCONNECT, false);
                                MainForm.QuitApp();
                            }
                        }
                    }

                    // Normal end of an attempt: stops the polling timer and clears req before the
                    // result is logged and returned.
                    timer_check.Dispose();
                    req = null;

                    Trace.WriteLine(
                        MethodBase.GetCurrentMethod().Name + "->" + url + "->" + "IS NEED TO DOWNLOAD : " + isNeedToDownLoad);

                    return isNeedToDownLoad;
                }
                catch (Exception exp)
                {
                    // Failure path: the timer is stopped and req is cleared before the error is
                    // logged, passed to UnknownExceptionHandle and rethrown to ProcessRequest.
                    timer_check.Dispose();
                    req = null;
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + " : " + exp.Message);
                    UnknownExceptionHandle(MethodBase.GetCurrentMethod().Name, exp, url);
                    throw exp;
                }
            }
        }

        /// <summary>
        /// No-op; an in-flight request is aborted only through rmPrinterFlag and TimerCancel.
        /// </summary>
        public override void CancelDownload()
        {
        }
    }
}
