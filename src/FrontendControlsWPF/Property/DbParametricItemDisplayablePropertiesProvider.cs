using System.Collections.Generic;
using System.Linq;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Property.Model;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// The properties provider of one database item of <typeparamref name="T"/>: a subclass names
    /// the groups of rows (from the type's property mapper); loading reads the attributes the rows
    /// and <see cref="GetAdditionalAttributesForPropertyPane"/> need, saving writes the item (or
    /// the items of several providers together).
    /// </summary>
    public abstract class DbParametricItemDisplayablePropertiesProvider<T> : IDbParametricItemDisplayablePropertiesProvider
        where T : DbParametricItem
    {
        private readonly DisplayablePropertiesLoader<T> displayablePropertiesLoader;
        private readonly IDbItemPersister<T> persister;
        private readonly IMultiDbItemPersister<T> multiItemPersister;
        private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;

        protected DbParametricItemDisplayablePropertiesProvider(DisplayablePropertiesLoader<T> displayablePropertiesLoader, IDbItemPersister<T> persister,
            IMultiDbItemPersister<T> multiItemPersister, IItemPropertyMapperFactory itemPropertyMapperFactory)
        {
            this.displayablePropertiesLoader = displayablePropertiesLoader;
            this.persister = persister;
            this.multiItemPersister = multiItemPersister;
            this.itemPropertyMapperFactory = itemPropertyMapperFactory;
            DisplayablePropertyBuilder = new DisplayablePropertyBuilder<T>();
        }

        /// <summary>Reads, loads and writes the items over the executer, with the item type's mapper.</summary>
        protected DbParametricItemDisplayablePropertiesProvider(ISqlExecuter executer, IItemPropertyMapperFactory itemPropertyMapperFactory)
            : this(new DisplayablePropertiesLoader<T>(new DbItemBuilder<T>(DbItemMapperManager.GetInstance<T>(), executer)),
                new DbItemPersisterBase<T>(DbItemMapperManager.GetInstance<T>(), executer),
                new MultiDbItemPersister<T>(DbItemMapperManager.GetInstance<T>(), executer),
                itemPropertyMapperFactory)
        {
        }

        public T Item { get; private set; }

        DbParametricItem IDbParametricItemDisplayablePropertiesProvider.Item => Item;

        public IList<IPropertyAction> PropertyActions { get; set; }

        public bool IsNew => Item.IsNew;

        public virtual object Icon => null;

        public virtual string Label => string.Empty;

        public virtual string SubTitle => string.Empty;

        /// <summary>True when the user may not edit the item: then no row may be edited.</summary>
        public virtual bool IsReadOnly => false;

        public DisplayablePropertyBuilder<T> DisplayablePropertyBuilder { get; }

        /// <summary>
        /// Takes the item and reads the attributes of its rows (and the additional ones) it does
        /// not hold yet.
        /// </summary>
        public void Load(DbParametricItem item)
        {
            Item = (T) item;
            var mapper = itemPropertyMapperFactory.Get<T>();
            var definitions = GetDisplayablePropertiesGroupCollection(mapper).Definitions
                .OfType<IDisplayableAttributeDefinition>()
                .Select(definition => (IAttributeDefinition) definition.Definition)
                .Concat(GetAdditionalAttributesForPropertyPane(mapper));
            displayablePropertiesLoader.Load(new[] { Item }, definitions);
        }

        public IDisplayablePropertiesGroupCollection GetDisplayablePropertiesGroupCollection()
        {
            return GetDisplayablePropertiesGroupCollection(itemPropertyMapperFactory.Get<T>());
        }

        public bool Save()
        {
            return persister.Save(Item);
        }

        public bool SaveMultiple(IEnumerable<IDisplayablePropertiesProvider> providers)
        {
            return multiItemPersister.Save(providers.Cast<DbParametricItemDisplayablePropertiesProvider<T>>().Select(provider => provider.Item).ToList());
        }

        /// <summary>A row may not be edited when the item or the row's definition is read-only.</summary>
        public virtual bool IsPropertyReadOnly(IDisplayablePropertyDefinition definition)
        {
            return IsReadOnly || definition.IsReadOnly;
        }

        protected abstract IDisplayablePropertiesGroupCollection GetDisplayablePropertiesGroupCollection(IItemPropertyMapper<T> propertyMapper);

        /// <summary>Attributes loaded with the rows though no row shows them (e.g. those a label reads).</summary>
        protected virtual IEnumerable<IAttributeDefinition> GetAdditionalAttributesForPropertyPane(IItemPropertyMapper<T> mapper)
        {
            return Enumerable.Empty<IAttributeDefinition>();
        }
    }
}
