/*
 * Holds one loaded entity's per-field data rows in a map keyed by the four-part field key, and
 * uses that map for change checks and saving. Subclasses supply Initialize and Refresh. LoadFrom
 * stores the item and then runs Initialize. RoomRdsFieldDataManager's Initialize reads the rows
 * and passes them to SetDynGuidData, which replaces the whole map. AddData adds newly created rows
 * to the same map. Save hands every value to the persister and then calls Refresh with the same
 * item.
 */
namespace Domain.Services.DynGUI
{
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Linq;

    using Infrastructure.Data;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Persistence;

    public abstract class FieldDataManager<TEntity, TEntityDynGuiData> : FieldDataManager
        where TEntity : DbParametricItem
        where TEntityDynGuiData : Domain.DynGui.DynGuiData
    {
        private readonly IDbItemPersister<TEntityDynGuiData> persister;

        /// <summary>
        /// Not readonly because SetDynGuidData swaps in a new dictionary; anyone still holding the
        /// old instance keeps seeing the old rows.
        /// </summary>
        private ConcurrentDictionary<FieldKey, TEntityDynGuiData> dynGuiData;

        protected FieldDataManager(IDbItemPersister<TEntityDynGuiData> persister, ISqlExecuter sqlExecuter)
            : base(sqlExecuter)
        {
            this.persister = persister;
            this.dynGuiData = new ConcurrentDictionary<FieldKey, TEntityDynGuiData>();
        }

        protected TEntity Item { get; private set; }

        /// <summary>
        /// Exposes the live dictionary rather than a copy, so later AddData calls on the same
        /// instance show up in it.
        /// </summary>
        protected IEnumerable<KeyValuePair<FieldKey, TEntityDynGuiData>> DynGuiData => this.dynGuiData;

        public override bool HasAnyFieldDataChanged()
        {
            // True as soon as one row is new or modified; an empty map gives false.
            return this.dynGuiData.Values.Any(ad => ad.IsNew || ad.IsModified);
        }

        public override bool Save()
        {
            var result = this.persister.Save(this.dynGuiData.Values);
            // Refresh runs whatever the persister returned, and the persister's result is still
            // what Save returns.
            this.Refresh(this.Item);
            return result;
        }

        protected void LoadFrom(TEntity item)
        {
            this.Item = item;
            this.Initialize(this.Item);
        }

        protected void SetDynGuidData(IEnumerable<TEntityDynGuiData> data)
        {
            // ToDictionary throws when two rows share the same four-part key, so duplicate rows
            // fail the load instead of one of them silently winning.
            this.dynGuiData = new ConcurrentDictionary<FieldKey, TEntityDynGuiData>(data.ToDictionary(
                key => new FieldKey(key),
                value => value));
        }

        protected void AddData(Domain.DynGui.IFieldKey fieldKey, TEntityDynGuiData data)
        {
            var key = this.ToFieldKey(fieldKey);

            // The update delegate returns the existing row, so a second AddData for the same key
            // leaves the first row in place.
            this.dynGuiData.AddOrUpdate(key, data, (existingKey, existingData) => existingData);
        }

        /// <summary>
        /// Reuses the instance when it already is a FieldKey; otherwise it copies the four numbers,
        /// and Tuple value equality makes both forms match the same entry.
        /// </summary>
        protected FieldKey ToFieldKey(Domain.DynGui.IFieldKey fieldKey) => fieldKey as FieldKey ??
                                                                           new FieldKey(fieldKey);

        protected abstract void Initialize(TEntity item);

        protected abstract void Refresh(TEntity item);
    }
}
