using System.Windows.Controls;

namespace Frontend.WPF.VisualTree;

/// <summary>Walks the WPF visual tree of a view (see WpfExtensions) for the dialogs that need it.</summary>
public interface IVisualTreeService
{
    /// <summary>The content of <paramref name="control"/> when it is a <typeparamref name="T"/>, else its first visual descendant that is one; null without.</summary>
    T? FindContentOfType<T>(ContentControl control) where T : class;
}
