/*
 * Wraps a List of members so that each Add, Remove and Clear is first reported to the ObjectStore
 * and only then applied to the local list. Load(DataTable) fills the list straight from query rows
 * without notifying the store. ObjectStore must be set before any write call, or that call throws
 * a NullReferenceException. Index-based writes throw NotImplementedException, and removal of
 * IInstance members matches by InstanceId, not by reference.
 */
namespace Ifc.Base
{
    using Ifc.Base.IfcClasses;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;

    public class Aggregate<TInstanceType> : IList<TInstanceType>, IAggregate, IList
    {
        private readonly List<TInstanceType> members;

        // --------------------------
        // CONSTRUCTORS
        // --------------------------
        public Aggregate()
        {
            this.members = new List<TInstanceType>();
        }

        public Aggregate(IEnumerable<TInstanceType> collection)
        {
            // Copies the collection without calling the store and counts as already loaded, so the
            // store never learns of these members.
            this.members = new List<TInstanceType>(collection);
            this.IsLoaded = true;
        }

        // --------------------------
        // PROPERTIES
        // --------------------------
        public IIfcObjectStore ObjectStore { get; set; }
        public bool IsLoaded { get; private set; }
        /// <summary>
        /// Attributes are not loaded separately, so this reports the same flag as IsLoaded.
        /// </summary>
        public bool AreAttributesLoaded => this.IsLoaded;

        // --------------------------
        // LIST METHODS
        // --------------------------

        #region IList/ICollection/IList<T> Methods

        public void Add(TInstanceType item)
        {
            // The store is called first, so if it throws, the local list stays unchanged.
            this.ObjectStore.AppendAggregateMember(this, item);
            this.members.Add(item);
        }

        public int Add(object value)
        {
            this.ObjectStore.AppendAggregateMember(this, value);
            return ((IList)this.members).Add(value);
        }

        public bool Contains(object value)
        {
            return ((IList)this.members).Contains(value);
        }

        public void Clear()
        {
            // Each member is reported to the store one at a time before the local list is emptied
            // in one step.
            foreach (var member in this.members)
            {
                this.ObjectStore.RemoveAggregateMember(this, member);
            }

            this.members.Clear();
        }

        public int IndexOf(object value)
        {
            return ((IList)this.members).IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            throw new NotImplementedException("Index based write operations not implemented");
        }

        public void Remove(object value)
        {
            this.ObjectStore.RemoveAggregateMember(this, value);
            this.RemoveFromMembersByInstanceId(value);
        }

        public void Remove(object value, long ownerInstanceId)
        {
            // ownerInstanceId is passed through to the store, which declares it with a default of
            // 0.
            this.ObjectStore.RemoveAggregateMember(this, value, ownerInstanceId);
            this.RemoveFromMembersByInstanceId(value);
        }

        public bool Contains(TInstanceType item)
        {
            return this.members.Contains(item);
        }

        public void CopyTo(TInstanceType[] array, int arrayIndex)
        {
            this.members.CopyTo(array, arrayIndex);
        }
        public bool Remove(TInstanceType item)
        {
            this.ObjectStore.RemoveAggregateMember(this, item);
            // The returned bool comes only from the local removal, not from the store call.
            return this.RemoveFromMembersByInstanceId(item);
        }

        public bool Remove(TInstanceType item, long ownerInstanceId)
        {
            this.ObjectStore.RemoveAggregateMember(this, item, ownerInstanceId);
            return this.RemoveFromMembersByInstanceId(item);
        }
        public void CopyTo(Array array, int index)
        {
            ((ICollection)this.members).CopyTo(array, index);
        }

        public int Count => this.members.Count;

        public object SyncRoot => ((ICollection)this.members).SyncRoot;

        public bool IsSynchronized => ((ICollection)this.members).IsSynchronized;

        public bool IsReadOnly => false;

        public bool IsFixedSize => ((IList)this.members).IsFixedSize;

        #endregion
        public long InstanceId { get; set; }

        #region IInstance Methods


        public void Load(DataRow row)
        {
            throw new NotImplementedException();
        }

        public void LoadAttributesOnly(DataRow row)
        {
            throw new NotImplementedException();
        }

        public void Load(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                // Type checks run in this order: IInstance members are resolved through the store,
                // the two measure types are wrapped, and any other type is read raw from column 0.
                if (typeof(IInstance).IsAssignableFrom(typeof(TInstanceType)))
                {
                    // Fetches or creates the cached instance by id and type with load set to
                    // false, so the row alone supplies its data.
                    var item = ObjectStore.Get(row.Field<long>("InstanceId"), row.Field<string>("Type"), false, row);
                    this.members.Add((TInstanceType)item);
                }
                else if (typeof(TInstanceType) == typeof(IfcLengthMeasure))
                {
                    // Reading as double? lets an empty cell become a measure holding null instead
                    // of failing the cast.
                    var value = row.Field<double?>(0);
                    this.members.Add((TInstanceType)(object)new IfcLengthMeasure(value));
                }
                else if (typeof(TInstanceType) == typeof(IfcReal))
                {
                    var value = row.Field<double?>(0);
                    this.members.Add((TInstanceType)(object)new IfcReal(value));
                }
                else
                {
                    var item = row.Field<TInstanceType>(0);
                    this.members.Add(item);
                }
            }
            // The list counts as loaded even when the table has no rows.
            this.IsLoaded = true;
        }

        public IEnumerator<TInstanceType> GetEnumerator()
        {
            return this.members.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)this.members).GetEnumerator();
        }

        public int IndexOf(TInstanceType item)
        {
            return this.members.IndexOf(item);
        }

        public void Insert(int index, TInstanceType item)
        {
            throw new NotImplementedException("Index based write operations not implemented");
        }

        public void RemoveAt(int index)
        {
            // Goes through Remove(T), so the store is notified and the local removal matches by
            // InstanceId, not by position.
            var item = this.members[index];
            this.Remove(item);
        }

        object IList.this[int index]
        {
            get => this[index];
            // The value is cast and passed to the typed setter, which throws.
            set => this[index] = (TInstanceType)value;
        }

        public TInstanceType this[int index]
        {
            get => this.members[index];
            set => throw new NotImplementedException("Index based write operations not implemented");
        }

        #endregion

        /// <summary>
        /// For an IInstance value, only the first member with the same InstanceId is removed, and
        /// the result is false when none matches. Any other value is removed by equality, and the
        /// result is always true.
        /// </summary>
        private bool RemoveFromMembersByInstanceId(object value)
        {
            if(value is IInstance instance)
            {
                for (var i = 0; i < this.members.Count; i++)
                {
                    var item = this.members[i] as IInstance;
                    if (item != null && item.InstanceId == instance.InstanceId)
                    {
                        this.members.RemoveAt(i);
                        return true;
                    }
                }
                return false;
            }
            else
            {
                ((IList)this.members).Remove(value);
                return true;
            }

        }
    }
}
