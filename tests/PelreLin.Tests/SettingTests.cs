/*
 * Round-trips the per-model and per-device settings through disk. Each test saves with one
 * instance and reads back with a fresh one, keyed by a random model name and device id. Dispose
 * removes the model folder and the device file afterwards. Besides the round trips, it checks that
 * a device setting loads only for the model it was saved with, that the reserved unknown model
 * name is refused, and that a missing or truncated file makes Load throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelreLin.Model.ImageAction;
using PelreLin.Model.Io;
using PelreLin.Model.UserSetting;
using PelreLin.Model.UserSetting.Data;
using Xunit;

namespace PelreLin.Tests
{
    /// <summary>
    /// The per-model and per-device settings, saved and loaded through the encrypted path
    /// (CryptoService and libWinNativeCore.so).
    /// </summary>
    public class SettingTests : IDisposable
    {
        /// <summary>
        /// Guid format "N" gives 32 hex digits with no hyphens; xUnit builds a new instance per
        /// test, so every test gets its own model folder and device file.
        /// </summary>
        private readonly string _model = "model-" + Guid.NewGuid().ToString("N");
        private readonly string _deviceId = "device-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Both existence checks let cleanup pass for tests that never wrote the folder or the
        /// file.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(AppDataPath.GetModelPath(_model)))
            {
                Directory.Delete(AppDataPath.GetModelPath(_model), true);
            }
            if (File.Exists(DeviceFile()))
            {
                File.Delete(DeviceFile());
            }
        }

        private string DeviceFile()
        {
            // The damaged-file test writes here and expects ActionUserSetting to read it, so this
            // path must match where that class keeps the device setting.
            return Path.Combine(AppDataPath.GetBasePath(), "devices", _deviceId + ".dat");
        }

        [Fact]
        public void ModelSettingIsSavedAndLoadedBack()
        {
            var setting = new ModelUserSetting(_model) { IsShowActionDialogNext = true };
            setting.Save();

            var loaded = new ModelUserSetting(_model);
            Assert.True(loaded.HasLocalData);
            // The constructor reports HasLocalData from disk but does not read values; the flag
            // keeps its default false until Load runs.
            Assert.False(loaded.IsShowActionDialogNext);
            loaded.Load();
            Assert.True(loaded.IsShowActionDialogNext);
        }

        [Fact]
        public void ModelSettingRefusesTheUnknownModel()
        {
            // The reserved name is rejected already in the constructor, before any save or load.
            Assert.Throws<ArgumentException>(() => new ModelUserSetting(ModelUserSetting.MODELNAME_UNKNOWN));
        }

        [Fact]
        public void ActionSettingIsSavedAndLoadedBackForTheSameModelOnly()
        {
            var option = new ScanToDphOption();
            option.OptionAtLogin.FileInfo.FileFormat = "pdf";
            // Nested option values are filled so the round trip shows that the dictionary entry
            // comes back as a ScanToDphOption with its contents, not as a bare object.
            option.OptionAtLogin.FileLocationList.Add(new SaveDirectory { Id = "PcOrNetwork", Path = "/tmp/scans", IsSelected = true });
            var setting = new ActionUserSetting(_deviceId)
            {
                Model = _model,
                CsbAccountName = "user",
                ActionType = ImageActionType.ScanToDph,
                ActionOptionList = new Dictionary<string, object> { { "ScanToDph", option } },
            };
            setting.Save();

            var loaded = new ActionUserSetting(_deviceId);
            loaded.Load(_model);
            Assert.Equal(ImageActionType.ScanToDph, loaded.ActionType);
            Assert.Equal("user", loaded.CsbAccountName);
            var loadedOption = Assert.IsType<ScanToDphOption>(loaded.ActionOptionList["ScanToDph"]);
            Assert.Equal("pdf", loadedOption.OptionAtLogin.FileInfo.FileFormat);
            Assert.Equal("/tmp/scans", Assert.Single(loadedOption.OptionAtLogin.FileLocationList).Path);

            // The file is keyed only by device id, yet loading it under another model throws; only
            // the exception's existence is checked, not its type.
            Assert.ThrowsAny<Exception>(() => new ActionUserSetting(_deviceId).Load("other model"));
        }

        [Fact]
        public void LoadingAMissingOrDamagedSettingFails()
        {
            var missing = new ActionUserSetting(_deviceId);
            Assert.False(missing.HasLocalData);
            // With no file, Load throws rather than leaving defaults in place.
            Assert.ThrowsAny<Exception>(() => missing.Load(_model));

            // Nothing has been saved in this test, so the devices folder may not exist yet;
            // CreateDirectory does nothing if it does.
            Directory.CreateDirectory(Path.GetDirectoryName(DeviceFile()));
            // Truncated plain text stands where a saved file would be; Load must throw instead of
            // returning partial data.
            File.WriteAllText(DeviceFile(), "{\"Model\":");
            Assert.ThrowsAny<Exception>(() => new ActionUserSetting(_deviceId).Load(_model));
        }
    }
}
