using Infrastructure.ORM;
using Infrastructure.Property.Model;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// A properties provider that stands for a database item (<see cref="Item"/>): the rows read
    /// and write the item's attributes.
    /// </summary>
    public interface IDbParametricItemDisplayablePropertiesProvider : IDisplayablePropertiesProvider
    {
        DbParametricItem Item { get; }

        /// <summary>True when the row of the definition may not be edited for the item.</summary>
        bool IsPropertyReadOnly(IDisplayablePropertyDefinition definition);
    }
}
