using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using Frontend.Controls.WPF.BusyIndicators;
using Frontend.WPF.Multithreading;
using Frontend.WPF.View;

namespace Frontend.Controls.WPF.MultiThreading
{
    /// <summary>
    /// Shows a busy indicator with a text over the view while the background work runs; the second
    /// action then runs on the view's dispatcher and the overlay goes away.
    /// </summary>
    public class AsyncController : IAsyncHelper
    {
        private TextBlock adornerText;
        private Dispatcher dispatcher;

        public void Async(IView view, Action doWorkInBackground, Action doWorkOnMainDispatcher)
        {
            var uiDispatcher = view?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            var adorner = ShowAdorner(view as UIElement);

            Task.Run(doWorkInBackground).ContinueWith(task =>
            {
                uiDispatcher.Invoke(() =>
                {
                    RemoveAdorner(view as UIElement, adorner);
                    if (task.IsFaulted)
                    {
                        throw task.Exception.InnerException ?? task.Exception;
                    }

                    doWorkOnMainDispatcher?.Invoke();
                });
            });
        }

        public void SetAdornerText(string text)
        {
            var textBlock = adornerText;
            if (textBlock == null)
            {
                return;
            }

            dispatcher.BeginInvoke(new Action(() => textBlock.Text = text));
        }

        private AdornerContentPresenter ShowAdorner(UIElement element)
        {
            var layer = element == null ? null : AdornerLayer.GetAdornerLayer(element);
            if (layer == null)
            {
                return null;
            }

            dispatcher = element.Dispatcher;
            adornerText = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center };
            var panel = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(new BusyIndicator());
            panel.Children.Add(adornerText);
            var adorner = new AdornerContentPresenter(element, panel);
            layer.Add(adorner);
            return adorner;
        }

        private void RemoveAdorner(UIElement element, AdornerContentPresenter adorner)
        {
            if (adorner == null)
            {
                return;
            }

            AdornerLayer.GetAdornerLayer(element)?.Remove(adorner);
            adornerText = null;
        }
    }
}
