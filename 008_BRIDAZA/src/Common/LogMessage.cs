/*
 * Holds composite format strings for log entries. Each string names a page, a method and a field,
 * with a {0} slot for the value. The first eleven trace settings values received, four trace steps
 * of a login prompt, and the last two trace a send to the printer and a mismatch check.
 */
namespace BRIDAZA.Common
{
    public class LogMessage
    {

        /// <summary>
        /// Used with string.Format and the value read. For example, this string with 25 gives text
        /// ending in "SMTPPortNumber: 25".
        /// </summary>
        public static string GET_PRINTER_INFORMATION_1 = "EmailSettings.xaml/OnDataReceived/SMTPGateway: {0}";
        public static string GET_PRINTER_INFORMATION_2 = "EmailSettings.xaml/OnDataReceived/SMTPPortNumber: {0}";
        public static string GET_PRINTER_INFORMATION_3 = "EmailSettings.xaml/OnDataReceived/Authentication: {0}";
        public static string GET_PRINTER_INFORMATION_4 = "EmailSettings.xaml/OnDataReceived/SMTPLoginUser: {0}";
        public static string GET_PRINTER_INFORMATION_5 = "EmailSettings.xaml/OnDataReceived/SMTPLoginPassword: {0}";
        public static string GET_PRINTER_INFORMATION_6 = "EmailSettings.xaml/OnDataReceived/POP3ServerAddress: {0}";
        public static string GET_PRINTER_INFORMATION_7 = "EmailSettings.xaml/OnDataReceived/POP3PortNumber: {0}";
        public static string GET_PRINTER_INFORMATION_8 = "EmailSettings.xaml/OnDataReceived/POP3UserName: {0}";
        public static string GET_PRINTER_INFORMATION_9 = "EmailSettings.xaml/OnDataReceived/POP3UserPassword: {0}";
        public static string GET_PRINTER_INFORMATION_10 = "EmailSettings.xaml/OnDataReceived/ReplyAddress: {0}";
        public static string GET_PRINTER_INFORMATION_11 = "EmailSettings.xaml/OnDataReceived/Communication: {0}";
        public static string SHOW_MESSAGE_LOGIN_1 = "EmailSettings.xaml/ShowMessageLogin/Password input: {0}";
        public static string SHOW_MESSAGE_LOGIN_2 = "EmailSettings.xaml/ShowMessageLogin/Password after encode XSPBin: {0}";
        public static string SHOW_MESSAGE_LOGIN_3 = "EmailSettings.xaml/ShowMessageLogin/Result setpassword: {0}";
        public static string SHOW_MESSAGE_LOGIN_4 = "EmailSettings.xaml/ShowMessageLogin/Password after encode to base64: {0}";
        public static string SEND_TO_PRINTER_1 = "EmailSettings.xaml/btn_SendToPrinter_Click/Result cpLock: {0}";
        /// <summary>
        /// This string takes two arguments: {0} is the value that failed to match and {1} is what
        /// it was compared with.
        /// </summary>
        public static string IS_SEND_COMPLETE = "EmailSettings/isSendComplete : Fail because {0} not map {1}";

    }
}
