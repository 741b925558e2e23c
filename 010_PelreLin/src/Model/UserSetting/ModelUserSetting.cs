/*
 * Keeps per-model settings, currently a single flag, in an encrypted JSON file named setting.dat
 * inside a folder named after the model under the application data root. It follows the same
 * load-by-copy and save-self pattern as ActionUserSetting.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using PelreLin.Common.Log;
using PelreLin.Model.Io;
using PelreLin.Model.Io.Service;

namespace PelreLin.Model.UserSetting
{
    [DataContract]
    public class ModelUserSetting : IExtensibleDataObject
    {
        public static readonly string MODELNAME_UNKNOWN = "Unknown";

        private static readonly string DIALOG_FILENAME = "setting";
        private static readonly string FILENAME_EXTENSION = ".dat";

        private SerializedFileIo<ModelUserSetting> _io = null;

        public ModelUserSetting(string model)
        {
            // The Unknown placeholder is rejected along with null and empty, so no settings folder
            // is ever created under that name.
            if (string.IsNullOrEmpty(model) || model == MODELNAME_UNKNOWN)
            {
                throw new ArgumentException("model");
            }
            Logger.WriteInfo("ModeUserSetting.ModeUserSetting: Start (model = {0})", model);

            Initialize(new StreamingContext());

            string filePath = GetFilePath(model);
            _io = new SerializedFileIo<ModelUserSetting>(filePath) { IsCrypted = true, Serializer = new JsonStreamSerializer<ModelUserSetting>() };
        }

        /// <summary>
        /// Runs from the constructor and, because constructors are skipped during deserialization,
        /// before stored members are applied. A file without the flag therefore gets the default.
        /// </summary>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            this.IsShowActionDialogNext = SettingDefault.IS_SHOW_ACTION_DIALOG;
        }

        public bool HasLocalData
        {
            get { return _io.Exists(); }
        }

        public void Load()
        {
            Logger.WriteInfo("ModeUserSetting.Load: Start");
            // Only the flag is copied; the deserialized object has no file handle of its own.
            ModelUserSetting loaded = _io.Load();
            this.IsShowActionDialogNext = loaded.IsShowActionDialogNext;
        }

        public void Save()
        {
            Logger.WriteInfo("ModeUserSetting.Save: Start");
            _io.Save(this);
        }

        private string GetFilePath(string model)
        {
            Logger.WriteInfo("ModeUserSetting.GetFilePath: Start (model = {0})", model);

            var filename = ModelUserSetting.DIALOG_FILENAME + ModelUserSetting.FILENAME_EXTENSION;
            var validFilename = ReplaceInvalidChar(filename);

            // Only the fixed file name passes through ReplaceInvalidChar; the model string becomes
            // the folder name unchanged.
            string validPath = Path.Combine(AppDataPath.GetModelPath(model), validFilename);
            Logger.WriteInfo("ModeUserSetting.GetFilePath: validPath = {0}", validPath);

            return validPath;
        }

        private string ReplaceInvalidChar(string str)
        {
            Logger.WriteInfo("ModeUserSetting.ReplaceIvalidChar: Start (str = {0})", str);

            var invalidChar = Path.GetInvalidFileNameChars();
            foreach (char c in invalidChar)
            {
                str = str.Replace(c, '_');
            }
            Logger.WriteInfo("ModeUserSetting.ReplaceIvalidChar: Replaced str = {0}", str);

            return str;
        }

        [DataMember]
        public bool IsShowActionDialogNext { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
