/*
 * Lists three outcomes a configuration dialog can report: Ok, Cancel, Logout.
 */
namespace SybevanAction.View
{
    public enum ActionConfigurationDialogResult
    {
        Ok,
        Cancel,
        Logout
    }
}
