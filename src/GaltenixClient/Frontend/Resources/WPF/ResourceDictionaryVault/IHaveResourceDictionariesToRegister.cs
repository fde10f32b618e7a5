using System.Collections.Generic;
using System.Windows;

namespace Frontend.Resources.WPF.ResourceDictionaryVault
{
    /// <summary>
    /// A module whose resource dictionaries the host merges into its resources at start-up.
    /// </summary>
    public interface IHaveResourceDictionariesToRegister
    {
        IEnumerable<ResourceDictionary> GetDictionaries();
    }
}
