using System;
using System.IO;
using System.Threading.Tasks;
using BRIDAZA.Common;
using Xunit;

namespace BRIDAZA.Tests
{
    public class LogCtrlTests
    {
        /// <summary>
        /// A log viewer in another program keeps the log open: the caller waits a while, then
        /// writes its line, and does not hang.
        /// </summary>
        [Fact]
        public void ALogHeldOpenElsewhereDelaysTheLineButDoesNotHangTheCaller()
        {
            LogCtrl.ClearOldLog();
            LogCtrl.WritelogInfo("first");
            string log = LogCtrl.m_pathTempFolder + LogCtrl.m_logFileName + ".txt";

            using (var viewer = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Task second = Task.Run(() => LogCtrl.WritelogInfo("second"));
                Assert.True(second.Wait(TimeSpan.FromSeconds(20)));
            }
            Assert.Contains("second", File.ReadAllText(log));
        }
    }
}
