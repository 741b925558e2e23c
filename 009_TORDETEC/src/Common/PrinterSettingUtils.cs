using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TORDETEC.Common;
using System.IO;

namespace TORDETEC.Common
{
    /// <summary>
    /// One saved printer. The XmlElement names are those in the stored file, so keep them when
    /// renaming properties.
    /// </summary>
    public class PrinterItem
    {
        /// <summary>
        /// UniqueID printer
        /// </summary>
        [XmlElement("deviceUniqueID")]
        public string DeviceUniqueID { get; set; }

        /// <summary>
        /// Name of printer
        /// </summary>
        [XmlElement("sysName")]
        public string SysName { get; set; }

        /// <summary>
        /// Mac address of printer
        /// </summary>
        [XmlElement("macAddress")]
        public string MacAddress { get; set; }

        /// <summary>
        /// Account of printer
        /// </summary>
        [XmlElement("cert_id")]
        public string UserName { get; set; }

        /// <summary>
        /// Password of printer
        /// </summary>
        [XmlElement("cert_pass")]
        public string Pass { get; set; }

        /// <summary>
        /// Setting remember password of printer
        /// </summary>
        [XmlElement("cert_bSavePass")]
        public string IsRemember { get; set; }

        /// <summary>
        /// Setting port ssl
        /// </summary>
        [XmlElement("cert_port")]
        public string Port { get; set; }

        public PrinterItem()
        {
        }
    }

    /// <summary>
    /// Per-printer login settings kept in an encoded XML file. ReadXMLFile must run before
    /// SaveXMLFile, because only it sets the static paths.
    /// </summary>
    [XmlRoot("PrinterSetting")]
    public class PrinterSettingUtils
    {
        #region Properties

        /// <summary>
        /// List printer Name printer 
        /// </summary>
        [XmlElement("PrinterItem")]
        public List<PrinterItem> PrinterItems = new List<PrinterItem>();

        private static PrinterSettingUtils m_instance;
        #endregion

        #region Access Information Methods

        public static PrinterSettingUtils Instance
        {
            get { return m_instance ?? (m_instance = new PrinterSettingUtils()); }
        }

        /// <summary>
        /// Returns true only when the file existed and was parsed. Creates the folder if it is
        /// missing.
        /// </summary>
        public bool ReadXMLFile(String path, String fileName)
        {
            var isRead = false;
            try
            {
                // Reset first, so a failed read leaves an empty list rather than the previous one.
                m_instance = new PrinterSettingUtils();
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                m_path = path;
                filePath = Path.Combine(path, fileName);
                // The temp path set here is reused by SaveXMLFile.
                filePathTemp = filePath + "_temp" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml";

                if (File.Exists(filePath))
                {
                    // Waits in 500 ms steps with no upper bound while the file is locked.
                    while (Utilities.IsFileLocked(new FileInfo(filePath)))
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                    //Decode file from "filePath" to "filePathTemp"
                    NativeMethods.DecodeXMLFile(filePath, filePathTemp);

                    //load settings from filePathTemp
                    PrinterSettingUtils appSetting = Utilities.ConvertXmlToObject<PrinterSettingUtils>(filePathTemp);

                    // On a null result the empty instance from the reset stays in place.
                    if (appSetting != null)
                    {
                        m_instance = appSetting;
                        isRead = true;
                    }
                    //Delete temp file.
                    Utilities.DeleteFile(filePathTemp);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return isRead;
        }

        /// <summary>
        /// Write xml file
        /// </summary>
        public static bool SaveXMLFile()
        {
            // Writes plain XML to the temp path, then encodes it into the real file. The temp file
            // is deleted whether or not both steps succeed.
            try
            {
                if (!Directory.Exists(m_path))
                {
                    Directory.CreateDirectory(m_path);
                }

                // 1. write to temp xml
                Utilities.ConvertObjectToXml<PrinterSettingUtils>(filePathTemp, m_instance);
                //2. encode file tem xml
                Common.NativeMethods.EncodeXMLFile(filePathTemp, filePath);

            }
            catch (Exception)
            {
                Utilities.DeleteFile(filePathTemp);
                return false;
            }

            Utilities.DeleteFile(filePathTemp);
            return true;
        }
        #endregion

        /// <summary>
        /// Set only by ReadXMLFile and static, so they are shared by all instances.
        /// </summary>
        private static string filePath = "";
        private static string filePathTemp = "";
        private static string m_path = "";
    }
}
