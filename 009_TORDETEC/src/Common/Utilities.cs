/*
 * Static helpers used across the application. The XmlSerializer-based methods move objects to and
 * from XML strings and files. The file and folder helpers report success as a bool and log most
 * failures through LogCtrl. MultiLanguage walks a WPF element's logical tree through the private
 * GetLogicalChildCollection pair and replaces visible text with LocalizeHelper strings looked up
 * by each element's Uid. The remaining methods check free disk space, replace characters in names
 * and join byte arrays.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;

namespace TORDETEC.Common
{
    public static class Utilities
    {
        /// <summary>
        /// Static, so a single value of each is shared process-wide by whatever code reads or
        /// assigns it.
        /// </summary>
        public static string inputID = string.Empty;
        public static string inputPW = string.Empty;
        public static string inputPort = string.Empty;
        public static bool inputBSavePass = false;
        public static bool isFirst = true;
        public static string sysNamePrinter = string.Empty;

        /// <summary>
        ///     convert to object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T ConvertStringXmlToObject<T>(string data) where T : class
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            StringReader fs = new StringReader(data);
            try
            {
                T result = (T)mySerializer.Deserialize(fs);
                fs.Close();

                return result;
            }
            catch (Exception ex)
            {
                //Close the file stream if the file is open
                if (fs != null)
                {
                    fs.Close();
                }

                LogCtrl.WritelogWarning(ex);
                return null;
            }
        }

        /// <summary>
        /// convert object to string xml
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objectValue"></param>
        /// <returns></returns>
        public static string ConvertObjectToStringXml<T>(T objectValue) where T : class
        {
            MemoryStream ms = null;
            StreamReader reader = null;

            string strXML = string.Empty;

            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.OmitXmlDeclaration = false;
                settings.Encoding = Encoding.UTF8;

                ms = new MemoryStream();
                using (XmlWriter writer = XmlWriter.Create(ms, settings))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(writer, objectValue);
                    // The serializer leaves the stream positioned at its end; without rewinding,
                    // ReadToEnd would return nothing.
                    ms.Position = 0;

                    reader = new StreamReader(ms);
                    strXML = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                if (ms != null)
                {
                    ms.Dispose();
                }

                if (reader != null)
                {
                    reader.Dispose();
                }
            }

            return strXML;
        }

        /// <summary>
        ///     convert xml file to object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static T ConvertXmlToObject<T>(string fileName) where T : class
        {
            System.IO.Stream streamOpen = null;

            try
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(T));
                // FileShare.ReadWrite lets the read go ahead while another handle has the file
                // open for writing.
                streamOpen = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                T obj = (T)mySerializer.Deserialize(streamOpen);
                streamOpen.Close();

                return obj;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);

                if (streamOpen != null)
                {
                    streamOpen.Close();
                }

                return null;
            }
        }

        /// <summary>
        ///     convert T object to xml file
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileName"></param>
        /// <param name="objectValue"></param>
        public static void ConvertObjectToXml<T>(string fileName, T objectValue) where T : class
        { 
            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            TextWriter WriteFileStream = new StreamWriter(fileName);
            mySerializer.Serialize(WriteFileStream, objectValue);
            WriteFileStream.Close();
        }

        /// <summary>
        ///     delete File
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path ))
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
        /// replace special character 
        /// </summary>
        /// <param name="inputName"></param>
        /// <param name="newCharacter"></param>
        /// <returns></returns>
        public static string ReplaceSpecialCharacter(string inputName, string newCharacter)
        {
            string result = inputName;
            if (result.Contains(@"\"))
            {
                result = result.Replace(@"\", newCharacter);
            }

            if (result.Contains(@"/"))
            {
                result = result.Replace(@"/", newCharacter);
            }

            if (result.Contains(@":"))
            {
                result = result.Replace(@":", newCharacter);
            }

            if (result.Contains(@"*"))
            {
                result = result.Replace(@"*", newCharacter);
            }

            if (result.Contains(@"?"))
            {
                result = result.Replace(@"?", newCharacter);
            }

            if (result.Contains("\""))
            {
                result = result.Replace("\"", newCharacter);
            }

            if (result.Contains(@"<"))
            {
                result = result.Replace(@"<", newCharacter);
            }

            if (result.Contains(@">"))
            {
                result = result.Replace(@">", newCharacter);
            }

            if (result.Contains(@"|"))
            {
                result = result.Replace(@"|", newCharacter);
            }

            return result;
        }

        /// <summary>
        /// replace special character 
        /// </summary>
        /// <param name="inputName"></param>
        /// <param name="oldCharacter"></param>
        /// <param name="newCharacter"></param>
        /// <returns></returns>
        public static string ReplaceSpecialCharacter(string inputName, string[] oldCharacter, string newCharacter)
        {
            string result = inputName;

            foreach (var item in oldCharacter)
            {
                if (result.Contains(item))
                {
                    result = result.Replace(item, newCharacter);
                }
            }

            return result;
        }
        
        /// <summary>
        ///     get windows user path
        /// </summary>
        /// <returns></returns>
        public static string GetUserPath()
        {
            string path = string.Empty;
            path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            return path;
        }

        /// <summary>
        ///     delete folder
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool DeleteFolder(string path)
        {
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
        /// create folder
        /// </summary>
        /// <param name="folderTemp"></param>
        /// <returns></returns>
        public static bool CreateFolderTemp(string folderTemp)
        {
            bool bReturn = false;
            if (!Directory.Exists(folderTemp))
            {
                try
                {
                    Directory.CreateDirectory(folderTemp);
                    bReturn = true;
                }
                catch (IOException ioex)
                {
                    LogCtrl.WritelogError(ioex);
                    return false;
                }
                catch (UnauthorizedAccessException uae)
                {
                    LogCtrl.WritelogError(uae);
                    return false;
                }
                catch (ArgumentException ae)
                {
                    LogCtrl.WritelogError(ae);
                    return false;
                }
                catch (NotSupportedException ns)
                {
                    LogCtrl.WritelogError(ns);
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
                bReturn = true;
            }

            return bReturn;
        }

        /// <summary>
        /// Check file is not locked
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                //Open the file and access it to see if it is still locked.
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
                {
                    stream.Close();
                }
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Generic method to set language
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        public static bool MultiLanguage(object page)
        {
            bool bReturn = false;
            try
            {
                // First letters of the button captions handled so far, used to move the access key
                // for buttons whose captions start with the same letter.
                List<string> _KeyChar = new List<string>();

                // for Textblock
                var textLabels = GetLogicalChildCollection<TextBlock>(page);
                var accessText = GetLogicalChildCollection<AccessText>(page);
                if (textLabels.Count > 0)
                {
                    foreach (var label in textLabels)
                    {
                        if (!string.IsNullOrEmpty(label.Uid))
                        {
                            label.Text = LocalizeHelper.Instance.Content(label.Uid);
                        }
                    }
                    bReturn = true;
                }

                // for AccessText
                if (accessText.Count > 0)
                {
                    foreach (var text in accessText)
                    {
                        if (!string.IsNullOrEmpty(text.Uid))
                        {
                            text.Text = LocalizeHelper.Instance.Content(text.Uid);
                        }
                    }
                    bReturn = true;
                }

                // for Control
                var controlLabels = GetLogicalChildCollection<Control>(page);
                if (controlLabels.Count > 0)
                {
                    foreach (var label in controlLabels)
                    {
                        if (!string.IsNullOrEmpty(label.Uid))
                        {
                            if (label is Button)
                            {
                                Button btn = (Button)label;
                                string text = LocalizeHelper.Instance.Content(btn.Uid);
                                string strchar = string.Empty;
                                string strAlert = string.Empty;

                                if(!string.IsNullOrEmpty(text))
                                {
                                    strchar = text.Substring(0, 1);
                                    // iCount is how many earlier buttons began with the same
                                    // letter, and the underscore goes before the character at that
                                    // index. A first "Save" becomes "_Save" and a later "Stop"
                                    // becomes "S_top". Insert needs iCount no larger than the
                                    // caption length; otherwise the exception ends the whole
                                    // method with false.
                                    int iCount = _KeyChar.Where(x => x.Equals(strchar)).Count();
                                    _KeyChar.Add(strchar);
                                    // This one button gets its caption without an access-key
                                    // underscore, though its first letter is still counted above.
                                    if (!btn.Uid.Equals("IDS_DEFAUSCAN_BTNSCAN"))
                                    {
                                        strAlert = text.Insert(iCount, "_");
                                    }
                                    else
                                    {
                                        strAlert = text;
                                    }
                                }
                                // An empty localized string leaves the button with empty content.
                                btn.Content = strAlert;
                            }
                            else if (label is TextBox) 
                            {
                                TextBox txt = (TextBox)label;
                                txt.Text = LocalizeHelper.Instance.Content(txt.Uid);
                            }
                            else if(label is CheckBox)
                            {
                                CheckBox chk = (CheckBox)label;
                                chk.Content = LocalizeHelper.Instance.Content(chk.Uid);
                            }
                            else if (label is Label)
                            {
                                Label lab = (Label)label;
                                lab.Content = LocalizeHelper.Instance.Content(lab.Uid);
                            }
                            else if (label is TabItem)
                            {
                                TabItem tabItem = (TabItem)label;
                                if (tabItem.Header is StackPanel)
                                {
                                    var stkPanelItem = (StackPanel)tabItem.Header;
                                    foreach (var itemTab in stkPanelItem.Children)
                                    {
                                        if (itemTab is TextBlock)
                                        {
                                            var textLabel = (TextBlock)itemTab;
                                            if (!string.IsNullOrEmpty(textLabel.Uid))
                                            {
                                                textLabel.Text = LocalizeHelper.Instance.Content(textLabel.Uid);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A header that is not a StackPanel is replaced wholesale by
                                    // the localized string for the tab's own Uid.
                                    tabItem.Header = LocalizeHelper.Instance.Content(tabItem.Uid);
                                }
                            }
                            #region For datagrid
                            else if (label is DataGrid)
                            {
                                var dg = (DataGrid)label;
                                foreach (var column in dg.Columns)
                                {
                                    if (!string.IsNullOrEmpty(column.HeaderStringFormat))
                                    {
                                        // The lookup key comes from the column's
                                        // HeaderStringFormat, and only columns that set it are
                                        // changed.
                                        column.Header = LocalizeHelper.Instance.Content(column.HeaderStringFormat);
                                    }
                                }
                            }
                            #endregion
                            else if (label is ListView)
                            {
                                var lv = (ListView)label;

                                // for context menu
                                var contextMenu = lv.ContextMenu;
                                if(contextMenu != null)
                                {
                                    foreach (var item in contextMenu.Items)
                                    {
                                        if(item is MenuItem)
                                        {
                                            var menuItem = (MenuItem)item;
                                            // Every MenuItem is updated by its Uid, without the
                                            // empty-Uid check used elsewhere.
                                            menuItem.Header = LocalizeHelper.Instance.Content(menuItem.Uid);
                                        }
                                    }
                                }
                                

                                // for gridview
                                var gridView = (GridView)lv.View;
                                if (gridView != null)
                                {
                                    foreach (var column in gridView.Columns)
                                    {
                                        if (!string.IsNullOrEmpty(column.HeaderStringFormat))
                                        {
                                            column.Header = LocalizeHelper.Instance.Content(column.HeaderStringFormat);
                                        }
                                    }
                                }                                
                            }
                        }
                    }
                    bReturn = true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return bReturn;
        }

        /// <summary>
        ///     this is method to find all child control in a control
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        static List<T> GetLogicalChildCollection<T>(object parent) where T : DependencyObject
        {
            List<T> logicalCollection = new List<T>();
            GetLogicalChildCollection(parent as DependencyObject, logicalCollection);
            return logicalCollection;
        }

        /// <summary>
        /// find child of object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="logicalCollection"></param>
        private static void GetLogicalChildCollection<T>(DependencyObject parent, List<T> logicalCollection) where T : DependencyObject
        {
            var children = LogicalTreeHelper.GetChildren(parent);
            foreach (object child in children)
            {
                var depChild = child as DependencyObject;
                if (depChild != null)
                {
                    if (child is T)
                    {
                        logicalCollection.Add(child as T);
                    }

                    GetLogicalChildCollection(depChild, logicalCollection);
                }
            }
        }

        /// <summary>
        /// True only when the drive holding folderPath has strictly more free bytes than
        /// requireSpace; with AppSetting.requireSpace, a drive with exactly 524,288,000 bytes free
        /// fails. Any error also gives false, for example a relative path with no root or a drive
        /// that is not ready.
        /// </summary>
        public static bool CheckFreeDisk(string folderPath, long requireSpace)
        {
            bool result = true;

            try
            {
                string root = Path.GetPathRoot(folderPath);

                var drive = new DriveInfo(root);
                if (drive.TotalFreeSpace <= requireSpace)
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns a new array of first followed by second, leaving both inputs unchanged: {1,2}
        /// and {3,4} give {1,2,3,4}. The lock on the type serializes every call to both overloads
        /// across threads.
        /// </summary>
        public static byte[] AppendByteArray(byte[] first, byte[] second)
        {
            lock (typeof(Utilities))
            {
                byte[] ret = new byte[first.Length + second.Length];

                first.CopyTo(ret, 0);
                second.CopyTo(ret, first.Length);

                return ret;
            }
        }

        /// <summary>
        /// Works like the array overload for a single byte: {1,2} and 9 give {1,2,9}.
        /// </summary>
        public static byte[] AppendByteArray(byte[] first, byte second)
        {
            lock (typeof(Utilities))
            {
                byte[] ret = new byte[first.Length + 1];

                first.CopyTo(ret, 0);
                ret[first.Length] = second;

                return ret;
            }
        }
    }
}
