/*
 * Holds log text templates tied to the email settings screen. The entries with {0} are meant for
 * string.Format with one value, and IS_SEND_COMPLETE takes two. These are static fields, not
 * constants, so any code can reassign them.
 */
namespace VELMEREN.Common
{
    public class LogMessage
    {
        public static string GET_PRINTER_INFORMATION_1 = "EmailSettings.xaml/OnDataReceived/SMTPGateway: {0}";
        public static string GET_PRINTER_INFORMATION_2 = "EmailSettings.xaml/OnDataReceived/SMTPPortNumber: {0}";
        public static string GET_PRINTER_INFORMATION_3 = "EmailSettings.xaml/OnDataReceived/Authentication: {0}";
        public static string GET_PRINTER_INFORMATION_4 = "EmailSettings.xaml/OnDataReceived/SMTPLoginUser: {0}";
        /// <summary>
        /// The password entries have no placeholder and carry a fixed mask, so formatting them
        /// never puts a password into the log.
        /// </summary>
        public static string GET_PRINTER_INFORMATION_5 = "EmailSettings.xaml/OnDataReceived/SMTPLoginPassword: ********";
        public static string GET_PRINTER_INFORMATION_6 = "EmailSettings.xaml/OnDataReceived/POP3ServerAddress: {0}";
        public static string GET_PRINTER_INFORMATION_7 = "EmailSettings.xaml/OnDataReceived/POP3PortNumber: {0}";
        public static string GET_PRINTER_INFORMATION_8 = "EmailSettings.xaml/OnDataReceived/POP3UserName: {0}";
        public static string GET_PRINTER_INFORMATION_9 = "EmailSettings.xaml/OnDataReceived/POP3UserPassword: ********";
        public static string GET_PRINTER_INFORMATION_10 = "EmailSettings.xaml/OnDataReceived/ReplyAddress: {0}";
        public static string GET_PRINTER_INFORMATION_11 = "EmailSettings.xaml/OnDataReceived/Communication: {0}";
        public static string SHOW_MESSAGE_LOGIN_1 = "EmailSettings.xaml/ShowMessageLogin/Password input: ********";
        public static string SHOW_MESSAGE_LOGIN_2 = "EmailSettings.xaml/ShowMessageLogin/Password after encode XSPBin: ********";
        public static string SHOW_MESSAGE_LOGIN_3 = "EmailSettings.xaml/ShowMessageLogin/Result setpassword: {0}";
        public static string SEND_TO_PRINTER_1 = "EmailSettings.xaml/btn_SendToPrinter_Click/Result cpLock: {0}";
        public static string SHOW_MESSAGE_LOGIN_4 = "EmailSettings.xaml/ShowMessageLogin/Password after encode to base64: ********";
        /// <summary>
        /// This entry takes two arguments, {0} and {1}. Passing only one makes string.Format throw
        /// a FormatException.
        /// </summary>
        public static string IS_SEND_COMPLETE = "EmailSettings/isSendComplete : Fail because {0} not map {1}";
    }
}
