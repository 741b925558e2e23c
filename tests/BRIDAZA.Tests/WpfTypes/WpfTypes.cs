// Stand-in for WPF's PresentationFramework under Mono, for the tests only: the types that the
// base and fields of BRIDAZA's ScanPassword view name, so that Mono can load BRIDAZA.Plugin. They
// do nothing; no test builds the view.
namespace System.Windows.Controls
{
    public class UserControl
    {
    }

    public class TextBlock
    {
    }

    public class Grid
    {
    }

    public class PasswordBox
    {
    }

    public class Button
    {
    }
}
