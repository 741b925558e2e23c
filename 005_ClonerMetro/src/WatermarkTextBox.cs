using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    /// <summary>
    /// TextBox that shows WaterMarkText in WaterMarkColor while it is empty and has no focus.
    /// The hint is only drawn over the box: Text stays empty, so callers read what was typed.
    /// </summary>
    [ToolboxBitmap(typeof(TextBox))]
    public class WatermarkTextBox : TextBox
    {
        #region Defines
        private const int WM_PAINT = 0x000F;
        #endregion

        #region Field
        private string waterMarkText = string.Empty;
        private Color waterMarkColor = Color.Gray;
        #endregion

        #region Properties
        [DefaultValue("")]
        public string WaterMarkText
        {
            get { return waterMarkText; }
            set { waterMarkText = value ?? string.Empty; Invalidate(); }
        }

        public Color WaterMarkColor
        {
            get { return waterMarkColor; }
            set { waterMarkColor = value; Invalidate(); }
        }
        #endregion

        #region Method Override
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The edit control paints itself, so the hint is drawn after it has finished.
            if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && waterMarkText.Length > 0)
            {
                using (Graphics g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, waterMarkText, Font, ClientRectangle, waterMarkColor, BackColor, TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.EndEllipsis);
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
        #endregion
    }
}
