/*
 * A user control that shows the device's stored scan password and lets the user set a new one. On
 * construction, it reads the device ID from the plugin's shared object base, asks the native
 * reader for the stored password and shows the text after BlowFish decryption. On Set, the typed
 * password is BlowFish-encrypted and hex-encoded, then passed with the device ID to an external
 * program in the assembly's folder. The stored value is then read back through the native reader
 * to confirm the write, and a failure or mismatch shows an error message. Input is limited to
 * ASCII letters and digits; an invalid entry clears the box and disables Set.
 */
using BRIDAZA.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace BRIDAZA.View
{
    /// <summary>
    /// Interaction logic for ScanPassword.xaml
    /// </summary>
    public partial class ScanPassword : UserControl
    {
        /// <summary>
        /// m_plugin supplies DPHBase. Each GetObjectsFromBase lookup returns a list whose first
        /// element is cast to the needed type.
        /// </summary>
        private readonly Plugin m_plugin;
        /// <summary>
        /// Appended straight onto the assembly's folder path, so it needs its leading backslash.
        /// </summary>
        private string AppName = @"\DORRATIA.exe";
        /// <summary>
        /// One BlowFish instance, keyed from Constant.KeyBlowFish, serves both the decryption in
        /// the constructor and Encode.
        /// </summary>
        private BlowFish blowFish = new BlowFish(Constant.KeyBlowFish);
        /// <summary>
        /// Filled in the constructor and reused by StartScanPassword. If the constructor fails
        /// before setting it, it stays empty.
        /// </summary>
        private string m_DeviceID = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanPassword"/> class.
        /// </summary>
        /// <param name="plugIn">The plug in.</param>
        public ScanPassword(Plugin plugIn)
        {
            this.InitializeComponent();
            try
            {
                this.m_plugin = plugIn;
                //Multi language
                this.Initialize();

                LogCtrl.ClearOldLog();

                // The lookup result is cast to a list and its first item is taken. A missing entry
                // throws here, and the catch below logs it, leaving the password box empty.
                m_DeviceID = (string)((System.Collections.Generic.List<object>)this.m_plugin.DPHBase.GetObjectsFromBase("DeviceID"))[0];

                StringBuilder deviceID = new StringBuilder(m_DeviceID);
                // 2048 is the capacity of the buffer that the native reader fills.
                StringBuilder password = new StringBuilder(2048);

                bool isSuccess = NativeMethods.ReadScanPassWord(deviceID, password);

                if (isSuccess)
                {
                    // The stored value is decrypted before display, so the box shows plain text.
                    string text = blowFish.Decrypt_ECB(password.ToString());
                    tbx_Password.Password = text;
                }
                else
                {
                    tbx_Password.Password = string.Empty;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Starts the scan password.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns>true if success, false otherwise.</returns>
        private bool StartScanPassword(string password)
        {
            Process process = new Process();
            try
            {
                // The external program must sit beside this assembly: its path is the executing
                // assembly's folder plus AppName.
                string execLocation = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
                string appPath = execLocation + AppName;
                LogCtrl.WritelogInfo(appPath);

                process.StartInfo.FileName = appPath;

                // Arguments are the password, then the device ID, separated by a space. An empty
                // password leaves only a leading space before the device ID.
                string arg = string.Format("{0} {1}", password, m_DeviceID);

                LogCtrl.WritelogInfo(m_DeviceID);

                process.StartInfo.Arguments = arg;
                process.Start();
                // Waiting for exit makes the read-back below run only after the program has
                // finished; the UI thread is blocked in the meantime.
                process.WaitForExit();

                StringBuilder readPassword = new StringBuilder(2048);
                StringBuilder deviceID = new StringBuilder(m_DeviceID);

                bool isSuccess = NativeMethods.ReadScanPassWord(deviceID,readPassword);

                LogCtrl.WritelogInfo(string.Format("Password read after write = {0}", isSuccess));

                // Success needs both a successful read and an exact, case-sensitive match with the
                // hex string that was passed.
                if(isSuccess && password.Equals(readPassword.ToString()))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns>true if success, false otherwise.</returns>
        public bool Initialize()
        {
            return Utils.MultiLanguage(this);
        }

        /// <summary>
        /// Handles the Click event of the btn_Set control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btn_Set_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checking and clearing IsEnabled stops a second click from starting a second run;
                // the finally block re-enables Set even after a failure.
                if (!btn_Set.IsEnabled) return;
                btn_Set.IsEnabled = false;
                string password = "";
                // An empty box sends an empty string without encrypting it.
                if (!string.IsNullOrEmpty(tbx_Password.Password))
                {
                    password = Encode(tbx_Password.Password);
                }
                if (!StartScanPassword(password))
                {
                    // The owner window and width come from the shared object base and are used to
                    // place and size the error message box.
                    Window main = (Window)((System.Collections.Generic.List<object>)this.m_plugin.DPHBase.GetObjectsFromBase("MainWindow"))[0];
                    double width = (double)((System.Collections.Generic.List<object>)this.m_plugin.DPHBase.GetObjectsFromBase("Width"))[0];
                    MessageUtils.ShowMessage(main, width, MessageUtils.MessageType.OK, Utils.MSG_SEND_SCAN_PASSWORK_ERROR_HEADER, Utils.MSG_SEND_SCAN_PASSWORK_ERROR);
                }
                else
                {
                    LogCtrl.WritelogInfo("Set password for scanner success");
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                btn_Set.IsEnabled = true;
            }
        }
        /// <summary>
        /// Determines whether [is alpha numeric] [the specified string to check].
        /// </summary>
        /// <param name="strToCheck">The string to check.</param>
        /// <returns>true if [is alpha numeric] [the specified string to check]; otherwise, false.</returns>
        private bool IsAlphaNumeric(string strToCheck)
        {
            
            // Null or empty counts as valid, so clearing the box keeps Set enabled and allows an
            // empty password.
            if (string.IsNullOrEmpty(strToCheck)) return true;
            // The negated class matches any character outside ASCII letters and digits, and one
            // such match makes the string invalid: "ab1" passes and "ab-1" fails.
            Regex objAlphaNumericPattern = new Regex("[^a-zA-Z0-9]");

            return !objAlphaNumericPattern.IsMatch(strToCheck);
        }
        /// <summary>
        /// Encodes the specified string input.
        /// </summary>
        /// <param name="strInput">The string input.</param>
        /// <returns>The encoded string.</returns>
        private string Encode(string strInput)
        {
            string result = string.Empty;
            try
            {
                byte[] dataBuff = GetBytes(strInput);
                byte[] encodeByte = blowFish.Encrypt_ECB(dataBuff);

                // Each byte becomes two lowercase hex digits, so 0x0A gives "0a" and the result is
                // twice the byte count.
                StringBuilder s = new StringBuilder(encodeByte.Length * 2);
                foreach (byte b in encodeByte)
                {
                    s.AppendFormat("{0:x2}", b);
                }
                result = s.ToString();
            }
            catch (Exception ex)
            {
                // On failure, the empty result is returned and then goes to the external program
                // as an empty password.
                LogCtrl.WritelogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Gets the bytes.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The bytes.</returns>
        private byte[] GetBytes(string str)
        {
            // Input that passes IsAlphaNumeric is ASCII, so the character count equals the UTF-8
            // byte count. The length rounds up to the next multiple of 8 and adds a full 8 when
            // the count is already a multiple: 5 characters give 8 bytes and 8 give 16. The
            // remaining bytes stay zero.
            Byte[] newbyte = new Byte[(str.Length) + (8 - str.Length % 8)];
            Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            Buffer.BlockCopy(bytes, 0, newbyte, 0, bytes.Length);
            return newbyte;
        }

        /// <summary>
        /// Base64s the decode.
        /// </summary>
        /// <param name="base64EncodedData">The base64 encoded data.</param>
        /// <returns>The base64 decode string.</returns>
        private byte[] Base64Decode(string base64EncodedData)
        {
            // Returns an empty array for null or empty input, and also, after logging, when the
            // input is not valid Base64.
            byte[] base64EncodedBytes = new byte[0];
            try
            {
                if (String.IsNullOrEmpty(base64EncodedData))
                {
                    return base64EncodedBytes;
                }
                base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
            }
            return base64EncodedBytes;
        }

        /// <summary>
        /// Base64s the encode.
        /// </summary>
        /// <param name="encodeBlow">The encode blow.</param>
        /// <returns>The Base64 string.</returns>
        private string Base64Encode(byte[] encodeBlow)
        {
            string base64text = String.Empty;
            try
            {
                // Null input makes ToBase64String throw; the error is logged and an empty string
                // is returned.
                base64text = System.Convert.ToBase64String(encodeBlow);
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
            }
            return base64text;
        }

        /// <summary>
        /// Runs on every change. An invalid character clears the whole entry, not just that
        /// character, and leaves Set disabled.
        /// </summary>
        private void tbx_Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (IsAlphaNumeric(tbx_Password.Password))
            {
                btn_Set.IsEnabled = true;
            }
            else
            {
                tbx_Password.Password = string.Empty;
                btn_Set.IsEnabled = false;
            }
        }
    }
}
