using Frontend.Controls.WPF.Property;
using Infrastructure.ORM;

namespace Desktop.Common.Property
{
    /// <summary>Gives the properties provider of a database item.</summary>
    public interface IDisplayablePropertiesProviderFactory
    {
        /// <summary>The provider of the item's type loaded with the item; null when no provider stands for that type.</summary>
        IDisplayablePropertiesProvider GetFor(DbParametricItem item);
    }
}
