using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Frontend.WPF.VisualTree;

/// <summary>The visual tree service the dialogs are handed (their tree walks are the WpfExtensions).</summary>
public class VisualTreeService : IVisualTreeService
{
    public T? FindContentOfType<T>(ContentControl control) where T : class
    {
        if (control?.Content is not DependencyObject content)
            return null;

        // Breadth first, so the match nearest to the content is found.
        var pending = new Queue<DependencyObject>();
        pending.Enqueue(content);
        while (pending.Count > 0)
        {
            var element = pending.Dequeue();
            if (element is T match)
                return match;
            if (element is not Visual && element is not System.Windows.Media.Media3D.Visual3D)
                continue;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                pending.Enqueue(VisualTreeHelper.GetChild(element, i));
        }

        return null;
    }
}
