using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro.MetroControlManagement.Controls
{
    /// <summary>
    /// Scroll bar of the Metro controls. Callers only test a MetroPanel's children for this type
    /// to enable or disable them with the list; MetroPanel itself scrolls with AutoScroll.
    /// </summary>
    [ToolboxBitmap(typeof(VScrollBar))]
    public class MetroScrollBar : Control
    {
    }
}
