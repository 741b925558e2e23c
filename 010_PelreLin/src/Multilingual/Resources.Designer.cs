namespace PelreLin.Multilingual {
    using System;
    
    
    /// <summary>
    ///   Lớp ResourceManager được cấp phát bằng lệnh tạo mã một lớp như StronglyTypedResourceBuilder
    ///   được lớp tạo ra tự động thông qua công cụ như ResGen hoặc Visual Studio.
    ///   Để thêm hoặc xóa một thành viên, hãy chỉnh sửa tệp .ResX và sau đó chạy lại ResGen
    ///   với tùy chọn /str hoặc xây dựng lại dự án VS của bạn.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Trả về thể hiện ResourceManager được lưu vào bộ nhớ cache bởi lớp này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PelreLin.Multilingual.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Ghi đè thuộc tính CurrentUICulture của luồng hiện tại cho tất cả
        ///   các tìm kiếm tài nguyên bằng lớp tài nguyên mạnh kiểu này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Title.
        /// </summary>
        public static string UID_ACTIONCONFIG_TEXT_TITLE {
            get {
                return ResourceManager.GetString("UID_ACTIONCONFIG_TEXT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Off.
        /// </summary>
        public static string UID_ACTIONCONFIG_TIPS_SHOW_ACTIONS {
            get {
                return ResourceManager.GetString("UID_ACTIONCONFIG_TIPS_SHOW_ACTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như SCANNER TO EMAIL.
        /// </summary>
        public static string UID_ACTIONLIST_TEXT_SCANTOEMAIL {
            get {
                return ResourceManager.GetString("UID_ACTIONLIST_TEXT_SCANTOEMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như SCANNER TO EXPLORER.
        /// </summary>
        public static string UID_ACTIONLIST_TEXT_SCANTOEXPLORER {
            get {
                return ResourceManager.GetString("UID_ACTIONLIST_TEXT_SCANTOEXPLORER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như SCANNER TO IMAGE.
        /// </summary>
        public static string UID_ACTIONLIST_TEXT_SCANTOIMAGE {
            get {
                return ResourceManager.GetString("UID_ACTIONLIST_TEXT_SCANTOIMAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như SCANNER TO Document Handling.
        /// </summary>
        public static string UID_ACTIONLIST_TIPS_SCANTODPH {
            get {
                return ResourceManager.GetString("UID_ACTIONLIST_TIPS_SCANTODPH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Cancel.
        /// </summary>
        public static string UID_CANCEL {
            get {
                return ResourceManager.GetString("UID_CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như OFF.
        /// </summary>
        public static string UID_COMMON_OFF {
            get {
                return ResourceManager.GetString("UID_COMMON_OFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như ON.
        /// </summary>
        public static string UID_COMMON_ON {
            get {
                return ResourceManager.GetString("UID_COMMON_ON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Do you want cancel actioning?.
        /// </summary>
        public static string UID_CONFIRM_TEXT_CANCEL_ACTION {
            get {
                return ResourceManager.GetString("UID_CONFIRM_TEXT_CANCEL_ACTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Save As Type.
        /// </summary>
        public static string UID_DEFAULTSCAN_SAVEASTYPE {
            get {
                return ResourceManager.GetString("UID_DEFAULTSCAN_SAVEASTYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Save Option.
        /// </summary>
        public static string UID_DEFAULTSCAN_SAVEOPTION {
            get {
                return ResourceManager.GetString("UID_DEFAULTSCAN_SAVEOPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Password.
        /// </summary>
        public static string UID_LOGIN_PASSWORD {
            get {
                return ResourceManager.GetString("UID_LOGIN_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Do Action Failed.
        /// </summary>
        public static string UID_MESSAGE_TEXT_ACTION_FAILED {
            get {
                return ResourceManager.GetString("UID_MESSAGE_TEXT_ACTION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Processing.
        /// </summary>
        public static string UID_MESSAGE_TEXT_PROCESSING {
            get {
                return ResourceManager.GetString("UID_MESSAGE_TEXT_PROCESSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như OK.
        /// </summary>
        public static string UID_OK {
            get {
                return ResourceManager.GetString("UID_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Skip setting do scanning.
        /// </summary>
        public static string UID_PLUGIN_TEXT_SKIP_ACTIONSETTING {
            get {
                return ResourceManager.GetString("UID_PLUGIN_TEXT_SKIP_ACTIONSETTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Select action.
        /// </summary>
        public static string UID_PLUGIN_TEXT_TITLE_SELECTACTION {
            get {
                return ResourceManager.GetString("UID_PLUGIN_TEXT_TITLE_SELECTACTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Scan to Document Handling.
        /// </summary>
        public static string UID_PLUGIN_TIPS_SCANTODPH {
            get {
                return ResourceManager.GetString("UID_PLUGIN_TIPS_SCANTODPH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Password could not be blank.
        /// </summary>
        public static string UID_SAVEOPT_ALERT_BLANK_PASS {
            get {
                return ResourceManager.GetString("UID_SAVEOPT_ALERT_BLANK_PASS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Cloud storage free space was too small..
        /// </summary>
        public static string UID_SAVEOPT_CLOUD_EXPIRED {
            get {
                return ResourceManager.GetString("UID_SAVEOPT_CLOUD_EXPIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Image Enhancements.
        /// </summary>
        public static string UID_SAVEOPT_IMGENHAN {
            get {
                return ResourceManager.GetString("UID_SAVEOPT_IMGENHAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như OCR Language.
        /// </summary>
        public static string UID_SAVEOPT_OCRLANGUAGE {
            get {
                return ResourceManager.GetString("UID_SAVEOPT_OCRLANGUAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Save output document in.
        /// </summary>
        public static string UID_SAVEOPT_SAVEDOC {
            get {
                return ResourceManager.GetString("UID_SAVEOPT_SAVEDOC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Save To.
        /// </summary>
        public static string UID_SAVEOPT_SAVETO {
            get {
                return ResourceManager.GetString("UID_SAVEOPT_SAVETO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Please type password to protect PDF.
        /// </summary>
        public static string UID_SAVEOPT_TIPS_PASSWORD {
            get {
                return ResourceManager.GetString("UID_SAVEOPT_TIPS_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Browse.
        /// </summary>
        public static string UID_SCANFOLDER_BUTTON_BROWSE {
            get {
                return ResourceManager.GetString("UID_SCANFOLDER_BUTTON_BROWSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như The path you are specifying is not found..
        /// </summary>
        public static string UID_SCANFOLDER_WRONG_PATH {
            get {
                return ResourceManager.GetString("UID_SCANFOLDER_WRONG_PATH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như About.
        /// </summary>
        public static string UID_SETTING_ABOUT_TITLE {
            get {
                return ResourceManager.GetString("UID_SETTING_ABOUT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Make this action default.
        /// </summary>
        public static string UID_TEXT_DEFAULT_SCAN {
            get {
                return ResourceManager.GetString("UID_TEXT_DEFAULT_SCAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Logout.
        /// </summary>
        public static string UID_TEXT_LOGOUT {
            get {
                return ResourceManager.GetString("UID_TEXT_LOGOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Remove Blank Pages.
        /// </summary>
        public static string UID_TEXT_REMOVE_BLANK {
            get {
                return ResourceManager.GetString("UID_TEXT_REMOVE_BLANK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Confirmation.
        /// </summary>
        public static string UID_WINDOW_TEXT_CONFIRMATION_TITLE {
            get {
                return ResourceManager.GetString("UID_WINDOW_TEXT_CONFIRMATION_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu bản địa hóa chuỗi giống như Scanel.
        /// </summary>
        public static string UID_WINDOW_TEXT_TITLE {
            get {
                return ResourceManager.GetString("UID_WINDOW_TEXT_TITLE", resourceCulture);
            }
        }
    }
}
