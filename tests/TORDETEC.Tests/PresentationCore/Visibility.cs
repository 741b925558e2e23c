// Stand-in for WPF's PresentationCore under Mono, for the tests only: the Visibility enum with
// WPF's values.
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}
