/*
 * Provides two attached bool properties that give a TextBlock a tooltip holding its full text
 * whenever that text is wider than the block. Turning either one on computes the tooltip once and
 * subscribes to SizeChanged, so it is recomputed on each resize. Turning it off only unsubscribes
 * and leaves the last tooltip in place. AutoTooltip also sets ellipsis trimming and measures the
 * block itself, while AutoTooltip1 measures the text in a fresh TextBlock. The same file also
 * holds a multi-value converter that positions a slider's popup.
 */
using System.Windows.Controls;
using System.Windows;
using System;
using System.Windows.Data;
using System.Globalization;

namespace PelreLin.Styles.Utils
{
    public partial class TextBlockUtils
    {
        #region Properties
        public static readonly DependencyProperty AutoTooltipProperty =
            DependencyProperty.RegisterAttached(
                "AutoTooltip",
                typeof(bool),
                typeof(TextBlockUtils),
                new PropertyMetadata(false, OnAutoTooltipPropertyChanged));

        public static bool GetAutoTooltip(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoTooltipProperty);
        }

        public static void SetAutoTooltip(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes, so setting true twice adds no second handler.
        /// </summary>
        private static void OnAutoTooltipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = d as TextBlock;

            // Targets that are not TextBlocks are ignored without error.
            if (textBlock == null)
                return;

            if (e.NewValue.Equals(true))
            {
                // This trimming stays in place when the property is later set back to false.
                textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                ComputeAutoTooltip(textBlock);

                textBlock.SizeChanged += TextBlock_SizeChanged;
            }
            else
            {
                textBlock.SizeChanged -= TextBlock_SizeChanged;
            }
        }

        private static void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;

            ComputeAutoTooltip(textBlock);
        }
        #endregion

        #region Properties Long file name
        public static readonly DependencyProperty AutoTooltipProperty1 =
        DependencyProperty.RegisterAttached(
        "AutoTooltip1",
        typeof(bool),
        typeof(TextBlockUtils),
        new PropertyMetadata(false, OnAutoTooltipPropertyChanged1));

        public static bool GetAutoTooltip1(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoTooltipProperty1);
        }

        public static void SetAutoTooltip1(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty1, value);
        }

        private static void OnAutoTooltipPropertyChanged1(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBlock textBlock = d as TextBlock;
            if (textBlock == null)
                return;

            if (e.NewValue.Equals(true))
            {
                ShowToolTips(textBlock);

                textBlock.SizeChanged += TextBlock_SizeChanged1;
            }
            else
            {
                textBlock.SizeChanged -= TextBlock_SizeChanged1;
            }
        }

        private static void TextBlock_SizeChanged1(object sender, SizeChangedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;

            ShowToolTips(textBlock);
        }

        #endregion
        #region Private Methods
        private static void ComputeAutoTooltip(TextBlock textBlock)
        {
            // With an infinite constraint, DesiredSize is the full single-line text width. For
            // example, text needing 240 in a block with ActualWidth 180 gets the tooltip.
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double textLength = textBlock.DesiredSize.Width;
            if (textBlock.ActualWidth < textLength)
            {
                ToolTipService.SetToolTip(textBlock, textBlock.Text);
            }
            else
            {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }

        /// <summary>
        /// Sets the full text as tooltip while it is wider than the block; otherwise clears it.
        /// </summary>
        private static void ShowToolTips(TextBlock textBlock)
        {
            // ActualWidth is 0 before the first layout pass, so nonempty text gets a tooltip until
            // a SizeChanged recomputes it.
            if (textBlock.ActualWidth < CheckWidthSymb(textBlock.Text))
            {
                ToolTipService.SetToolTip(textBlock, textBlock.Text);
            }
            else
            {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }

        /// <summary>
        /// Measures the width of the given string when shown in a TextBlock.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>

        private static double CheckWidthSymb(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                // The probe block is outside the visual tree and uses default font settings, not
                // the target's, so its width can differ from what the target actually renders.
                TextBlock textBlock = new TextBlock();
                textBlock.Text = str;
                textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                return textBlock.DesiredSize.Width;
            }
            // Null or empty text measures as 0, which never exceeds ActualWidth, so the tooltip is
            // cleared.
            return 0;
        }

        /// <summary>
        /// Builds "..." plus the longest tail of lastPath whose width, without the dots, is below
        /// maxWidth. Returns empty when no tail fits and null for null or empty input.
        /// </summary>
        private static string trimmingLastPath(string lastPath, double maxWidth)
        {
            string strReturn = string.Empty;
            string strReturn1 = string.Empty;
            string dots = "...";

            if (!string.IsNullOrEmpty(lastPath))
            {
                // The loop stops at index 1, so the first character is never included: "abc"
                // yields at most "...bc", and a one-character input yields an empty string.
                for (int i = lastPath.Length - 1; i > 0; i--)
                {
                    strReturn = lastPath[i] + strReturn;
                    // Scanning continues after a miss, so the last tail that fitted is the one
                    // returned.
                    if (CheckWidthSymb(strReturn) < maxWidth)
                    {
                        strReturn1 = dots + strReturn;
                    }
                }
                return strReturn1;
            }
            return null;
        }
        #endregion
    }
}

namespace PelreLin.Styles.Utils
{
    /// <summary>
    /// Computes the horizontal offset of a slider's value popup, taking the Slider from values[0]
    /// and the Popup from values[1].
    /// </summary>
    public class ToolTipSliderConverter : IMultiValueConverter
    {
        System.Windows.Controls.Slider ctr_Slider;
        System.Windows.Controls.Primitives.Popup ctr_Popup;
        /// <summary>
        /// Last computed offset, shared by all calls on this instance. It is returned again when a
        /// call fails, and ConvertBack also returns it.
        /// </summary>
        double ThumbHorizontalOffset;
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                ctr_Slider = values[0] as System.Windows.Controls.Slider;
                ctr_Popup = values[1] as System.Windows.Controls.Primitives.Popup;
                // Grows with Value, from 0 at Value 0 to half the slider Height at Maximum.
                double percentOffset = ctr_Slider.Height / 2 / ctr_Slider.Maximum * ctr_Slider.Value;
                // Fallback width, used when the popup's child is not a Label.
                double labelWidth = 18.470;
                // lấy width của Label trên Tooltip
                System.Windows.Controls.Label _labelPopup = ctr_Popup.Child as System.Windows.Controls.Label;
                if (_labelPopup != null)
                {
                    _labelPopup.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                    labelWidth = _labelPopup.DesiredSize.Width;
                }
                // Example: Width 200, Minimum 0, Maximum 100, Value 50, Height 20 and label width
                // 20 give 200/100*50 = 100, percentOffset 5, and 100 - (5 + 10) = 85.
                ThumbHorizontalOffset = ctr_Slider.Width / (ctr_Slider.Maximum - ctr_Slider.Minimum) * (ctr_Slider.Value - ctr_Slider.Minimum) -
                    (percentOffset + labelWidth / 2);

                return ThumbHorizontalOffset;
            }
            catch
            {
                // Any exception, such as a missing slider or popup, returns the previous offset,
                // or 0 if no call has succeeded yet.
                return ThumbHorizontalOffset;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                       System.Globalization.CultureInfo culture)
        {
            // Only index 1 is filled; index 0 stays null.
            object[] retVals = new object[2];
            retVals[1] = ThumbHorizontalOffset;
            return retVals;
        }
    }
}
