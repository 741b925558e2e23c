/*
 * Holds keys of the plugin's communication error messages; each value equals its field name.
 */
namespace VELMEREN.Common
{
    public class MessageID
    {

        public static readonly string MSG_CANT_CONNECT = "MSG_CANT_CONNECT";
        public static string MSG_SEND_NOT_SUCCESS = "MSG_SEND_NOT_SUCCESS";
        public static string MSG_GET_NOT_SUCCESS = "MSG_GET_NOT_SUCCESS";
    }
}
