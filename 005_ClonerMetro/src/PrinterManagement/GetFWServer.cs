/*
 * Reads firmware update details from an XML updater file into shared static state. GetUrlFWXml
 * builds a download URL for one system by joining the http and file elements under that system's
 * node. GetFWVersionXml copies the fields of the fw entries into fwObject. Both methods open the
 * file with FileMode.Open, so a missing file throws, and both clear the XML resolver so external
 * references in the document are not fetched.
 */
using System.IO;
using System.Xml;
using ClonerMetro.Common;
using ClonerMetro.Common.Downloader;

namespace ClonerMetro.PrinterManagement
{
    /// <summary>
    /// Holds one fw entry; FWVersion carries the essver element.
    /// </summary>
    public class FirmwareInfo
    {
        public string FWVersion { get; set; }
        public string Mcuver { get; set; }
        public string Size { get; set; }
        public string File { get; set; }
        public string Http { get; set; }
        public string Ftpsrv { get; set; }
        public string Ftpdir { get; set; }
        public string Ftpid { get; set; }
        public string Ftppass { get; set; }
    }

    public static class GetFWServer
    {
        public static string gAppSettingFile = "";
        /// <summary>
        /// Created once when the class is first used, and shared by every caller.
        /// </summary>
        public static IClonerDownloader downloader = new DownloadFactory().CreateDownloader();
        /// <summary>
        /// Must be assigned before GetFWVersionXml runs, because that method writes into it and
        /// does not create it.
        /// </summary>
        public static FirmwareInfo fwObject;
        public static bool result = true;

        private static string GetUrlFWXml(string sysName, string filePath)
        {
            string url = string.Empty;
            using (FileStream fsXML = new FileStream(filePath, FileMode.Open))
            {
                if (fsXML != null)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(fsXML);
                    // sysName is inserted into the XPath as an element name, so it must be a valid
                    // XML name; a missing node makes SelectSingleNode return null, and InnerText
                    // then throws.
                    url = xmldoc.SelectSingleNode("//UpdaterInfoFile/body/" + sysName + "/http").InnerText;
                    url += xmldoc.SelectSingleNode("//UpdaterInfoFile/body/" + sysName + "/file").InnerText;
                }
            }
            return url;
        }

        private static void GetFWVersionXml(string filePath)
        {
            string essver = string.Empty;
            string mcuver = string.Empty;
            string size = string.Empty;
            string file = string.Empty;
            string http = string.Empty;
            string ftpsrv = string.Empty;
            string ftpdir = string.Empty;
            string ftpid = string.Empty;
            string ftppass = string.Empty;
            using (FileStream fsXML = new FileStream(filePath, FileMode.Open))
            {
                if (fsXML != null)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(fsXML);
                    XmlNodeList nodeList = xmldoc.SelectNodes("//UpdaterInfoFile/body/fw");
                    // Every fw node with children overwrites the locals, so the last one wins, and
                    // with no such node every field ends up as an empty string. A missing child
                    // element throws before fwObject is touched, so its old values remain.
                    foreach (XmlNode node in nodeList)
                    {
                        if (node.HasChildNodes)
                        {
                            essver = node.SelectSingleNode("essver").InnerText;
                            mcuver = node.SelectSingleNode("mcuver").InnerText;
                            size = node.SelectSingleNode("size").InnerText;
                            file = node.SelectSingleNode("file").InnerText;
                            http = node.SelectSingleNode("http").InnerText;
                            ftpsrv = node.SelectSingleNode("ftpsrv").InnerText;
                            ftpdir = node.SelectSingleNode("ftpdir").InnerText;
                            ftpid = node.SelectSingleNode("ftpid").InnerText;
                            ftppass = node.SelectSingleNode("ftppass").InnerText;
                        }
                    }
                }
            }
            fwObject.FWVersion = essver;
            fwObject.Mcuver = mcuver;
            fwObject.Size = size;
            fwObject.File = file;
            fwObject.Http = http;
            fwObject.Ftpsrv = ftpsrv;
            fwObject.Ftpdir = ftpdir;
            fwObject.Ftpid = ftpid;
            fwObject.Ftppass = ftppass;
        }

    }
}
