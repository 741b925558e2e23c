/*
 * Holds static helpers for paths, files, folders, INI reading and on-screen text localization.
 * MultiLanguage walks a WPF page's logical tree and replaces the text of each element that has a
 * Uid with the string LocalizeHelper.Content returns for that Uid. The file and folder helpers
 * turn exceptions into a false result, most after logging through LogCtrl. LogCtrl in turn uses
 * CreateFolderTemp, DeleteFolder and IsFileLocked from here. ReadFileINI reads one value through
 * the Win32 GetPrivateProfileString call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace BRIDAZA.Common
{
    class Utils
    {
        /// <summary>
        /// Win32 profile reader. It copies the value of a key in a section of an INI file into
        /// retVal, up to size characters, or copies def when the key is absent.
        /// </summary>
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public static string MSG_SEND_SCAN_PASSWORK_ERROR_HEADER = "MSG_SEND_SCAN_PASSWORK_ERROR_HEADER";
        public static string MSG_SEND_SCAN_PASSWORK_ERROR = "MSG_SEND_SCAN_PASSWORK_ERROR";

        /// <summary>
        /// Returns the file name joined to the folder that holds the executing assembly.
        /// </summary>
        public static string GetCurrentPathApp(string fileName)
        {
            string sPath = string.Empty;
            string localPath = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
            sPath = Path.Combine(localPath, fileName);
            return sPath;
        }

        /// <summary>
        /// Also returns true when the file did not exist. It returns false only on IO or access
        /// errors; other exceptions, such as ArgumentException for a bad path, reach the caller.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (IOException)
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
        /// Only GENERAL is handled, and it reads the "General" section. Any other type returns an
        /// empty string.
        /// </summary>
        public static string GetAppSettingInfo(APPSETTINGTYPE appType, string Key, string pathInput)
        {
            string result = string.Empty;
            switch (appType)
            {
                case APPSETTINGTYPE.GENERAL:
                    {
                        result = ReadFileINI("General", Key, pathInput);
                        break;
                    }
            }
            return result;
        }

        public static string ReadFileINI(string Section, string Key, string pathInput)
        {
            // The buffer holds 2048 characters, so a longer value comes back truncated. A missing
            // key or file yields the empty default.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(2048);
            GetPrivateProfileString(Section, Key, "", sb, 2048, pathInput);
            return sb.ToString();
        }

        /// <summary>
        /// An existing destination is left untouched and still counts as success. The specific
        /// catches come before IOException because the path, directory and file-not-found
        /// exceptions derive from it. Every exception is logged and gives false.
        /// </summary>
        public static bool CopyFile(string source, string destination)
        {
            try
            {
                if (!File.Exists(destination))
                {
                    File.Copy(source, destination);
                }
                return true;
            }
            catch (UnauthorizedAccessException uaeException)
            {
                LogCtrl.WritelogError(uaeException);
                return false;
            }
            catch (ArgumentException argException)
            {
                LogCtrl.WritelogError(argException);
                return false;
            }
            catch (PathTooLongException pathteException)
            {
                LogCtrl.WritelogError(pathteException);
                return false;
            }
            catch (DirectoryNotFoundException dirException)
            {
                LogCtrl.WritelogError(dirException);
                return false;
            }
            catch (FileNotFoundException fileNotFoundException)
            {
                LogCtrl.WritelogError(fileNotFoundException);
                return false;
            }
            catch (IOException e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a path under the shared CommonApplicationData folder, in its Temp subfolder.
        /// </summary>
        public static string GetAllUserTempPath(string fileName)
        {
            var path = string.Empty;
            path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            return System.IO.Path.Combine(path, "Temp\\" + fileName);
        }

        /// <summary>
        /// Returns the per-user LocalApplicationData folder. LogCtrl builds its dated log folders
        /// under it.
        /// </summary>
        public static string GetUserPath()
        {
            var path = string.Empty;
            path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            return path;
        }

        /// <summary>
        /// Collects every logical descendant of type T, depth first. If parent is not a
        /// DependencyObject, null is passed on and LogicalTreeHelper throws. MultiLanguage catches
        /// that.
        /// </summary>
        private static List<T> GetLogicalChildCollection<T>(object parent) where T : DependencyObject
        {
            var logicalCollection = new List<T>();
            GetLogicalChildCollection((parent as DependencyObject), logicalCollection);
            return logicalCollection;
        }

        private static void GetLogicalChildCollection<T>(DependencyObject parent, List<T> logicalCollection) where T : DependencyObject
        {
            // Only the logical tree is walked, so elements produced by templates are not reached.
            // The recursion also descends through children that are not T, so nested matches are
            // found.
            System.Collections.IEnumerable children = LogicalTreeHelper.GetChildren(parent);
            foreach (object child in children)
            {
                if (child is DependencyObject)
                {

                    var depChild = child as DependencyObject;
                    if (child is T)
                    {
                        logicalCollection.Add(child as T);
                    }
                    GetLogicalChildCollection(depChild, logicalCollection);
                }
            }
        }

        /// <summary>
        /// Returns true when any of the three collections is non-empty, even if no element had a
        /// Uid. On any exception it logs a warning and returns false.
        /// </summary>
        public static bool MultiLanguage(object page)
        {
            bool result = false;
            var listItemPresent = new List<string>();
            try
            {
                // TextBlock and AccessText are not Controls, so they need these separate passes
                // before the Control pass below.
                var listTB = GetLogicalChildCollection<TextBlock>(page);
                var listAccess = GetLogicalChildCollection<AccessText>(page);
                if (listTB.Count > 0)
                {
                    foreach (TextBlock control in listTB)
                    {
                        if (!string.IsNullOrEmpty(control.Uid))
                        {
                            control.Text = LocalizeHelper.Content(control.Uid);
                        }
                    }
                    result = true;
                }
                if (listAccess.Count > 0)
                {
                    foreach (AccessText control in listAccess)
                    {
                        if (!string.IsNullOrEmpty(control.Uid))
                        {
                            control.Text = LocalizeHelper.Content(control.Uid);
                        }
                    }

                    result = true;
                }
                // Only Controls whose own Uid is set reach the type checks. For example, a
                // ListView without a Uid keeps its menu and column headers as they are.
                var list = GetLogicalChildCollection<Control>(page);
                if (list.Count > 0)
                {
                    foreach (Control control in list)
                    {
                        if (!string.IsNullOrEmpty(control.Uid))
                        {
                            if (control is Button)
                            {
                                var button = (Button)control;
                                var content = LocalizeHelper.Content(button.Uid);
                                var strchar = string.Empty;
                                var s = string.Empty;
                                // This places an access-key underscore so buttons that share a
                                // first letter get different keys. For example, the first button
                                // "Save" has no earlier "S" and becomes "_Save". A second, "Send",
                                // counts one earlier "S" and becomes "S_end", so its key is "e".
                                // The button with id IDS_DEFAUSCAN_BTNSCAN gets no underscore but
                                // still adds to the count. Empty text leaves s empty, so the
                                // button shows nothing.
                                if (!string.IsNullOrEmpty(content))
                                {
                                    strchar = content.Substring(0, 1);
                                    var count = listItemPresent.Count(x => x.Equals(strchar));
                                    listItemPresent.Add(strchar);
                                    if (!button.Uid.Equals("IDS_DEFAUSCAN_BTNSCAN"))
                                        s = content.Insert(count, "_");
                                    else
                                        s = content;
                                }
                                button.Content = s;
                            }
                            else if (control is TextBox)
                            {
                                var textBox = (TextBox)control;
                                textBox.Text = LocalizeHelper.Content(textBox.Uid);
                            }
                            else if (control is CheckBox)
                            {
                                var checkBox = (CheckBox)control;
                                checkBox.Content = LocalizeHelper.Content(checkBox.Uid);
                            }
                            else if (control is Label)
                            {
                                var label = (Label)control;
                                label.Content = LocalizeHelper.Content(label.Uid);
                            }
                            else if (control is TabItem)
                            {
                                var tabItem = (TabItem)control;
                                // When the header is a StackPanel, only its direct TextBlock
                                // children with a Uid are translated. Otherwise the whole header
                                // is replaced with the text for the tab's own Uid.
                                if (tabItem.Header is StackPanel)
                                {
                                    foreach (object child in ((StackPanel)tabItem.Header).Children)
                                    {
                                        if (child is TextBlock)
                                        {
                                            var temp = (TextBlock)child;
                                            if (!string.IsNullOrEmpty(temp.Uid))
                                            {
                                                temp.Text = LocalizeHelper.Content(temp.Uid);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    tabItem.Header = LocalizeHelper.Content(tabItem.Uid);
                                }
                            }
                            else if (control is DataGrid)
                            {
                                var dataGrid = (DataGrid)control;
                                foreach (var column in dataGrid.Columns)
                                {
                                    // Columns take their key from HeaderStringFormat instead of a
                                    // Uid, and the translated text is put in Header.
                                    if (!string.IsNullOrEmpty(column.HeaderStringFormat))
                                    {
                                        column.Header = LocalizeHelper.Content(column.HeaderStringFormat);
                                    }

                                }
                            }
                            else if (control is ListView)
                            {
                                var listView = (ListView)control;
                                var temp = listView.ContextMenu;
                                if (temp != null)
                                {
                                    foreach (object item in temp.Items)
                                    {
                                        // Every MenuItem in the context menu is translated from
                                        // its Uid, including items whose Uid is empty.
                                        if (item is MenuItem)
                                        {
                                            var temp2 = (MenuItem)item;
                                            temp2.Header = LocalizeHelper.Content(temp2.Uid);
                                        }
                                    }
                                }

                                // Only a GridView view has columns to translate. Any other view is
                                // skipped.
                                var gridView = listView.View as GridView;
                                if (gridView != null)
                                {
                                    foreach (var column in gridView.Columns)
                                    {
                                        if (!string.IsNullOrEmpty(column.HeaderStringFormat))
                                        {
                                            column.Header = LocalizeHelper.Content(column.HeaderStringFormat);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    result = true;
                }
            }
            catch (Exception e)
            {
                LogCtrl.WritelogWarning(e);
                return false;
            }
            return result;
        }

        /// <summary>
        /// Deletes the folder recursively. A missing folder counts as success. Any error is logged
        /// and gives false.
        /// </summary>
        public static bool DeleteFolder(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the folder already exists or was created. Any exception is logged and
        /// gives false.
        /// </summary>
        public static bool CreateFolderTemp(string folderTemp)
        {
            var result = false;
            if (!Directory.Exists(folderTemp))
            {
                try
                {
                    // Folder doesn't exist, create new one
                    Directory.CreateDirectory(folderTemp);
                    result = true;
                }
                catch (IOException ioExp)
                {
                    LogCtrl.WritelogError(ioExp);
                    return false;
                }
                catch (UnauthorizedAccessException unauthorizedExp)
                {
                    LogCtrl.WritelogError(unauthorizedExp);
                    return false;
                }
                catch (ArgumentException argExp)
                {
                    LogCtrl.WritelogError(argExp);
                    return false;
                }
                catch (NotSupportedException notsupportExp)
                {
                    LogCtrl.WritelogError(notsupportExp);
                    return false;
                }
                catch (Exception exp)
                {
                    LogCtrl.WritelogError(exp);
                    return false;
                }
            }
            else
            {
                // Folder exist
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Opening with FileShare.None fails while any other handle has the file open. The finally
        /// closes this test handle so the check itself leaves no lock.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }
    }
}
