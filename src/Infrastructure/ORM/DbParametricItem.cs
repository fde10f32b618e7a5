using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Relations;

namespace Infrastructure.ORM
{
    /// <summary>
    /// The base of the items the ORM reads and writes. An item keeps a bag of attribute values,
    /// one per database attribute definition; attributes bound to a property are mirrored into
    /// that property when loaded and read from it when saved. Items contained in this one through
    /// a relation (0..1 rows of another table) are kept beside the attributes.
    /// </summary>
    public abstract class DbParametricItem : IParametricItem
    {
        private readonly Dictionary<IRelatedItemDefinitionBase, DbParametricItem> containedItems = new Dictionary<IRelatedItemDefinitionBase, DbParametricItem>();

        protected DbParametricItem()
        {
            Dbattributes = new Dictionary<string, DbAttribute>(StringComparer.Ordinal);
            IsNew = true;
        }

        /// <summary>
        /// The attribute values by the definitions' string id.
        /// </summary>
        protected Dictionary<string, DbAttribute> Dbattributes { get; }

        public IEnumerable<DbAttribute> Attributes => Dbattributes.Values;

        /// <summary>
        /// Not read from the database yet: saving inserts it. New items are new until loaded or saved.
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// A value was set since the item was loaded or saved (bound properties included).
        /// </summary>
        public bool IsModified
        {
            get
            {
                SyncBoundProperties();
                return Dbattributes.Values.Any(a => a.HasChanged) || containedItems.Values.Any(i => i.IsModified);
            }
        }

        /// <summary>The value of the attribute as <typeparamref name="T"/> (a cast: a null or other value throws).</summary>
        public T GetValue<T>(IAttributeDefinition definition)
        {
            return (T) GetValue(definition);
        }

        public object GetValue(IAttributeDefinition definition)
        {
            if (definition is IGetValueThroughDefinition through)
                return through.GetValue(this);

            if (definition is DbAttributeDefinition dbDefinition && dbDefinition.PropertyInfo != null
                && dbDefinition.PropertyInfo.DeclaringType.IsInstanceOfType(this))
            {
                return dbDefinition.PropertyInfo.GetValue(this);
            }

            return Dbattributes.TryGetValue(definition.StringId, out var attribute) ? attribute.Value : null;
        }

        public void SetValue(IAttributeDefinition definition, object value)
        {
            if (definition is ISetValueThroughDefinition through)
            {
                through.SetValue(value, this);
                return;
            }

            if (!(definition is DbAttributeDefinition dbDefinition))
                throw new OrmException($"Attribute '{definition.StringId}' holds no value of its own on {GetType().Name}.");

            GetOrCreateAttribute(dbDefinition).Value = value;
            if (dbDefinition.PropertyInfo != null && dbDefinition.PropertyInfo.CanWrite
                && dbDefinition.PropertyInfo.DeclaringType.IsInstanceOfType(this))
            {
                dbDefinition.PropertyInfo.SetValue(this, DbAttributeDefinition.ConvertTo(value, dbDefinition.PropertyInfo.PropertyType));
            }
        }

        public bool HasAttribute(IAttributeDefinition definition)
        {
            if (definition is IGetValueThroughDefinition through)
                return through.IsLoaded(this);

            return Dbattributes.ContainsKey(definition.StringId);
        }

        public bool IsLoaded(AttributeDefinition definition) => HasAttribute(definition);

        /// <summary>
        /// The value of the item's key as its mapper names it; several key columns give their
        /// values joined with "|"; null when the type's mapper has no key.
        /// </summary>
        public object GetObjectId()
        {
            var keys = DbItemMapperFactory.Instance.Get(GetType()).GetKeys().ToList();
            if (keys.Count == 1)
                return GetValue(keys[0]);

            return keys.Count == 0 ? null : string.Join("|", keys.Select(k => GetValue(k)));
        }

        public bool CanSetValue(IAttributeDefinition definition, object value)
        {
            return !definition.IsReadOnly
                && (definition is ISetValueThroughDefinition || definition is DbAttributeDefinition)
                && (!(definition is AttributeDefinition attributeDefinition) || attributeDefinition.CanAssignData(value, out _));
        }

        public DbAttribute GetAttribute(AttributeDefinition definition)
        {
            if (Dbattributes.TryGetValue(definition.StringId, out var attribute))
                return attribute;

            if (definition is DbAttributeDefinition dbDefinition)
                return GetOrCreateAttribute(dbDefinition);

            throw new OrmException($"Attribute '{definition.StringId}' holds no value of its own on {GetType().Name}.");
        }

        internal DbAttribute GetOrCreateAttribute(DbAttributeDefinition definition)
        {
            if (!Dbattributes.TryGetValue(definition.StringId, out var attribute))
            {
                attribute = new DbAttribute(definition, this);
                Dbattributes.Add(definition.StringId, attribute);
            }

            return attribute;
        }

        /// <summary>
        /// Takes the values of bound properties into the attribute bag, so changes made through
        /// properties count as changes of the attributes.
        /// </summary>
        internal void SyncBoundProperties()
        {
            foreach (var attribute in Dbattributes.Values)
            {
                var property = attribute.Definition.PropertyInfo;
                if (property == null || !property.CanRead || !property.DeclaringType.IsInstanceOfType(this))
                    continue;

                var propertyValue = property.GetValue(this);
                if (propertyValue is DbParametricItem)
                    continue;

                attribute.Value = propertyValue;
            }
        }

        /// <summary>
        /// Sets a bound property from its attribute, after a load.
        /// </summary>
        internal void ApplyToBoundProperty(DbAttribute attribute)
        {
            var property = attribute.Definition.PropertyInfo;
            if (property == null || !property.CanWrite || !property.DeclaringType.IsInstanceOfType(this))
                return;

            property.SetValue(this, DbAttributeDefinition.ConvertTo(attribute.Value, property.PropertyType));
        }

        /// <summary>
        /// Marks every value as saved and the item as no longer new.
        /// </summary>
        internal void AcceptChanges()
        {
            foreach (var attribute in Dbattributes.Values)
                attribute.SetValueIsSaved();

            IsNew = false;
        }

        public bool TryGetContainedItem(IRelatedItemDefinitionBase relation, out DbParametricItem item)
        {
            return containedItems.TryGetValue(relation, out item);
        }

        public void AddContainedItem(IRelatedItemDefinitionBase relation, DbParametricItem item)
        {
            containedItems[relation] = item;
        }

        public bool TryRemoveContainedItem(IRelatedItemDefinitionBase relation)
        {
            return containedItems.Remove(relation);
        }
    }
}
