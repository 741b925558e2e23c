using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro.MetroControlManagement.Controls
{
    /// <summary>
    /// Panel in the Metro look: the background follows Theme unless CustomBackground is set, and
    /// a border of BorderSize pixels in BorderColor is drawn when IsBorder is set. Scrolling is
    /// the Panel's own AutoScroll, as the callers switch it; the scrollbar properties record the
    /// bars each panel is laid out for, and callers read the sizes to leave room for a bar.
    /// </summary>
    [ToolboxBitmap(typeof(Panel))]
    public class MetroPanel : Panel
    {
        #region Field
        private Color borderColor = Color.FromArgb(238, 238, 238);
        private int borderSize = 1;
        private bool isBorder;
        private bool customBackground;
        private int horizontalScrollbarSize = 10;
        private int verticalScrollbarSize = 10;
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        #endregion

        #region Properties
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        public int BorderSize
        {
            get { return borderSize; }
            set { borderSize = value; Invalidate(); }
        }

        public bool IsBorder
        {
            get { return isBorder; }
            set { isBorder = value; Invalidate(); }
        }

        /// <summary>
        /// When false the background colour comes from Theme; when true BackColor is kept.
        /// </summary>
        public bool CustomBackground
        {
            get { return customBackground; }
            set { customBackground = value; ApplyTheme(); }
        }

        public bool HorizontalScrollbar { get; set; }

        public bool HorizontalScrollbarBarColor { get; set; }

        public bool HorizontalScrollbarHighlightOnWheel { get; set; }

        public int HorizontalScrollbarSize
        {
            get { return horizontalScrollbarSize; }
            set { horizontalScrollbarSize = value; }
        }

        public bool VerticalScrollbar { get; set; }

        public bool VerticalScrollbarBarColor { get; set; }

        public bool VerticalScrollbarHighlightOnWheel { get; set; }

        public int VerticalScrollbarSize
        {
            get { return verticalScrollbarSize; }
            set { verticalScrollbarSize = value; }
        }

        [DefaultValue(null)]
        public object StyleManager { get; set; }

        public MetroColorStyle Style
        {
            get { return style; }
            set { style = value; Invalidate(); }
        }

        public MetroThemeStyle Theme
        {
            get { return theme; }
            set { theme = value; ApplyTheme(); }
        }
        #endregion

        #region Constructor
        public MetroPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            ApplyTheme();
        }
        #endregion

        #region Method
        private void ApplyTheme()
        {
            if (!customBackground)
            {
                BackColor = theme == MetroThemeStyle.Dark ? Color.FromArgb(17, 17, 17) : Color.White;
            }
            Invalidate();
        }
        #endregion

        #region Method Override
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (isBorder && borderSize > 0)
            {
                using (Pen pen = new Pen(borderColor, borderSize))
                {
                    // The pen is centred on the rectangle edge, so the rectangle is inset by half
                    // the width to keep the whole border inside the panel.
                    float inset = borderSize / 2f;
                    e.Graphics.DrawRectangle(pen, inset, inset, Width - borderSize, Height - borderSize);
                }
            }
        }
        #endregion
    }
}
