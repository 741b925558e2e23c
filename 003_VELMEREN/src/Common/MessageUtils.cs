/*
 * Shows a modal MessageBoxEx over a MetroWindow owner, with a header and body looked up through
 * LocalizeHelper by resource id. It dims the owner with its overlay for as long as the dialog is
 * open. The result is the box's MessageResult, read after ShowDialog returns.
 */
using VELMEREN.View;
using MahApps.Metro.Controls;
using System.Windows;

namespace VELMEREN.Common
{
    public class MessageUtils
    {

        /// <summary>
        /// Passed through unchanged to MessageBoxEx.MessageType. This enum and MessageResult are
        /// separate types, so a result has to be compared against MessageResult values.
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
        /// Show message dialog
        /// </summary>
        /// <param name="owner">Owner</param>
        /// <param name="width">Width</param>
        /// <param name="messageType">Message type</param>
        /// <param name="headerId">Header Resource Id</param>
        /// <param name="messageId">Content Resource Id</param>
        public static MessageResult ShowMessage(Window owner, double width, MessageUtils.MessageType messageType, string headerId, string messageId)
        {
            // The owner must be a MetroWindow. Any other Window makes this cast throw an
            // InvalidCastException.
            var metroWindowOwner = (MetroWindow)owner;
            var header = LocalizeHelper.Content(headerId);
            var content = LocalizeHelper.Content(messageId);
            var messageResult = MessageResult.OK;
            // The overlay tasks are started but not awaited. The call that actually blocks is
            // ShowDialog, which returns only once the box closes.
            var task = metroWindowOwner.ShowOverlayAsync();
            var messageBox = new MessageBoxEx(width);
            messageBox.MessageHeader = header;
            messageBox.MessageContent = content;
            messageBox.MessageType = messageType;
            messageBox.ShowInTaskbar = false;
            messageBox.Owner = owner;
            messageBox.ShowDialog();
            messageResult = messageBox.MessageResult;
            var task1 = metroWindowOwner.HideOverlayAsync();
            return messageResult;
        }

        /// <summary>
        /// Show message dialog
        /// </summary>
        /// <param name="owner">Owner</param>
        /// <param name="width">Width</param>
        /// <param name="messageType">Message type</param>
        /// <param name="messageId">Content Resource Id</param>
        public static MessageResult ShowMessage(Window owner, double width, MessageUtils.MessageType messageType, string messageId)
        {
            var metroWindowOwner = (MetroWindow)owner;
            // This overload is the same as the one above, except that the header is left empty
            // instead of being localized.
            var header = string.Empty;
            var content = LocalizeHelper.Content(messageId);
            var messageResult = MessageResult.OK;
            var task = metroWindowOwner.ShowOverlayAsync();
            var messageBox = new MessageBoxEx(width);
            messageBox.MessageHeader = header;
            messageBox.MessageContent = content;
            messageBox.MessageType = messageType;
            messageBox.ShowInTaskbar = false;
            messageBox.Owner = owner;
            messageBox.ShowDialog();
            messageResult = messageBox.MessageResult;
            var task1 = metroWindowOwner.HideOverlayAsync();
            return messageResult;
        }
    }

}
