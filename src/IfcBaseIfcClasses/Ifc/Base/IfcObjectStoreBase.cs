namespace Ifc.Base
{
    using Ifc.Base.IfcClasses;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>The object store base.</summary>
    public abstract class IfcObjectStoreBase : IIfcObjectStore, IIfcWriter
    {
        /// <summary>The instances.</summary>
        private readonly ConcurrentDictionary<long, IInstance> instances = new ConcurrentDictionary<long, IInstance>();

        /// <summary>The instances fully loaded.</summary>
        private readonly ConcurrentDictionary<long, IInstance> instancesFullyLoaded = new ConcurrentDictionary<long, IInstance>();

        /// <summary>Caches query results by type/attributes/condition (full-load queries only).</summary>
        private readonly ConcurrentDictionary<string, object> typeQueryCache = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Caches resolved reflection Type objects by type name string.</summary>
        private readonly ConcurrentDictionary<string, System.Type> typeCache = new ConcurrentDictionary<string, System.Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Caches compiled parameterless constructor delegates by reflection Type.</summary>
        private readonly ConcurrentDictionary<System.Type, Func<IInstance>> factoryCache = new ConcurrentDictionary<System.Type, Func<IInstance>>();

        /// <summary>Gets the total count of instances.</summary>
        public int Count => this.instances.Count;

        /// <summary>Gets or sets a value indicating whether suppress IFC exceptions and log errors instead.</summary>
        public bool RelaxedMode { get; set; } = false;

        /// <summary>Gets or sets a value indicating whether is closed.</summary>
        public bool IsClosed { get; private set; }

               #region Protected Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="IfcObjectStoreBase"/> class.</summary>
        protected IfcObjectStoreBase()
        {
            // Passing this from the constructor is safe here only because the units manager runs
            // no queries until first used.
            this.DefaultUnits = new DefaultUnitsManager(this);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>Checks whether an instance is cached</summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public bool IsCached(IInstance instance)
        {
            // Matches by reference as well as by id. A separate object with the same id counts as
            // not cached.
            return this.instances.TryGetValue(instance.InstanceId, out var cachedInstance) && ReferenceEquals(cachedInstance, instance);
        }

        /// <summary>
        /// Check if instance is shared with another object
        /// </summary>
        /// <param name="instance"></param>
        /// <returns>True if the instance is shared (can be owned only once)</returns>
        public virtual bool IsSharedInstance(Instance instance)
        {
            return false;
        }

        /// <summary>The clear cache.</summary>
        public void ClearCache()
        {
            // Instances that are already handed out keep their ObjectStore reference, but later
            // lookups will create new objects. factoryCache is kept because compiled constructors
            // do not depend on the data.
            this.instances.Clear();
            this.instancesFullyLoaded.Clear();
            this.typeQueryCache.Clear();
            this.typeCache.Clear();
            this.DefaultUnits = new DefaultUnitsManager(this);
        }

        /// <summary>The close.</summary>
        public virtual void Close()
        {
            this.IsClosed = true;
            this.ClearCache();
        }

        /// <summary>Returns cached instances of the given type without querying the database.</summary>
        public IList<TInstanceType> GetCachedInstancesOfType<TInstanceType>()
            where TInstanceType : IInstance
        {
            // Before giving the cache back, make sure it is complete and not partially loaded
            // (this can be the case if some instances of that type have been queried individually already)
            var completeQueryPrefix = $"{typeof(TInstanceType).Name}|{typeof(TInstanceType).Name}|";
            foreach (var kvp in this.typeQueryCache)
            {
                // Only a cached query of the type itself with no condition and no limit is complete
                // (its key reads "[full|]type|type|attributes||0"); a filtered or limited one is not.
                var query = kvp.Key.StartsWith("full|", StringComparison.OrdinalIgnoreCase) ? kvp.Key.Substring(5) : kvp.Key;
                if (kvp.Value is IList<TInstanceType> cachedList && cachedList.Count > 0
                    && query.StartsWith(completeQueryPrefix, StringComparison.OrdinalIgnoreCase) && query.EndsWith("||0"))
                {
                    return cachedList;
                }
            }

            var results = new List<TInstanceType>();
            foreach (var inst in this.instances.Values)
            {
                if (inst is TInstanceType instOfType)
                {
                    results.Add(instOfType);
                }
            }
            return results;
        }

        /// <summary>Gets all.</summary>
        /// <typeparam name="TInstanceType">The type of the instance type.</typeparam>
        /// <param name="attributes">The attributes.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="limit">The limit.</param>
        /// <returns>The <see cref="IList"/>.</returns>
        public IList<TInstanceType> GetAll<TInstanceType>(string attributes = "", string condition = "", int limit = 0)
            where TInstanceType : IInstance, new()
        {
            if (this.IsClosed)
            {
                return new List<TInstanceType>();
            }

            // Calls SelectInstances with false for the fourth argument, while the subtype queries
            // pass true. The result is not stored in the query cache.
            var dataTable = this.GetCommand().SelectInstances(typeof(TInstanceType).Name, attributes, condition, false, limit);

            var instances = new List<TInstanceType>(dataTable.Rows.Count);
            foreach (System.Data.DataRow row in dataTable.Rows)
            {
                var instance = this.Get<TInstanceType>(row.Field<long>("InstanceId"), false, row);
                instances.Add(instance);
            }
            dataTable.Dispose();

            return instances;
        }

        /// <summary>Gets all.</summary>
        /// <typeparam name="TInstanceType">The type of the instance type.</typeparam>
        /// <param name="attributes">The attributes.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="limit">The limit.</param>
        /// <returns>The <see cref="IList"/>.</returns>
        public IList<TInstanceType> GetAllWithSubtypes<TInstanceType>(string type = null, string attributes = null, string condition = null, int limit = 0)
            where TInstanceType : IInstance
        {
            return this.GetAllWithSubtypes<TInstanceType>(null, type, attributes, condition, limit);
        }

        public IList<TInstanceType> GetAllWithSubtypesFull<TInstanceType>(string type = null, string attributes = null, string condition = null, int limit = 0)
            where TInstanceType : IInstance
        {
            if (this.IsClosed)
            {
                return new List<TInstanceType>();
            }

            if (type == null)
            {
                type = typeof(TInstanceType).Name;
            }

            // The "full|" prefix keeps these results apart from attributes-only results for the
            // same query, which GetAllWithSubtypes caches without a prefix. Null and empty strings
            // produce the same key.
            var cacheKey = $"full|{typeof(TInstanceType).Name}|{type}|{attributes}|{condition}|{limit}";
            if (this.typeQueryCache.TryGetValue(cacheKey, out var cached))
            {
                // Returns the same shared list on every call. Callers who change it change the
                // cache.
                return (IList<TInstanceType>)cached;
            }

            var dataTable = this.GetCommand().SelectInstances(type, attributes ?? string.Empty, condition ?? string.Empty, true, limit);

            var instances = new List<TInstanceType>(dataTable.Rows.Count);
            foreach (System.Data.DataRow row in dataTable.Rows)
            {
                long instanceId = row.Field<long>("InstanceId");
                string instanceType = row.Field<string>("Type");
                // Rows without an id or type are skipped instead of being created.
                if (instanceId != 0 && !string.IsNullOrEmpty(instanceType))
                {
                    var instanceTypeRef = instanceType;
                    // The type is copied into a local variable used by the factory lambda. If
                    // NewObject returns null in relaxed mode, GetOrAdd stores that null for this
                    // id.
                    var instance = this.instances.GetOrAdd(instanceId, key => this.NewObject(key, instanceTypeRef));
                    // Load runs even for instances that were already cached, so every full query
                    // refreshes their attributes.
                    instance?.Load(row);
                    if (instance is TInstanceType inst)
                    {
                        instances.Add(inst);
                    }
                }
            }
            dataTable.Dispose();

            this.typeQueryCache.TryAdd(cacheKey, instances);

            return instances;
        }

        /// <summary>
        /// Get all instances of the specific type.
        /// </summary>
        /// <typeparam name="TInstanceType">The type of the instance type.</typeparam>
        /// <param name="progress">The progress.</param>
        /// <param name="type">The type.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="limit">The limit.</param>
        /// <returns>The <see cref="IList"/>.</returns>
        public IList<TInstanceType> GetAllWithSubtypes<TInstanceType>(IProgress<(int, int)> progress, string type = null, string attributes = null, string condition = null, int limit = 0)
            where TInstanceType : IInstance
        {
            if (this.IsClosed)
            {
                return new List<TInstanceType>();
            }

            if (type == null)
            {
                type = typeof(TInstanceType).Name;
            }

            // Caches attributes-only results per asked list type. Once a query has run, later calls
            // return that list even if the store has changed since, until ClearCache is called.
            var cacheKey = $"{typeof(TInstanceType).Name}|{type}|{attributes}|{condition}|{limit}";
            if (this.typeQueryCache.TryGetValue(cacheKey, out var cached))
            {
                return (IList<TInstanceType>)cached;
            }

            var dataTable = this.GetCommand().SelectInstances(type, attributes ?? string.Empty, condition ?? string.Empty, true, limit);

            int totalRows = dataTable.Rows.Count;
            List<TInstanceType> instances;

            // Below 1000 rows, sequential processing keeps the rows in database order. The
            // parallel path does not keep that order.
            if (totalRows < 1000)
            {
                instances = ProcessRowsSequential<TInstanceType>(dataTable.Rows, totalRows, progress);
            }
            else
            {
                var rows = dataTable.Rows.Cast<System.Data.DataRow>().ToArray();
                instances = ProcessRowsParallel<TInstanceType>(rows, totalRows, progress);
            }

            // A final report is always sent, because the intermediate reports only happen every
            // 500 rows.
            progress?.Report((totalRows, totalRows));
            dataTable.Dispose();

            this.typeQueryCache.TryAdd(cacheKey, instances);

            return instances;
        }

        private List<TInstanceType> ProcessRowsSequential<TInstanceType>(DataRowCollection rows, int totalRows, IProgress<(int, int)> progress) where TInstanceType : IInstance
        {
            var instances = new List<TInstanceType>(totalRows);
            for (int i = 0; i < totalRows; i++)
            {
                var instance = ProcessRow<TInstanceType>(rows[i]);
                if (instance != null)
                {
                    instances.Add(instance);
                }
                if (progress != null && (i + 1) % 500 == 0)
                {
                    progress.Report((i + 1, totalRows));
                }
            }
            return instances;
        }

        private List<TInstanceType> ProcessRowsParallel<TInstanceType>(DataRow[] rows, int totalRows, IProgress<(int, int)> progress) where TInstanceType : IInstance
        {
            var instancesBag = new System.Collections.Concurrent.ConcurrentBag<TInstanceType>();
            int processed = 0;

            Parallel.ForEach(
                Partitioner.Create(0, totalRows),
                new ParallelOptions { MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - 1) },
                () => new List<TInstanceType>(),
                (range, state, localList) =>
                {
                    for (int i = range.Item1; i < range.Item2; i++)
                    {
                        var row = rows[i];
                        long instanceId = row.Field<long>("InstanceId");
                        string type = row.Field<string>("Type");
                        if (instanceId != 0 && !string.IsNullOrEmpty(type))
                        {
                            IInstance instance;
                            // Check, then TryAdd: if another thread adds the same id first, the
                            // instance it added is used, so each id has only one cached object. A
                            // null from relaxed mode is never cached here, unlike in the
                            // sequential path.
                            if (instances.TryGetValue(instanceId, out var existing))
                            {
                                instance = existing;
                            }
                            else
                            {
                                instance = NewObject(instanceId, type);
                                if (instance != null && !instances.TryAdd(instanceId, instance))
                                {
                                    instance = instances[instanceId];
                                }
                            }

                            instance?.LoadAttributesOnly(row);
                            if (instance is TInstanceType typedInstance)
                            {
                                localList.Add(typedInstance);
                            }
                        }

                        // Counts every row, including skipped ones, so the progress total matches
                        // the row count.
                        int currentProcessed = Interlocked.Increment(ref processed);
                        if (progress != null && currentProcessed % 500 == 0)
                        {
                            progress.Report((currentProcessed, totalRows));
                        }
                    }
                    return localList;
                },
                localList =>
                {
                    foreach (var item in localList)
                    {
                        instancesBag.Add(item);
                    }
                }
            );

            return instancesBag.ToList();
        }

        private TInstanceType ProcessRow<TInstanceType>(DataRow row) where TInstanceType : IInstance
        {
            long instanceId = row.Field<long>("InstanceId");
            string type = row.Field<string>("Type");
            if (instanceId == 0 || string.IsNullOrEmpty(type))
            {
                return default;
            }

            var instanceObj = this.GetWithAttributesOnly(instanceId, type, row);
            return instanceObj is TInstanceType typedInstance ? typedInstance : default;
        }

        /// <summary>
        /// Casts without checking, so it throws InvalidCastException if the cached object has a
        /// different type.
        /// </summary>
        public TInstanceType Get<TInstanceType>(Unknown instance)
            where TInstanceType : IInstance
        {
            return (TInstanceType)this.Get(instance.InstanceId);
        }

        public IInstance Get(IInstance instance)
        {
            return this.Get(instance.InstanceId);
        }

        public TInstanceType Get<TInstanceType>(IInstance instance)
            where TInstanceType : IInstance, new()
        {
            return this.Get<TInstanceType>(instance.InstanceId, true, null);
        }

        /// <summary>Returns the instance bound to the id without loading it.</summary>
        public TInstanceType Get<TInstanceType>(long instanceId)
            where TInstanceType : IInstance, new()
        {
            return this.Get<TInstanceType>(instanceId, false, null);
        }

        public TInstanceType Get<TInstanceType>(long instanceId, bool load)
            where TInstanceType : IInstance, new()
        {
            return this.Get<TInstanceType>(instanceId, load, null);
        }

        /// <summary>The get.</summary>
        /// <param name="instanceId">The instance id.</param>
        /// <param name="load">The load.</param>
        /// <param name="row">The row.</param>
        /// <typeparam name="TInstanceType">The type of the instance type.</typeparam>
        /// <returns>The <see cref="TInstanceType"/>.</returns>
        public TInstanceType Get<TInstanceType>(long instanceId, bool load, DataRow row)
            where TInstanceType : IInstance, new()
        {
            if (this.IsClosed)
            {
                return default(TInstanceType);
            }
            // The row is loaded only when the object is first created. GetOrAdd can run this
            // factory more than once under contention, but only one result is stored.
            var instance = this.instances.GetOrAdd(
                instanceId,
                key =>
                {
                    var newInstance = this.NewObject<TInstanceType>(key);
                    if (row != null)
                    {
                        newInstance.Load(row);
                    }

                    return newInstance;
                });

            if (load && instance != null && !instance.IsLoaded && !this.IsClosed)
            {
                // this makes sure that only 1 LoadObject is executed per Id, even when we need more than 1 database fetch
                instance = this.instancesFullyLoaded.GetOrAdd(
                    instanceId, 
                    _ =>
                    {
                        if (!instance.IsLoaded && !this.IsClosed)
                        {
                            this.LoadObject(instance);
                        }
                        return instance;
                    });
            }
            // For Instance subclasses the row is loaded again on every call, including when row is
            // null. Whether null is allowed is up to Instance.Load.
            if (instance is Instance)
            {
                instance.Load(row);
            }

            if (instance is TInstanceType inst)
            {
                return inst;
            }

            return default(TInstanceType);
        }

        /// <summary>The get.</summary>
        /// <param name="instanceId">The instance id.</param>
        public IInstance Get(long instanceId, string type, bool load, DataRow row)
        {
            if (this.IsClosed)
            {
                return null;
            }
            var instance = this.instances.GetOrAdd(
                instanceId,
                key =>
                {
                    var newInstance = this.NewObject(key, type);

                    if (row != null && newInstance != null)
                    {
                        newInstance.Load(row);
                    }

                    return newInstance;
                });

            if (load && instance != null && !instance.IsLoaded && !this.IsClosed)
            {
                // this makes sure that only 1 LoadObject is executed per Id, even when we need more than 1 database fetch
                instance = this.instancesFullyLoaded.GetOrAdd(
                    instanceId,
                    _ =>
                    {
                        if (!instance.IsLoaded && !this.IsClosed)
                        {
                            this.LoadObject(instance);
                        }
                        return instance;
                    });
            }

            // The row is passed again even after a full load, so a caller's row can overwrite data
            // that was just loaded.
            instance?.Load(row);
            return instance;
        }

        /// <summary>The get.</summary>
        /// <param name="instanceId">The instance id.</param>
        public IInstance Get(long instanceId)
        {
            // Id 0 is treated as no reference.
            if (instanceId == 0 || this.IsClosed)
            {
                return null;
            }

            // avoid creating a new command object for each evaluation of value factory
            var cmd = this.GetCommand();

            return this.instances.GetOrAdd(
                instanceId,
                key =>
                {
                    var row = cmd.GetInstance(key);
                    // An id the model does not hold gives null.
                    if (row == null)
                    {
                        return null;
                    }

                    var newInstance = this.NewObject(key, row.Field<string>("Type"));

                    if (newInstance != null)
                    {
                        newInstance.Load(row);
                    }

                    return newInstance;
                });
        }

        /// <summary>
        /// Aggregates and plain instances are loaded by different queries. Either way, this runs a
        /// database fetch every time it is called.
        /// </summary>
        private void LoadObject(IInstance instance)
        {
            var command = this.GetCommand();
            if (instance is IAggregate aggregate)
            {
                aggregate.Load(command.GetAggregate(aggregate.InstanceId));
            }
            else
            {
                instance.Load(command.GetInstance(instance.InstanceId));
            }
        }

        /// <summary>The get.</summary>
        /// <param name="instanceId">The instance id.</param>
        /// <returns>The <see cref="IInstance"/>.</returns>
        private IInstance GetWithAttributesOnly(long instanceId, string type, DataRow row)
        {
            var instance = this.instances.GetOrAdd(
                instanceId,
                key =>
                {
                    return this.NewObject(key, type);
                });

            instance?.LoadAttributesOnly(row);

            return instance;
        }

        public void LoadInstance(IInstance instance)
        {
            this.LoadObject(instance);
        }

        /// <summary>Creates a new object.</summary>
        /// <param name="instanceId">The instance id.</param>
        /// <typeparam name="TInstanceType">The type of the instance type.</typeparam>
        /// <returns>The <see cref="TInstanceType"/>.</returns>
        private TInstanceType NewObject<TInstanceType>(long instanceId)
            where TInstanceType : IInstance, new()
        {
            var instance = new TInstanceType();
            instance.InstanceId = instanceId;
            instance.ObjectStore = this;
            return instance;
        }

        /// <summary>
        /// Returns a cached factory delegate for the given reflection Type,
        /// or caches null if no parameterless constructor exists.
        /// </summary>
        private Func<IInstance> GetOrCreateFactory(System.Type resolvedType)
        {
            // Null is cached too, so types without a parameterless constructor are checked only
            // once.
            return this.factoryCache.GetOrAdd(resolvedType, t =>
            {
                var ctor = t.GetConstructor(System.Type.EmptyTypes);
                if (ctor == null)
                {
                    return null;
                }
                return Expression.Lambda<Func<IInstance>>(Expression.New(ctor)).Compile();
            });
        }

        /// <summary>Creates a new IInstance object.</summary>
        /// <param name="instanceId">The instance id.</param>
        /// <param name="type">The type.</param>
        /// <returns>The <see cref="IInstance"/>.</returns>
        /// <exception cref="ArgumentException">If we can't create an object of the required type and RelaxedMode is False.</exception>
        private IInstance NewObject(long instanceId, string type)
        {
            if (string.IsNullOrEmpty(type))
            {
                throw new ArgumentNullException(nameof(type));
            }

            // Step 1: cache the reflection Type by string name
            var resolvedType = this.typeCache.GetOrAdd(type, t =>
            {
                // Only types in the Ifc.Base.IfcClasses namespace of the assembly containing
                // IfcRoot can be created. Names are matched without regard to case.
                string typeName = "Ifc.Base.IfcClasses." + t;
                return typeof(IfcRoot).Assembly.GetType(typeName, throwOnError: false, ignoreCase: true);
            });

            // Step 2: cache the compiled constructor delegate by Type (not by string)
            IInstance instance;
            try
            {
                if (resolvedType == null)
                {
                    instance = null;
                }
                else
                {
                    var factory = this.GetOrCreateFactory(resolvedType);
                    instance = factory?.Invoke();
                }
            }
            catch (MissingMethodException)
            {
                instance = null;
            }

            // An unknown type or one with no usable constructor gives null in relaxed mode, after
            // writing a trace message. Otherwise it throws.
            if (instance == null)
            {
                if (this.RelaxedMode)
                {
                    Trace.Write($"Could not create object of type Ifc.Base.IfcClasses.{type}");
                    return null;
                }

                throw new ArgumentException($"Could not create object of type Ifc.Base.IfcClasses.{type}");
            }

            // Id and store are set after construction, so constructors cannot use either one.
            instance.InstanceId = instanceId;
            instance.ObjectStore = this;

            return instance;
        }

        public IDefaultUnitsManager DefaultUnits { get; private set; }

        #endregion

        public abstract List<IExProperty> GetAllProperties(IfcRoot ifcRoot);

        public abstract void SetAttribute<T>(Instance instance, string key, T value);
        public abstract long SetInstanceAttribute<T>(Instance instance, string key, T value) where T : Instance;

        public abstract long SetInstanceAttribute(Instance instance, string key, Instance value);

        public abstract long SetAggregateAttribute<T>(Instance instance, string key, Aggregate<T> value);

        public abstract void RemoveAggregateMember(IAggregate aggregateInstance, object member, long ownerInstanceId = 0);

        public abstract void AppendAggregateMember(IAggregate aggregateInstance, object member);

        public abstract T New<T>();

        public abstract T New<T>(Action<T> init);

        public abstract ICommand GetCommand();
    }
}
