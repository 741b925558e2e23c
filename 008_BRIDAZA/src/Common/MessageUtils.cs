/*
 * Shows a modal, localized message box over a MahApps MetroWindow and dims the window with its
 * overlay while the box is open. Both overloads turn text keys into strings through
 * LocalizeHelper.Content, start the overlay, block on ShowDialog of a MessageBoxEx, read its
 * result and hide the overlay. The shorter overload leaves the header blank. The owner has to be a
 * MetroWindow, because the cast result is used without a check. The overlay calls are started
 * without awaiting them.
 */
using System.Windows;
using BRIDAZA.View;
using MahApps.Metro.Controls;

namespace BRIDAZA.Common
{
    public class MessageUtils
    {
        public enum MessageType
        {
            OK,
            YesNo,
            OKCancel,
            RetryCancel,
            YesNoCancel,
            AbortRetryIgnore,
        }

        public enum MessageResult
        {
            OK,
            Yes,
            No,
            Cancel,
            Retry,
            Abort,
            Ignore,
        }

        public static MessageResult ShowMessage(Window owner, double width, MessageType messageType, string headerId, string messageId)
        {
            var metroWindow = owner as MetroWindow;
            var messageHeader = LocalizeHelper.Content(headerId);
            var messageContent = LocalizeHelper.Content(messageId);
            // The initial OK is replaced by the dialog's result after ShowDialog returns.
            var messageResult = MessageResult.OK;
            metroWindow.ShowOverlayAsync();
            var messageBoxDialog = new MessageBoxEx(width) { MessageHeader = messageHeader, MessageContent = messageContent, MessageType = messageType, ShowInTaskbar = false, Owner = owner };
            messageBoxDialog.ShowDialog();
            // The result is read after the dialog closes. It reflects the button the user pressed
            // in the MessageBoxEx.
            messageResult = messageBoxDialog.MessageResult;
            metroWindow.HideOverlayAsync();
            return messageResult;
        }

        public static MessageResult ShowMessage(Window owner, double width, MessageType messageType, string messageId)
        {
            var metroWindow = owner as MetroWindow;
            var messageHeader = "";
            var messageContent = LocalizeHelper.Content(messageId);
            var messageResult = MessageResult.OK;
            metroWindow.ShowOverlayAsync();
            var messageBoxDialog = new MessageBoxEx(width) { MessageHeader = messageHeader, MessageContent = messageContent, MessageType = messageType, ShowInTaskbar = false, Owner = owner };
            messageBoxDialog.ShowDialog();
            messageResult = messageBoxDialog.MessageResult;
            metroWindow.HideOverlayAsync();
            return messageResult;
        }
    }
}
