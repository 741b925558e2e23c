/*
 * Runs the image action factory, the culture service and the ScanToImage action, which hands a
 * job's images to the vendor service. Each test first calls StandIns.Ensure. The ScanToImage test
 * reuses JobTests.WriteJobFile and calls Execute through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Windows.Threading;
using PelreLin.Common;
using PelreLin.Model.ImageAction;
using PelreLin.Model.Job;
using PelreLin.Model.SybevanCommon;
using PelreLin.Multilingual;
using Xunit;

namespace PelreLin.Tests
{
    /// <summary>
    /// The jobs that go through the vendor service (DLDPHSBM stand-in, loaded by DphsbmLoader
    /// from the registry's InstallFolder).
    /// </summary>
    public class ServiceTests
    {
        public ServiceTests()
        {
            StandIns.Ensure();
        }

        [Fact]
        public void ActionsAreListedInOrderAndTheSavedOrDefaultOneIsPicked()
        {
            var factory = new ImageActionFactory(new ImageActionInformation(), CancellationToken.None);

            var list = factory.GetActionList();
            // Only the first three are checked, in order; the list may hold more.
            Assert.Equal(new[] { ImageActionType.ScanToExplorer, ImageActionType.ScanToImage, ImageActionType.ScanToEmail },
                list.Select(a => a.Type).Take(3).ToArray());
            Assert.Equal(ImageActionType.ScanToExplorer, factory.GetDefaultAction(list).Type);
            Assert.Equal(ImageActionType.ScanToEmail, factory.GetImageAction(ImageActionType.ScanToEmail).Type);
        }

        [Fact]
        public void CultureTakesASupportedLanguageAndRefusesAnother()
        {
            // Resources.Culture is shared static state, so it is restored even when an assertion
            // fails.
            var before = Resources.Culture;
            try
            {
                CultureService.Current.Culture = "fr-FR";
                Assert.Equal("fr-FR", CultureService.Current.Culture);

                // An unsupported culture is refused: the setter leaves fr-FR in place.
                CultureService.Current.Culture = "ja-JP";
                Assert.Equal("fr-FR", CultureService.Current.Culture);
            }
            finally
            {
                Resources.Culture = before;
            }
        }

        [Fact]
        public void ScanToImageHandsTheJobsImagesToTheService()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pelrelin-scan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                ActionJob job = ActionJob.CreateFromFile(JobTests.WriteJobFile(folder, StandIns.UsbId));
                foreach (string image in job.SaveFileInfo.OrderdFilePathArray)
                {
                    // Each image holds its own file name, so a copy can be checked by its content.
                    File.WriteAllText(image, Path.GetFileName(image));
                }
                // The action's UI work is dispatched to this thread's dispatcher.
                TaskHelper.UiDispather = Dispatcher.CurrentDispatcher;
                IImageAction action = new ImageActionFactory(new ImageActionInformation(), CancellationToken.None).GetImageAction(ImageActionType.ScanToImage);

                // Through reflection: the window type is WPF's, which the tests under Mono don't
                // compile against (WpfTypes gives Mono a stand-in of it).
                MethodInfo execute = typeof(IImageAction).GetMethod("Execute");
                // Makes an instance of Execute's first parameter type.
                object window = Activator.CreateInstance(execute.GetParameters()[0].ParameterType);

                Assert.True((bool)execute.Invoke(action, new[] { window, job, CancellationToken.None }));
                // The images are expected as copies under DLDPHSBM/ScanToImage in the temp folder.
                string handedOver = Path.Combine(Path.GetTempPath(), "DLDPHSBM", "ScanToImage");
                Assert.Equal("page2.jpg", File.ReadAllText(Path.Combine(handedOver, "page2.jpg")));

                // A null window raises ArgumentException, which MethodInfo.Invoke wraps in
                // TargetInvocationException.
                var error = Assert.Throws<TargetInvocationException>(() => execute.Invoke(action, new object[] { null, job, CancellationToken.None }));
                Assert.IsType<ArgumentException>(error.InnerException);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
