// Stands in for Telerik.Windows.Controls.RadWatermarkTextBox (Telerik UI for WPF): a TextBox that
// shows a grey watermark while it is empty and unfocused, drawn by an adorner.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadWatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            nameof(Watermark), typeof(object), typeof(RadWatermarkTextBox), new FrameworkPropertyMetadata(null, OnWatermarkChanged));

        private WatermarkAdorner adorner;

        public RadWatermarkTextBox()
        {
            Loaded += (sender, args) => AttachAdorner();
            TextChanged += (sender, args) => adorner?.InvalidateVisual();
            GotKeyboardFocus += (sender, args) => adorner?.InvalidateVisual();
            LostKeyboardFocus += (sender, args) => adorner?.InvalidateVisual();
        }

        public object Watermark
        {
            get => GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadWatermarkTextBox)d).adorner?.InvalidateVisual();
        }

        private void AttachAdorner()
        {
            if (adorner != null) return;
            var layer = AdornerLayer.GetAdornerLayer(this);
            if (layer == null) return;
            adorner = new WatermarkAdorner(this);
            layer.Add(adorner);
        }

        private sealed class WatermarkAdorner : Adorner
        {
            private readonly RadWatermarkTextBox box;

            public WatermarkAdorner(RadWatermarkTextBox box) : base(box)
            {
                this.box = box;
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                if (!string.IsNullOrEmpty(box.Text) || box.IsKeyboardFocused || box.Watermark == null) return;

                var text = new FormattedText(box.Watermark.ToString(), CultureInfo.CurrentUICulture, box.FlowDirection,
                    new Typeface(box.FontFamily, FontStyles.Italic, box.FontWeight, box.FontStretch), box.FontSize, Brushes.Gray,
                    VisualTreeHelper.GetDpi(box).PixelsPerDip);
                var x = box.Padding.Left + box.BorderThickness.Left + 2;
                var y = (box.ActualHeight - text.Height) / 2;
                drawingContext.DrawText(text, new Point(x, y));
            }
        }
    }
}
