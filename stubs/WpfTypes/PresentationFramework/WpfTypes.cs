// Stand-in for WPF's PresentationFramework under Mono only, which has no WPF: the few types that
// the plug-ins' entry classes and PelreLin's service and action classes name in their fields,
// bases and signatures, so that Mono can load those classes (tests, example host). They do
// nothing; nothing here shows UI. Never built into a Windows output (WpfTypes.targets).
namespace System.Windows
{
    public class Window
    {
    }

    /// <summary>
    /// No application runs here, so there is no current one; PelreLin's TaskHelper then uses the
    /// dispatcher it is given.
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

    public class Grid
    {
    }

    public class Button
    {
    }

    public class WrapPanel
    {
    }

    public class ListView
    {
    }

    public class GridViewColumn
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
