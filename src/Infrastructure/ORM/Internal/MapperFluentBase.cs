namespace Infrastructure.ORM.Internal
{
    using Infrastructure.ORM.Attribute;
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;

    /// <summary>
    /// Base class mapper for fluent constructions. Implements all fluent methods.
    /// </summary>
    /// <typeparam name="TDbItem">The type this mapper is fluently determining</typeparam>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class MapperFluentBase<TDbItem> : IMapperFluent
            where TDbItem : IParametricItem
    {
        /// <inheritdoc />
        public Type TargetType => typeof(TDbItem);

        /// <summary>
        /// Create a new select attribute
        /// </summary>
        protected abstract DbContextSelectAttributeDefinitionBuilder<TDbItem> NewSelectAttribute(string stringId, Func<string, string> selectQueryFunc);

        /// <summary>
        /// Create a new attribute based on a value column name
        /// </summary>
        protected abstract DbValueAttributeDefinitionBuilder<TDbItem> NewValueAttribute(string columnName);
    }
}
