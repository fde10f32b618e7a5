/*
 * Adorner that shows arbitrary content over an element by wrapping it in one ContentPresenter. The
 * presenter is its only visual child, exposed through VisualChildrenCount and GetVisualChild so
 * WPF layout and rendering reach it. Measure passes the constraint straight through, arrange fills
 * the final size from the origin, and each render stretches the content to the adorned element's
 * current size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Frontend.WPF.Multithreading {
    public class AdornerContentPresenter : Adorner {
        readonly VisualCollection visuals;
        readonly ContentPresenter contentPresenter;

        public AdornerContentPresenter(UIElement adornedElement) : base(adornedElement) {
            // The collection is parented to this adorner, so adding the presenter makes it this
            // adorner's visual child.
            visuals = new VisualCollection(this);
            contentPresenter = new ContentPresenter();
            visuals.Add(contentPresenter);
        }

        public AdornerContentPresenter(UIElement adornedElement, Visual content) : this(adornedElement) {
            Content = content;
        }

        public Object Content {
            get => contentPresenter.Content;
            set => contentPresenter.Content = value;
        }

        protected override int VisualChildrenCount => visuals.Count;

        protected override Size MeasureOverride(Size constraint) {
            contentPresenter.Measure(constraint);
            return contentPresenter.DesiredSize;
        }

        protected override void OnRender(DrawingContext drawingContext) {
            // Content must be a FrameworkElement here; resizing it on every render keeps it
            // matching the adorned element after that element changes size.
            if (Content != null) {
                ((FrameworkElement) Content).Width = AdornedElement.RenderSize.Width;
                ((FrameworkElement) Content).Height = AdornedElement.RenderSize.Height;
            }

            base.OnRender(drawingContext);
        }

        protected override Size ArrangeOverride(Size finalSize) {
            contentPresenter.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
            return contentPresenter.RenderSize;
        }

        protected override Visual GetVisualChild(int index) {
            return visuals[index];
        }
    }
}
