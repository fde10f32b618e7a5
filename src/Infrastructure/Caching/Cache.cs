using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Caching
{
    /// <summary>
    /// Whether a cached value survives <see cref="Cache.Clear"/>.
    /// </summary>
    public enum CacheValuePreservation
    {
        Clear,
        Preserve,
    }

    /// <summary>
    /// Something the program-wide cache empties when it is cleared.
    /// </summary>
    public interface IClearableCache
    {
        void Clear();
    }

    /// <summary>
    /// The program-wide cache: named dictionaries and values, shared by everyone who asks for the
    /// same name, emptied together by <see cref="Clear"/> (e.g. on a change of project).
    /// </summary>
    public sealed class Cache
    {
        private readonly ConcurrentDictionary<string, object> named = new ConcurrentDictionary<string, object>(StringComparer.Ordinal);
        private readonly ConcurrentDictionary<IClearableCache, CacheValuePreservation> all = new ConcurrentDictionary<IClearableCache, CacheValuePreservation>();

        public static Cache Instance { get; } = new Cache();

        public CacheDictionary<TKey, TValue> GetOrCreateDictionary<TKey, TValue>(string name)
        {
            return (CacheDictionary<TKey, TValue>)named.GetOrAdd(name, _ => Register(new CacheDictionary<TKey, TValue>(), CacheValuePreservation.Clear));
        }

        /// <summary>
        /// A new dictionary of its own (not shared by name), cleared with the others.
        /// </summary>
        public CacheDictionary<TKey, TValue> CreateDictionary<TKey, TValue>(IEqualityComparer<TKey> comparer)
        {
            return Register(new CacheDictionary<TKey, TValue>(comparer), CacheValuePreservation.Clear);
        }

        public CacheValue<T> GetOrCreateValue<T>(string name, CacheValuePreservation preservation = CacheValuePreservation.Clear)
        {
            return (CacheValue<T>)named.GetOrAdd(name, _ => Register(new CacheValue<T>(), preservation));
        }

        /// <summary>
        /// Empties every dictionary and value that is not to be preserved.
        /// </summary>
        public void Clear()
        {
            foreach (var entry in all.Where(e => e.Value == CacheValuePreservation.Clear))
                entry.Key.Clear();
        }

        internal T Register<T>(T cache, CacheValuePreservation preservation) where T : IClearableCache
        {
            all[cache] = preservation;
            return cache;
        }
    }

    /// <summary>
    /// A thread-safe dictionary that the program-wide cache empties when it is cleared.
    /// </summary>
    public class CacheDictionary<TKey, TValue> : IClearableCache
    {
        private readonly ConcurrentDictionary<TKey, TValue> entries;

        public CacheDictionary()
            : this(null)
        {
        }

        public CacheDictionary(IEqualityComparer<TKey> comparer)
        {
            entries = new ConcurrentDictionary<TKey, TValue>(comparer ?? EqualityComparer<TKey>.Default);
        }

        public TValue this[TKey key]
        {
            get => entries[key];
            set => entries[key] = value;
        }

        public int Count => entries.Count;

        public bool TryGetValue(TKey key, out TValue value) => entries.TryGetValue(key, out value);

        public bool TryAdd(TKey key, TValue value) => entries.TryAdd(key, value);

        public bool TryRemove(TKey key) => entries.TryRemove(key, out _);

        public bool TryRemove(TKey key, out TValue value) => entries.TryRemove(key, out value);

        public TValue GetOrAdd(TKey key, TValue value) => entries.GetOrAdd(key, value);

        public TValue GetOrAdd(TKey key, Func<TKey, TValue> valueFactory) => entries.GetOrAdd(key, valueFactory);

        public bool ContainsKey(TKey key) => entries.ContainsKey(key);

        public IReadOnlyList<TKey> Keys() => entries.Keys.ToList();

        public KeyValuePair<TKey, TValue>[] ToArray() => entries.ToArray();

        public void Clear() => entries.Clear();
    }

    /// <summary>
    /// A cache dictionary that is shared by name (<see cref="NamedCache.GetOrCreate{TKey,TValue}"/>)
    /// or made on its own.
    /// </summary>
    public class NamedCache<TKey, TValue> : CacheDictionary<TKey, TValue>
    {
        public NamedCache()
        {
            Cache.Instance.Register(this, CacheValuePreservation.Clear);
        }

        public NamedCache(IEqualityComparer<TKey> comparer)
            : base(comparer)
        {
            Cache.Instance.Register(this, CacheValuePreservation.Clear);
        }
    }

    public static class NamedCache
    {
        private static readonly ConcurrentDictionary<string, object> Caches = new ConcurrentDictionary<string, object>(StringComparer.Ordinal);

        /// <summary>
        /// The named cache with the name, made on first use.
        /// </summary>
        public static NamedCache<TKey, TValue> GetOrCreate<TKey, TValue>(string name)
        {
            return (NamedCache<TKey, TValue>)Caches.GetOrAdd(name, _ => new NamedCache<TKey, TValue>());
        }
    }

    /// <summary>
    /// One cached value. It is dirty (to be read again) until it is set, and again after the
    /// cache is cleared.
    /// </summary>
    public sealed class CacheValue<T> : IClearableCache
    {
        private readonly object gate = new object();
        private T value;
        private bool isDirty = true;

        public bool IsDirty
        {
            get
            {
                lock (gate)
                    return isDirty;
            }
        }

        public bool HasValue => !IsDirty;

        public T Value
        {
            get
            {
                lock (gate)
                    return value;
            }
            set
            {
                lock (gate)
                {
                    this.value = value;
                    isDirty = false;
                }
            }
        }

        public void Clear()
        {
            lock (gate)
            {
                value = default;
                isDirty = true;
            }
        }
    }
}
