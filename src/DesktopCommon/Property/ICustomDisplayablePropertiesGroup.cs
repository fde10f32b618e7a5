/*
 * A properties group that supplies its own WPF view and can detect changes, save and refresh.
 */
using System.Windows.Controls;
using Frontend.Controls.WPF.Property;

namespace Desktop.Common.Property
{
    public interface ICustomDisplayablePropertiesGroup : IDisplayablePropertiesGroup
    {
        UserControl View { get; }

        bool HasChanges();

        bool Save();

        void Refresh();
    }
}
