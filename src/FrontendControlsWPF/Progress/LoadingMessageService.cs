using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Frontend.WPF.View;

namespace Frontend.Controls.WPF.Progress
{
    /// <summary>
    /// Shows the loading message as an adorner over the view: a cover and the text in its middle.
    /// A view that is no element, or has no adorner layer yet, shows nothing.
    /// </summary>
    public class LoadingMessageService : ILoadingMessageService
    {
        public ILoadingMessage Show(IView parent)
        {
            var element = parent as UIElement;
            var layer = element == null ? null : AdornerLayer.GetAdornerLayer(element);
            var message = new LoadingMessageAdorner(element, layer);
            layer?.Add(message);
            return message;
        }

        private sealed class LoadingMessageAdorner : Adorner, ILoadingMessage
        {
            private readonly AdornerLayer layer;
            private readonly Border cover;
            private readonly TextBlock text;

            public LoadingMessageAdorner(UIElement adornedElement, AdornerLayer layer)
                : base(adornedElement ?? new Border())
            {
                this.layer = layer;
                text = new TextBlock
                {
                    Text = Languages.Language.GetLang("LANG_LOADING"),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Padding = new Thickness(8),
                    Background = SystemColors.WindowBrush,
                };
                cover = new Border { Background = new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF)) };
                var grid = new Grid();
                grid.Children.Add(cover);
                grid.Children.Add(text);
                Child = grid;
                AddVisualChild(grid);
            }

            private Grid Child { get; }

            protected override int VisualChildrenCount => 1;

            protected override Visual GetVisualChild(int index) => Child;

            protected override Size MeasureOverride(Size constraint)
            {
                Child.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                Child.Arrange(new Rect(finalSize));
                return finalSize;
            }

            public void SetText(string value) => text.Text = value;

            public void SetOverlayOpacity(double opacity) => cover.Opacity = opacity;

            public void SetTextBackground(Brush background) => text.Background = background;

            public void Dispose() => layer?.Remove(this);
        }
    }
}
