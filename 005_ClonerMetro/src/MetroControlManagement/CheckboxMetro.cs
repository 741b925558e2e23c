/*
 * Draws a checkbox itself. OnPaint clears to BackColor, outlines a 14-pixel box in a colour chosen
 * by TypeCheckbox, adds a tick when the box is checked, and writes Text to the right of the box.
 * GetPreferredSize measures the text and adds room for the box, so AutoSize fits what OnPaint
 * draws.
 */
using ClonerMetro.MetroControlManagement.Controls;
using System.Windows.Forms;
using System.Drawing;

namespace ClonerMetro.MetroControlManagement
{
    [ToolboxBitmap(typeof(CheckBox))]
    public class CheckboxMetro : CheckBox
    {

        public enum TypeCheckBox
        {
            Normal, TypeMessage, TypeInputPasscode
        }

        #region Field
        private TypeCheckBox typeCheckbox = TypeCheckBox.Normal;

        #endregion

        #region Properties
        public TypeCheckBox TypeCheckbox
        {
            get { return typeCheckbox; }
            set { typeCheckbox = value; }
        }
        #endregion

        #region Constructor
        public CheckboxMetro()
        {
            // These are the same style flags as ButtonMetro: custom, double-buffered painting that
            // also repaints on resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }
        #endregion

        #region Method Override
        protected override void OnPaint(PaintEventArgs e)
        {
            #region Paint control
            e.Graphics.Clear(this.BackColor);
            Color colorTick;
            // This colour is for the box outline only; the tick has its own colour below.
            if (typeCheckbox == TypeCheckBox.TypeMessage)
            {
                colorTick = System.Drawing.Color.FromArgb(255, 255, 255);
            }
            else if (typeCheckbox == TypeCheckBox.TypeInputPasscode)
            {
                colorTick = System.Drawing.Color.FromArgb(204,204,204);
            }
            else
            {
                colorTick = System.Drawing.Color.FromArgb(68, 68, 68);
            }
            using (Pen pen = new Pen(colorTick, 2))
            {
                // The box is centred vertically: a height of 23 gives y = 4, so the box spans 4 to
                // 18.
                Rectangle rectangle = new Rectangle(1, (this.Height / 2) - 7, 14, 14);
                e.Graphics.DrawRectangle(pen, rectangle);
                if (Checked)
                {
                    // Checked is true for both Checked and Indeterminate, and CheckState tells
                    // them apart: grey for Indeterminate, blue otherwise.
                    Color penColorTich = CheckState == CheckState.Indeterminate ?
                   System.Drawing.Color.FromArgb(68, 68, 68) : 
                   System.Drawing.Color.FromArgb(42, 172, 233);
                    using (Pen pen2 = new Pen(penColorTich, 2))
                    {
                        // With the 14-pixel box, the tick runs through (2, 9), (7, 14) and (13,
                        // 8).
                        e.Graphics.DrawLines(pen2, new[] { new Point(2, rectangle.Height / 2 + 2), new Point(rectangle.Width / 2, rectangle.Height), new Point(rectangle.Width - 1, 8) });
                    }
                }
            }
            // The text starts at x = 16, just past the box and its 2-pixel pen.
            Rectangle clipRect = new Rectangle(16, 0, this.Width - 18, this.Height);
            TextRenderer.DrawText(e.Graphics, Text, Font, clipRect, this.ForeColor, this.BackColor, TextFormatFlags.VerticalCenter);
            #endregion
        }
        public override Size GetPreferredSize(Size proposedSize)
        {
            base.GetPreferredSize(proposedSize);
            Size size;
            using (Graphics dc = this.CreateGraphics())
            {
                // The size is measured with no bounds, so it is the text's natural size; the width
                // then gains 16 for the box and the height gains 6.
                proposedSize = new Size(int.MaxValue, int.MaxValue);
                size = TextRenderer.MeasureText(dc, this.Text, this.Font, proposedSize);
                size.Width += 16; size.Height += 6;
            }
            return size;
        }
        #endregion
    }
}
