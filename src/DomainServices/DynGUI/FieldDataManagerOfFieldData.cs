namespace Domain.Services.DynGUI
{
    using global::System.Collections.Concurrent;
    using global::System.Linq;

    using Domain.DynGui;

    using Infrastructure.Data;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Persistence;

    /// <summary>
    /// Base for managers that also keep one field object of type <typeparamref name="TFieldData"/>
    /// per stored row, and that are loaded from an item by their callers.
    /// </summary>
    public abstract class FieldDataManager<TEntity, TFieldData, TEntityDynGuiData> : FieldDataManager<TEntity, TEntityDynGuiData>
        where TEntity : DbParametricItem
        where TFieldData : IDynamicFieldData
        where TEntityDynGuiData : DynGuiData
    {
        protected FieldDataManager(IDbItemPersister<TEntityDynGuiData> persister, ISqlExecuter sqlExecuter)
            : base(persister, sqlExecuter)
        {
        }

        protected ConcurrentDictionary<FieldKey, TFieldData> FieldDataCache { get; set; } = new ConcurrentDictionary<FieldKey, TFieldData>();

        public new void LoadFrom(TEntity item)
        {
            base.LoadFrom(item);
        }

        public override bool HasItem()
        {
            return this.Item != null;
        }

        public override IDynamicFieldData GetField(FieldCache fieldDefinition)
        {
            return this.FieldDataCache.TryGetValue(new FieldKey(fieldDefinition), out var fieldData) ? fieldData : null;
        }

        public override IDynamicFieldData[] GetAsArray(string flagNo)
        {
            return this.FieldDataCache.Where(fieldData => fieldData.Key.FlagNo == flagNo).Select(fieldData => (IDynamicFieldData)fieldData.Value).ToArray();
        }
    }
}
