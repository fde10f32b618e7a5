using Frontend.Controls.WPF.Property;
using Infrastructure.ORM;

namespace Desktop.Common.Property
{
    /// <summary>
    /// A property dialog of one item (<see cref="EditedEntity"/>); each dialog names its own rows.
    /// </summary>
    public abstract class SingleItemDialogDataProvider<T> : IPropertyDialogDataProvider
        where T : DbParametricItem
    {
        protected SingleItemDialogDataProvider(T item, IDisplayablePropertiesProvider provider, IDbItemBuilder<T> builder)
        {
            EditedEntity = item;
            Provider = provider;
            Builder = builder;
        }

        public T EditedEntity { get; }

        public string Title { get; set; }

        public IDisplayablePropertiesProvider Provider { get; }

        /// <summary>Reads the item's attributes from the database.</summary>
        public IDbItemBuilder<T> Builder { get; }

        public abstract IDisplayablePropertiesGroupCollection PropertiesGroupCollection { get; }
    }
}
