/*
 * Walks up the visual tree with VisualTreeHelper.GetParent to find an ancestor by name, by type or
 * by generic type.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Frontend.WPF.VisualTree;

public static class WpfExtensions
{
    public static DependencyObject? GetParent(this DependencyObject depObject, string name)
    {
        // The search stops at the first parent that is not a FrameworkElement and returns null,
        // even if a higher ancestor would match.
        if (VisualTreeHelper.GetParent(depObject) is FrameworkElement fe)
        {
            if (fe.Name == name)
                return fe;
            else
                return fe.GetParent(name);
        }

        return null;
    }

    public static DependencyObject? GetParent(this DependencyObject depObject, Type t)
    {
        if (VisualTreeHelper.GetParent(depObject) is FrameworkElement fe)
        {
            // IsSubclassOf is strict, so an ancestor whose type is exactly t is skipped.
            if (fe.GetType().IsSubclassOf(t))
                return fe;
            else
                return fe.GetParent(t);
        }

        return null;
    }

    /// <summary>The nearest visual ancestor of type <typeparamref name="T"/>, or null.</summary>
    public static T? TryFindParent<T>(this DependencyObject child)
        where T : DependencyObject
    {
        var parent = VisualTreeHelper.GetParent(child);
        // Unlike the overloads above, this recurses through any DependencyObject and accepts an
        // exact type match as well as a subtype.
        return parent as T ?? parent?.TryFindParent<T>();
    }
}
