/*
 * Holds per-device action settings in an encrypted JSON file, one per device id, inside a devices
 * folder under the application data root. Load reads the stored copy, checks its model against the
 * expected one and copies its values onto this instance. Fields are copied because an instance
 * built by deserialization gets no file handle of its own. Save writes this instance back.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;
using PelreLin.Common.Log;
using PelreLin.Model.Io;
using PelreLin.Model.Io.Service;
using PelreLin.Model.UserSetting.Data;
using PelreLin.Model.ImageAction;

namespace PelreLin.Model.UserSetting
{
    /// <summary>
    /// Option values are typed as object, so the serializer needs ScanToDphOption declared as a
    /// known type to write and read them.
    /// </summary>
    [DataContract]
    [KnownTypeAttribute(typeof(ScanToDphOption))]
    public class ActionUserSetting : IExtensibleDataObject
    {
        private static readonly string ACTION_SETTING_FOLDERNAME = "devices";
        private static readonly string FILENAME_EXTENSION = ".dat";

        private SerializedFileIo<ActionUserSetting> _io = null;

        public ActionUserSetting(string deviceId)
        {
            Logger.WriteInfo("ActionUserSetting.ActionUserSetting: Start (deviceId = {0})", deviceId);
            if (string.IsNullOrEmpty(deviceId))
            {
                throw new ArgumentException("deviceId");
            }

            string filePath = GetFilePath(deviceId);
            _io = new SerializedFileIo<ActionUserSetting>(filePath) { IsCrypted = true, Serializer = new JsonStreamSerializer<ActionUserSetting>() };
            Initialize(new StreamingContext());
        }

        /// <summary>
        /// The data contract serializer skips constructors, so this hook sets defaults before
        /// stored members are applied. Members missing from the file keep these defaults.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            this.Model = "";
            this.CsbAccountName = "";
            this.Action = SettingDefault.ACTION_TYPE.ToString();
            this.ActionOptionList = new Dictionary<string, object>();
        }

        [IgnoreDataMember]
        public ImageActionType ActionType { get; set; }

        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public string CsbAccountName { get; set; }

        /// <summary>
        /// Stores the action enum by its name. An empty or unknown name falls back to the default
        /// action type instead of failing deserialization.
        /// </summary>
        [DataMember]
        private string Action
        {
            get { return this.ActionType.ToString(); }
            set
            {
                ImageActionType enumType;
                if (string.IsNullOrEmpty(value) || !Enum.TryParse(value, out enumType))
                {
                    Logger.WriteError("ActionUserSetting.Action: Unknown Action. Set Scan to File");
                    enumType = SettingDefault.ACTION_TYPE;
                }
                this.ActionType = enumType;
            }
        }

        [DataMember]
        public Dictionary<string, object> ActionOptionList { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public bool HasLocalData
        {
            get { return _io.Exists(); }
        }

        public void Load(string expectedModel)
        {
            Logger.WriteInfo("ActionUserSetting.Load: Start");

            ActionUserSetting loaded = _io.Load();
            // Uses string inequality, so a stored null model matches only a null expected model. A
            // mismatch throws before anything on this instance is changed.
            if (expectedModel != loaded.Model)
            {
                throw new Exception(string.Format("Models not match (setting = {0}, model = {1}", loaded.Model ?? "null", expectedModel ?? "null"));
            }

            this.Model = loaded.Model;
            this.CsbAccountName = loaded.CsbAccountName;
            // Copied through the name-based property, so the enum is parsed again.
            this.Action = loaded.Action;
            this.ActionOptionList = loaded.ActionOptionList;
        }

        public void Save()
        {
            Logger.WriteInfo("ActionUserSetting.Save: Start");
            _io.Save(this);
        }

        private string GetFilePath(string deviceId)
        {
            Logger.WriteInfo("ActionUserSetting.GetFilePath: Start (deviceId = {0})", deviceId);

            // Example: device id a:b becomes a_b.dat. Every character invalid in a file name, path
            // separators included, is replaced by an underscore, so the id stays a single file
            // name.
            var filename = deviceId + ActionUserSetting.FILENAME_EXTENSION;
            var validFilename = ReplaceInvalidChar(filename);

            string validPath = Path.Combine(AppDataPath.GetBasePath(), ActionUserSetting.ACTION_SETTING_FOLDERNAME, validFilename);
            Logger.WriteInfo("ActionUserSetting.GetFilePath: validPath = {0}", validPath);

            return validPath;
        }

        private string ReplaceInvalidChar(string str)
        {
            Logger.WriteInfo("ActionUserSetting.ReplaceIvalidChar: Start (str = {0})", str);

            var invalidChar = Path.GetInvalidFileNameChars();
            foreach(char c in invalidChar)
            {
                str = str.Replace(c, '_');
            }
            Logger.WriteInfo("ActionUserSetting.ReplaceIvalidChar: Replaced str = {0}", str);

            return str;
        }
    }
}
