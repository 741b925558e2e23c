/*
 * Static helpers for files, folders, INI values and localization. Path helpers build locations
 * under the executable folder, the all-users application data folder and the local application
 * data folder. File and folder helpers report failure as false instead of throwing, and most of
 * them log through LogCtrl. MultiLanguage walks a page's logical tree and replaces the text of
 * each element whose Uid names a resource with LocalizeHelper's content. INI reads go through the
 * Win32 GetPrivateProfileString. At the end are two static values any code can read or replace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace VELMEREN.Common
{
    /// <summary>
    /// Application utilities class
    /// </summary>
    class Utils
    {
        /// <summary>
        /// Convert from ini file
        /// </summary>
        /// <param name="section">Section name</param>
        /// <param name="key">Key</param>
        /// <param name="def">Default value</param>
        /// <param name="retVal">Out</param>
        /// <param name="size">Size</param>
        /// <param name="filePath">File path</param>
        /// <returns>Integer number</returns>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        static extern Int32 GetPrivateProfileString(String section, String key, String def, StringBuilder retVal, Int32 size, String filePath);

        /// <summary>
        /// Get Data in legacy file
        /// </summary>
        /// <param name="fileName"></param>
        public static string GetCurrentPathApp(string fileName)
        {
            // Resolves fileName next to the executing assembly's file, not against the working
            // directory.
            var pathApp = string.Empty;
            var assemblyLocation = Assembly.GetExecutingAssembly().Location;
            var assemblyDirectory = Directory.GetParent(assemblyLocation).FullName;
            pathApp = Path.Combine(assemblyDirectory, fileName);
            return pathApp;
        }

        /// <summary>
        /// Delete a file.
        /// </summary>
        /// <param name="path">File full path</param>
        /// <returns>True is success, false is non-success</returns>
        public static bool DeleteFile(string path)
        {
            // Returns true both when the file is deleted and when it was already absent. Only IO
            // and access errors give false, and these are not logged.
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (IOException ex)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get Setting Info
        /// </summary>
        /// <param name="Key"> Key </param>
        /// <returns> Info </returns>
        public static string GetAppSettingInfo(APPSETTINGTYPE appType, string Key, string pathInput)
        {
            // Only GENERAL is mapped, and it reads from the "General" section. Every other type
            // returns an empty string.
            string valueInfo = string.Empty;
            switch (appType)
            {
                case APPSETTINGTYPE.GENERAL:
                    valueInfo = Utils.ReadFileINI("General", Key, pathInput);
                    break;
                default:break;
            }
            return valueInfo;
        }

        /// <summary>
        /// Get Value in Setting.INI file
        /// </summary>
        /// <param name="Section"> Section </param>
        /// <param name="Key"> Key </param>
        /// <param name="pathInput"> INI file path </param>
        /// <returns> Value in Setting.INI file </returns>
        public static string ReadFileINI(string Section, string Key, string pathInput)
        {
            // The buffer holds 2048 characters, and 0x800 passes that same size.
            // GetPrivateProfileString truncates longer values to fit. A missing key or file yields
            // the empty default.
            StringBuilder stringBul = new StringBuilder(2048);
            Utils.GetPrivateProfileString(Section, Key, "", stringBul, 0x800, pathInput);
            return stringBul.ToString();
        }

        /// <summary>
        /// Copy a file, no overwrite
        /// </summary>
        /// <param name="source">Source path</param>
        /// <param name="destination">Destination path</param>
        /// <returns>True is success, false is non-success</returns>
        public static bool CopyFile(string source, string destination)
        {
            // If the destination already exists, nothing is copied and the result is still true.
            // Each failure is logged as an error and gives false. The specific catches come before
            // IOException and Exception, because their types derive from those.
            try
            {
                if (!File.Exists(destination))
                {
                    File.Copy(source, destination);
                }
                return true;
            }
            catch (UnauthorizedAccessException exUnauthorizedAccessException)
            {
                LogCtrl.WritelogError(exUnauthorizedAccessException);
                return false;
            }
            catch (ArgumentException exArgumentException)
            {
                LogCtrl.WritelogError(exArgumentException);
                return false;
            }
            catch (PathTooLongException exPathTooLongException)
            {
                LogCtrl.WritelogError(exPathTooLongException);
                return false;
            }
            catch (DirectoryNotFoundException exDirectoryNotFoundException)
            {
                LogCtrl.WritelogError(exDirectoryNotFoundException);
                return false;
            }
            catch (FileNotFoundException exFileNotFoundException)
            {
                LogCtrl.WritelogError(exFileNotFoundException);
                return false;
            }
            catch (IOException exIOException)
            {
                LogCtrl.WritelogError(exIOException);
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }



        /// <summary>
        /// Get path of File on Temp directory of all users
        /// </summary>
        /// <param name="fileName">File</param>
        /// <returns> Full path of the file</returns>
        public static string GetAllUserTempPath(string fileName)
        {
            // The result is the all-users application data folder plus "Temp\" plus fileName. The
            // folder is not created here.
            string tempPath = string.Empty;

            // The all-users application data folder is used as the base for the "Temp" path.
            tempPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            return Path.Combine(tempPath, "Temp\\" + fileName);
        }


        /// <summary>
        /// Get Path of User Directory
        /// </summary>
        /// <returns>Path of User Directory</returns>
        public static string GetUserPath()
        {
            var pathUser = String.Empty;
            // Points to the per-user local application data folder. LogCtrl builds its log folders
            // under it.
            pathUser = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return pathUser;
        }


        /// <summary>
        /// If parent is not a DependencyObject, null is passed on and LogicalTreeHelper throws.
        /// MultiLanguage catches that and returns false.
        /// </summary>
        private static List<T> GetLogicalChildCollection<T>(object parent) where T : DependencyObject
        {
            List<T> logicalCollection = new List<T>();
            GetLogicalChildCollection(parent as DependencyObject, logicalCollection);
            return logicalCollection;
        }

        /// <summary>
        /// This is a depth-first walk, so it collects matching descendants at every depth, not only
        /// direct children. Children that are not DependencyObjects, such as plain string content,
        /// are skipped and not descended into.
        /// </summary>
        private static void GetLogicalChildCollection<T>(DependencyObject parent, List<T> logicalCollection) where T : DependencyObject
        {
            IEnumerable children = LogicalTreeHelper.GetChildren(parent);

            // A matching child is added before its own children are visited, so the list comes out
            // in pre-order.
            foreach (object child in children)
            {
                if (child is DependencyObject)
                {
                    DependencyObject depChild = child as DependencyObject;
                    if (child is T)
                    {
                        logicalCollection.Add(child as T);
                    }

                    GetLogicalChildCollection(depChild, logicalCollection);
                }
            }
        }
        

        /// <summary>
        ///  Set multilanguage control of page
        /// </summary>
        /// <param name="page"></param>
        public static bool MultiLanguage(object page)
        {
            // The Uid of each element is used as the resource key. The result is true when any of
            // the three scans found at least one element, and false if anything threw.
            bool isMultiLanguage = false;
            List<string> liststrchar = new List<string>();
            try
            {
                //Text Block
                var listTextBlock = GetLogicalChildCollection<TextBlock>(page);
                // The TextBlock and AccessText scans run before the control pass, so text inside a
                // control is localized first. A Button's Content is replaced afterwards anyway.
                var listAccessText = GetLogicalChildCollection<AccessText>(page);
                if (listTextBlock.Count > 0)
                {
                    foreach (TextBlock item in listTextBlock)
                    {
                        if (!string.IsNullOrEmpty(item.Uid))
                        {
                            item.Text = LocalizeHelper.Content(item.Uid);
                        }
                    }

                    isMultiLanguage = true;
                }

                if (listAccessText.Count > 0)
                {
                    foreach (AccessText item in listAccessText)
                    {
                        if (!string.IsNullOrEmpty(item.Uid))
                        {
                            item.Text = LocalizeHelper.Content(item.Uid);
                        }
                    }

                    isMultiLanguage = true;
                }

                //All Control
                var listControls = GetLogicalChildCollection<Control>(page);
                // Control types are tested in a fixed order, and each match ends with continue.
                // Controls with an empty Uid, or of types not listed, are left unchanged.
                if (listControls.Count > 0)
                {
                    foreach (var item in listControls)
                    {
                        if (!string.IsNullOrEmpty(item.Uid))
                        {
                            if (item is Button)
                            {

                                // An underscore is inserted to make a WPF access key. Its position
                                // is how many earlier buttons on this page began with the same
                                // first character.
                                var button = (Button)item;
                                var temp = LocalizeHelper.Content(button.Uid);
                                var strchar = string.Empty;
                                var text = string.Empty;
                                if(!string.IsNullOrEmpty(temp))
                                {
                                    strchar = temp.Substring(0, 1);
                                   
                                    // For example, "Save" gives index 0, producing "_Save". A
                                    // later "Send" gives index 1, producing "S_end". A third
                                    // "Scan" gives index 2, producing "Sc_an".
                                    var index = liststrchar.Count(x => x.Equals(strchar));
                                    liststrchar.Add(strchar);

                                    // This one Uid gets no underscore, but its first character is
                                    // still counted for later buttons. If the index is larger than
                                    // the text length, Insert throws and the whole method returns
                                    // false.
                                    if (!button.Uid.Equals("IDS_DEFAUSCAN_BTNSCAN"))
                                    {
                                        text = temp.Insert(index, @"_");
                                    }
                                    else
                                    {
                                        text = temp;
                                    }
                                }
                                // When the resource is empty, the button's content becomes an
                                // empty string.
                                button.Content = text;
                                continue;
                            }
                            if (item is TextBox)
                            {
                                var textBox = (TextBox)item;
                                textBox.Text = LocalizeHelper.Content(textBox.Uid);
                                continue;
                            }

                            //CheckBox
                            if (item is CheckBox)
                            {
                                var chkData = (CheckBox)item;
                                chkData.Content = LocalizeHelper.Content(chkData.Uid);
                                continue;
                            }

                            if (item is Label)
                            {
                                var lblData = (Label)item;
                                lblData.Content = LocalizeHelper.Content(lblData.Uid);
                                continue;
                            }

                            //TabItem
                            if (item is TabItem)
                            {
                                var mtItem = (TabItem)item;
                                // For a StackPanel header, only its TextBlocks with a Uid are
                                // localized, and the header object is kept. Otherwise the header
                                // is replaced by the string looked up from the TabItem's own Uid.
                                if (mtItem.Header is StackPanel)
                                {
                                    foreach (var header in ((StackPanel)mtItem.Header).Children)
                                    {
                                        if (header is TextBlock)
                                        {
                                            var text = (TextBlock)header;
                                            if (!string.IsNullOrEmpty(text.Uid))
                                            {
                                                text.Text = LocalizeHelper.Content(text.Uid);
                                            }
                                        }
                                    }
                                    continue;
                                }
                                mtItem.Header = LocalizeHelper.Content(mtItem.Uid);
                                continue;
                            }

                            //DataGrid Column Header
                            if (item is DataGrid)
                            {
                                var dgData = (DataGrid)item;
                                foreach (var col in dgData.Columns)
                                {
                                    // For DataGrid columns, HeaderStringFormat holds the resource
                                    // key instead of a format, and the localized string replaces
                                    // Header.
                                    if (!string.IsNullOrEmpty(col.HeaderStringFormat))
                                    {

                                        col.Header = LocalizeHelper.Content(col.HeaderStringFormat);
                                    }
                                }
                                continue;
                            }

                            if (item is ListView)
                            {
                                var listView = (ListView)item;
                                var cmn = listView.ContextMenu;
                                if (cmn != null)
                                {
                                    // For context menu items, only MenuItem entries are
                                    // relabelled, by their own Uid. Separators and other items are
                                    // skipped.
                                    foreach (var menuItem in ((IEnumerable)cmn.Items))
                                    {
                                        if (menuItem is MenuItem)
                                        {
                                            var mnu = (MenuItem)menuItem;
                                            mnu.Header = LocalizeHelper.Content(mnu.Uid);
                                        }
                                    }
                                }

                                //ListView Header
                                var view = (GridView)listView.View;
                                // The cast throws if View is a ViewBase other than GridView. A
                                // null View passes the cast and is skipped here.
                                if (view != null)
                                {
                                    foreach (var item2 in view.Columns)
                                    {
                                        if (!string.IsNullOrEmpty(item2.HeaderStringFormat))
                                        {
                                            item2.Header = LocalizeHelper.Content(item2.HeaderStringFormat);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // This is set once any Control was found, even if none of them had a Uid.
                    isMultiLanguage = true;
                }

            }

            catch (Exception ex)
            {
                // Any exception stops the pass, leaving the remaining elements untouched, and is
                // logged as a warning.
                LogCtrl.WritelogWarning(ex);
                return false;
            }
            return isMultiLanguage;
        }


        /// <summary>
        /// Delete a folder.
        /// </summary>
        /// <param name="path">Folder Path</param>
        /// <returns>True is success, NG is non-success</returns>
        public static bool DeleteFolder(string path)
        {
            // The delete is recursive, including all contents. It returns true when the folder was
            // already absent, and false with an error logged when the delete fails.
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Create a folder Temp
        /// </summary>
        /// <param name="folderTemp"> Temp Path </param>
        /// <returns> True/false</returns>
        public static bool CreateFolderTemp(string folderTemp)
        {
            // Returns true if the folder already exists or was created. On failure it logs through
            // LogCtrl.WritelogError, which itself writes through Writelog.
            bool ret = false;
            if (!Directory.Exists(folderTemp))
            {
                try
                {
                    Directory.CreateDirectory(folderTemp);
                    ret = true;
                }
                catch (IOException exIOException)
                {
                    LogCtrl.WritelogError(exIOException);
                    return false;
                }
                catch (UnauthorizedAccessException exUnauthorizedAccessException)
                {
                    LogCtrl.WritelogError(exUnauthorizedAccessException);
                    return false;
                }
                catch (ArgumentException exArgumentException)
                {
                    LogCtrl.WritelogError(exArgumentException);
                    return false;
                }
                catch (NotSupportedException exNotSupportedException)
                {
                    LogCtrl.WritelogError(exNotSupportedException);
                    return false;
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                    return false;
                }
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Check file locked or not
        /// </summary>
        /// <param name="file">File name</param>
        /// <returns>True if file is locked, false if free</returns>
        public static bool IsFileLocked(FileInfo file)
        {
            // The file counts as free only if it can be opened for read/write with no sharing at
            // all. The stream is closed immediately in finally.
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                // FileNotFoundException is an IOException, so a missing file is reported as
                // locked. UnauthorizedAccessException is not caught and passes to the caller.
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            return false;
        }


        #region Helper Data
        /// <summary>
        /// Process-wide static values with no locking. A reader sees whatever the last writer
        /// stored.
        /// </summary>
        public static string passwordPrinter = string.Empty;
        public static Dictionary<string,string> printerLockPanel =new Dictionary<string, string>();

        #endregion
    }
}
