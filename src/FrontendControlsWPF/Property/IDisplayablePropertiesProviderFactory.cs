using Infrastructure.ORM;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>Gives the properties provider of an item, loaded with it.</summary>
    public interface IDisplayablePropertiesProviderFactory
    {
        /// <summary>Throws InvalidOperationException when no provider is bound for the item's kind.</summary>
        IDisplayablePropertiesProvider GetFor<T>(T item) where T : DbParametricItem;
    }
}
