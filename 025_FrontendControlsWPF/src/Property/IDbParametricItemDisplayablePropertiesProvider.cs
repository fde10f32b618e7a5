using Infrastructure.ORM;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// A properties provider that stands for a database item (<see cref="Item"/>): the rows read
    /// and write the item's attributes.
    /// </summary>
    public interface IDbParametricItemDisplayablePropertiesProvider : IDisplayablePropertiesProvider
    {
        DbParametricItem Item { get; }
    }
}
