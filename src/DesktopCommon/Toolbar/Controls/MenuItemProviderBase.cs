using System.Collections.Generic;
using Frontend.WPF.PropertyChanged;

namespace Desktop.Common.Toolbar.Controls
{
    /// <summary>
    /// A ribbon drop-down whose entries are built when the menu is read (e.g. the attribute
    /// configurations to choose from).
    /// </summary>
    public abstract class MenuItemProviderBase : PropertyChangedImpl, IMenuItemProvider
    {
        public abstract bool CanBeVisible { get; }

        public abstract bool IsEnabled { get; }

        /// <summary>The entries, built anew on each read.</summary>
        public IList<object> MenuItems => GetMenuItems();

        protected abstract IList<object> GetMenuItems();
    }
}
