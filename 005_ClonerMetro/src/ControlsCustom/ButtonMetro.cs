/*
 * Draws a flat Button face itself. OnPaint picks a text colour and a background colour, clears the
 * whole control with the background and draws Text with TextRenderer, using GetTextFormatFlags to
 * turn TextAlign into TextFormatFlags. While disabled, the colours are fixed values chosen by
 * TypeButton; while enabled, they are the control's own ForeColor and BackColor. OnEnabledChanged
 * repaints, so the colour switch shows as soon as Enabled flips.
 */
using ClonerMetro.MetroControlManagement.Controls;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace ClonerMetro.ControlsCustom
{
    /// <summary>
    /// Flat button that paints its own face: background from BackColor, text from ForeColor unless
    /// disabled, with fixed colours per TypeButton when disabled.
    /// </summary>
    [DefaultEvent("Click")]
    [ToolboxBitmap(typeof(Button))]
    public class ButtonMetro : Button
    {
        public enum TypeButtonEnum
        {
            Normal,
            ListBox
        }

        #region Field
        /// <summary>
        /// Setting TypeButton only stores the value and does not repaint, so a change shows at the
        /// next paint.
        /// </summary>
        private TypeButtonEnum typeButton = TypeButtonEnum.Normal;
        #endregion

        #region Properties
        public TypeButtonEnum TypeButton
        {
            get { return typeButton; }
            set { typeButton = value; }
        }
        #endregion

        #region Constructor
        public ButtonMetro()
        {
            // UserPaint hands the whole face to OnPaint instead of the system button renderer,
            // AllPaintingInWmPaint with OptimizedDoubleBuffer draws in one buffered pass, and
            // ResizeRedraw repaints on every resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }
        #endregion

        #region Method Override
        protected override void OnPaint(PaintEventArgs e)
        {
            Color ForeColorNew, BackColorNew;
            // Enabled is tested before TypeButton, so an enabled button of either type falls
            // through to its own ForeColor and BackColor.
            if (!this.Enabled && typeButton == TypeButtonEnum.Normal)
            {
                ForeColorNew = System.Drawing.Color.FromArgb(255, 255, 255);
                BackColorNew = System.Drawing.Color.FromArgb(238, 238, 238);
            }
            else if (!this.Enabled && typeButton == TypeButtonEnum.ListBox)
            {
                ForeColorNew = System.Drawing.Color.FromArgb(204, 204, 204);
                BackColorNew = System.Drawing.Color.FromArgb(255, 255, 255);
            }
            else
            {
                ForeColorNew = this.ForeColor;
                BackColorNew = this.BackColor;
            }
            // Clear fills the full client area and ignores Padding, so the background reaches
            // every edge.
            e.Graphics.Clear(BackColorNew);
            // The text box starts at the top-left padding, and its size is the control size minus
            // only the right and bottom padding; a 120x34 button with Padding 5 all round gives
            // (5, 5, 115, 29).
            Rectangle clipRect = new Rectangle(this.Padding.Left, this.Padding.Top, this.Width - this.Padding.Right, this.Height - this.Padding.Bottom);
            // The same background colour is passed to DrawText, so the area behind the glyphs
            // matches the cleared face.
            TextRenderer.DrawText(e.Graphics, Text, Font, clipRect, ForeColorNew, BackColorNew, GetTextFormatFlags(this.TextAlign));
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The paint colours depend on Enabled, so without this call the old face would stay
            // until something else repainted.
            this.Invalidate();
        }

        #endregion

        TextFormatFlags GetTextFormatFlags(ContentAlignment textAlign)
        {
            // EndEllipsis cuts off text that does not fit and ends it with an ellipsis. The left
            // and top flags are zero, so TopLeft adds nothing, and any alignment not listed below
            // keeps this single flag.
            TextFormatFlags flags = TextFormatFlags.EndEllipsis;
            switch (textAlign)
            {
                case ContentAlignment.TopLeft:
                    flags = flags
;
                    break;

                case ContentAlignment.TopCenter:
                    flags |= TextFormatFlags.HorizontalCenter
;
                    break;

                case ContentAlignment.TopRight:
                    flags |= TextFormatFlags.Right
;
                    break;

                case ContentAlignment.MiddleLeft:
                    flags |= TextFormatFlags.VerticalCenter
;
                    break;

                case ContentAlignment.MiddleCenter:
                    flags |= TextFormatFlags.HorizontalCenter
                                    | TextFormatFlags.VerticalCenter
;
                    break;

                case ContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.Right
                                    | TextFormatFlags.VerticalCenter
;
                    break;

                case ContentAlignment.BottomLeft:
                    flags |= TextFormatFlags.Bottom
;
                    break;

                case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.Bottom
                                    | TextFormatFlags.HorizontalCenter;
                    break;

                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom
                                    | TextFormatFlags.Right;
                    break;
            }

            return flags;
        }
    }
}
