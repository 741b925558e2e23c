/*
 * Draws the chrome of a window that has no system frame, and moves or resizes it by mouse. The
 * constructor removes the border and adds two label boxes whose clicks close or minimize the form.
 * OnLayout pins those boxes to the top right on every layout. OnMouseDown uses the press point to
 * decide whether a drag moves or resizes, and records the cursor, location and size at that
 * moment. OnMouseMove then applies the cursor's offset from that record, and OnMouseUp ends the
 * drag. OnPaint draws the header text and the grip dots on the same corner that OnMouseDown tests.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro.MetroControlManagement.Forms
{
    /// <summary>
    /// Shadow drawn around a MetroForm; None draws none.
    /// </summary>
    public enum ShadowType
    {
        None
    }

    /// <summary>
    /// Borderless form in the Metro look. The window has no system frame, so the form draws its
    /// own: the Text as a header when DisplayHeader is set, close and minimize boxes at the top
    /// right (minimize only while MinimizeBox is set), a drag on the free form surface moves the
    /// window, and a drag on the bottom-right corner resizes it when Resizable is set.
    /// </summary>
    public class MetroForm : Form
    {
        #region Field
        /// <summary>
        /// Side in pixels of the bottom-right square that starts a resize and switches the cursor;
        /// the painted grip dots fill the same 12 pixels.
        /// </summary>
        private const int GripSize = 12;
        /// <summary>
        /// Width and height of each caption box, and also the step between the close and minimize
        /// boxes.
        /// </summary>
        private const int BoxSize = 25;

        private bool displayHeader = true;
        private bool resizable = true;
        private ShadowType shadowType = ShadowType.None;

        private Label lblClose;
        private Label lblMinimize;

        /// <summary>
        /// Drag state: each left press in the normal window state sets one of these, and any button
        /// release clears both.
        /// </summary>
        private bool isMoving;
        private bool isResizing;
        /// <summary>
        /// Record taken at the press. Each move event applies the total offset from here rather
        /// than a per-event step, so the form stays locked to the cursor.
        /// </summary>
        private Point mouseDownPoint;
        private Point mouseDownLocation;
        private Size mouseDownSize;
        #endregion

        #region Properties
        [DefaultValue(true)]
        public bool DisplayHeader
        {
            get { return displayHeader; }
            set { displayHeader = value; Invalidate(); }
        }

        [DefaultValue(true)]
        public bool Resizable
        {
            get { return resizable; }
            set { resizable = value; Invalidate(); }
        }

        [DefaultValue(ShadowType.None)]
        public ShadowType ShadowType
        {
            get { return shadowType; }
            set { shadowType = value; }
        }
        #endregion

        #region Constructor
        public MetroForm()
        {
            // UserPaint and AllPaintingInWmPaint let OnPaint draw the whole client area, double
            // buffered. ResizeRedraw repaints on every resize, so the header and grip follow the
            // edges.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            // With no system frame there is no caption or border, which is why the boxes and mouse
            // dragging below are needed.
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.White;

            lblClose = CreateBox("r", "Close");
            // Close goes through the normal form closing path, while minimize only changes
            // WindowState.
            lblClose.Click += (s, e) => Close();
            lblMinimize = CreateBox("0", "Minimize");
            lblMinimize.Click += (s, e) => WindowState = FormWindowState.Minimized;
            Controls.Add(lblClose);
            Controls.Add(lblMinimize);
        }

        /// <summary>
        /// A box is a label drawn with the Marlett glyph of its action ("r" close, "0" minimize);
        /// where that font is missing the glyph letter would show, so the name's first letter is
        /// used instead.
        /// </summary>
        private Label CreateBox(string glyph, string name)
        {
            Label box = new Label();
            box.Name = "lbl" + name;
            box.Size = new Size(BoxSize, BoxSize);
            box.TextAlign = ContentAlignment.MiddleCenter;
            box.ForeColor = Color.FromArgb(68, 68, 68);
            box.BackColor = Color.Transparent;
            Font marlett = new Font("Marlett", 9f);
            if (marlett.Name == "Marlett")
            {
                box.Font = marlett;
                box.Text = glyph;
            }
            else
            {
                box.Font = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold);
                box.Text = name == "Close" ? "X" : "_";
            }
            box.MouseEnter += (s, e) => box.BackColor = Color.FromArgb(238, 238, 238);
            box.MouseLeave += (s, e) => box.BackColor = Color.Transparent;
            return box;
        }
        #endregion

        #region Method Override
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Layout can be raised before the constructor reaches CreateBox, so nothing is placed
            // until both boxes exist.
            if (lblClose == null)
            {
                return;
            }
            // With a client width of 400, close sits at x 370 and minimize at x 345, both 5 pixels
            // from the top.
            lblClose.Location = new Point(ClientSize.Width - BoxSize - 5, 5);
            lblMinimize.Location = new Point(lblClose.Left - BoxSize, 5);
            // Visibility is read again on every layout, so it follows MinimizeBox as of the latest
            // layout.
            lblMinimize.Visible = MinimizeBox;
            // Bringing both boxes to the front keeps them above any child controls that a derived
            // form adds.
            lblClose.BringToFront();
            lblMinimize.BringToFront();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (displayHeader)
            {
                using (Font font = new Font(Font.FontFamily, 24f))
                {
                    TextRenderer.DrawText(e.Graphics, Text, font, new Point(20, 20), ForeColor);
                }
            }
            if (resizable)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(204, 204, 204)))
                {
                    // Three dots in a triangle mark the resize grip.
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j <= i; j++)
                        {
                            // Row i sits i*4 pixels below the grip's top and holds i+1 dots
                            // stepping left by 4. On a 400 by 300 client the last row is at y 296,
                            // with dots at x 396, 392 and 388.
                            e.Graphics.FillRectangle(brush, ClientSize.Width - 4 - j * 4, ClientSize.Height - 12 + i * 4, 2, 2);
                        }
                    }
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The header draws Text, so a title change has to repaint.
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a left press while the window is in the normal state starts a drag; a maximized
            // or minimized form is neither moved nor resized.
            if (e.Button != MouseButtons.Left || WindowState != FormWindowState.Normal)
            {
                return;
            }
            // Cursor.Position is in screen coordinates, like the Location of a top-level form, so
            // offsets from it can be applied to Location directly.
            mouseDownPoint = Cursor.Position;
            mouseDownLocation = Location;
            mouseDownSize = Size;
            // e is in client coordinates. On a 400 by 300 client, a press at (390, 295) resizes
            // and a press at (380, 295) moves.
            if (resizable && e.X >= ClientSize.Width - GripSize && e.Y >= ClientSize.Height - GripSize)
            {
                isResizing = true;
            }
            else
            {
                isMoving = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int dx = Cursor.Position.X - mouseDownPoint.X;
            int dy = Cursor.Position.Y - mouseDownPoint.Y;
            if (isMoving)
            {
                Location = new Point(mouseDownLocation.X + dx, mouseDownLocation.Y + dy);
            }
            else if (isResizing)
            {
                // Each axis is clamped to MinimumSize. With a minimum width of 200, a 400 wide
                // form dragged 300 pixels left ends up 200 wide, not 100.
                Size = new Size(Math.Max(MinimumSize.Width, mouseDownSize.Width + dx), Math.Max(MinimumSize.Height, mouseDownSize.Height + dy));
            }
            else
            {
                // While no drag is under way, hovering over the grip shows the diagonal resize
                // cursor.
                Cursor = resizable && e.X >= ClientSize.Width - GripSize && e.Y >= ClientSize.Height - GripSize ? Cursors.SizeNWSE : Cursors.Default;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Any button release ends either kind of drag.
            isMoving = false;
            isResizing = false;
        }
        #endregion
    }
}
