/*
 * Lets a user view and change a device's SMTP and POP3 e-mail settings by exchanging PJL commands
 * with it over USB or the network through NativeMethods. On construction a background thread
 * checks the connection and reads all settings in one batched query. The replies arrive through a
 * native callback into pjlData and are picked out by command text into the PrinterInfo held in
 * printer, which the UI thread then shows through the EmailSettingData object bound to the
 * controls. Editing fills a form, validates it, may ask for the panel-lock password, and builds
 * one combined PJL write with Blowfish-encrypted, Base64-encoded credentials. A second thread
 * sends that write, reads everything back, compares it with the snapshot in printerBeforeSend and
 * reports the outcome through EventFinishSendCommand, whose handler returns to the UI thread.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VELMEREN.Common;
using VELMEREN.Entity;

#endregion

namespace VELMEREN.View
{
    /// <summary>
    ///     Interaction logic for EmailSettings.xaml
    /// </summary>
    public partial class EmailSettings : UserControl
    {
        /// <summary>
        /// Signature of EventFinishSendCommand; the flag is true when every non-empty value that
        /// was sent matched what the device returned afterwards, and false on a mismatch or when
        /// the comparison throws.
        /// </summary>
        public delegate void FinishSendCommand(bool finsh);

        /// <summary>
        /// Written to the log in place of the value at every point where a password is logged.
        /// </summary>
        private const string PasswordMask = "******";

        private readonly AppSettings m_AppSeting;
        /// <summary>
        /// Shared binding source: SetDataContext hands this one instance to the grids and inputs,
        /// so most view state is changed by setting its properties rather than the controls.
        /// </summary>
        private readonly EmailSettingData emailSetting = new EmailSettingData();
        /// <summary>
        /// Native result callbacks are kept in fields so the delegates stay reachable while native
        /// code may call them; a delegate passed to native code and referenced only by a local can
        /// be collected by the garbage collector.
        /// </summary>
        private NativeMethods.dlGetResultCommandNetwork cbResultCommandNetwork;
        private NativeMethods.dlGetResultCommandUSB cbResultCommandUSB;
        /// <summary>
        /// Starts at 1 so cbx_send_authen_SelectionChanged ignores the first selection change it
        /// receives and reacts to each later one.
        /// </summary>
        private int count = 1;
        /// <summary>
        /// Culture string read from the host as CurrentLanguage; CheckCountry overwrites it with
        /// only the part after '-'.
        /// </summary>
        private string m_country = string.Empty;
        private InitSetting m_init = new InitSetting();
        /// <summary>
        /// Settings as last read from the device; GetPrinterInformation replaces the whole object
        /// on each read, including the read on the send thread.
        /// </summary>
        private PrinterInfo printer;
        /// <summary>
        /// Values the user just sent, kept in plain text so isSendComplete can compare them with
        /// what the device reports afterwards.
        /// </summary>
        private PrinterInfo printerBeforeSend;
        /// <summary>
        /// Cipher used by both Encode and Decode for user names and passwords exchanged with the
        /// device, with the same key in both directions.
        /// </summary>
        private BlowFish blowFish = new BlowFish(Constant.KeyBlowFish);
        /// <summary>
        /// One-shot flag: the edit click sets it so that the user-name change caused by loading
        /// stored values does not run AutoFill; tbx_username_TextChanged clears it on the next
        /// change.
        /// </summary>
        private bool skipAutoFill;

        public event FinishSendCommand EventFinishSendCommand;

        private DlgAlertSending dlgSending;
        /// <summary>
        /// Connection target passed to every native send call; built in the constructor from the
        /// host's PrinterIPaddress value.
        /// </summary>
        private readonly StringBuilder port;
        /// <summary>
        /// Region group used by AutoFill to choose a security type; computed in InitNoSetup.
        /// </summary>
        private COUNTRY m_Group;
        private Window windowOwner;
        private double width;

        private readonly Plugin m_plugin;

        /// <summary>
        /// Selects the transport: "USB" and "NetWork" are handled; any other value makes sends
        /// return nothing and isConnected report true.
        /// </summary>
        private string modeConnect = string.Empty;
        private readonly string printerName = string.Empty;
        /// <summary>
        /// Replies of the last batched query, one entry per command notice with its data lines;
        /// rebuilt by SendCommandsPjls and filled by onGetResultCommand.
        /// </summary>
        private List<PJLDATA> pjlData = new List<PJLDATA>();

        public EmailSettings(Plugin plugin)
        {
            // Any exception is only logged, leaving the fields assigned after the failing step at
            // their defaults and the background read not started.
            try
            {
                // Must run first, since every later step touches named controls it creates.
                InitializeComponent();
                // Applies localized text through Utils.MultiLanguage; the returned flag is not
                // used here.
                Initialize();
                m_init.GetAppConfig();

                m_AppSeting = AppSettings.CreateInstance();

                LogCtrl.ClearOldLog();
                LogCtrl.WritelogInfo("Plugin Email Start");
                m_plugin = plugin;
                IDS_PRT_OVERVIEW_INFO_SMTP.ToolTip = LocalizeHelper.Content("IDS_PRT_OVERVIEW_INFO_SMTP");
                IDS_PRT_OVERVIEW_INFO_PORT.ToolTip = LocalizeHelper.Content("IDS_PRT_OVERVIEW_INFO_PORT");
                IDS_PRT_OVERVIEW_INFO_SECU_TYPE.ToolTip =
                LocalizeHelper.Content("IDS_PRT_OVERVIEW_INFO_SECU_TYPE");
                IDS_PRT_OVERVIEW_INFO_EMAIL_AUTHEN.ToolTip =
                    LocalizeHelper.Content("IDS_PRT_OVERVIEW_INFO_EMAIL_AUTHEN");
                IDS_PRT_OVERVIEW_INFO_POP3_MAIL.ToolTip =
                    LocalizeHelper.Content("IDS_PRT_OVERVIEW_INFO_POP3_MAIL");
                IDS_PRT_OVERVIEW_INFO_POP3_PORT.ToolTip =
                    LocalizeHelper.Content("IDS_PRT_OVERVIEW_INFO_POP3_PORT");
                SetDataContext();
                // The edit link stays hidden until DisplayInfo has device values to show and makes
                // it visible.
                this.IDS_EMAIL_INFO_EDIT_SETTING.Visibility = Visibility.Collapsed;
                this.emailSetting.IsVisibleLink = Visibility.Collapsed;
                ShowInfoPop3(Visibility.Collapsed);
                // Subscribed before any send can start; the send thread raises the event only when
                // it has a subscriber.
                EventFinishSendCommand += EmailSettings_EventFinishSendCommand;

                // Each host value is element 0 of the array returned for its key, cast directly; a
                // value of another type makes the cast throw and lands in the catch.
                modeConnect = (string) m_plugin.DPHBase.GetObjectsFromBase("ModeConnect")[0];
                printerName = (string) m_plugin.DPHBase.GetObjectsFromBase("PrinterName")[0];
                string strPortValue = (string) m_plugin.DPHBase.GetObjectsFromBase("PrinterIPaddress")[0];
                width = (double) m_plugin.DPHBase.GetObjectsFromBase("Width")[0];
                m_country = m_plugin.DPHBase.GetObjectsFromBase("CurrentLanguage")[0].ToString();
                // The native send calls receive the address as a StringBuilder, so it is wrapped
                // once here and reused for every call.
                port = new StringBuilder(strPortValue);

                // Started last, after modeConnect, printerName and port are set, because CheckPJL
                // uses all three; device I/O runs off the UI thread so construction does not wait
                // for it.
                new Thread(CheckPJL) {Name = "ThreadCheckPJL"}.Start();
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Runs on ThreadCheckPJL. If the device cannot be reached it posts InitNoSetup to the
        /// dispatcher, because controls belong to the UI thread, and shows an empty edit form;
        /// otherwise SetDefaultValue reads the settings on this thread and posts only the display
        /// step.
        /// </summary>
        private void CheckPJL()
        {
            if (!CheckSendPjlCommand())
            {
                Dispatcher.BeginInvoke(new ThreadStart(InitNoSetup));
                // Set on the bound object from the background thread; the form fields are enabled
                // although nothing was read from the device.
                this.emailSetting.IsEnableEmail = true;
                return;
            }
            SetDefaultValue();
        }

        /// <summary>
        /// Raised on the send thread, so all UI work is posted to the dispatcher. On success the
        /// info view is refreshed from the values just read back and Send and Discard are hidden;
        /// on failure the edit form stays as it is and a send-failed message is shown. Both paths
        /// close the sending dialog and re-enable Send, undoing the disable in
        /// btn_SendToPrinter_Click.
        /// </summary>
        private void EmailSettings_EventFinishSendCommand(bool finsh)
        {
            Dispatcher.BeginInvoke(new ThreadStart(()=>
                {
                    if (finsh)
                    {
                        DisplayInfo();
                        if (dlgSending != null)
                        {
                            dlgSending.CloseFromParent();
                        }
                        this.emailSetting.IsVisibleBtnDiscard = Visibility.Collapsed;
                        this.emailSetting.IsVisibleBtnSend = Visibility.Collapsed;
                        this.emailSetting.IsEnablebtnSend = true;
                    }
                    else
                    {
                        if (dlgSending != null)
                        {
                            dlgSending.CloseFromParent();
                        }

                        // Owner window and width are fetched from the host each time, so the
                        // message uses the host's current values.
                        windowOwner = (Window) m_plugin.DPHBase.GetObjectsFromBase("MainWindow")[0];
                        width = (double) m_plugin.DPHBase.GetObjectsFromBase("Width")[0];
                        MessageUtils.ShowMessage(windowOwner, width, MessageUtils.MessageType.OK,
                            MessageID.MSG_SEND_NOT_SUCCESS);
                        this.emailSetting.IsEnablebtnSend = true;
                    }
                }));
        }

        /// <summary>
        /// Turns a hex string into bytes, two characters per byte: "0A1F" gives {0x0A, 0x1F}. The
        /// length must be even; for "0A1" the array gets one slot and Substring(2, 2) throws
        /// ArgumentOutOfRangeException. Non-hex characters make Convert.ToByte throw
        /// FormatException.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            int NumberChars = hex.Length;
            var bytes = new byte[NumberChars/2];

            for (int i = 0; i < NumberChars; i += 2)
            {
                bytes[i/2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// Applies localized strings to this control through Utils.MultiLanguage and passes its
        /// result through.
        /// </summary>
        public bool Initialize()
        {
            return Utils.MultiLanguage(this);
        }

        /// <summary>
        /// Gives the grids and each input and button the same emailSetting instance as data
        /// context, so bindings in both the info and edit views read and write one object; an
        /// exception is only logged.
        /// </summary>
        private void SetDataContext()
        {
            try
            {
                this.Grid_Info.DataContext = this.emailSetting;
                this.Grid_Edit.DataContext = this.emailSetting;

                //grid info
                this.tbl_username.DataContext = this.emailSetting;
                this.tbl_smtpservername.DataContext = this.emailSetting;
                this.tbl_port.DataContext = this.emailSetting;
                this.tbl_name.DataContext = this.emailSetting;
                this.tbl_securitytype.DataContext = this.emailSetting;

                //grid edit
                this.tbx_username.DataContext = this.emailSetting;
                this.tbx_password.DataContext = this.emailSetting;
                this.tbx_confirm_password.DataContext = this.emailSetting;
                this.tbx_smtpservername.DataContext = this.emailSetting;
                this.tbx_Reply_address.DataContext = this.emailSetting;
                this.tbx_port.DataContext = this.emailSetting;
                this.tbx_EmailSend.DataContext = this.emailSetting;
                this.tbx_secutityType.DataContext = this.emailSetting;
                this.tbx_pop3servername.DataContext = this.emailSetting;
                this.tbx_pop3_port.DataContext = this.emailSetting;
                this.btn_SendToPrinter.DataContext = this.emailSetting;
                this.btn_discardChange.DataContext = this.emailSetting;

                this.Grid_EMAIL_SETUP_SERVER.DataContext = this.emailSetting;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Reads all e-mail settings from the device in one batched query and copies them into a
        /// fresh PrinterInfo stored in printer. SendCommandsPjls fills pjlData through the native
        /// callback, and each GetValue then finds the reply by command text, so the replies must be
        /// present when that call returns. User names and passwords come back encrypted and go
        /// through Decode; other values are used as received. A setting with no reply becomes an
        /// empty string.
        /// </summary>
        private PrinterInfo GetPrinterInformation()
        {
            // Replaced before the query, so code reading printer while the read is running sees a
            // new object whose values are not yet filled.
            this.printer = new PrinterInfo();

            // The order here only sets the order in the request; values are looked up by command
            // text, not by position.
            var lstCommand = new List<string>
                                 {
                                     Constant.SELECT_IWASMTP_SERVER_NAME,
                                     Constant.SELECT_IWASMTP_PORT_NUM,
                                     Constant.SELECT_IWASMTP_AUTH,
                                     Constant.SELECT_IWASMTP_USERNAME,
                                     Constant.SELECT_IWASMTP_PASSWD,
                                     Constant.SELECT_IWAPOP3_SERVER_NAME,
                                     Constant.SELECT_IWAPOP3_PORT_NUM,
                                     Constant.SELECT_IWAPOP3_USERNAME,
                                     Constant.SELECT_IWAPOP3_PASSWD,
                                     Constant.SELECT_IWASMTP_FROM_MADRS,
                                     Constant.SELECT_IWASMTP_SSL
                                 };

            SendCommandsPjls(lstCommand);

            this.printer.SMTPGateway = GetValue(Constant.SELECT_IWASMTP_SERVER_NAME);
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_1,
                                               this.printer.SMTPGateway ?? string.Empty));

            this.printer.SMTPPortNumber = GetValue(Constant.SELECT_IWASMTP_PORT_NUM);
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_2,
                                               this.printer.SMTPPortNumber ?? string.Empty));

            this.printer.Authentication = GetValue(Constant.SELECT_IWASMTP_AUTH);
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_3,
                                               this.printer.Authentication ?? string.Empty));

            // User names are stored encrypted on the device and decoded here; a value that cannot
            // be decoded ends up as an empty string.
            string strUsername = GetValue(Constant.SELECT_IWASMTP_USERNAME);
            this.printer.SMTPLoginUser = Decode(strUsername);
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_4,
                                               this.printer.SMTPLoginUser ?? string.Empty));

            // Password values are logged only as the mask.
            string strPassword = GetValue(Constant.SELECT_IWASMTP_PASSWD);
            strPassword = Decode(strPassword);
            this.printer.SMTPLoginPassword = strPassword;
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_5, PasswordMask));

            //pop3
            this.printer.POP3ServerAddress = GetValue(Constant.SELECT_IWAPOP3_SERVER_NAME);
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_6,
                                               this.printer.POP3ServerAddress ?? string.Empty));

            this.printer.POP3PortNumber = GetValue(Constant.SELECT_IWAPOP3_PORT_NUM);
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_7,
                                               this.printer.POP3PortNumber ?? string.Empty));

            string strPOP3Name = GetValue(Constant.SELECT_IWAPOP3_USERNAME);
            strPOP3Name = Decode(strPOP3Name);
            this.printer.POP3UserName = strPOP3Name;
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_8,
                                               this.printer.POP3UserName ?? string.Empty));

            string strPOP3Password = GetValue(Constant.SELECT_IWAPOP3_PASSWD);
            strPOP3Password = Decode(strPOP3Password);
            this.printer.POP3UserPassword = strPOP3Password;
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_9, PasswordMask));

            // Reply address and security setting are read as plain text, without Decode.
            this.printer.ReplyAddress = GetValue(Constant.SELECT_IWASMTP_FROM_MADRS);
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_10,
                                               this.printer.ReplyAddress ?? string.Empty));

            this.printer.Communication = GetValue(Constant.SELECT_IWASMTP_SSL);
            LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFORMATION_11,
                                               this.printer.Communication ?? string.Empty));

            return this.printer;
        }

        /// <summary>
        /// Reverses Encode: Base64 text to bytes, Blowfish ECB decryption, then UTF-8 text cut at
        /// the first NUL. Errors are logged and give an empty string; malformed Base64 is logged in
        /// Base64Decode, which then hands back an empty array.
        /// </summary>
        private string Decode(string strBase64)
        {
            string strDecode = string.Empty;
            try
            {
                byte[] encodePassword = Base64Decode(strBase64);
                // Blowfish works on 8-byte blocks, so a byte count that is not a multiple of 8
                // skips decryption and yields an empty string: 12 decoded bytes leave remain 4.
                int remain = encodePassword.Length%8;
                if (remain == 0)
                {
                    strDecode = Encoding.UTF8.GetString(blowFish.Decrypt_ECB(encodePassword));
                    // GetBytes pads with zero bytes, so the decrypted text carries trailing NULs;
                    // everything from the first NUL on is dropped, and a value that itself
                    // contained NUL would be cut there too.
                    if (strDecode.Contains("\0"))
                    {
                        strDecode = strDecode.Remove(strDecode.IndexOf("\0", StringComparison.Ordinal));
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return strDecode;
        }

        /// <summary>
        /// Produces the Base64 form sent to the device: UTF-8 bytes zero-padded by GetBytes to
        /// whole 8-byte blocks, encrypted with Blowfish ECB, then Base64-encoded. Any exception is
        /// logged and yields an empty string.
        /// </summary>
        private string Encode(string strInput)
        {
            string strEncode = string.Empty;
            try
            {
                byte[] dataBuff = GetBytes(strInput);
                byte[] encodePassword = blowFish.Encrypt_ECB(dataBuff);
                strEncode = Base64Encode(encodePassword);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return strEncode;
        }

        /// <summary>
        /// Pads to the next multiple of 8 and adds at least one byte: 5 bytes become 8, 8 become
        /// 16, an empty string becomes 8 zero bytes. The new array is zero-filled, so the padding
        /// is NUL bytes that Decode later strips.
        /// </summary>
        private byte[] GetBytes(string str)
        {
            byte[] obj = Encoding.UTF8.GetBytes(str);
            byte[] buffer = new byte[obj.Length + (8 - obj.Length%8)];
            Buffer.BlockCopy(obj, 0, buffer, 0, obj.Length);
            return buffer;
        }

        /// <summary>
        /// Null or empty input returns the empty array without calling Convert.FromBase64String;
        /// malformed input is logged and also returns the empty array.
        /// </summary>
        private byte[] Base64Decode(string base64EncodedData)
        {
            byte[] decodedByteArray = new byte[0];
            try
            {
                if (string.IsNullOrEmpty(base64EncodedData))
                {
                    return decodedByteArray;
                }
                decodedByteArray = Convert.FromBase64String(base64EncodedData);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return decodedByteArray;
        }

        /// <summary>
        /// Convert.ToBase64String throws for a null array; that case is logged and gives an empty
        /// string.
        /// </summary>
        private string Base64Encode(byte[] encodeBlow)
        {
            string strEncode = string.Empty;
            try
            {
                strEncode = Convert.ToBase64String(encodeBlow);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return strEncode;
        }

        /// <summary>
        /// Returns the first data line recorded for the command in pjlData, or empty when the
        /// command has no data lines. A command with no entry at all makes the member access throw,
        /// which the catch logs before the empty string is returned. Matching is exact, so the text
        /// must equal the command text delivered through onGetResultCommand.
        /// </summary>
        private string GetValue(string command)
        {
            string value = string.Empty;
            try
            {
                if (pjlData.FirstOrDefault(x => x.command.Equals(command)).data.Count > 0)
                {
                    value = pjlData.FirstOrDefault(x => x.command.Equals(command)).data[0];
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return value;
        }

        /// <summary>
        /// The device read runs on the calling thread, which is the CheckPJL thread at start-up and
        /// the UI thread from the discard click; only DisplayInfo is posted to the dispatcher.
        /// </summary>
        private void SetDefaultValue()
        {
            GetPrinterInformation();

            Dispatcher.BeginInvoke(new ThreadStart(DisplayInfo));
        }

        /// <summary>
        /// Switches to the read-only view and fills it from printer: security type and
        /// authentication are turned into display text by SetValue, and the user name and password
        /// shown depend on the authentication kind. If server, port, security type or
        /// authentication is empty, the device counts as not set up and InitNoSetup replaces the
        /// view with the empty edit form.
        /// </summary>
        private void DisplayInfo()
        {
            try
            {
                this.emailSetting.VisibleGridInfo = Visibility.Visible;
                this.emailSetting.VisibleGridEdit = Visibility.Collapsed;
                ShowInfoPop3(Visibility.Collapsed);

                this.emailSetting.InfoSecurityType = SetValue(printer.Communication);
                this.emailSetting.InfoName = SetValue(printer.Authentication);
                this.emailSetting.InfoAuthentication = printer.Authentication;
                this.emailSetting.InfoSMTPserverName = printer.SMTPGateway;
                this.emailSetting.InfoPort = printer.SMTPPortNumber;
                this.emailSetting.InfoReplyAddress = printer.ReplyAddress;
                this.emailSetting.IsVisibleLink = Visibility.Visible;
                // An INVALID authentication hides the password link, as there is no credential to
                // show.
                switch (CheckTypeEmail(printer.Authentication))
                {
                    case AUTHENTICATION.SMTP:
                        this.emailSetting.InfoUserName = printer.SMTPLoginUser;
                        this.emailSetting.InfoPassword = printer.SMTPLoginPassword;
                        break;
                    case AUTHENTICATION.POP3:
                        this.emailSetting.InfoUserName = printer.POP3UserName;
                        this.emailSetting.InfoPassword = printer.POP3UserPassword;
                        ShowInfoPop3(Visibility.Visible);
                        this.tbl_pop3_mailserver.Text = printer.POP3ServerAddress;
                        this.tbl_pop3_port.Text = printer.POP3PortNumber;
                        break;
                    case AUTHENTICATION.INVALID:
                        this.emailSetting.InfoUserName = string.Empty;
                        this.emailSetting.InfoPassword = string.Empty;
                        this.emailSetting.IsVisibleLink = Visibility.Collapsed;
                        break;
                }
                // Resets both combo boxes of the edit form to their first entry.
                this.tbx_EmailSend.SelectedIndex = 0;
                this.tbx_secutityType.SelectedIndex = 0;
                IDS_EMAIL_INFO_EDIT_SETTING.Visibility = Visibility.Visible;
                // Checked after the info view is filled, so a partly configured device briefly
                // gets its values assigned before the edit form takes over.
                if (string.IsNullOrEmpty(printer.SMTPGateway) || string.IsNullOrEmpty(printer.SMTPPortNumber) ||
                    string.IsNullOrEmpty(printer.Communication) || string.IsNullOrEmpty(printer.Authentication))
                {
                    InitNoSetup();
                    this.emailSetting.IsEnableEmail = true;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// POP3 server and port lines in the info view apply only to POP3 authentication, so
        /// DisplayInfo hides them first and shows them in the POP3 case.
        /// </summary>
        private void ShowInfoPop3(Visibility visible)
        {
            this.tbl_pop3_mailserver.Visibility = visible;
            this.tbl_pop3_port.Visibility = visible;
            this.MSG_EMAIL_POP3_PORT.Visibility = visible;
            this.MSG_EMAIL_POP3_MAILSERVER.Visibility = visible;
        }

        /// <summary>
        /// Prepares the form for a device with no usable settings: clears credentials and reply
        /// address both in the bound object and in the password and reply boxes, which are set
        /// directly, and shows the edit grid with Send visible but disabled.
        /// </summary>
        private void InitNoSetup()
        {
            this.emailSetting.UserName = string.Empty;
            this.emailSetting.Password = string.Empty;
            this.tbx_password.Password = string.Empty;
            this.tbx_confirm_password.Password = string.Empty;
            this.emailSetting.EditReplyAddress = string.Empty;
            this.emailSetting.InfoReplyAddress = string.Empty;
            this.tbx_Reply_address.Text = string.Empty;

            this.emailSetting.VisibleGridInfo = Visibility.Collapsed;
            this.emailSetting.VisibleGridEdit = Visibility.Visible;
            // The server section stays hidden until AutoFill reveals it after a user name is
            // typed.
            this.emailSetting.IsVisibleGrid_EMAIL = Visibility.Collapsed;
            this.emailSetting.IsVisibleBtnDiscard = Visibility.Collapsed;
            this.emailSetting.IsVisibleBtnSend = Visibility.Visible;
            this.emailSetting.IsEnablebtnSend = false;
            this.emailSetting.VisibleIconError = Visibility.Collapsed;

            // Computed here so AutoFill has a region group when the user starts typing.
            m_Group = CheckCountry();
        }

        /// <summary>
        /// Two-way lookup between device codes (Constant.X) and display values (Constant.X_VALUE)
        /// for authentication and security settings: a code yields its display value and a display
        /// value yields its code. Branches are tried in order, so the first matching one wins.
        /// Unknown text returns an empty string; null input throws on value.Equals.
        /// </summary>
        private string SetValue(string value)
        {
            string convertValue = string.Empty;
            if (value.Equals(Constant.INVALID))
            {
                convertValue = Constant.INVALID_VALUE;
            }
            else if (value.Equals(Constant.POP_PLAIN))
            {
                convertValue = Constant.POP_PLAIN_VALUE;
            }
            else if (value.Equals(Constant.POP_APOP))
            {
                convertValue = Constant.POP_APOP_VALUE;
            }
            else if (value.Equals(Constant.SMTP_PLAIN))
            {
                convertValue = Constant.SMTP_PLAIN_VALUE;
            }
            else if (value.Equals(Constant.SMTP_LOGIN))
            {
                convertValue = Constant.SMTP_LOGIN_VALUE;
            }
            else if (value.Equals(Constant.SMTP_CRAM))
            {
                convertValue = Constant.SMTP_CRAM_VALUE;
            }
            else if (value.Equals(Constant.SMTP_AUTO))
            {
                convertValue = Constant.SMTP_AUTO_VALUE;
            }
            else if (value.Equals(Constant.INVALID_VALUE))
            {
                convertValue = Constant.INVALID;
            }
            else if (value.Equals(Constant.POP_PLAIN_VALUE))
            {
                convertValue = Constant.POP_PLAIN;
            }
            else if (value.Equals(Constant.POP_APOP_VALUE))
            {
                convertValue = Constant.POP_APOP;
            }
            else if (value.Equals(Constant.SMTP_PLAIN_VALUE))
            {
                convertValue = Constant.SMTP_PLAIN;
            }
            else if (value.Equals(Constant.SMTP_LOGIN_VALUE))
            {
                convertValue = Constant.SMTP_LOGIN;
            }
            else if (value.Equals(Constant.SMTP_CRAM_VALUE))
            {
                convertValue = Constant.SMTP_CRAM;
            }
            else if (value.Equals(Constant.SMTP_AUTO_VALUE))
            {
                convertValue = Constant.SMTP_AUTO;
            }
            else if (value.Equals(Constant.DISABLE))
            {
                convertValue = Constant.DISABLE_VALUE;
            }
            else if (value.Equals(Constant.STARTTLS_IF_AVAI))
            {
                convertValue = Constant.STARTTLS_IF_AVAI_VALUE;
            }
            else if (value.Equals(Constant.STARTTLS))
            {
                convertValue = Constant.STARTTLS_VALUE;
            }
            else if (value.Equals(Constant.SSL))
            {
                convertValue = Constant.SSL_VALUE;
            }
            else if (value.Equals(Constant.DISABLE_VALUE))
            {
                convertValue = Constant.DISABLE;
            }
            else if (value.Equals(Constant.STARTTLS_IF_AVAI_VALUE))
            {
                convertValue = Constant.STARTTLS_IF_AVAI;
            }
            else if (value.Equals(Constant.STARTTLS_VALUE))
            {
                convertValue = Constant.STARTTLS;
            }
            else if (value.Equals(Constant.SSL_VALUE))
            {
                convertValue = Constant.SSL;
            }
            return convertValue;
        }

        /// <summary>
        /// Guesses SMTP settings from the typed user name, which the caller trims and lower-cases.
        /// It reveals the server section and Discard and sets authentication to the display value
        /// of SMTP_AUTO. The domain constants are then tried in order with Contains, so the first
        /// one found anywhere in the name wins; each known domain sets server, port and a security
        /// type, which for some depends on m_Group.
        /// </summary>
        private void AutoFill(string userName)
        {
            try
            {
                this.emailSetting.IsVisibleGrid_EMAIL = Visibility.Visible;
                this.emailSetting.IsVisibleBtnDiscard = Visibility.Visible;
                // SetValue turns the SMTP_AUTO code into its display value, matching what the
                // authentication combo holds.
                this.emailSetting.EditAuthentication = SetValue(Constant.SMTP_AUTO);
                if (userName.Contains(Constant.DOMAIN_YAHOO))
                {
                    this.emailSetting.ServerName = Constant.SERVER_YAHOO;
                    this.emailSetting.Port = Constant.PORT_587;
                    // For a group not listed in the switch the security type keeps its previous
                    // value.
                    switch (m_Group)
                    {
                        case COUNTRY.EMEA:
                            this.emailSetting.EditSecurityType = Constant.STARTTLS;
                            break;
                        case COUNTRY.DAO:
                            this.emailSetting.EditSecurityType = Constant.SSL;
                            break;
                        case COUNTRY.AP:
                            this.emailSetting.EditSecurityType = Constant.SSL;
                            break;
                    }
                }
                else if (userName.Contains(Constant.DOMAIN_GMAIL))
                {
                    this.emailSetting.ServerName = Constant.SERVER_GMAIL;
                    this.emailSetting.Port = Constant.PORT_587;
                    switch (m_Group)
                    {
                        case COUNTRY.EMEA:
                            this.emailSetting.EditSecurityType = Constant.STARTTLS_IF_AVAI;
                            break;
                        case COUNTRY.DAO:
                            this.emailSetting.EditSecurityType = Constant.STARTTLS;
                            break;
                        case COUNTRY.AP:
                            this.emailSetting.EditSecurityType = Constant.STARTTLS;
                            break;
                    }
                }
                else if (userName.Contains(Constant.DOMAIN_OUTLOOK))
                {
                    this.emailSetting.ServerName = Constant.SERVER_OUTLOOK;
                    this.emailSetting.Port = Constant.PORT_587;
                    this.emailSetting.EditSecurityType = Constant.STARTTLS;
                }
                else if (userName.Contains(Constant.DOMAIN_LIVE))
                {
                    this.emailSetting.ServerName = Constant.SERVER_LIVE;
                    this.emailSetting.Port = Constant.PORT_25;
                    this.emailSetting.EditSecurityType = Constant.STARTTLS;
                }
                else
                {
                    if (userName.Contains("@"))
                    {
                        int pos = userName.IndexOf("@", StringComparison.Ordinal);
                        string strServerName = string.Empty;
                        if (userName.Length > pos + 1)
                        {
                            strServerName = "smtp." + userName.Substring(pos + 1);
                        }
                        this.emailSetting.ServerName = strServerName;
                    }
                    else
                    {
                        this.emailSetting.ServerName = string.Empty;
                    }
                    this.emailSetting.Port = Constant.PORT_587;
                    this.emailSetting.EditSecurityType = Constant.SSL;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Maps the host culture string to a region group. An empty string gives AP. The string is
        /// split at '-' and, when there are exactly two parts, the second is looked up: "en-US"
        /// becomes "US", which gives EMEA if found in lstEMEA, DAO if found in lstDAO, otherwise
        /// AP. Any other number of parts leaves an empty string to look up. Exceptions give AP.
        /// </summary>
        private COUNTRY CheckCountry()
        {
            try
            {
                if (string.IsNullOrEmpty(m_country))
                {
                    return COUNTRY.AP;
                }
                string[] arrCountry = m_country.Split('-');
                // m_country is overwritten with the region part, so a later call starts from that
                // shorter string rather than from the host value.
                m_country = arrCountry.Length == 2 ? m_country.Split('-')[1] : string.Empty;
                if (Constant.lstEMEA.Contains(m_country))
                {
                    return COUNTRY.EMEA;
                }
                return Constant.lstDAO.Contains(m_country) ? COUNTRY.DAO : COUNTRY.AP;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return COUNTRY.AP;
            }
        }

        /// <summary>
        /// Adjusts the edit form to an authentication code. POP3 and SMTP go straight to DisplayUI;
        /// anything else also clears every error border and the password icon before DisplayUI
        /// disables the credential fields. The argument must be a device code, because
        /// CheckTypeEmail compares against codes.
        /// </summary>
        private void CheckAuthen(string value)
        {
            try
            {
                AUTHENTICATION type = CheckTypeEmail(value);

                switch (type)
                {
                    case AUTHENTICATION.POP3:
                        DisplayUI(AUTHENTICATION.POP3);
                        break;
                    case AUTHENTICATION.SMTP:
                        DisplayUI(AUTHENTICATION.SMTP);
                        break;
                    default:
                        // The error resets repeat the ones at the top of ValidateInfo, so
                        // switching to INVALID leaves no red border from an earlier validation on
                        // fields that no longer apply.
                        this.emailSetting.UserNameError = Constant.BorderNormal;
                        this.emailSetting.EditReplyAddressError = Constant.BorderNormal;
                        this.emailSetting.PasswordError = Constant.BorderNormal;
                        this.emailSetting.VisibleIconError = Visibility.Collapsed;
                        this.emailSetting.ServerNameError = Constant.BorderNormal;
                        this.emailSetting.PortError = Constant.BorderNormal;
                        this.emailSetting.EditPop3NameError = Constant.BorderNormal;
                        this.emailSetting.EditPop3PortError = Constant.BorderNormal;
                        DisplayUI(AUTHENTICATION.INVALID);
                        break;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Classifies a device authentication code after trimming: POP_PLAIN or POP_APOP give POP3,
        /// INVALID gives INVALID, and any other non-empty text, including unknown codes, gives
        /// SMTP. Null or empty gives INVALID. Display values must be converted with SetValue first,
        /// otherwise they fall into the SMTP case unless they equal one of these codes.
        /// </summary>
        private AUTHENTICATION CheckTypeEmail(string value)
        {
            AUTHENTICATION type = AUTHENTICATION.INVALID;
            if (string.IsNullOrEmpty(value))
            {
                return type;
            }
            if (value.Trim().Equals(Constant.POP_PLAIN) || value.Trim().Equals(Constant.POP_APOP))
            {
                type = AUTHENTICATION.POP3;
            }
            else if (value.Trim().Equals(Constant.INVALID))
            {
                type = AUTHENTICATION.INVALID;
            }
            else
            {
                type = AUTHENTICATION.SMTP;
            }
            return type;
        }

        /// <summary>
        /// Enables the credential fields except for INVALID. Only POP3 makes the POP3 section
        /// visible; SMTP and INVALID both leave both sections collapsed.
        /// </summary>
        private void DisplayUI(AUTHENTICATION type)
        {
            this.emailSetting.IsEnableEmail = true;
            switch (type)
            {
                case AUTHENTICATION.POP3:
                    this.emailSetting.VisibleSMTP = Visibility.Collapsed;
                    this.emailSetting.VisiblePop3 = Visibility.Visible;
                    break;

                case AUTHENTICATION.SMTP:
                    this.emailSetting.VisiblePop3 = Visibility.Collapsed;
                    this.emailSetting.VisibleSMTP = Visibility.Collapsed;
                    break;

                default:
                    this.emailSetting.VisiblePop3 = Visibility.Collapsed;
                    this.emailSetting.VisibleSMTP = Visibility.Collapsed;
                    this.emailSetting.IsEnableEmail = false;
                    break;
            }
        }

        /// <summary>
        /// Handles authentication combo changes; whatever happens, the finally block recomputes
        /// whether Send may be enabled.
        /// </summary>
        private void cbx_send_authen_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The first call only advances count; from the second on, the chosen display value
                // is converted to a code and passed to CheckAuthen. e.AddedItems[0] throws if a
                // change adds no item, which is logged.
                if (count != 1)
                {
                    CheckAuthen(SetValue(e.AddedItems[0].ToString()));
                }
                count++;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            finally
            {
                this.emailSetting.IsEnablebtnSend = CheckShowbtnSend();
            }
        }

        /// <summary>
        /// Live feedback while typing passwords: the icon stays hidden until both boxes are
        /// non-empty, then shows IMG_SUCCESS if they are equal and IMG_ERROR otherwise. The
        /// comparison is exact, without trimming.
        /// </summary>
        private void ValidateEmail()
        {
            string passwordFirst = this.tbx_password.Password;
            string passwordEnd = this.tbx_confirm_password.Password;

            if (string.IsNullOrEmpty(passwordFirst) || string.IsNullOrEmpty(passwordEnd))
            {
                this.emailSetting.VisibleIconError = Visibility.Collapsed;
                return;
            }
            this.emailSetting.ImgPath = passwordFirst.Equals(passwordEnd) ? Constant.IMG_SUCCESS : Constant.IMG_ERROR;
            this.emailSetting.VisibleIconError = Visibility.Visible;
        }

        /// <summary>
        /// Switches from the info view to the edit form pre-filled from printer, returning without
        /// change if the device cannot be reached. Passwords are queried again one by one, then
        /// loaded into the bound object and both password boxes according to the authentication
        /// kind. CheckAuthen at the end decides which sections are shown and enabled.
        /// </summary>
        private void IDS_EMAIL_INFO_EDIT_SETTING_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!CheckSendPjlCommand())
                {
                    return;
                }
                // Set before UserName is assigned below, so the resulting text change keeps the
                // device's server, port and security type instead of replacing them with AutoFill
                // guesses.
                skipAutoFill = true;
                this.emailSetting.VisibleGridInfo = Visibility.Collapsed;
                this.emailSetting.VisibleGridEdit = Visibility.Visible;
                this.emailSetting.IsVisibleGrid_EMAIL = Visibility.Visible;
                this.emailSetting.IsVisibleBtnDiscard = Visibility.Visible;
                this.emailSetting.IsVisibleBtnSend = Visibility.Visible;
                this.emailSetting.ServerName = printer.SMTPGateway;
                this.emailSetting.Port = printer.SMTPPortNumber;
                this.emailSetting.EditSecurityType = SetValue(printer.Communication);
                this.emailSetting.EditAuthentication = SetValue(printer.Authentication);
                this.emailSetting.EditPop3Name = printer.POP3ServerAddress;
                this.emailSetting.EditPop3Port = printer.POP3PortNumber;

                // A single query that waits for its reply, decoded the same way as in
                // GetPrinterInformation; an empty or undecodable reply leaves an empty password.
                string strPassword = SendCommandPjl(Constant.SELECT_IWASMTP_PASSWD);
                printer.SMTPLoginPassword = Decode(strPassword);
                LogCtrl.WritelogError(
                    "EmailSettings.xaml/IDS_EMAIL_INFO_EDIT_SETTING_Click/ SMTPLoginPassword when click Edit: " +
                    PasswordMask);

                string strPOP3Password = SendCommandPjl(Constant.SELECT_IWAPOP3_PASSWD);
                printer.POP3UserPassword = Decode(strPOP3Password);
                LogCtrl.WritelogError(
                    "EmailSettings.xaml/IDS_EMAIL_INFO_EDIT_SETTING_Click/ POP3UserPassword when click Edit: " +
                    PasswordMask);

                this.emailSetting.infoAuthentication = printer.Authentication;
                switch (CheckTypeEmail(printer.Authentication))
                {
                    case AUTHENTICATION.SMTP:
                        this.emailSetting.UserName = printer.SMTPLoginUser;
                        this.emailSetting.Password = printer.SMTPLoginPassword;
                        this.tbx_password.Password = printer.SMTPLoginPassword;
                        this.tbx_confirm_password.Password = printer.SMTPLoginPassword;
                        break;
                    case AUTHENTICATION.POP3:
                        this.emailSetting.UserName = printer.POP3UserName;
                        this.emailSetting.Password = printer.POP3UserPassword;
                        this.tbx_password.Password = printer.POP3UserPassword;
                        this.tbx_confirm_password.Password = printer.POP3UserPassword;
                        break;
                    case AUTHENTICATION.INVALID:
                        this.emailSetting.UserName = string.Empty;
                        this.emailSetting.Password = string.Empty;
                        this.tbx_password.Password = string.Empty;
                        this.tbx_confirm_password.Password = string.Empty;
                        this.emailSetting.IsEnableEmail = false;
                        break;
                }
                // If the user-name change has reached its text box, its handler has copied the
                // user name into the reply box; setting the reply address afterwards keeps the
                // device's own value.
                this.tbx_Reply_address.Text = printer.ReplyAddress;
                CheckAuthen(printer.Authentication);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Send flow: ignore clicks while Send is disabled, check the connection, disable Send
        /// against repeat clicks, validate and stop on any visible red field, then ask the device
        /// whether the panel is locked. A locked panel requires the panel password before
        /// ShowMessageSending builds and sends the command. The validation and login exits
        /// re-enable Send, as does the catch; on the sending path the finish handler re-enables it.
        /// </summary>
        private void btn_SendToPrinter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.emailSetting.IsEnablebtnSend)
                {
                    return;
                }
                //check pjl command
                if (!CheckSendPjlCommand(true))
                {
                    return;
                }

                this.emailSetting.IsEnablebtnSend = false;
                // ValidateInfo only sets the bound error borders and CheckError reads them back
                // from the controls, so the two must run in this order.
                ValidateInfo();
                if (!CheckError())
                {
                    this.emailSetting.IsEnablebtnSend = true;
                    return;
                }
                string strPanelLock = SendCommandPjl(Constant.SELECT_PANEL_LOCK);
                LogCtrl.WritelogInfo(string.Format(LogMessage.SEND_TO_PRINTER_1, strPanelLock));
                if (strPanelLock.Equals(Constant.PANEL_LOCK_ON))
                {
                    // ShowMessageLogin shows the password dialog in every case; the value passed
                    // in is replaced by the entry.
                    if (ShowMessageLogin(Utils.passwordPrinter))
                    {
                        ShowMessageSending();
                    }
                    else this.emailSetting.IsEnablebtnSend = true;
                }
                else
                {
                    ShowMessageSending();
                }
            }
            catch (Exception exception)
            {
                this.emailSetting.IsEnablebtnSend = true;
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        ///     Check invalid data
        /// </summary>
        /// <returns></returns>
        private bool CheckError()
        {
            // Returns false if any visible control in the edit, server or POP3 grid has the red
            // border, comparing the brush's string form with Constant.BorderRed. Hidden controls
            // are skipped, so red borders on a collapsed section do not block sending. An
            // exception counts as invalid.
            try
            {
                List<Control> childrens = new List<Control>();
                childrens.AddRange(Grid_Edit_check.Children.OfType<Control>());
                childrens.AddRange(Grid_EMAIL_SETUP_SERVER.Children.OfType<Control>());
                childrens.AddRange(GRID_POP.Children.OfType<Control>());

                bool valid = true;
                foreach (var child in childrens)
                {
                    if (child.Visibility.Equals(Visibility.Visible) && child.BorderBrush.ToString().Equals(Constant.BorderRed))
                    {
                        valid = false;
                        break;
                    }
                }
                return valid;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Shows the panel-lock password dialog until the device accepts the entry or the user
        /// cancels. A rejected entry reopens the dialog with showError set, by recursion, so each
        /// retry adds a stack frame. Returns true only after CheckPasswordMatch has succeeded at
        /// some depth; cancel returns false.
        /// </summary>
        private bool ShowMessageLogin(string pwPrinter, bool showError = false)
        {
            try
            {
                windowOwner = (Window)m_plugin.DPHBase.GetObjectsFromBase("MainWindow")[0];
                width = (double)m_plugin.DPHBase.GetObjectsFromBase("Width")[0];
                var dlgLogin = new DlgPanelLockPassword(windowOwner, width, showError);
                dlgLogin.ShowDialog();
                if (dlgLogin.DialogResult != null && (bool)dlgLogin.DialogResult)
                {
                    // The entry gets "00" appended before it is encoded and checked, and the
                    // parameter is replaced by it.
                    pwPrinter = dlgLogin.PassWord + "00";
                }
                else return false;
                if (!CheckPasswordMatch(pwPrinter))
                {
                    if (!ShowMessageLogin(string.Empty, true))
                        return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Lets an AccessViolationException from the native encoder reach the catch below; on .NET
        /// Framework 4 and later such corrupted-state exceptions are not delivered to managed catch
        /// blocks without this attribute.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private bool CheckPasswordMatch(string pwPrinter)
        {
            // Encodes the password natively into a 260-byte buffer and sends the result in the
            // SELECT_PANEL_PASSWD query. A reply equal to PASSWD_MATCH stores the password in
            // Utils.passwordPrinter for later use; any other result clears it and returns false.
            try
            {
                string strPassword = string.Empty;
                var param = new byte[260];
                LogCtrl.WritelogInfo(string.Format(LogMessage.SHOW_MESSAGE_LOGIN_1,
                    PasswordMask));
                int ret = NativeMethods.XSPEnc32AndBase64Enc(pwPrinter, param);
                // ret is taken as the number of bytes written; a negative value or one above 260
                // makes GetString throw, which the catch turns into false.
                strPassword = Encoding.Default.GetString(param, 0, ret);
                LogCtrl.WritelogInfo(string.Format(LogMessage.SHOW_MESSAGE_LOGIN_2,
                    PasswordMask));
                string pjlStr = string.Format(Constant.SELECT_PANEL_PASSWD, strPassword);
                string resultCommand = string.Empty;
                // Up to three sends, stopping once a reply is non-empty; each send is followed by
                // a 500 ms pause, so one attempt takes at least half a second and three take at
                // least 1.5 s.
                for (var i = 0; i < 3; i++)
                {
                    if (!string.IsNullOrEmpty(resultCommand))
                    {
                        break;
                    }
                    resultCommand = SendCommandPjl(pjlStr);
                    Thread.Sleep(500);
                }
                LogCtrl.WritelogInfo(string.Format(LogMessage.SHOW_MESSAGE_LOGIN_3,
                    resultCommand));
                if (resultCommand.Equals(Constant.PASSWD_MATCH))
                {
                    Utils.passwordPrinter = pwPrinter;
                    return true;
                }
                Utils.passwordPrinter = string.Empty;
                return false;
            }
            catch (AccessViolationException ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Decides whether Send is enabled. Server and port must be non-blank; POP3 also needs POP3
        /// server and port, user name, both passwords and reply address, SMTP needs the last four,
        /// and INVALID needs nothing more. Values are trimmed, so whitespace counts as blank. Only
        /// presence is checked here; formats are checked in ValidateInfo.
        /// </summary>
        private bool CheckShowbtnSend()
        {
            if (string.IsNullOrEmpty(tbx_smtpservername.Text.Trim()))
            {
                return false;
            }
            if (string.IsNullOrEmpty(tbx_port.Text.Trim()))
            {
                return false;
            }

            // The combo's display value is turned back into a device code before classification; a
            // null SelectedValue makes ToString throw.
            switch (
                CheckTypeEmail(SetValue(tbx_EmailSend.SelectedValue.ToString())))
            {
                case AUTHENTICATION.POP3:
                    if (string.IsNullOrEmpty(this.tbx_pop3servername.Text.Trim()))
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(this.tbx_pop3_port.Text.Trim()))
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(tbx_username.Text.Trim()))
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(tbx_password.Password.Trim()))
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(tbx_confirm_password.Password.Trim()))
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(this.tbx_Reply_address.Text.Trim()))
                    {
                        return false;
                    }
                    break;

                case AUTHENTICATION.SMTP:
                    if (string.IsNullOrEmpty(tbx_username.Text.Trim()))
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(tbx_password.Password.Trim()))
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(tbx_confirm_password.Password.Trim()))
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(tbx_Reply_address.Text.Trim()))
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Asks through DlgMessageEx whether to send or discard pending edits; its send option is
        /// enabled only while Send is. Confirming runs the normal send click. Otherwise the values
        /// are reread from the device, which redraws the info view, and Send and Discard are
        /// hidden; an unreachable device leaves the form as it is.
        /// </summary>
        private void btn_discardChange_Click(object sender, RoutedEventArgs e)
        {
            windowOwner = (Window)m_plugin.DPHBase.GetObjectsFromBase("MainWindow")[0];
            var dlgMessageEx = new DlgMessageEx(windowOwner);

            dlgMessageEx.IDS_SENT_SETTING.IsEnabled = emailSetting.isEnablebtnSend;
            dlgMessageEx.ShowDialog();

            if (dlgMessageEx.DialogResult != null && (bool)dlgMessageEx.DialogResult)
            {
                // btn_SendToPrinter_Click uses neither sender nor event arguments, so nulls are
                // passed.
                btn_SendToPrinter_Click(null, null);
                return;
            }
            //check pjl command
            if (!CheckSendPjlCommand())
            {
                return;
            }

            SetDefaultValue();

            this.emailSetting.IsVisibleBtnDiscard = Visibility.Collapsed;
            this.emailSetting.IsVisibleBtnSend = Visibility.Collapsed;
        }

        /// <summary>
        /// Resets every error border to normal and then marks invalid fields red; CheckError reads
        /// these borders afterwards. For any authentication other than INVALID, an entered user
        /// name and the required reply address must match PATTERN_PASSWORD and parse as a mail
        /// address, and passwords are checked. With INVALID the reply address is checked only when
        /// given. Server and port are checked in every case, POP3 fields only while GRID_POP is
        /// visible.
        /// </summary>
        private void ValidateInfo()
        {
            this.emailSetting.UserNameError = Constant.BorderNormal;
            this.emailSetting.EditReplyAddressError = Constant.BorderNormal;
            this.emailSetting.PasswordError = Constant.BorderNormal;
            this.emailSetting.VisibleIconError = Visibility.Collapsed;
            this.emailSetting.ServerNameError = Constant.BorderNormal;
            this.emailSetting.PortError = Constant.BorderNormal;
            this.emailSetting.EditPop3NameError = Constant.BorderNormal;
            this.emailSetting.EditPop3PortError = Constant.BorderNormal;

            // Uses the authentication chosen in the combo, converted to a code, not the one the
            // device reported.
            AUTHENTICATION type = CheckTypeEmail(SetValue(tbx_EmailSend.SelectedValue.ToString()));
            if (!type.Equals(AUTHENTICATION.INVALID))
            {
                if (!string.IsNullOrEmpty(emailSetting.UserName))
                {
                    bool match = Regex.IsMatch(emailSetting.userName.Trim(), Constant.PATTERN_PASSWORD);
                    if (!match)
                    {
                        emailSetting.UserNameError = Constant.BorderRed;
                    }
                    else
                    {
                        bool valid = IsValid(emailSetting.userName.Trim());
                        emailSetting.UserNameError = valid ? Constant.BorderNormal : Constant.BorderRed;
                    }
                }
                else
                {
                    emailSetting.UserNameError = Constant.BorderNormal;
                }

                if (string.IsNullOrEmpty(tbx_Reply_address.Text))
                {
                    emailSetting.EditReplyAddressError = Constant.BorderRed;
                }
                else
                {
                    try
                    {
                        bool match = Regex.IsMatch(tbx_Reply_address.Text.Trim(), Constant.PATTERN_PASSWORD);
                        if (!match)
                        {
                            emailSetting.EditReplyAddressError = Constant.BorderRed;
                        }
                        else
                        {
                            bool valid = IsValid(tbx_Reply_address.Text.Trim());
                            emailSetting.EditReplyAddressError = valid ? Constant.BorderNormal : Constant.BorderRed;
                        }
                    }
                    catch (Exception exception)
                    {
                        LogCtrl.WritelogError(exception);
                        emailSetting.EditReplyAddressError = Constant.BorderRed;
                    }
                }

                // If either box has text, each non-empty one must match PATTERN_PASSWORD and the
                // two must be equal, so "abc" with an empty confirmation fails on equality.
                if (!string.IsNullOrEmpty(tbx_password.Password) || !string.IsNullOrEmpty(tbx_confirm_password.Password))
                {
                    if (!string.IsNullOrEmpty(tbx_password.Password))
                    {
                        bool match = Regex.IsMatch(tbx_password.Password.Trim(), Constant.PATTERN_PASSWORD);
                        if (!match)
                        {
                            emailSetting.PasswordError = Constant.BorderRed;
                        }
                    }

                    if (!string.IsNullOrEmpty(tbx_confirm_password.Password))
                    {
                        bool match = Regex.IsMatch(tbx_confirm_password.Password.Trim(), Constant.PATTERN_PASSWORD);
                        if (!match)
                        {
                            emailSetting.PasswordError = Constant.BorderRed;
                        }
                    }
                    if (!tbx_password.Password.Equals(tbx_confirm_password.Password))
                    {
                        emailSetting.PasswordError = Constant.BorderRed;
                    }
                }
                else if (string.IsNullOrEmpty(tbx_password.Password) || string.IsNullOrEmpty(tbx_confirm_password.Password))
                {
                    // Reached only when both boxes are empty, so missing passwords are marked red.
                    emailSetting.PasswordError = Constant.BorderRed;
                }
                else
                {
                    emailSetting.PasswordError = Constant.BorderNormal;
                }

                // The password icon is shown only when the password field ended up valid and
                // hidden when it is red.
                if (emailSetting.PasswordError == Constant.BorderRed)
                {
                    emailSetting.VisibleIconError = Visibility.Collapsed;
                }
                else
                {
                    emailSetting.VisibleIconError = Visibility.Visible;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(tbx_Reply_address.Text))
                {
                    try
                    {
                        bool match = Regex.IsMatch(tbx_Reply_address.Text.Trim(), Constant.PATTERN_PASSWORD);
                        if (!match)
                        {
                            emailSetting.EditReplyAddressError = Constant.BorderRed;
                        }
                        else
                        {
                            bool valid = IsValid(tbx_Reply_address.Text.Trim());
                            emailSetting.EditReplyAddressError = valid ? Constant.BorderNormal : Constant.BorderRed;
                        }
                    }
                    catch (Exception exception)
                    {
                        LogCtrl.WritelogError(exception);
                        emailSetting.EditReplyAddressError = Constant.BorderRed;
                    }
                }
            }

            // An empty server name is red. Text that parses as an IP address leaves the border
            // normal; anything else must match PATTERN_SERVER_NAME.
            if (string.IsNullOrEmpty(emailSetting.ServerName))
            {
                emailSetting.ServerNameError = Constant.BorderRed;
            }
            else
            {
                try
                {
                    IPAddress address;
                    if (!IPAddress.TryParse(emailSetting.ServerName, out address))
                    {
                        bool match = Regex.IsMatch(emailSetting.ServerName.Trim(), Constant.PATTERN_SERVER_NAME);
                        emailSetting.ServerNameError = match ? Constant.BorderNormal : Constant.BorderRed;
                    }
                }
                catch (Exception exception)
                {
                    LogCtrl.WritelogError(exception);
                    emailSetting.ServerNameError = Constant.BorderRed;
                }
            }
            // The port must parse as a 16-bit unsigned number above zero: "587" stays normal, "0"
            // is red, and "70000" overflows and "abc" fails to parse, both caught and marked red.
            if (string.IsNullOrEmpty(emailSetting.Port))
            {
                emailSetting.PortError = Constant.BorderRed;
            }
            else
            {
                try
                {
                    ushort port = Convert.ToUInt16(emailSetting.Port);
                    emailSetting.PortError = port > 0 ? Constant.BorderNormal : Constant.BorderRed;
                }
                catch (Exception exception)
                {
                    LogCtrl.WritelogError(exception);
                    emailSetting.PortError = Constant.BorderRed;
                }
            }

            //grid pop3
            if (GRID_POP.Visibility.Equals(Visibility.Visible))
            {
                // Unlike the SMTP fields, an empty POP3 server or port stays normal here;
                // CheckShowbtnSend keeps Send disabled while they are blank in POP3 mode.
                if (!string.IsNullOrEmpty(emailSetting.EditPop3Name))
                {
                    try
                    {
                        IPAddress address;
                        if (!IPAddress.TryParse(emailSetting.EditPop3Name, out address))
                        {
                            bool match = Regex.IsMatch(emailSetting.EditPop3Name.Trim(), Constant.PATTERN_SERVER_NAME);
                            emailSetting.EditPop3NameError = match ? Constant.BorderNormal : Constant.BorderRed;
                        }
                    }
                    catch (Exception exception)
                    {
                        LogCtrl.WritelogError(exception);
                        emailSetting.EditPop3NameError = Constant.BorderRed;
                    }
                }
                else
                {
                    emailSetting.EditPop3NameError = Constant.BorderNormal;
                }
                if (!string.IsNullOrEmpty(emailSetting.EditPop3Port))
                {
                    try
                    {
                        ushort port = Convert.ToUInt16(emailSetting.EditPop3Port);
                        emailSetting.EditPop3PortError = port > 0 ? Constant.BorderNormal : Constant.BorderRed;
                    }
                    catch (Exception exception)
                    {
                        LogCtrl.WritelogError(exception);
                        emailSetting.EditPop3PortError = Constant.BorderRed;
                    }
                }
                else
                {
                    emailSetting.EditPop3PortError = Constant.BorderNormal;
                }
            }
        }

        /// <summary>
        /// Builds the combined write command from the form and hands it to SendCommand. Segments
        /// are only formatted here; the format strings in Constant decide the PJL text.
        /// </summary>
        private void ShowMessageSending()
        {
            try
            {
                string strEmailCommand = string.Empty;
                AUTHENTICATION type = CheckTypeEmail(SetValue(tbx_EmailSend.SelectedValue.ToString()));

                if (!type.Equals(AUTHENTICATION.INVALID))
                {
                    var listEmailArgs = new List<string>();
                    listEmailArgs.Add(Encode(emailSetting.UserName ?? string.Empty));
                    listEmailArgs.Add(Encode(tbx_password.Password ?? string.Empty));
                    listEmailArgs.Add(Encode(emailSetting.UserName ?? string.Empty));
                    listEmailArgs.Add(Encode(tbx_password.Password ?? string.Empty));
                    // For any authentication other than INVALID, the credentials segment carries
                    // the encrypted user name and password twice, in the order user, password,
                    // user, password.
                    strEmailCommand = string.Format(Constant.PJL_EDIT_INVALID, listEmailArgs.ToArray());
                }
                //pop3
                string strPop3Command = string.Empty;
                // The POP3 segment with server and port is added only for POP3 authentication.
                if (type.Equals(AUTHENTICATION.POP3))
                {
                    var listPop3Args = new List<string>();
                    listPop3Args.Add(emailSetting.EditPop3Name ?? string.Empty);
                    listPop3Args.Add(emailSetting.EditPop3Port ?? string.Empty);
                    strPop3Command = string.Format(Constant.PJL_EDIT_POP3, listPop3Args.ToArray());
                }
                //smtp
                var listSmtpArgs = new List<string>();
                listSmtpArgs.Add(emailSetting.ServerName ?? string.Empty);
                listSmtpArgs.Add(emailSetting.Port ?? string.Empty);
                listSmtpArgs.Add(SetValue(tbx_EmailSend.SelectedValue.ToString()));
                listSmtpArgs.Add(tbx_Reply_address.Text ?? string.Empty);
                listSmtpArgs.Add(SetValue(tbx_secutityType.SelectedValue.ToString()));
                var strSmtpCommand = string.Format(Constant.PJL_EDIT_SETTING_EMAIL, listSmtpArgs.ToArray());
                // Segments are joined as credentials, POP3, SMTP; the SMTP segment is always
                // present, with server, port, authentication code, reply address and security
                // code, and an empty segment adds nothing.
                string strCommand = strEmailCommand + strPop3Command + strSmtpCommand;

                //save setting for check send to printer successfully.
                printerBeforeSend = new PrinterInfo();
                // The snapshot holds the plain values, so isSendComplete can compare them with the
                // decoded values read back. User name and password go into both the SMTP and POP3
                // slots, matching the two copies in the credentials segment.
                printerBeforeSend.POP3UserName = emailSetting.UserName ?? string.Empty;
                printerBeforeSend.SMTPLoginUser = emailSetting.UserName ?? string.Empty;
                printerBeforeSend.POP3UserPassword = tbx_password.Password ?? string.Empty;
                printerBeforeSend.SMTPLoginPassword = tbx_password.Password ?? string.Empty;
                printerBeforeSend.SMTPGateway = emailSetting.ServerName ?? string.Empty;
                printerBeforeSend.POP3ServerAddress = emailSetting.EditPop3Name ?? string.Empty;
                printerBeforeSend.SMTPPortNumber = emailSetting.Port ?? string.Empty;
                printerBeforeSend.POP3PortNumber = emailSetting.EditPop3Port ?? string.Empty;
                printerBeforeSend.ReplyAddress = tbx_Reply_address.Text ?? string.Empty;
                // Authentication and security are stored as device codes, the same form
                // GetPrinterInformation reads back.
                printerBeforeSend.Authentication = SetValue(tbx_EmailSend.SelectedValue.ToString());
                printerBeforeSend.Communication = SetValue(tbx_secutityType.SelectedValue.ToString());

                // Trim removes leading or trailing whitespace left by the format strings or empty
                // segments.
                SendCommand(strCommand.Trim());
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Shows the modeless sending dialog, then on a new thread sends the command without
        /// waiting for a reply, rereads the settings and compares them with printerBeforeSend. The
        /// result goes to EventFinishSendCommand, whose handler closes the dialog.
        /// </summary>
        private void SendCommand(string query)
        {
            try
            {
                windowOwner = (Window)m_plugin.DPHBase.GetObjectsFromBase("MainWindow")[0];
                width = (double)m_plugin.DPHBase.GetObjectsFromBase("Width")[0];
                dlgSending = new DlgAlertSending(windowOwner, width);
                dlgSending.Show();
                new Thread(() =>
                    {
                        SendCommandPjl(query, false);
                        // The reread replaces printer on this thread before isSendComplete
                        // compares against it.
                        GetPrinterInformation();
                        bool result = isSendComplete();
                        if (EventFinishSendCommand != null)
                        {
                            EventFinishSendCommand(result);
                        }
                    }) {Name = "threadSendCommand"}.Start();
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Clicking the password in the info view opens DlgInputPassword prefilled with the current
        /// password, queried fresh for the shown authentication kind and decoded; for INVALID the
        /// boxes stay empty. On OK the connection is checked and the new password is written to
        /// both the SMTP and POP3 password settings without waiting for replies.
        /// </summary>
        private void tbl_password_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            windowOwner = (Window)m_plugin.DPHBase.GetObjectsFromBase("MainWindow")[0];
            var dlgLogin = new DlgInputPassword(windowOwner);
            string passWord = string.Empty;
            LogCtrl.WritelogInfo("EmailSettings.xaml/tbl_password_MouseLeftButtonDown/InfoAuthentication :" + emailSetting.InfoAuthentication);
            switch (CheckTypeEmail(emailSetting.InfoAuthentication))
            {
                case AUTHENTICATION.SMTP:
                    string strPassWord = SendCommandPjl(Constant.SELECT_IWASMTP_PASSWD);
                    passWord = Decode(strPassWord);
                    LogCtrl.WritelogInfo("EmailSettings.xaml/tbl_password_MouseLeftButtonDown/SMTP :" + PasswordMask);
                    break;
                case AUTHENTICATION.POP3:
                    string strPOPPassWord = SendCommandPjl(Constant.SELECT_IWAPOP3_PASSWD);
                    passWord = Decode(strPOPPassWord);
                    LogCtrl.WritelogInfo("EmailSettings.xaml/tbl_password_MouseLeftButtonDown/POP3 :" + PasswordMask);
                    break;
            }
            dlgLogin.tbx_password.Password = passWord;
            dlgLogin.tbx_confirmpassword.Password = passWord;

            dlgLogin.ShowDialog();
            if (dlgLogin.DialogResult != null && (bool)dlgLogin.DialogResult)
            {
                try
                {
                    //check pjl command
                    if (!CheckSendPjlCommand(true))
                    {
                        return;
                    }

                    LogCtrl.WritelogInfo("EmailSettings.xaml/tbl_password_MouseLeftButtonDown/dlgLogin.Password :" + PasswordMask);
                    // Encrypted once; the same Base64 text is used for both settings.
                    string strInputPassword = Encode(dlgLogin.Password);
                    SendCommandPjl(String.Format(Constant.UPDATE_SMTP_PASS, strInputPassword), false);
                    SendCommandPjl(string.Format(Constant.UPDATE_POP3_PASS, strInputPassword), false);
                }
                catch (Exception error)
                {
                    LogCtrl.WritelogError(error);
                }
            }
        }

        /// <summary>
        /// Uses the MailAddress constructor as a parser: FormatException means not valid. Other
        /// exceptions, such as the one for null input, are not caught here and propagate to the
        /// caller.
        /// </summary>
        public bool IsValid(string emailaddress)
        {
            try
            {
                new MailAddress(emailaddress);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the connection and, on failure, posts an OK message through the dispatcher, so it
        /// can be called from the CheckPJL thread as well as from click handlers. blSet picks the
        /// send-failed text instead of the read-failed one. The return value is known before the
        /// message appears.
        /// </summary>
        private bool CheckSendPjlCommand(bool blSet = false)
        {
            bool isConnect = isConnected();
            if (!isConnect)
            {
                string content = string.Empty;
                if (blSet)
                {
                    content = MessageID.MSG_SEND_NOT_SUCCESS;
                }
                else
                {
                    content = MessageID.MSG_GET_NOT_SUCCESS;
                }
                // The message is posted, not shown inline, so the caller continues at once with
                // the false result.
                Dispatcher.BeginInvoke(new ThreadStart(()=>{
                    windowOwner = (Window)m_plugin.DPHBase.GetObjectsFromBase("MainWindow")[0];
                    width = (double)m_plugin.DPHBase.GetObjectsFromBase("Width")[0];
                    MessageUtils.ShowMessage(windowOwner, width, MessageUtils.MessageType.OK,
                                              content);
                                }));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only USB connections are probed; "NetWork" and any other mode report true without
        /// contacting the device. For USB, each pass selects the device by printerName and asks
        /// whether PJL can be sent; the first success gives true, and three failed passes end the
        /// loop with false.
        /// </summary>
        private bool isConnected()
        {
            bool blPJL = false;
            try
            {
                switch (modeConnect)
                {
                    case "USB":
                        int retry = 0;
                        do
                        {
                            if (NativeMethods.PiSetTargetPrinter(printerName))
                            {
                                blPJL = NativeMethods.PiIsSendPJL();
                                // The retry counter is shared with the else branch, so failures of
                                // the two kinds add up toward the limit of three.
                                if (!blPJL && ++retry == 3)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                retry++;
                                LogCtrl.WritelogInfo(string.Format("EmailSettings.xaml.cs/isConnected/ PiSetTargetPrinter with {0} Fail", printerName));
                                if (retry == 3)
                                {
                                    break;
                                }
                            }
                        } while (!blPJL);

                        break;
                    case "NetWork":
                        return true;
                    default:
                        return true;
                }

                return blPJL;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Sends one PJL command. With isNoWait true the call waits for the reply and returns the
        /// text written into a 1024-character buffer; with false it uses the NoWait variant and
        /// returns an empty string. A mode other than "USB" or "NetWork" sends nothing. Errors are
        /// logged and give an empty string.
        /// </summary>
        private string SendCommandPjl(string command, bool isNoWait = true)
        {
            string resultCommand = string.Empty;
            try
            {
                var queryPJLSB = new StringBuilder(command);
                var strPJLBuff = new StringBuilder(1024);

                if (modeConnect.Equals("USB"))
                {
                    var blPIIsSendPJL = false;
                    bool isCancel = false;
                    int retry = 0;
                    // The USB loop ends when the device accepts PJL, after one send; after three
                    // failures to select the device; or when the host's CancelPJL flag, read at
                    // the start of a pass, is true. A pass where the device is selected but PJL is
                    // refused does not count toward the three.
                    do
                    {
                        isCancel = (bool)m_plugin.DPHBase.GetObjectsFromBase("CancelPJL")[0];
                        if (NativeMethods.PiSetTargetPrinter(printerName))
                        {
                            blPIIsSendPJL = NativeMethods.PiIsSendPJL();
                            if (blPIIsSendPJL)
                            {
                                if (isNoWait)
                                {
                                    if (NativeMethods.SendAndReceiveByUSB(port, queryPJLSB, strPJLBuff))
                                    {
                                        resultCommand = strPJLBuff.ToString();
                                    }
                                }
                                else
                                {
                                    NativeMethods.SendAndReceiveByUSBNoWait(port, queryPJLSB);
                                }
                            }
                        }
                        else
                        {
                            retry++;
                            LogCtrl.WritelogInfo(string.Format("EmailSettings.xaml.cs/SendCommandsPjl/ PiSetTargetPrinter with {0} Fail", printerName));
                            if (retry == 3)
                            {
                                break;
                            }
                        }

                        if (blPIIsSendPJL)
                        {
                            break;
                        }
                    } while (!isCancel);
                }
                else if (modeConnect.Equals("NetWork"))
                {
                    if (isNoWait)
                    {
                        if (NativeMethods.SendAndReceiveByNetwork(port, queryPJLSB, strPJLBuff))
                        {
                            resultCommand = strPJLBuff.ToString();
                        }
                    }
                    else
                    {
                        NativeMethods.SendAndReceiveByNetworkNoWait(port, queryPJLSB);
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return resultCommand;
        }

        /// <summary>
        /// Sends several PJL queries as one request and collects the replies in pjlData through
        /// onGetResultCommand. Commands are joined with CRLF and the final CRLF removed: "A" and
        /// "B" give "A\r\nB". An empty list joins to "", where LastIndexOf returns -1 and Remove
        /// throws; that is logged and an empty list is returned. USB uses the same device-selection
        /// loop as SendCommandPjl.
        /// </summary>
        private List<PJLDATA> SendCommandsPjls(List<string> commands)
        {
            // Cleared before the request so that callback indexes start at 0 for this batch and no
            // stale replies remain.
            this.pjlData = new List<PJLDATA>();
            
            try
            {
                string strCommand = commands.Aggregate(string.Empty,
                                                       (current, command) => current + command + "\r\n");

                strCommand = strCommand.Remove(strCommand.LastIndexOf("\r\n", StringComparison.Ordinal));

                var queryPJLSB = new StringBuilder(strCommand);
                if (modeConnect.Equals("USB"))
                {
                    // Registered before sending so that replies produced by the Wait call reach
                    // onGetResultCommand.
                    cbResultCommandUSB = onGetResultCommand;
                    bool blPIIsSendPJL = false;
                    var isCancel = false;
                    int retry = 0;
                    do
                    {
                        isCancel = (bool)m_plugin.DPHBase.GetObjectsFromBase("CancelPJL")[0];
                        if (NativeMethods.PiSetTargetPrinter(printerName))
                        {
                            blPIIsSendPJL = NativeMethods.PiIsSendPJL();
                            if (blPIIsSendPJL)
                            {
                                NativeMethods.GetResultCommandUSB(cbResultCommandUSB);
                                NativeMethods.SendAndReceiveByUSBWait(port, queryPJLSB);
                            }
                        }
                        else
                        {
                            retry++;
                            LogCtrl.WritelogInfo(string.Format("EmailSettings.xaml.cs/SendCommandsPjls/ PiSetTargetPrinter with {0} Fail", printerName));
                            if (retry == 3)
                            {
                                break;
                            }
                        }

                        if (blPIIsSendPJL)
                        {
                            break;
                        }
                    } while (!isCancel);
                }
                else if (modeConnect.Equals("NetWork"))
                {
                    // The network path has no selection or retry loop; the callback is registered
                    // and the batch sent once.
                    cbResultCommandNetwork = onGetResultCommand;
                    NativeMethods.GetResultCommandNetwork(cbResultCommandNetwork);
                    NativeMethods.SendAndReceiveByNetworkWait(port, queryPJLSB);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            // Returns a copy; GetPrinterInformation does not use it and reads the field through
            // GetValue.
            return pjlData.ToList();
        }

        /// <summary>
        /// Compares what was sent with what was read back after sending. A field is checked only if
        /// the sent value is non-empty, so blank inputs never cause a failure. Server, port,
        /// authentication, security type and reply address are compared for every authentication
        /// kind. The first mismatch is logged, passwords masked, and returns false; an exception,
        /// such as a null value read back, also gives false.
        /// </summary>
        private bool isSendComplete()
        {
            try
            {
                var strAuthentican = CheckTypeEmail(printerBeforeSend.Authentication);
              
                // Credentials are compared only for authentication other than INVALID, the same
                // condition under which ShowMessageSending writes them.
                if (!strAuthentican.Equals(AUTHENTICATION.INVALID))
                {
                    if (!string.IsNullOrEmpty(printerBeforeSend.SMTPLoginUser) &&
                        !printer.SMTPLoginUser.Equals(printerBeforeSend.SMTPLoginUser))
                    {
                        LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE,
                            printer.SMTPLoginUser, printerBeforeSend.SMTPLoginUser));
                        return false;
                    }
                    if (!string.IsNullOrEmpty(printerBeforeSend.SMTPLoginPassword) &&
                        !printer.SMTPLoginPassword.Equals(printerBeforeSend.SMTPLoginPassword))
                    {
                        LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE,
                            PasswordMask, PasswordMask));
                        return false;
                    }
                    if (!string.IsNullOrEmpty(printerBeforeSend.POP3UserName) &&
                        !printer.POP3UserName.Equals(printerBeforeSend.POP3UserName))
                    {
                        LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE,
                            printer.POP3UserName, printerBeforeSend.POP3UserName));
                        return false;
                    }
                    if (!string.IsNullOrEmpty(printerBeforeSend.POP3UserPassword) &&
                        !printer.POP3UserPassword.Equals(printerBeforeSend.POP3UserPassword))
                    {
                        LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE,
                            PasswordMask, PasswordMask));
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(printerBeforeSend.SMTPGateway) &&
                    !printer.SMTPGateway.Equals(printerBeforeSend.SMTPGateway))
                {
                    LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE, printer.SMTPGateway,
                        printerBeforeSend.SMTPGateway));
                    return false;
                }
                if (!string.IsNullOrEmpty(printerBeforeSend.SMTPPortNumber) &&
                    !printer.SMTPPortNumber.Equals(printerBeforeSend.SMTPPortNumber))
                {
                    LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE, printer.SMTPPortNumber,
                        printerBeforeSend.SMTPPortNumber));
                    return false;
                }
                if (!string.IsNullOrEmpty(printerBeforeSend.Authentication) &&
                    !printer.Authentication.Equals(printerBeforeSend.Authentication))
                {
                    LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE, printer.Authentication,
                        printerBeforeSend.Authentication));
                    return false;
                }
                if (!string.IsNullOrEmpty(printerBeforeSend.Communication) &&
                    !printer.Communication.Equals(printerBeforeSend.Communication))
                {
                    LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE, printer.Communication,
                        printerBeforeSend.Communication));
                    return false;
                }
                if (strAuthentican.Equals(AUTHENTICATION.POP3))
                {
                    if (!string.IsNullOrEmpty(printerBeforeSend.POP3ServerAddress) &&
                        !printer.POP3ServerAddress.Equals(printerBeforeSend.POP3ServerAddress))
                    {
                        LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE,
                            printer.POP3ServerAddress, printerBeforeSend.POP3ServerAddress));
                        return false;
                    }
                    if (!string.IsNullOrEmpty(printerBeforeSend.POP3PortNumber) &&
                        !printer.POP3PortNumber.Equals(printerBeforeSend.POP3PortNumber))
                    {
                        LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE, printer.POP3PortNumber,
                            printerBeforeSend.POP3PortNumber));
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(printerBeforeSend.ReplyAddress) &&
                    !printer.ReplyAddress.Equals(printerBeforeSend.ReplyAddress))
                {
                    LogCtrl.WritelogWarning(string.Format(LogMessage.IS_SEND_COMPLETE,
                        printer.ReplyAddress, printerBeforeSend.ReplyAddress));
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Native callback for batched replies. A command notice appends a new entry with that
        /// command text; a data notice adds a line to the entry at iIndex, so iIndex must count
        /// command notices from 0 in the order they arrived. The finish notice is ignored.
        /// </summary>
        private void onGetResultCommand(bool bIsCommand, int iIndex, string data, bool isFinish)
        {
            if (isFinish)
            {
                return;
            }
            if (bIsCommand)
            {
                pjlData.Add(new PJLDATA {command = data});
                return;
            }
            // An iIndex beyond the entries added so far throws ArgumentOutOfRangeException inside
            // the callback.
            pjlData[iIndex].data.Add(data);
        }


        #region Update UI

        /// <summary>
        /// Keeps the bound user name and the reply address in step with what is typed, then
        /// recomputes Send and clears the user-name error border, so a red border disappears as
        /// soon as the field is edited.
        /// </summary>
        private void tbx_username_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.emailSetting.UserName = this.tbx_username.Text;
            // Overwrites any reply address already entered with the user name on each change of
            // the user name.
            this.tbx_Reply_address.Text = this.tbx_username.Text;

            // Runs AutoFill unless the one-shot skipAutoFill is set; the flag is cleared either
            // way, so only one change is skipped.
            if (!skipAutoFill)
            {
                AutoFill(this.emailSetting.UserName.Trim().ToLower());    
            }
            skipAutoFill = false;
            this.emailSetting.IsEnablebtnSend = CheckShowbtnSend();
            this.emailSetting.UserNameError = Constant.BorderNormal;
        }

        /// <summary>
        /// Password edits update the match icon and Send state and clear the red border left by the
        /// last validation.
        /// </summary>
        private void tbx_password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ValidateEmail();
            this.emailSetting.IsEnablebtnSend = CheckShowbtnSend();
            this.emailSetting.PasswordError = Constant.BorderNormal;
        }

        private void tbx_confirm_password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ValidateEmail();
            this.emailSetting.IsEnablebtnSend = CheckShowbtnSend();
            this.emailSetting.PasswordError = Constant.BorderNormal;
        }

        /// <summary>
        /// Also fires when tbx_username_TextChanged copies the user name into the reply box.
        /// </summary>
        private void tbx_Reply_address_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.emailSetting.IsEnablebtnSend = CheckShowbtnSend();
            this.emailSetting.EditReplyAddressError = Constant.BorderNormal;
        }

        /// <summary>
        /// Server and port text is copied into the bound object here; ValidateInfo and
        /// ShowMessageSending read it from there.
        /// </summary>
        private void tbx_smtpservername_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.emailSetting.ServerName = this.tbx_smtpservername.Text;
            this.emailSetting.IsEnablebtnSend = CheckShowbtnSend();
            this.emailSetting.ServerNameError = Constant.BorderNormal;
        }

        private void tbx_port_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.emailSetting.Port = this.tbx_port.Text;
            this.emailSetting.IsEnablebtnSend = CheckShowbtnSend();
            this.emailSetting.PortError = Constant.BorderNormal;
        }

        /// <summary>
        /// POP3 server and port are copied the same way, for ValidateInfo and the POP3 segment in
        /// ShowMessageSending.
        /// </summary>
        private void tbx_pop3servername_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.emailSetting.EditPop3Name = this.tbx_pop3servername.Text;
            this.emailSetting.IsEnablebtnSend = CheckShowbtnSend();
            this.emailSetting.EditPop3NameError = Constant.BorderNormal;
        }

        private void tbx_pop3_port_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.emailSetting.EditPop3Port = this.tbx_pop3_port.Text;
            this.emailSetting.IsEnablebtnSend = CheckShowbtnSend();
            this.emailSetting.EditPop3PortError = Constant.BorderNormal;
        }
        #endregion
    }
}
