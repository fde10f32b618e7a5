/*
 * Wraps a Bimplus object received from the server and lets subclasses read and write its values
 * through string keys. Reads look first in the pending Updates, then in the original Data, or, for
 * a few top-level keys, in a lookup filled once in the constructor. Writes go only into Updates,
 * which callers collect through HasUpdates and GetChanges, so this class never changes Data after
 * construction.
 */
namespace Integration.Bimplus.ExternalAttributes {
    using System;
    using System.Collections.Generic;
    using Http.Dtos;
    using Infrastructure;
    using Rooms;
    using ValidationExtensions = Infrastructure.Extensions.ValidationExtensions;
    using EnumerableExtensions = Infrastructure.Extensions.EnumerableExtensions;

    public abstract class BpExternalObjectBase {
        /// <summary>
        /// Holds the non-attribute values that can be read by key (id, layer, element type, type).
        /// They are captured once at construction, so later changes to Data properties are not seen
        /// here.
        /// </summary>
        private readonly Dictionary<string, object> dataLookup = new Dictionary<string, object>(StringComparer.Ordinal);

        protected BpExternalObjectBase(ObjectDto bimplusObject) {
            ValidationExtensions.ThrowIfNull(bimplusObject, nameof(bimplusObject));
            this.Data = bimplusObject;
            this.Updates = new ObjectUpdateDto();
            this.dataLookup[BimPlusRoomAttributeIds.Id] = this.Data.Id;
            this.dataLookup[BimPlusRoomAttributeIds.LayerIdShort] = this.Data.LayerId;
            this.dataLookup[BimPlusRoomAttributeIds.ElementTypeId] = this.Data.ElementType;
            this.dataLookup[BimPlusRoomAttributeIds.TypeShort] = this.Data.Type;
        }

        public abstract Guid BimplusId { get; }

        protected ObjectDto Data { get; }

        protected ObjectUpdateDto Updates { get; }

        public bool HasUpdates() {
            return EnumerableExtensions.HasAny(this.Updates.Attributes);
        }

        public ObjectUpdateDto GetChanges() {
            return this.Updates;
        }

        protected bool TryGetByKey(string key, out object result) {
            var keyParts = this.SplitKey(key);

            // key always starts with 'attributes.<attribute-set>.<key>'
            if ((keyParts.Length > 2) && (keyParts[0] == AttributeKey)) {
                // Pending writes from SetByKey win over the server values for the same set and
                // attribute name.
                if (GetAttributeValueByKey(keyParts, this.Updates, out result)) {
                    return true;
                }

                // if no updates, fallback to original values
                return GetAttributeValueByKey(keyParts, this.Data, out result);
            }

            // Keys that are not shaped as attribute keys are looked up among the values captured
            // in the constructor. This includes an 'attributes' key with fewer than three parts.
            if (this.dataLookup.TryGetValue(key, out result)) {
                return true;
            }

            result = null;
            return false;
        }

        protected bool HasKey(string key) {
            return this.TryGetByKey(key, out object _);
        }

        protected TResult GetByKey<TResult>(string key) {
            if (this.TryGetByKey(key, out object value)) {
                // A missing key yields default(TResult), for example null or Guid.Empty, which
                // can't be told apart from a stored default value. HasKey checks only presence.
                return DataConverter.ToType<TResult>(value);
            }

            return default(TResult);
        }

        protected void SetByKey<TValue>(String key, TValue value) {
            var keyParts = this.SplitKey(key);
            if (keyParts.Length < 3) {
                throw new InvalidOperationException("Unknown, malformed or non-updatable Bimplus key " + key);
            }

            if (keyParts[0] != AttributeKey) {
                throw new InvalidOperationException("Only attribute-data can be updated");
            }

            // The set is created in Updates on the first write. A second write to the same set and
            // name overwrites the earlier value.
            var set = this.Updates.Attributes.GetOrCreateAttributeSet(keyParts[1]);
            set[keyParts[2]] = value;
        }

        private static bool GetAttributeValueByKey(String[] keyParts, ObjectUpdateDto attributes, out object value) {
            // The parameter has the update type, which an ObjectDto also satisfies, so this one
            // method serves both Updates and Data. An empty set counts as not found.
            if (attributes.Attributes.TryGetValue(keyParts[1], out var set)
                && EnumerableExtensions.HasAny(set)) {
                return set.TryGetValue(keyParts[2], out value);
            }

            value = null;
            return false;
        }

        private static readonly string AttributeKey = "attributes";

        private string[] SplitKey(String key) {
            // The key is split into at most three parts, so the third part keeps any further
            // separators as part of the attribute name. Empty parts are dropped, and a key made
            // only of separators throws.
            var keyParts = key.Split(new[] { BimPlusRoomAttributeIds.Separator }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (keyParts.Length == 0) {
                throw new ArgumentException("key must not be empty", nameof(key));
            }

            return keyParts;
        }
    }
}
