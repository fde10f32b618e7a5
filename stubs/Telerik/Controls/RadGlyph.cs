// Stands in for Telerik.Windows.Controls.RadGlyph (Telerik UI for WPF): shows one glyph of an
// icon font, here as a TextBlock whose text is the glyph.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadGlyph : TextBlock
    {
        public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register(
            nameof(Glyph), typeof(string), typeof(RadGlyph), new FrameworkPropertyMetadata(null, OnGlyphChanged));

        public string Glyph
        {
            get => (string)GetValue(GlyphProperty);
            set => SetValue(GlyphProperty, value);
        }

        private static void OnGlyphChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadGlyph)d).Text = (string)e.NewValue ?? string.Empty;
        }
    }
}
