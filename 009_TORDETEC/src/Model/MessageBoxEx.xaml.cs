/*
 * Displays a localized message dialog whose buttons and keyboard handling depend on MessageType,
 * and reports the user's choice through MessageResult. Callers set MessageHeader, MessageContent
 * and MessageType before the window loads, because MessageBoxEx_Loaded copies them into the text
 * blocks and chooses the button captions from them. The two buttons and the Escape and Return keys
 * map to the same results: the left button is the positive choice and the right button the
 * negative one. Every path that assigns a result then closes the window, after which the caller
 * reads MessageResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MahApps.Metro.Controls;
using TORDETEC.Common;

namespace TORDETEC.Model
{
    /// <summary>
    /// Interaction logic for MessageBoxEx.xaml
    /// </summary>
    public partial class MessageBoxEx : MetroWindow
    {
        public string MessageHeader { get; set; }
        public string MessageContent { get; set; }
        /// <summary>
        /// Keeps the enum's default value until a button or key handler assigns it; the caller
        /// reads it after the window closes.
        /// </summary>
        public MessageUtils.MessageResult MessageResult { get; set; }
        /// <summary>
        /// Selects the captions, whether the right button shows, and how each button and key maps
        /// to a result.
        /// </summary>
        public MessageUtils.MessageType MessageType { get; set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public MessageBoxEx(double width)
        {
            InitializeComponent();
            // Key handling and width are applied only when the language resources load. The window
            // is made 2 units narrower than the given width, e.g. 400 gives 398.
            if (Initialize())
            {
                this.KeyDown += new KeyEventHandler(MessageBoxEx_KeyDown);

                //Set Width.
                this.Width = width - 2;
            }
        }

        /// <summary>
        /// Initialize the resource dictionary for diffrent languages.
        /// </summary>
        /// <returns>true : Initialized successfully.</returns>
        public bool Initialize()
        {
            return Utilities.MultiLanguage(this);
        }


        private void MessageBoxEx_KeyDown(object sender, KeyEventArgs e)
        {
            //To close window, when the user presses ESC key.
            if (e.Key == Key.Escape)
            {
                // Escape maps OKCancel and RetryCancel to Cancel and YesNo to No. For the OK type
                // no branch matches, so MessageResult keeps its earlier value when the window
                // closes.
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

            // Return maps to the positive choice of each type, as the left button does.
            if (e.Key == Key.Return)
            {
                // For the OK type none of these branches match, so Return closes the window
                // without assigning a result.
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
            
            //Disable Alt+F4
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                // Handling the system-key event stops Alt+F4 from closing the window through that
                // shortcut.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="width">Window width</param>
        /// <param name="imageMsg">Show image in header.</param>
        public MessageBoxEx(double width, bool imageMsg)
        {
            // Unlike the single-argument constructor, this one does not call Initialize, so the
            // key handler and width are set unconditionally.
            InitializeComponent();
            this.KeyDown += new KeyEventHandler(MessageBoxEx_KeyDown);

            this.Width = width - 2;

            if (imageMsg == true)
            {
                // The header image is loaded from a relative pack URI into an assembly's
                // resources. Without imageMsg the image keeps whatever the XAML gives it.
                System.Windows.Media.ImageSource imageSource = new BitmapImage(new Uri(@"/RENTAVEX;component/Image/cloud.png", UriKind.Relative));
                this.image.Source = imageSource;
            }
        }

        private void MessageBoxEx_Loaded(object sender, RoutedEventArgs e)
        {
            // A leading underscore marks the first caption letter as the button's access key, e.g.
            // "_OK" shows OK and responds to Alt+O.
            string underscore = "_";
            this.tbMsgHeader.Text = this.MessageHeader;
            this.tbMsgContent.Text = this.MessageContent;
            MSG_DONOT_SHOW_MESS_AGAIN.Text = LocalizeHelper.Instance.Content("MSG_DONOT_SHOW_MESS_AGAIN");

            if (this.MessageType == MessageUtils.MessageType.OK)
            {
                // Only the OK type falls back to a literal caption when the localized text is
                // empty. The other types use the localized text exactly as returned.
                string btnCaption = LocalizeHelper.Instance.Content("IDS_OK") == string.Empty ? "OK" : LocalizeHelper.Instance.Content("IDS_OK");

                this.btnLeft.Content = underscore + btnCaption.Trim();
                // Hidden rather than Collapsed keeps the right button's layout space, so the left
                // button stays in place.
                this.btnRight.Visibility = Visibility.Hidden;
            }
            else if (this.MessageType == MessageUtils.MessageType.OKCancel)
            {
                this.btnLeft.Content = underscore + LocalizeHelper.Instance.Content("IDS_OK").Trim();
                this.btnRight.Content = underscore + LocalizeHelper.Instance.Content("IDS_CANCEL").Trim();
            }
            else if (this.MessageType == MessageUtils.MessageType.RetryCancel)
            {
                this.btnLeft.Content = underscore + LocalizeHelper.Instance.Content("IDS_RETRY").Trim();
                this.btnRight.Content = underscore + LocalizeHelper.Instance.Content("IDS_CANCEL").Trim();
            }
            else if (this.MessageType == MessageUtils.MessageType.YesNo)
            {
                this.btnLeft.Content = underscore + LocalizeHelper.Instance.Content("IDS_YES").Trim();
                this.btnRight.Content = underscore + LocalizeHelper.Instance.Content("IDS_NO").Trim();
            }
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            // The left button is the positive choice: OK for both OK types, otherwise Retry or
            // Yes.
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
            this.Close();
        }

        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            // The right button is hidden for the OK type, so only the two-choice types are handled
            // here.
            if (this.MessageType == MessageUtils.MessageType.OKCancel)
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
            this.Close();
        }
    }
}
