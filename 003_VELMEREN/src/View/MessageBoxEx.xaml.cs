/*
 * Metro-styled dialog that shows a header and a message, and records which of its two buttons or
 * keys the user chose. Callers set MessageHeader, MessageContent and MessageType before showing
 * it, because the Loaded handler copies them into the controls and picks localized captions from
 * MessageType. After the window closes, MessageResult holds OK, Cancel, Retry, Yes or No. Escape
 * and Enter act like the right and left buttons, and Alt+F4 is swallowed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using VELMEREN.Common;

namespace VELMEREN.View
{
    public partial class MessageBoxEx : MetroWindow
    {
        public string MessageHeader
        {
            get;
            set;
        }

        public string MessageContent
        {
            get;
            set;
        }

        public MessageUtils.MessageResult MessageResult
        {
            get;
            set;
        }

        public MessageUtils.MessageType MessageType
        {
            get;
            set;
        }

        /// <summary>
        /// The width given is reduced by 2, so 400 gives a window 398 wide. When
        /// Utils.MultiLanguage(this) returns false, neither the key handler nor the width is
        /// applied.
        /// </summary>
        public MessageBoxEx(double width)
        {
            InitializeComponent();
            if (Initialize())
            {
                this.KeyDown += new KeyEventHandler(MessageBoxEx_KeyDown);
                Width = width - 2;
            }
        }

        public bool Initialize()
        {
            return Utils.MultiLanguage(this);
        }

        #region Event deal key ESCAPE and ENTER
        void MessageBoxEx_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape picks the negative answer: Cancel for OKCancel and RetryCancel, No for YesNo.
            // For MessageType.OK nothing is set before the window closes.
            if (e.Key == Key.Escape)
            {
                if (this.MessageType == MessageUtils.MessageType.OKCancel)
                {
                    this.MessageResult = MessageUtils.MessageResult.Cancel;
                }
                else if (this.MessageType == MessageUtils.MessageType.RetryCancel)
                {
                    this.MessageResult = MessageUtils.MessageResult.Cancel;
                }

                if (this.MessageType == MessageUtils.MessageType.YesNo)
                {
                    this.MessageResult = MessageUtils.MessageResult.No;
                }

                this.Close();
            }

            // Enter picks the positive answer, matching the left button. For MessageType.OK it
            // leaves MessageResult as it was, unlike btnLeft_Click.
            if (e.Key == Key.Return)
            {
                if (this.MessageType == MessageUtils.MessageType.OKCancel)
                {
                    this.MessageResult = MessageUtils.MessageResult.OK;
                }
                else if (this.MessageType == MessageUtils.MessageType.RetryCancel)
                {
                    this.MessageResult = MessageUtils.MessageResult.Retry;
                }

                if (this.MessageType == MessageUtils.MessageType.YesNo)
                {
                    this.MessageResult = MessageUtils.MessageResult.Yes;
                }

                this.Close();
            }
            // Alt+F4 arrives as Key.System with F4 in SystemKey; marking it handled stops WPF from
            // closing the window that way.
            if (e.Key == Key.System && e.SystemKey == Key.F4 )
            {
                e.Handled = true;
            }
        }
        #endregion

        #region Show image success or fail.

        /// <summary>
        /// The view message show image if necessary
        /// </summary>
        /// <param name="width">The width of view</param>
        /// <param name="imageMsg">true eg: SUCCESS, false eg: ERROR</param>
        public MessageBoxEx(double width, bool imageMsg)
        {
            // Unlike the width-only constructor, this one skips Utils.MultiLanguage and hooks the
            // key handler unconditionally. When imageMsg is false, the image stays as the XAML
            // sets it.
            InitializeComponent();
            this.KeyDown += new KeyEventHandler(MessageBoxEx_KeyDown);            
            Width = width - 2;

            if (imageMsg)
            {
                ImageSource source = new BitmapImage(new Uri("/RENTAVEX;component/Image/cloud.png", UriKind.Relative));
                image.Source = source;
            }
        }

        #endregion

        #region MessageBoxEx_Loaded
        private void MessageBoxEx_Loaded(object sender, RoutedEventArgs e)
        {
            // Each caption gets a leading underscore, which WPF reads as an access-key marker, so
            // "OK" becomes "_OK" and its first letter becomes the access key.
            string underscore = "_";

            tbMsgHeader.Text = MessageHeader;
            tbMsgContent.Text = MessageContent;
            MSG_DONOT_SHOW_MESS_AGAIN.Text = LocalizeHelper.Content("MSG_DONOT_SHOW_MESS_AGAIN");

            if (this.MessageType == MessageUtils.MessageType.OK)
            {
                // Only this caption falls back to a literal, "OK", when the lookup returns an
                // empty string.
                string btnCaption = LocalizeHelper.Content("IDS_OK") == String.Empty ? "OK" : LocalizeHelper.Content("IDS_OK");
                this.btnLeft.Content = underscore + btnCaption.Trim();
                // Hidden rather than Collapsed keeps the right button's space in the layout.
                this.btnRight.Visibility = Visibility.Hidden;
            }
            else if (this.MessageType == MessageUtils.MessageType.OKCancel)
            {
                this.btnLeft.Content = underscore + LocalizeHelper.Content("IDS_OK").Trim();
                this.btnRight.Content = underscore + LocalizeHelper.Content("IDS_CANCEL").Trim();
            }
            else if (this.MessageType == MessageUtils.MessageType.RetryCancel)
            {
                this.btnLeft.Content = underscore + LocalizeHelper.Content("IDS_RETRY").Trim(); ;
                this.btnRight.Content = underscore + LocalizeHelper.Content("IDS_CANCEL").Trim(); ;
            }
            else if (this.MessageType == MessageUtils.MessageType.YesNo)
            {
                this.btnLeft.Content = underscore + LocalizeHelper.Content("IDS_YES").Trim();
                this.btnRight.Content = underscore + LocalizeHelper.Content("IDS_NO").Trim();
            }
        }
        #endregion

        #region Event handle button.

        /// <summary>
        /// MessageType.OK and OKCancel both report OK from the left button.
        /// </summary>
        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            if (this.MessageType == MessageUtils.MessageType.OKCancel || this.MessageType == MessageUtils.MessageType.OK)
            {
                this.MessageResult = MessageUtils.MessageResult.OK;
            }
            else if (this.MessageType == MessageUtils.MessageType.RetryCancel)
            {
                this.MessageResult = MessageUtils.MessageResult.Retry;
            }
            else if (this.MessageType == MessageUtils.MessageType.YesNo)
            {
                this.MessageResult = MessageUtils.MessageResult.Yes;
            }

            Close();
        }

        /// <summary>
        /// For MessageType.OK the right button is hidden, so no branch here covers that type.
        /// </summary>
        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            if(this.MessageType == MessageUtils.MessageType.OKCancel)
            {
                this.MessageResult = MessageUtils.MessageResult.Cancel;
            }
            else if (this.MessageType == MessageUtils.MessageType.RetryCancel)
            {
                this.MessageResult = MessageUtils.MessageResult.Cancel;
            }
            else if (this.MessageType == MessageUtils.MessageType.YesNo)
            {
                this.MessageResult = MessageUtils.MessageResult.No;
            }

            Close();
        }
        #endregion
    }
}
