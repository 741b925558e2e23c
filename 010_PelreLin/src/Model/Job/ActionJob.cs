/*
 * XML-serializable job record with the root element "ActionInfo". It holds a device id, a base
 * file name and two file sets, one for saving and one temporary. CreateFromFile loads one from
 * disk.
 */
using System;
using System.Xml.Serialization;

using PelreLin.Common.Log;
using PelreLin.Model.Io;
using PelreLin.Model.Io.Service;
using PelreLin.Model.Job.Data;

namespace PelreLin.Model.Job
{
    [XmlRoot("ActionInfo")]
    public class ActionJob
    {
        [XmlElement]
        public String DeviceId { get; set; } // WIA DEVICE ID

        public String BaseFileName { get; set; }

        public FileInfoData SaveFileInfo { get; set; }

        public FileInfoData TemporaryFileInfo { get; set; }

        public static ActionJob CreateFromFile(String filePath)
        {
            // Null or empty paths are rejected with ArgumentException.
            if (String.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath");
            }

            Logger.WriteInfo("ActionJob.CreateFromFile: Start (filePath = {0})", filePath);

            // The file is read unencrypted and parsed with the XML stream serializer.
            SerializedFileIo<ActionJob> fileIo = new SerializedFileIo<ActionJob>(filePath)
                                                             {
                                                                 IsCrypted  = false,
                                                                 Serializer = new XmlStreamSerializer<ActionJob>()
                                                             };
            // Any failure raised while loading reaches the caller, since nothing here catches it.
            return fileIo.Load();
        }
    }
}
