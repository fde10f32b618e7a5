using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Domain.DynGui
{
    /// <summary>
    /// Gives the DynGui fields of a module as attributes of the items that own the values (one
    /// attribute a field row of the data's field type), and reads the values of the fields asked
    /// for from the data relation, whose rows name their owner through the owner relation.
    /// </summary>
    public abstract class DynamicGuiAttributesItemLoader<TItem, TData, TKey> : ICustomAttributeHandler
        where TItem : DbParametricItem, IHaveIdRead<TKey>, new()
        where TData : DynGuiData, new()
    {
        private readonly IDbItemBuilderFactory builderFactory;
        private readonly Expression<Func<TData, TItem>> owner;

        protected DynamicGuiAttributesItemLoader(IDbItemBuilderFactory builderFactory, Expression<Func<TData, TItem>> owner)
        {
            this.builderFactory = builderFactory ?? throw new ArgumentNullException(nameof(builderFactory));
            this.owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        public IReadOnlyList<AttributeDefinition> GetAttributeDefinitions()
        {
            return ReadFields()
                .OrderBy(f => f.FlagNo).ThenBy(f => f.GroupNo).ThenBy(f => f.GroupElementNo).ThenBy(f => f.Position).ThenBy(f => f.FieldNo)
                .Select(f => (AttributeDefinition)new DynamicGuiAttributeDefinition(f))
                .ToList();
        }

        public void Load(IReadOnlyList<DbParametricItem> items, IEnumerable<AttributeDefinition> attributes)
        {
            var fields = attributes.OfType<DynamicGuiAttributeDefinition>().Where(a => a.ItemType == typeof(TItem)).ToList();
            var owners = items.OfType<TItem>().Where(i => i.Id != null).ToList();
            if (fields.Count == 0 || owners.Count == 0)
                return;

            var dataBuilder = builderFactory.Get<TData>();
            var ownerKey = dataBuilder.Mapper.GetRelation(owner).ForeignKeyDefinitions.First();
            var rows = dataBuilder.GetItems(DbFilter.In(ownerKey, owners.Select(o => (object)o.Id).Distinct().ToList()))
                .ToLookup(d => Convert.ToString(d.GetValue(ownerKey)));

            foreach (var item in owners)
            {
                var ownRows = rows[Convert.ToString(item.Id)].ToList();
                foreach (var field in fields)
                {
                    var data = ownRows.FirstOrDefault(field.Matches);
                    field.SetLoadedValue(item, data == null ? null : field.ValueOf(data));
                }
            }
        }

        /// <summary>The field rows of the data's field type (the T of DynGuiData&lt;T&gt;).</summary>
        private IEnumerable<DynGuiField> ReadFields()
        {
            var fieldType = FieldType(typeof(TData));
            var get = typeof(IDbItemBuilderFactory).GetMethods().Single(m => m.Name == nameof(IDbItemBuilderFactory.Get) && m.IsGenericMethodDefinition);
            var fieldBuilder = get.MakeGenericMethod(fieldType).Invoke(builderFactory, null);
            var rows = fieldBuilder.GetType().GetMethod(nameof(IDbItemBuilder<TData>.Get), Type.EmptyTypes).Invoke(fieldBuilder, null);
            return ((global::System.Collections.IEnumerable)rows).Cast<DynGuiField>();
        }

        private static Type FieldType(Type dataType)
        {
            for (var type = dataType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(DynGuiData<>))
                    return type.GetGenericArguments()[0];
            }

            throw new OrmException($"{dataType.Name} names no field type (it is no DynGuiData<TField>).");
        }

        /// <summary>
        /// One DynGui field as a read-only attribute of the owner; its value is the data column of
        /// the field's type (numbers, yes/no, else the text, a text area's plain text).
        /// </summary>
        private sealed class DynamicGuiAttributeDefinition : AttributeDefinition, IGetValueThroughDefinition
        {
            private static readonly ConditionalWeakTable<DbParametricItem, Dictionary<string, object>> values = new ConditionalWeakTable<DbParametricItem, Dictionary<string, object>>();
            private readonly IFieldKey key;
            private readonly FieldDataType dataType;

            public DynamicGuiAttributeDefinition(DynGuiField field)
                : base($"{field.FlagNo}|{field.GroupNo}|{field.GroupElementNo}|{field.FieldNo}")
            {
                key = field;
                dataType = FieldDataTypeHelper.GetFieldDataType(field.Type);
                var label = string.IsNullOrEmpty(field.Label) ? field.Description ?? StringId : field.Label;
                LabelFormat = $"{label}";
                IsReadOnly = true;
                switch (dataType)
                {
                    case FieldDataType.NUMBERFIELD:
                        AttributeType = new AttributeType(AttributeDataType.Decimal);
                        break;
                    case FieldDataType.LOGICFIELD:
                        AttributeType = new AttributeType(AttributeDataType.Bool);
                        break;
                    default:
                        AttributeType = new AttributeType(AttributeDataType.Text);
                        break;
                }
            }

            public Type ItemType => typeof(TItem);

            public bool Matches(DynGuiData data)
            {
                return data.FlagNo == key.FlagNo && data.GroupNo == key.GroupNo && data.GroupElementNo == key.GroupElementNo && data.FieldNo == key.FieldNo;
            }

            public object ValueOf(DynGuiData data)
            {
                switch (dataType)
                {
                    case FieldDataType.NUMBERFIELD:
                        return data.NumericValue;
                    case FieldDataType.LOGICFIELD:
                        return data.LogicValue;
                    default:
                        return data.TextValue;
                }
            }

            public void SetLoadedValue(DbParametricItem item, object value)
            {
                values.GetOrCreateValue(item)[StringId] = value;
            }

            public object GetValue(DbParametricItem forItem)
            {
                return values.TryGetValue(forItem, out var loaded) && loaded.TryGetValue(StringId, out var value) ? value : null;
            }

            public bool IsLoaded(DbParametricItem forItem)
            {
                return values.TryGetValue(forItem, out var loaded) && loaded.ContainsKey(StringId);
            }

            public override IEnumerable<DbAttributeDefinition> ToDbAttributes()
            {
                return new List<DbAttributeDefinition>();
            }
        }
    }
}
