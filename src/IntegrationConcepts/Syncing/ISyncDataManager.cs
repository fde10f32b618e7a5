using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Model;

namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// Moves attribute values between database items and external items by an attribute
    /// configuration, and links or unlinks them through its key.
    /// </summary>
    public interface ISyncDataManager<TItem>
        where TItem : IParametricItem
    {
        string ExternalLinkedApplicationName { get; }

        void SetConfiguration(IAttributeConfiguration config);

        void SetExternalApplicationName(string externalApplicationName);

        void SetPreservedAttributes(IEnumerable<string> attributes, IEnumerable<IExternalAttributeDefinition> externalAttributes);

        bool Link(TItem galtenixItem, IExternalItem externalItem, bool updateGaltenix, bool newExternalItem, bool newGaltenixItem);

        void Unlink(TItem galtenixItem, IExternalItem externalItem, bool updateGaltenix);

        bool SyncItemData(TItem galtenixItem, IExternalItem externalItem, bool updateGaltenix, bool newGaltenixItem, bool newExternalItem);

        bool SyncItemData(TItem galtenixItem, IExternalItem externalItem, IEnumerable<IExternalItem> externalItems, bool updateGaltenix,
            bool updateExternalItem, bool newGaltenixItem, bool newExternalItem);

        bool SyncItemData(TItem galtenixItem, IExternalItem externalItem, IEnumerable<IExternalItem> externalItems, bool updateGaltenix,
            bool newGaltenixItem, bool newExternalItem, ISyncDataResultCollector resultBuilder = null,
            IEnumerable<IAttributeConfigurationElement> elementsToSync = null);

        void ClearKeyValue(IExternalItem externalElement);

        void ClearValues(TItem galtenixItem);

        void ClearValues(TItem galtenixItem, IEnumerable<IAttributeConfigurationElement> elements);

        void ClearValues(IExternalItem externalElement);
    }

    /// <summary>
    /// Writes the key that links a database item and an external item.
    /// </summary>
    public interface ICanWriteKeyData<TItem>
    {
        bool WriteKeyData(TItem galtenixItem, IExternalItem externalItem, IEnumerable<TItem> duplicateDbItems,
            IEnumerable<IExternalItem> duplicateExternalItems, bool overwriteExternalKey);
    }

    /// <summary>
    /// A sync data manager that also pairs the items to sync by their key values.
    /// </summary>
    public interface ISyncManager<TExternalElement, TDbItem> : ISyncDataManager<TDbItem>
        where TExternalElement : IExternalItem
        where TDbItem : IParametricItem
    {
        ISyncMatchResult<TExternalElement, TDbItem> Match(IEnumerable<TDbItem> galtenixItems, IEnumerable<TExternalElement> externalElements, bool oneToMany);
    }
}
