namespace Frontend.WPF.VisualTree;

/// <summary>The visual tree service the dialogs are handed (their tree walks are the WpfExtensions).</summary>
public class VisualTreeService : IVisualTreeService
{
}
