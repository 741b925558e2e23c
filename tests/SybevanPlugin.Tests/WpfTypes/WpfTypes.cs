// A copy of tests/PelreLin.Tests/WpfTypes.
// Stand-in for WPF's PresentationFramework under Mono, for the tests only: the types that
// PelreLin's signatures and fields name, so that Mono can load PelreLin's service and action
// classes and run them on a dispatcher the test gives. They do nothing; no test shows UI.
namespace System.Windows
{
    public class Window
    {
    }

    /// <summary>
    /// No application runs in the tests, so there is no current one; PelreLin's TaskHelper then
    /// uses the dispatcher the test gives it.
    /// </summary>
    public class Application : System.Windows.Threading.DispatcherObject
    {
        public static Application Current
        {
            get { return null; }
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl
    {
    }

    public class PasswordBox
    {
    }

    public class ListBox
    {
    }

    public class ToolTip
    {
    }

    public class TextBlock
    {
    }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}
