using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    /// <summary>
    /// Dimming form laid over the parent window while a dialog is open. The dialogs look for it
    /// among the parent's owned forms by Name, so Name must stay the class name.
    /// </summary>
    public partial class BackGroundFormOfMessageBox : Form
    {
        #region Field
        private Control parent;
        #endregion

        #region Consctructor
        /// <summary>
        /// Covers the parent's bounds; it follows the parent while it moves or resizes.
        /// </summary>
        public BackGroundFormOfMessageBox(Control parent)
        {
            InitializeComponent();
            this.parent = parent;
            this.StartPosition = FormStartPosition.Manual;
            this.Bounds = parent.Bounds;
            parent.LocationChanged += new EventHandler(this.Parent_BoundsChanged);
            parent.SizeChanged += new EventHandler(this.Parent_BoundsChanged);
        }
        #endregion

        #region Event
        private void Parent_BoundsChanged(object sender, EventArgs e)
        {
            this.Bounds = parent.Bounds;
        }

        /// <summary>
        /// The dialogs dispose this form rather than close it, so the parent's events are let go
        /// here.
        /// </summary>
        private void Form_Disposed(object sender, EventArgs e)
        {
            parent.LocationChanged -= new EventHandler(this.Parent_BoundsChanged);
            parent.SizeChanged -= new EventHandler(this.Parent_BoundsChanged);
        }
        #endregion
    }
}
