namespace Frontend.WPF.VisualTree;

/// <summary>Walks the WPF visual tree of a view (see WpfExtensions) for the dialogs that need it.</summary>
public interface IVisualTreeService
{
}
