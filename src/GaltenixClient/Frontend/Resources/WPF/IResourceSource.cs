using System.Windows;

namespace Frontend.Resources.WPF
{
    /// <summary>
    /// Where a host keeps the resources its views look up: the client in its Application, a
    /// plug-in in a dictionary of its own.
    /// </summary>
    public interface IResourceSource
    {
        ResourceDictionary Resources { get; }
    }
}
