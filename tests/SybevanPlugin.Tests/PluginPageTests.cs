using System;
using System.IO;
using System.Linq;
using System.Threading;
using PelreLin.Model.ImageAction;
using PelreLin.Model.Io;
using PelreLin.Model.UserSetting;
using SybevanPlugin.View;
using Xunit;

namespace SybevanPlugin.Tests
{
    /// <summary>
    /// The save-option page's view model as KvsView sets it up: once the stored settings are
    /// applied, every change is saved (ModelUserSetting and ActionUserSetting).
    /// </summary>
    public class PluginPageTests : IDisposable
    {
        private readonly string _model = "model-" + Guid.NewGuid().ToString("N");
        private readonly string _deviceId = "device-" + Guid.NewGuid().ToString("N");

        public PluginPageTests()
        {
            StandIns.Ensure();
        }

        public void Dispose()
        {
            if (Directory.Exists(AppDataPath.GetModelPath(_model)))
            {
                Directory.Delete(AppDataPath.GetModelPath(_model), true);
            }
            File.Delete(Path.Combine(AppDataPath.GetBasePath(), "devices", _deviceId + ".dat"));
        }

        [Fact]
        public void ChangeOnThePageIsSaved()
        {
            var vm = new PluginPageVm(_deviceId, _model, new ImageActionInformation(), CancellationToken.None);
            vm.ApplyUserSetting();
            vm.AutoSaveOnParameterChanged = true;

            // The radio buttons of the action list: one checked, the others unchecked.
            foreach (var action in vm.ActionListVm.ImageActionList)
            {
                action.IsSelected = action.Type == ImageActionType.ScanToEmail;
            }
            vm.IsShowDialogNext = true;

            // The save runs on its own thread after a short delay.
            var modelSetting = new ModelUserSetting(_model);
            var actionSetting = new ActionUserSetting(_deviceId);
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(50);
                try
                {
                    modelSetting.Load();
                    actionSetting.Load(_model);
                    if (modelSetting.IsShowActionDialogNext && actionSetting.ActionType == ImageActionType.ScanToEmail)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    // Not saved yet.
                }
            }

            Assert.True(modelSetting.IsShowActionDialogNext);
            Assert.Equal(ImageActionType.ScanToEmail, actionSetting.ActionType);
        }
    }
}
