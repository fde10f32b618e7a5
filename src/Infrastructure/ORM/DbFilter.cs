using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Infrastructure.Data;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM
{
    /// <summary>
    /// The WHERE condition of an ORM query: SQL with <c>:name</c> parameters, and the attributes
    /// it refers to (so the query joins in what they need). An empty filter matches everything.
    /// </summary>
    public class DbFilter
    {
        private readonly Dictionary<string, object> parameters;
        private readonly List<DbFilterAttribute> attributes;

        public DbFilter()
            : this(string.Empty, null, null)
        {
        }

        public DbFilter(string query)
            : this(query, null, null)
        {
        }

        public DbFilter(string query, IEnumerable<KeyValuePair<string, object>> parameters)
            : this(query, parameters, null)
        {
        }

        /// <summary>
        /// All the conditions must hold.
        /// </summary>
        public DbFilter(params DbFilterAttribute[] filterAttributes)
            : this(string.Empty, null, filterAttributes)
        {
            var sqlParameters = new Dictionary<string, object>();
            Query = string.Join(" AND ", filterAttributes.Select(a => a.ToSql(sqlParameters)));
            foreach (var parameter in sqlParameters)
                this.parameters[parameter.Key] = parameter.Value;
        }

        private DbFilter(string query, IEnumerable<KeyValuePair<string, object>> parameters, IEnumerable<DbFilterAttribute> filterAttributes)
        {
            Query = query ?? string.Empty;
            this.parameters = new Dictionary<string, object>(StringComparer.Ordinal);
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                    this.parameters[parameter.Key] = parameter.Value;
            }

            attributes = filterAttributes?.ToList() ?? new List<DbFilterAttribute>();
        }

        public static DbFilter Empty => new DbFilter();

        /// <summary>
        /// Matches no row.
        /// </summary>
        public static DbFilter NoMatch => new DbFilter("1 = 0");

        public string Query { get; private set; }

        public IReadOnlyDictionary<string, object> Parameters => parameters;

        /// <summary>
        /// The attributes the condition refers to.
        /// </summary>
        public IEnumerable<DbFilterAttribute> Attributes => attributes;

        public bool IsEmpty => string.IsNullOrWhiteSpace(Query);

        /// <summary>
        /// Both must hold; a null or empty filter is left out.
        /// </summary>
        public static DbFilter And(DbFilter first, DbFilter second) => Combine(first, second, "AND");

        /// <summary>
        /// Either must hold; a null or empty filter is left out.
        /// </summary>
        public static DbFilter Or(DbFilter first, DbFilter second) => Combine(first, second, "OR");

        public DbFilter And(DbFilter other) => And(this, other);

        public DbFilter Or(DbFilter other) => Or(this, other);

        public DbFilter Or(DbFilterAttribute attribute) => Or(this, new DbFilter(attribute));

        /// <summary>
        /// The attribute's value is one of the values; no values match no row.
        /// </summary>
        public static DbFilter In(DbAttributeDefinition definition, IEnumerable values)
        {
            var list = values?.Cast<object>().ToList() ?? new List<object>();
            if (list.Count == 0)
                return NoMatch;

            var sqlParameters = new Dictionary<string, object>();
            var names = new List<string>();
            foreach (var value in list)
            {
                var parameter = ParameterUtils.GetSqlParameter(value, definition);
                sqlParameters[parameter.Key] = parameter.Value;
                names.Add(":" + parameter.Key);
            }

            return new DbFilter($"{definition.SelectAttrib} IN ({string.Join(", ", names)})", sqlParameters, new[] { new DbFilterAttribute(definition, list) });
        }

        /// <summary>
        /// A filter over the attributes of <typeparamref name="TItem"/>, written with its properties:
        /// <c>DbFilter.For&lt;Room&gt;(f =&gt; f.Where(r =&gt; r.Name).IsEqualTo("A"))</c>.
        /// </summary>
        public static DbFilter For<TItem>(Func<DbFilterBuilder<TItem>, DbFilterExpression<TItem>> build)
            where TItem : DbParametricItem
        {
            return build(new DbFilterBuilder<TItem>()).ToFilter();
        }

        internal static DbFilter FromParts(string query, IEnumerable<KeyValuePair<string, object>> parameters, IEnumerable<DbFilterAttribute> filterAttributes)
        {
            return new DbFilter(query, parameters, filterAttributes);
        }

        private static DbFilter Combine(DbFilter first, DbFilter second, string op)
        {
            if (first == null || first.IsEmpty)
                return second ?? Empty;
            if (second == null || second.IsEmpty)
                return first;

            var combined = new DbFilter($"({first.Query}) {op} ({second.Query})", first.Parameters, first.Attributes.Concat(second.Attributes));
            foreach (var parameter in second.Parameters)
                combined.parameters[parameter.Key] = parameter.Value;

            return combined;
        }

        public override string ToString() => Query;
    }

    /// <summary>
    /// Starts a filter condition on a property of <typeparamref name="TItem"/>.
    /// </summary>
    public class DbFilterBuilder<TItem>
        where TItem : DbParametricItem
    {
        public DbFilterCondition<TItem> Where<TProperty>(Expression<Func<TItem, TProperty>> property)
        {
            return new DbFilterCondition<TItem>(null, null, DbItemMapperFactory.Instance.Get<TItem>().GetPropertyPath(property));
        }

        /// <summary>
        /// The item has a <typeparamref name="TRelated"/> (one whose relation to
        /// <typeparamref name="TItem"/> names it) meeting the condition.
        /// </summary>
        public DbFilterExpression<TItem> WhereExists<TRelated>(Func<DbFilterBuilder<TRelated>, DbFilterExpression<TRelated>> buildCondition)
            where TRelated : DbParametricItem
        {
            var relatedMapper = DbItemMapperFactory.Instance.Get<TRelated>();
            var relation = relatedMapper.RelatedItemDefinitions.FirstOrDefault(r => r.RelatedItemType == typeof(TItem))
                           ?? throw new OrmException($"{typeof(TRelated).Name} has no relation to {typeof(TItem).Name}.");
            var condition = DbFilter.For(buildCondition);
            var fromPart = relatedMapper.ReadRelationName == relatedMapper.RelationName
                ? relatedMapper.ReadRelationName
                : $"{relatedMapper.ReadRelationName} {relatedMapper.RelationName}";
            // The condition's attributes read through relations of TRelated are joined inside the
            // sub query; the item's own query needs no join for them.
            var joins = DbItemBuilderHelper.GetAttributeDefinitionsIncludingDependentAttributes(condition.Attributes.Select(a => a.Definition))
                .OfType<IDbExternalFromAttributeDefinition>()
                .Select(d => " LEFT JOIN " + d.FromPart)
                .Distinct();
            var query = $"EXISTS (SELECT 1 FROM {fromPart}{string.Concat(joins)} WHERE {relation.ForeignKeyDefinitions.First().SelectAttrib} = {relation.ReferencedKeyDefinitions.First().SelectAttrib}" +
                        (condition.IsEmpty ? ")" : $" AND ({condition.Query}))");
            return new DbFilterExpression<TItem>(DbFilter.FromParts(query, condition.Parameters, Enumerable.Empty<DbFilterAttribute>()));
        }
    }

    /// <summary>
    /// A condition waiting for its comparison (In, IsEqualTo, Contains, IsNull…).
    /// </summary>
    public class DbFilterCondition<TItem>
        where TItem : DbParametricItem
    {
        private readonly DbFilterExpression<TItem> previous;
        private readonly string joinOperator;

        internal DbFilterCondition(DbFilterExpression<TItem> previous, string joinOperator, DbAttributeDefinition definition)
        {
            this.previous = previous;
            this.joinOperator = joinOperator;
            Definition = definition;
        }

        public DbAttributeDefinition Definition { get; }

        public DbFilterExpression<TItem> IsEqualTo(object value) => Compare("=", value);

        public DbFilterExpression<TItem> IsNotEqualTo(object value) => Compare("<>", value);

        public DbFilterExpression<TItem> IsNull() => Compare("=", null);

        public DbFilterExpression<TItem> IsNotNull() => Compare("<>", null);

        /// <summary>
        /// The text contains the term, ignoring case.
        /// </summary>
        public DbFilterExpression<TItem> Contains(string term)
        {
            var parameter = new KeyValuePair<string, object>(ParameterUtils.NewParameterName("term"), "%" + (term ?? string.Empty) + "%");
            return Add(DbFilter.FromParts(
                $"CAST({Definition.SelectAttrib} AS text) ILIKE :{parameter.Key}",
                new[] { parameter },
                new[] { new DbFilterAttribute(Definition, term) }));
        }

        public DbFilterExpression<TItem> In(IEnumerable values)
        {
            return Add(DbFilter.In(Definition, values));
        }

        /// <summary>
        /// The value is among the rows of a sub query (with its own parameters).
        /// </summary>
        public DbFilterExpression<TItem> In(string subQuery, params KeyValuePair<string, object>[] parameters)
        {
            return Add(DbFilter.FromParts($"{Definition.SelectAttrib} IN ({subQuery})", parameters, new[] { new DbFilterAttribute(Definition, null) }));
        }

        private DbFilterExpression<TItem> Compare(string op, object value)
        {
            return Add(new DbFilter(new DbFilterAttribute(Definition, op, value)));
        }

        private DbFilterExpression<TItem> Add(DbFilter condition)
        {
            var filter = previous == null
                ? condition
                : joinOperator == "OR" ? DbFilter.Or(previous.ToFilter(), condition) : DbFilter.And(previous.ToFilter(), condition);
            return new DbFilterExpression<TItem>(filter);
        }
    }

    /// <summary>
    /// A complete condition, which may be extended with And/Or.
    /// </summary>
    public class DbFilterExpression<TItem>
        where TItem : DbParametricItem
    {
        private readonly DbFilter filter;

        internal DbFilterExpression(DbFilter filter)
        {
            this.filter = filter;
        }

        public DbFilterCondition<TItem> And<TProperty>(Expression<Func<TItem, TProperty>> property)
        {
            return new DbFilterCondition<TItem>(this, "AND", DbItemMapperFactory.Instance.Get<TItem>().GetPropertyPath(property));
        }

        public DbFilterCondition<TItem> Or<TProperty>(Expression<Func<TItem, TProperty>> property)
        {
            return new DbFilterCondition<TItem>(this, "OR", DbItemMapperFactory.Instance.Get<TItem>().GetPropertyPath(property));
        }

        public DbFilter ToFilter() => filter;

        public static implicit operator DbFilter(DbFilterExpression<TItem> expression) => expression.filter;
    }
}
