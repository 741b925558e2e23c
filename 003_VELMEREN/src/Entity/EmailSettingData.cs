 /*
  * Holds the state of an email settings screen for data binding. It has read-only Info* values,
  * editable SMTP, POP3 and account fields each paired with a *Error border color, visibility flags
  * for the grids, error markers and buttons, and the option lists for the security and
  * authentication drop-downs. Every property getter returns its public backing field, and every
  * setter goes through SetProperty from PropertyChangeBase. The constructor fills both drop-down
  * lists and sets the starting layout, and InsertItem swaps a list for a copy that holds one extra
  * element.
  */
 using VELMEREN.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace VELMEREN.Entity
{
    public class EmailSettingData : PropertyChangeBase
    {
        /// <summary>
        /// The backing fields are public, so code that writes to them directly skips SetProperty
        /// and its property setters.
        /// </summary>
        public bool isEnableEmail = false;
        public Visibility isVisibleLink;
        public List<string> securityType = null;
        public List<string> authentication = null;

        /// <summary>
        /// The Info* and edit text fields all start null and stay so until they are set, so bound
        /// consumers must allow null.
        /// </summary>
        public string infoUserName = null;
        public string infoPassword = null;
        public string infoReplyAddress = null;
        public string infoSMTPserverName = null;
        public string infoPort = null;
        public string infoSecurityType = null;
        public string infoAuthentication = null;
        public string infoPop3ServerName = null;
        public string infoPop3ServerPort = null;
        public string infoName = null;
        public string userName = null;
        /// <summary>
        /// The *Error fields hold a border color string rather than message text; the constructor
        /// sets each one to Constant.BorderNormal.
        /// </summary>
        public string userNameError = null;
        public string password = null;
        public string passwordError = null;
        public string serverName = null;
        public string serverNameError = null;
        public string port = null;
        public string portError = null;
        public string editSecurityType = null;
        public string editAuthentication = null;
        public string editReplyAddress = null;
        public string editReplyAddressError = null;
        public string editPop3Name = null;
        public string editPop3NameError = null;
        public string editPop3Port = null;
        public string editPop3PortError = null;
        /// <summary>
        /// These Visibility fields have no initializer, but the constructor sets all nine of them,
        /// including isVisibleLink.
        /// </summary>
        public Visibility visibleGridInfo;
        public Visibility visibleGridEdit;
        public Visibility visibleSMTP;
        public Visibility visiblePop3;
        public Visibility visibleIconError;
        /// <summary>
        /// Starts null; the constructor does not set it.
        /// </summary>
        public string imgPath;

        /// <summary>
        /// Not set in the constructor, so it starts at the bool default of false.
        /// </summary>
        public bool isEnablebtnSend;
        public Visibility isVisibleBtnSend;
        public Visibility isVisibleBtnDiscard;
        public Visibility isVisibleGrid_EMAIL;

        /// <summary>
        /// Builds both option lists afresh for each instance, so changing one instance's lists
        /// leaves the others unchanged.
        /// </summary>
        public EmailSettingData()
        {
            /// <summary>
            /// GUI Security type 
            /// </summary>
            securityType = new List<string>()
            {
                Constant.DISABLE,
                Constant.STARTTLS_IF_AVAI,
                Constant.STARTTLS,
                Constant.SSL
            };
            /// <summary>
            /// GUI Authentication
            /// </summary>
            authentication = new List<string>()
            {
                Constant.INVALID_VALUE,
                Constant.POP_PLAIN_VALUE,
                Constant.POP_APOP_VALUE,
                Constant.SMTP_PLAIN_VALUE,
                Constant.SMTP_LOGIN_VALUE,
                Constant.SMTP_CRAM_VALUE,
                Constant.SMTP_AUTO_VALUE
            };

            // Starting layout: the info grid is shown, while the edit grid, both error groups and
            // the error icon are hidden.
            visibleGridInfo = Visibility.Visible;
            visibleGridEdit = Visibility.Collapsed;
            visiblePop3 = Visibility.Collapsed;
            visibleSMTP = Visibility.Collapsed;
            visibleIconError = Visibility.Collapsed;
            // Every input starts with the normal border color; BorderRed is the other color
            // Constant defines for these fields.
            serverNameError = Constant.BorderNormal;
            portError = Constant.BorderNormal;
            editPop3NameError = Constant.BorderNormal;
            editPop3PortError = Constant.BorderNormal;
            editReplyAddressError = Constant.BorderNormal;
            userNameError = Constant.BorderNormal;
            passwordError = Constant.BorderNormal;

            // The send and discard buttons and the email grid start collapsed.
            isVisibleBtnSend = Visibility.Collapsed;
            isVisibleBtnDiscard = Visibility.Collapsed;
            isVisibleGrid_EMAIL = Visibility.Collapsed;

            // The field initializer sets false, and this line turns email on for every new
            // instance.
            isEnableEmail = true;
            isVisibleLink = Visibility.Visible;

        }

        public bool IsEnableEmail
        {
            get
            {
                return isEnableEmail;
            }
            set
            {
                SetProperty(ref isEnableEmail, value);
            }
        }

        public Visibility IsVisibleLink
        {
            get
            {
                return isVisibleLink;
            }

            set
            {
                SetProperty(ref isVisibleLink, value);
            }
        }

        /// <summary>
        /// Setting SecurityType or Authentication replaces the whole list reference. Adding to the
        /// current list in place does not go through SetProperty; InsertItem is the way to do that.
        /// </summary>
        public List<string> SecurityType
        {
            get
            {
                return securityType;
            }
            set
            {
                SetProperty(ref securityType, value);
            }
        }

        public List<string> Authentication
        {
            get
            {
                return authentication;
            }
            set
            {
                SetProperty(ref authentication, value);
            }
        }
        //Info Email
        public string InfoUserName
        {
            get
            {
                return this.infoUserName;
            }
            set
            {
                SetProperty(ref infoUserName, value);
            }
        }
        //Info
        public string InfoPassword
        {
            get
            {
                // Returns the info password exactly as stored, as plain text; nothing here masks
                // it.
                return this.infoPassword;
            }
            set
            {
                SetProperty(ref infoPassword, value);
            }
        }
        //Info
        public string InfoReplyAddress
        {
            get
            {
                return infoReplyAddress;
            }
            set
            {
                SetProperty(ref infoReplyAddress, value);
            }
        }

        public string InfoSMTPserverName
        {
            get
            {
                return infoSMTPserverName;
            }
            set
            {
                SetProperty(ref infoSMTPserverName, value);
            }
        }

        /// <summary>
        /// Ports are kept as strings, with no check that they hold digits.
        /// </summary>
        public string InfoPort
        {
            get
            {
                return infoPort;
            }
            set
            {
                SetProperty(ref infoPort, value);
            }
        }

        /// <summary>
        /// Any string is accepted here; nothing checks it against the SecurityType list.
        /// </summary>
        public string InfoSecurityType
        {
            get
            {
                return infoSecurityType;
            }
            set
            {
                SetProperty(ref infoSecurityType, value);
            }
        }
        //Info
        public string InfoAuthentication
        {
            get
            {
                return infoAuthentication;
            }
            set
            {
                // Any string is accepted here; nothing checks it against the Authentication list.
                SetProperty(ref infoAuthentication, value);
            }
        }

        public string InfoPop3ServerName
        {
            get
            {
                return infoPop3ServerName;
            }
            set
            {
                SetProperty(ref infoPop3ServerName, value);
            }
        }

        public string InfoPop3ServerPort
        {
            get
            {
                return infoPop3ServerPort;
            }
            set
            {
                SetProperty(ref infoPop3ServerPort, value);
            }
        }

        /// <summary>
        /// Like the other Info* values, it has no default and returns null until it is set.
        /// </summary>
        public string InfoName
        {
            get
            {
                return infoName;
            }
            set
            {
                SetProperty(ref infoName, value);
            }
        }

        //Edit Setttings
        public string UserName
        {
            get
            {
                // Edit values are not checked when they are set. The patterns in Constant are
                // separate, and nothing in this class applies them.
                return this.userName;
            }
            set
            {
                SetProperty(ref userName, value);
            }
        }

        //Error
        public string UserNameError
        {
            get
            {
                // Holds a color string that starts as Constant.BorderNormal, not an error message.
                return this.userNameError;
            }
            set
            {
                SetProperty(ref userNameError, value);
            }
        }
        //Edit Setttings
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                // The edit password is stored as plain text in a public field.
                SetProperty(ref password, value);
            }
        }
        //Error
        public string PasswordError
        {
            get
            {
                return this.passwordError;
            }
            set
            {
                SetProperty(ref passwordError, value);
            }
        }


        public string ServerName
        {
            get
            {
                return this.serverName;
            }
            set
            {
                SetProperty(ref serverName, value);
            }
        }

        public string ServerNameError
        {
            get
            {
                // Holds a color string that starts as Constant.BorderNormal.
                return this.serverNameError;
            }
            set
            {
                SetProperty(ref serverNameError, value);
            }
        }

        public string Port
        {
            get
            {
                return this.port;
            }
            set
            {
                // Stored as a string like the other ports, so an empty or non-numeric value is
                // kept as given.
                SetProperty(ref port, value);
            }
        }

        public string PortError
        {
            get
            {
                return this.portError;
            }
            set
            {
                SetProperty(ref portError, value);
            }
        }

        public string EditSecurityType
        {
            get
            {
                // Holds whatever string is assigned, with no link to the SecurityType list
                // enforced.
                return editSecurityType;
            }
            set
            {
                SetProperty(ref editSecurityType, value);
            }
        }

        public string EditAuthentication
        {
            get
            {
                return editAuthentication;
            }
            set
            {
                SetProperty(ref editAuthentication, value);
            }
        }

        public string EditReplyAddress
        {
            get
            {
                return editReplyAddress;
            }
            set
            {
                // Holds the raw reply address; PATTERN_REPLY_ADDRESS in Constant is not applied
                // here.
                SetProperty(ref editReplyAddress, value);
            }
        }

        public string EditReplyAddressError
        {
            get
            {
                return editReplyAddressError;
            }
            set
            {
                SetProperty(ref editReplyAddressError, value);
            }
        }

        public string EditPop3Name
        {
            get
            {
                return editPop3Name;
            }
            set
            {
                SetProperty(ref editPop3Name, value);
            }
        }
        public string EditPop3NameError
        {
            get
            {
                // Both POP3 error fields start as Constant.BorderNormal.
                return editPop3NameError;
            }
            set
            {
                SetProperty(ref editPop3NameError, value);
            }
        }

        public string EditPop3Port
        {
            get
            {
                return editPop3Port;
            }
            set
            {
                SetProperty(ref editPop3Port, value);
            }
        }
        public string EditPop3PortError
        {
            get
            {
                return editPop3PortError;
            }
            set
            {
                SetProperty(ref editPop3PortError, value);
            }
        }
        /// <summary>
        /// TAB EMAIL Grid Info
        /// </summary>
        public Visibility VisibleGridInfo
        {
            get
            {
                // VisibleGridInfo and VisibleGridEdit are independent, so setting one does not
                // change the other; switching between them means setting both.
                return visibleGridInfo;
            }
            set
            {
                SetProperty(ref visibleGridInfo, value);
            }
        }
        /// <summary>
        /// TAB EMAIL Grid Setting
        /// </summary>
        public Visibility VisibleGridEdit
        {
            get
            {
                return visibleGridEdit;
            }
            set
            {
                SetProperty(ref visibleGridEdit, value);
            }
        }
        /// <summary>
        /// TAB EMAIL Error Server Name & Port number
        /// </summary>
        public Visibility VisibleSMTP
        {
            get
            {
                // Starts collapsed, like VisiblePop3 and VisibleIconError.
                return visibleSMTP;
            }
            set
            {
                SetProperty(ref visibleSMTP, value);
            }
        }
        /// <summary>
        /// TAB POP3 Error Server Name & Port number
        /// </summary>
        public Visibility VisiblePop3
        {
            get
            {
                return visiblePop3;
            }
            set
            {
                SetProperty(ref visiblePop3, value);
            }
        }

        public Visibility VisibleIconError
        {
            get
            {
                return visibleIconError;
            }
            set
            {
                SetProperty(ref visibleIconError, value);
            }
        }

        public string ImgPath
        {
            get
            {
                // Takes any string and starts null.
                return this.imgPath;
            }
            set
            {
                SetProperty(ref imgPath, value);
            }
        }

        //Button

        public bool IsEnablebtnSend
        {
            get
            {
                // Starts false, because the constructor never sets it.
                return isEnablebtnSend;
            }
            set
            {
                SetProperty(ref isEnablebtnSend, value);
            }
        }

        public Visibility IsVisibleBtnSend
        {
            get
            {
                // Starts collapsed, as do the discard button and the email grid.
                return isVisibleBtnSend;
            }
            set
            {
                SetProperty(ref isVisibleBtnSend, value);
            }
        }

        public Visibility IsVisibleBtnDiscard
        {
            get
            {
                return isVisibleBtnDiscard;
            }
            set
            {
                SetProperty(ref isVisibleBtnDiscard, value);
            }
        }

        public Visibility IsVisibleGrid_EMAIL
        {
            get
            {
                return isVisibleGrid_EMAIL;
            }
            set
            {
                SetProperty(ref isVisibleGrid_EMAIL, value);
            }
        }
        /// <summary>
        /// Inserts value at index into a fresh copy of parent and passes the copy to SetProperty,
        /// with parent passed by ref; the original list object is never changed. An index equal to
        /// Count appends. For example, parent ["a","b"] with value "x" at index 1 gives
        /// ["a","x","b"].
        /// </summary>
        public void InsertItem<T>(ref List<T> parent, T value, int index)
        {
            // A null value, or an index below 0 or above Count, leaves parent as it was and raises
            // no error.
            if (value != null && index >= 0 && index <= parent.Count)
            {
                var temp = new List<T>();
                if (parent != null)
                {
                    // Copies the existing items so the new list starts as a full copy of the old
                    // one.
                    temp.AddRange(parent);
                }
                temp.Insert(index, value);
                // parent is passed by ref, so SetProperty gets the caller's own variable and not a
                // copy of the reference.
                SetProperty(ref parent, temp);
            }
        }

    }
}
