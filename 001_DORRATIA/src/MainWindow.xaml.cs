/*
 * Runs as a one-shot action with no visible window: it hides itself, passes the shared device ID
 * and password to WriteScanPassWord, then closes whether or not that call throws.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DORRATIA.Common;
using System.Runtime.ExceptionServices;

namespace DORRATIA
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private Param param = Param.CreateInstance();

        public MainWindow()
        {
            InitializeComponent();
            Hide();
            try
            {
                SendCommandToScan();
            }
            catch { }
            finally 
            {
                Close();  
            }            
        }

        [HandleProcessCorruptedStateExceptions]
        private void SendCommandToScan()
        {
            // Nothing is sent without a device ID. With only a device ID, an empty password is
            // still written.
            if(!string.IsNullOrEmpty(param.DeviceID))
            {        
                StringBuilder password = new StringBuilder(param.Password);
                StringBuilder deviceID = new StringBuilder(param.DeviceID);

                Utils.WriteScanPassWord(deviceID, password);            
            }
        }
    }
}
