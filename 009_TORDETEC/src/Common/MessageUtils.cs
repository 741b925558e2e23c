/*
 * Shows a localized modal message box over a MahApps window and returns the button result. Each
 * ShowMessage overload looks up its text through LocalizeHelper, dims the owner with an overlay,
 * and shows a MessageBoxEx as a dialog owned by that window. It reads the result after the dialog
 * closes, then removes the overlay.
 */
#region using

using MahApps.Metro.Controls;
using System.Windows;

#endregion

namespace TORDETEC.Common
{
    public class MessageUtils
    {
        #region Enum

        /// <summary>
        /// The result read back from the box after it closes.
        /// </summary>
        public enum MessageResult
        {
            OK,
            Yes,
            No,
            Cancel,
            Retry,
            Abort,
            Ignore
        }

        /// <summary>
        /// Chooses which set of buttons the box offers.
        /// </summary>
        public enum MessageType
        {
            OK,
            YesNo,
            OKCancel,
            RetryCancel,
            YesNoCancel,
            AbortRetryIgnore
        }
        #endregion Enum

        public static MessageResult ShowMessage(System.Windows.Window owner,
                                                 double width,
                                                 MessageType messageType,
                                                 string headerId,
                                                 string messageId)
        {


            // The owner must be a MetroWindow; any other Window makes this cast throw
            // InvalidCastException.
            MetroWindow mWindow = (MetroWindow)owner;
            string header = LocalizeHelper.Instance.Content(headerId);
            string message = LocalizeHelper.Instance.Content(messageId);
            MessageResult mrRetVal = MessageResult.OK;

            // The overlay task is not awaited, so the dialog opens without waiting for the overlay
            // animation.
            mWindow.ShowOverlayAsync();

            TORDETEC.Model.MessageBoxEx mb = new TORDETEC.Model.MessageBoxEx(width);

            mb.MessageHeader = header;
            mb.MessageContent = message;
            mb.MessageType = messageType;
            mb.ShowInTaskbar = false;
            mb.Owner = owner;
            // ShowDialog blocks until the box closes, so the result read next is final.
            mb.ShowDialog();

            mrRetVal = mb.MessageResult;

            mWindow.HideOverlayAsync();
            return mrRetVal;
        }

        public static MessageResult ShowMessage(System.Windows.Window owner,
                                                  double width,
                                                 MessageType messageType,
                                                 string messageId)
        {
            MetroWindow mWindow = (MetroWindow)owner;
            // This overload shows no header; only the message is looked up.
            string header = "";
            string message = LocalizeHelper.Instance.Content(messageId);
            MessageResult mrRetVal = MessageResult.OK;

            mWindow.ShowOverlayAsync();

            TORDETEC.Model.MessageBoxEx mb = new TORDETEC.Model.MessageBoxEx(width);

            mb.MessageHeader = header;
            mb.MessageContent = message;
            mb.MessageType = messageType;
            mb.ShowInTaskbar = false;
            mb.Owner = owner;
            mb.ShowDialog();

            mrRetVal = mb.MessageResult;

            mWindow.HideOverlayAsync();
            return mrRetVal;
        }

    }
}
