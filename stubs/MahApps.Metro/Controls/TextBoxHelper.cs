// Stand-in for MahApps.Metro's TextBoxHelper: the attached Watermark, a hint drawn in an empty
// TextBox.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public static class TextBoxHelper
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached(
            "Watermark", typeof(string), typeof(TextBoxHelper), new FrameworkPropertyMetadata(string.Empty, OnWatermarkChanged));

        public static string GetWatermark(DependencyObject obj)
        {
            return (string)obj.GetValue(WatermarkProperty);
        }

        public static void SetWatermark(DependencyObject obj, string value)
        {
            obj.SetValue(WatermarkProperty, value);
        }

        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = d as TextBox;
            if (textBox == null)
            {
                return;
            }
            textBox.Loaded -= OnTextBoxChanged;
            textBox.TextChanged -= OnTextBoxChanged;
            textBox.Loaded += OnTextBoxChanged;
            textBox.TextChanged += OnTextBoxChanged;
            UpdateAdorner(textBox);
        }

        private static void OnTextBoxChanged(object sender, RoutedEventArgs e)
        {
            UpdateAdorner((TextBox)sender);
        }

        /// <summary>
        /// The watermark is drawn here by an adorner over any TextBox and redrawn on Loaded and on
        /// each TextChanged. MahApps.Metro instead shows it through the templates of its own
        /// control styles.
        /// </summary>
        private static void UpdateAdorner(TextBox textBox)
        {
            var layer = AdornerLayer.GetAdornerLayer(textBox);
            if (layer == null)
            {
                return;
            }
            var adorners = layer.GetAdorners(textBox);
            if (adorners != null)
            {
                foreach (var adorner in adorners)
                {
                    if (adorner is WatermarkAdorner)
                    {
                        layer.Remove(adorner);
                    }
                }
            }
            if (string.IsNullOrEmpty(textBox.Text) && !string.IsNullOrEmpty(GetWatermark(textBox)))
            {
                layer.Add(new WatermarkAdorner(textBox));
            }
        }

        private class WatermarkAdorner : Adorner
        {
            public WatermarkAdorner(TextBox textBox) : base(textBox)
            {
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                var textBox = (TextBox)AdornedElement;
                var text = new FormattedText(GetWatermark(textBox), CultureInfo.CurrentUICulture, textBox.FlowDirection,
                    new Typeface(textBox.FontFamily, textBox.FontStyle, textBox.FontWeight, textBox.FontStretch),
                    textBox.FontSize, Brushes.Gray);
                var left = textBox.BorderThickness.Left + textBox.Padding.Left + 2;
                var top = (textBox.ActualHeight - text.Height) / 2;
                drawingContext.DrawText(text, new Point(left, top));
            }
        }
    }
}
