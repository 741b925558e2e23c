/*
 * Copies the startup command-line arguments onto the shared Param instance, where MainWindow later
 * reads them. With no arguments, nothing is set.
 */
using System.Windows;
using System.Linq;
using DORRATIA.Common;

namespace DORRATIA
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private Param m_Param = Param.CreateInstance();

        private void Application_Startup(object sender, StartupEventArgs e)
        {            
            // Two or more arguments are read as the password and then the device ID. Any arguments
            // after the second are ignored.
            if(null!= e.Args && e.Args.Count() >=2)
            {
                m_Param.Password = e.Args[0].ToString();
                m_Param.DeviceID = e.Args[1].ToString();
            }
            else if(null != e.Args && e.Args.Count() == 1)
            {
                // A single argument is taken as the device ID, with an empty password.
                m_Param.Password = "";
                m_Param.DeviceID = e.Args[0].ToString();
            }
        }
    }
}
