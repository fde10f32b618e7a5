/*
 * Declares the object store that IFC classes use to fetch, cache and change instances by numeric
 * id, and through IIfcWriter to create new ones. Reads return typed instances or lists, filtered
 * by attribute and condition strings and a row limit. Writes go through the Set and aggregate
 * member methods, which take the owning instance and an attribute key. Shown callers resolve
 * references in two steps: LoadValues calls Get with load false to bind a stored id, and property
 * getters later pass that reference back through Get(IInstance).
 */
using System;
using System.Collections.Generic;
using System.Data;
using Ifc.Base.IfcClasses;

namespace Ifc.Base
{
    public interface IIfcObjectStore : IIfcWriter
    {
        int Count { get; }
        IDefaultUnitsManager DefaultUnits { get; }
        void ClearCache();

        /// <summary>
        /// load chooses whether attributes are read now; shown callers pass false with a null row
        /// to get an unloaded reference from a stored id.
        /// </summary>
        TInstanceType Get<TInstanceType>(long instanceId, bool load, DataRow row)
            where TInstanceType : IInstance, new();

        /// <summary>
        /// Returns the instance bound to the id, typed as TInstanceType, without loading it: its
        /// attributes are read when first used.
        /// </summary>
        TInstanceType Get<TInstanceType>(long instanceId)
            where TInstanceType : IInstance, new();

        /// <summary>
        /// Same as Get(instanceId, load, null).
        /// </summary>
        TInstanceType Get<TInstanceType>(long instanceId, bool load)
            where TInstanceType : IInstance, new();

        IInstance Get(long instanceId, string type, bool load, DataRow row);
        IInstance Get(long instanceId);

        /// <summary>
        /// Unlike the overloads above, this one does not require a parameterless constructor on
        /// TInstanceType.
        /// </summary>
        TInstanceType Get<TInstanceType>(Unknown instance) where TInstanceType : IInstance;

        IInstance Get(IInstance instance);

        TInstanceType Get<TInstanceType>(IInstance instance)
            where TInstanceType : IInstance, new();

        IList<TInstanceType> GetAll<TInstanceType>(string attributes = "", string condition = "", int limit = 0)
            where TInstanceType : IInstance, new();

        IList<TInstanceType> GetAllWithSubtypes<TInstanceType>(string type = null, string attributes = null,
            string condition = null, int limit = 0)
            where TInstanceType : IInstance;

        IList<TInstanceType> GetAllWithSubtypes<TInstanceType>(IProgress<(int, int)> progress, string type = null,
            string attributes = null, string condition = null, int limit = 0)
            where TInstanceType : IInstance;

        IList<TInstanceType> GetAllWithSubtypesFull<TInstanceType>(string type = null, string attributes = null,
            string condition = null, int limit = 0)
            where TInstanceType : IInstance;

        bool IsCached(IInstance instance);

        List<IExProperty> GetAllProperties(IfcRoot ifcRoot);
        void LoadInstance(IInstance instance);
        void SetAttribute<T>(Instance instance, string key, T value);
        long SetInstanceAttribute<T>(Instance instance, string key, T value) where T : Instance;

        long SetInstanceAttribute(Instance instance, string key, Instance value);
        /// <summary>
        /// Shown aggregate setters call this with the new aggregate before caching it in their own
        /// field.
        /// </summary>
        long SetAggregateAttribute<T>(Instance instance, string key, Aggregate<T> value);

        void RemoveAggregateMember(IAggregate aggregateInstance, object member, long ownerInstanceId = 0);

        void AppendAggregateMember(IAggregate aggregateInstance, object member);

        bool IsSharedInstance(Instance instance);

        ICommand GetCommand();

        bool IsClosed { get; }

        void Close();

        IList<TInstanceType> GetCachedInstancesOfType<TInstanceType>() where TInstanceType : IInstance;
    }
}
