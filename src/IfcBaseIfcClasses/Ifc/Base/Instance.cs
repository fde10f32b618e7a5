/*
 * Holds one model instance's column values and loads them lazily from a DataRow. A load happens
 * either directly through Load or LoadAttributesOnly, or on first read of Attributes through
 * EnsureLoaded, which asks the object store to load the instance. Two flags record progress:
 * IsLoaded means full load, AreAttributesLoaded means the dictionary alone. A lock keeps
 * concurrent loads from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Ifc.Base
{
    public abstract class Instance : IInstance
    {
        private readonly object lockObject = new object();
        /// <summary>
        /// True only while a load runs, so a LoadValues override that reads Attributes does not
        /// re-enter EnsureLoaded.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Keys ignore case, so "Name" and "NAME" reach the same entry.
        /// </summary>
        private Dictionary<string, object> attributes = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public bool IsLoaded { get; private set; }
        public bool AreAttributesLoaded { get; private set; }
        public long InstanceId { get; set; }
        public IIfcObjectStore ObjectStore { get; set; }
        public string ClassName => GetType().Name;
        public Dictionary<string, object> Attributes
        {
            get
            {
                // If the store is null or closed, the dictionary is returned as it stands,
                // possibly empty.
                if (!AreAttributesLoaded && !isLoading)
                {
                    EnsureLoaded();
                }

                return attributes;
            }
        }

        public void Load(DataRow row)
        {
            lock (lockObject)
            {
                if (row == null || IsLoaded)
                {
                    return;
                }

                // The flags are set only after both steps succeed, so a throwing load can be
                // retried; finally always clears isLoading.
                isLoading = true;
                try
                {
                    LoadAttributes(row);
                    LoadValues(row);
                    AreAttributesLoaded = true;
                    IsLoaded = true;
                }
                finally
                {
                    isLoading = false;
                }
            }
        }

        public void LoadAttributesOnly(DataRow row)
        {
            lock (lockObject)
            {
                if (row == null || AreAttributesLoaded)
                {
                    return;
                }

                // IsLoaded stays false here, so a later Load still runs and rebuilds the
                // dictionary.
                isLoading = true;
                try
                {
                    LoadAttributes(row);
                    AreAttributesLoaded = true;
                }
                finally
                {
                    isLoading = false;
                }
            }
        }

        public void EnsureLoaded()
        {
            if (IsLoaded)
            {
                return;
            }

            // The store is read into a local once, so the null check and the call use the same
            // object.
            var objectStore = ObjectStore;
            if (objectStore == null || objectStore.IsClosed)
            {
                return;
            }

            lock (lockObject)
            {
                // Another thread may have finished loading while this one waited for the lock.
                if (IsLoaded)
                {
                    return;
                }

                objectStore.LoadInstance(this);
            }
        }

        public object GetAttribute(string key)
        {
            // Returns null both for a missing key and for a stored null.
            return !Attributes.TryGetValue(key, out object value) ? null : value;
        }

        public void SetAttribute<T>(string key, T value)
        {
            ObjectStore.SetAttribute(this, key, value);
            Attributes[key] = value;
        }

        protected virtual void LoadValues(DataRow row)
        {
        }

        private void LoadAttributes(DataRow row)
        {
            var columns = row.Table.Columns;
            // A fresh dictionary replaces the old one, sized to the column count.
            attributes = new Dictionary<string, object>(columns.Count, StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < columns.Count; i++)
            {
                string key = columns[i].ColumnName;
                object value = row[i];
                if (value == DBNull.Value)
                {
                    value = null;
                }

                // With case-insensitive keys, columns "Id" and "ID" count as duplicates and throw.
                if (attributes.ContainsKey(key))
                {
                    throw new InvalidOperationException("Model contains more than one column with name '" + key + "'");
                }

                attributes.Add(key, value);
            }
        }
    }
}
