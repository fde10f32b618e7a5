using System;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// A read-only attribute computed from the item by a function; the database attributes it
    /// reads are loaded with it.
    /// </summary>
    public class FunctionAttributeDefinition<TDbItem, TValue> : AttributeDefinition, IGetValueThroughDefinition, IHasDependentDbAttributeDefinitions
        where TDbItem : DbParametricItem
    {
        private readonly Func<TDbItem, TValue> getValue;
        private readonly List<AttributeDefinition> dependencies;

        public FunctionAttributeDefinition(string stringId, FormattableString labelFormat, Func<TDbItem, TValue> getValue, IEnumerable<AttributeDefinition> dependencies)
            : this(stringId, getValue, dependencies, options => options.LabelFormat = labelFormat)
        {
        }

        public FunctionAttributeDefinition(string stringId, Func<TDbItem, TValue> getValue, IEnumerable<AttributeDefinition> dependencies, Action<AttributeDefinitionProxyOptions> configure = null)
            : base(stringId)
        {
            this.getValue = getValue;
            this.dependencies = dependencies?.ToList() ?? new List<AttributeDefinition>();
            AttributeType = Infrastructure.AttributeType.CreateFromSystemType(typeof(TValue));

            var options = new AttributeDefinitionProxyOptions { LabelFormat = LabelFormat, AttributeType = AttributeType, IsReadOnly = true };
            configure?.Invoke(options);
            LabelFormat = options.LabelFormat;
            LongLabelFormat = options.LongLabelFormat;
            AttributeType = options.AttributeType;
            IsReadOnly = true;
        }

        public IEnumerable<DbAttributeDefinition> DependentDefinitions => ToDbAttributes();

        public object GetValue(DbParametricItem forItem)
        {
            return forItem is TDbItem item ? getValue(item) : null;
        }

        /// <summary>
        /// Loaded when every database attribute it reads is.
        /// </summary>
        public bool IsLoaded(DbParametricItem forItem)
        {
            return ToDbAttributes().All(forItem.HasAttribute);
        }

        public override IEnumerable<DbAttributeDefinition> ToDbAttributes()
        {
            return dependencies.SelectMany(d => d.ToDbAttributes()).Distinct().ToList();
        }
    }
}
