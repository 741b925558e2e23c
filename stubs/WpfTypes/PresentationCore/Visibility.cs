// Stand-in for WPF's PresentationCore under Mono only, which has no WPF: the Visibility enum
// with WPF's values, so that Mono loads the classes that name it. Never built into a Windows
// output (WpfTypes.targets).
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}
