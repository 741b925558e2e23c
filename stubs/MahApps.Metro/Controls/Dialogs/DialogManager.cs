// Stand-in for MahApps.Metro's namespace MahApps.Metro.Controls.Dialogs. The parts only import
// the namespace and show no dialog through it, so it holds nothing they call.
namespace MahApps.Metro.Controls.Dialogs
{
    internal static class DialogManager
    {
    }
}
