/*
 * Builds one SQL SELECT from attribute definitions and keeps its WITH, SELECT, FROM, WHERE and
 * ORDER parts as separate strings, which Query joins. The constructor does all the work in order:
 * an optional paging CTE, the select list with f-numbered aliases, LEFT JOINs for external
 * definitions, the filter, then ordering and limit, and last the shortening of long relation
 * aliases. Parameters from attributes, joins and the filter are added into the caller's
 * whereParams dictionary, which is changed in place. In paging mode a second QueryBuilder builds
 * the id subquery, and its alias renames are reused through RenameAliases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Infrastructure.Data.Errors.Web;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM
{
    public class QueryBuilder
    {
        /// <summary>
        /// Passes no ordering, no id attributes and a limit of 0, so this form never pages, orders
        /// or limits.
        /// </summary>
        public QueryBuilder(IEnumerable<DbAttributeDefinition> attributesToSelect, DbFilter filter, string fromPart, string wherePart, IDictionary<string, object> whereParams) : this(attributesToSelect, filter, fromPart, wherePart, null, null, 0, 0, false, whereParams)
        {
        }

        /// <summary>
        /// The query is complete when this returns; every property is final, and whereParams has
        /// gained every parameter the query text refers to.
        /// </summary>
        internal QueryBuilder(
            IEnumerable<DbAttributeDefinition> attributesToSelect, 
            DbFilter filter, 
            string fromPart, 
            string wherePart, 
            IReadOnlyCollection<OrderByAttribute> orderByAttributes, 
            IReadOnlyCollection<DbAttributeDefinition> idAttributes, 
            int limit, 
            int offset, 
            bool useLimitPager, 
            IDictionary<string, object> whereParams)
        {
            SelectPart = "SELECT ";
            // Null parts become empty so later concatenation and the WherePart.Length check work.
            WherePart = wherePart ?? String.Empty;
            FromPart = fromPart ?? String.Empty;
            AttributeAliases = new Dictionary<string, string>(StringComparer.Ordinal);
            
            var attributes = attributesToSelect.AsList();

            // Paging mode only; with useLimitPager false, a positive limit is instead appended as
            // a plain LIMIT after ORDER BY.
            if (limit > 0 && useLimitPager)
            {
                if (idAttributes == null || !idAttributes.Any())
                {
                    throw new ArgumentException("When using limit you must provide some Id Attributes!");
                }

                if (orderByAttributes == null || !orderByAttributes.Any())
                {
                    throw new ArgumentException("When using limit you must provide order by attributes");
                }

                // The cast inside the join conditions below depends on this check.
                if (!idAttributes.All(idAttribute => idAttribute is IContextDbAttributeDefinition))
                {
                    throw new ArgumentException(
                        "Not all id attributes are IContextDbAttributeDefinition - unable to build with query");
                }

                // Selects the ids plus the order-by attributes and their dependents, so the CTE's
                // ORDER BY can refer to them. It gets the same filter, FROM and WHERE, so the
                // filter lands in its WHERE, and a limit of 0, so it doesn't page again. It must
                // use FromPart before the limit_page join is appended below.
                var limitSubQueryBuilder = new QueryBuilder(
                    idAttributes
                        .Union(DbItemBuilderHelper
                            .GetAttributeDefinitionsIncludingDependentAttributes(orderByAttributes.Select(o => o.Definition)
                                .ToList())), 
                    filter, 
                    this.FromPart, 
                    this.WherePart, 
                    orderByAttributes,
                    idAttributes,
                    0, 
                    0,
                    false,
                    whereParams);

                // Joins each id with its limit_page copy. Key ids use plain equality, and other
                // ids also match when both sides are NULL, because NULL = NULL is not true in SQL
                // and such rows would otherwise drop out of the join.
                var idEqualityConditions = String.Join(" AND ", idAttributes.Select(idAttribute =>
                {
                    var justId = idAttribute.SelectAttrib;
                    var limitPageJoin = ((IContextDbAttributeDefinition) idAttribute).GetSelectAttrib("limit_page");
                    var basicJoinClause = $"{justId} = {limitPageJoin}";
                    if (idAttribute.IsKey())
                    {
                        // e.g. SUB-CODE is part of a key, so they should never be null.  
                        return basicJoinClause;
                    }
                    else
                    {
                        // e.g. relation between va_col_dim and va_col_fact could be null in obs_ml_23 ie occurrence_data has no assessment data at all and is null.
                        var bothNull = $"{justId} IS NULL AND {limitPageJoin} IS NULL";
                        return $"(({bothNull}) OR ({basicJoinClause}))";
                    }
                }));

                // The page of LIMIT/OFFSET ids is chosen inside the CTE before the outer joins,
                // which can multiply rows. The id list passes through the subquery's
                // RenameAliases, so it uses the same shortened aliases as that subquery's FROM and
                // WHERE.
                var withClause =
                    $"WITH limit_page " +
                    $"AS (SELECT {limitSubQueryBuilder.RenameAliases(string.Join(", ", idAttributes.Select(idAttribute => idAttribute.SelectAttrib)))} " +
                        $"{limitSubQueryBuilder.FromPart} " +
                        $"{limitSubQueryBuilder.WherePart} " +
                        $"{limitSubQueryBuilder.OrderPart} " +
                        $"LIMIT {limit} OFFSET {offset}) ";
                var limitPagerJoinClause =
                    $" JOIN limit_page ON ({idEqualityConditions})";

                WithPart = withClause;
                FromPart = FromPart + limitPagerJoinClause;
            }

            // Aliases are numbered by distinct SelectAs: SelectAs values a, b, a give "x as f0, y
            // as f1", and the repeated a is skipped without using a number.
            var counter = 0;
            foreach (var attribute in attributes)
            {
                var alias = string.Format("f{0}", counter);
                if (!AttributeAliases.ContainsKey(attribute.SelectAs))
                {
                    counter++;
                    if (counter > 1)
                    {
                        SelectPart += ", ";
                    }
                    AttributeAliases.Add(attribute.SelectAs, alias);
                    SelectPart = SelectPart + attribute.SelectAttrib + " as " + alias;
                }
            }

            // Collects everything the query touches, not just what is selected, so the filter and
            // order-by attributes also get their joins and parameters.
            var allAttributesRequired = attributes.AsList();
            allAttributesRequired.AddRangeUnique(
                DbItemBuilderHelper
                    .GetAttributeDefinitionsIncludingDependentAttributes(FilterAttributes(filter)));
            allAttributesRequired.AddRangeUnique(
                DbItemBuilderHelper
                    .GetAttributeDefinitionsIncludingDependentAttributes(OrderByDefinitions(orderByAttributes)));
            
            // Keeps the first definition for each exact FromPart text.
            var allExternalDefinitions = allAttributesRequired
                .OfType<IDbExternalFromAttributeDefinition>()
                .GroupBy(def => def.FromPart)
                .Select(grp => grp.First())
                .ToList();
            
            foreach (var attributeWithParams in allAttributesRequired.OfType<IAttributeWithQueryParams>())
            {
                foreach (var param in attributeWithParams.QueryParams)
                {
                    AddToDictionary(whereParams, param.Key, param.Value);
                }
            }

            // Merges joins whose FromPart texts are prefixes of each other, ignoring case. If an
            // already chosen join starts with the new text, the new one is dropped. If the new
            // text starts with a chosen join, it replaces that join in place. For example, a
            // chosen "t ON a" followed by "t ON a AND b" leaves only "t ON a AND b".
            var externalDefinitionsToJoin = new List<IDbExternalFromAttributeDefinition>();

            foreach (var externalDef in allExternalDefinitions)
            {
                var hasAPotentialSubsitute = externalDefinitionsToJoin.FirstOrDefault(prev => externalDef.FromPart.StartsWith(prev.FromPart, StringComparison.OrdinalIgnoreCase));
                var isItselfATrumpCard = externalDefinitionsToJoin.FirstOrDefault(prev => prev.FromPart.StartsWith(externalDef.FromPart, StringComparison.OrdinalIgnoreCase));

                var existingDefinitionIsMoreComprehensiveThanTheNewOne = isItselfATrumpCard != null;
                if (!existingDefinitionIsMoreComprehensiveThanTheNewOne)
                {
                    if (hasAPotentialSubsitute != null)
                    {
                        externalDefinitionsToJoin[externalDefinitionsToJoin.IndexOf(hasAPotentialSubsitute)] = externalDef;
                    }
                    else
                    {
                        externalDefinitionsToJoin.Add(externalDef);
                    }
                }
            }

            // Throws TooManyJoinsException above MaximumNumberOfJoins (300), counted after
            // merging.
            ThrowIfTooManyJoins(externalDefinitionsToJoin);

            if (externalDefinitionsToJoin.Any())
            {
                // The Any() guard is needed because Aggregate without a seed throws on an empty
                // sequence.
                FromPart += externalDefinitionsToJoin.Select(def => " LEFT JOIN " + def.FromPart).Aggregate((a, b) => a + b);

                foreach (var def in externalDefinitionsToJoin.Where(def => def.JoinParameters != null))
                {
                    foreach (var param in def.JoinParameters)
                    {
                        AddToDictionary(whereParams, param.Key, param.Value);
                    }
                }
            }

            if (filter != null && !filter.IsEmpty)
            {
                // In paging mode the filter was already put into the CTE's WHERE by the subquery
                // builder, so it is not repeated here.
                if (limit <= 0 || (!useLimitPager))
                {
                    if (WherePart.Length == 0)
                    {
                        // Starts the clause when the caller gave no WHERE, and otherwise ANDs onto
                        // the caller's clause.
                        WherePart = " WHERE ";
                    }
                    else
                    {
                        WherePart += " AND ";
                    }

                    WherePart += "(" + filter.Query + ")";
                    foreach (var param in filter.Parameters)
                    {
                        AddToDictionary(whereParams, param.Key, param.Value);
                    }
                }
            }

            // In paging mode the outer query is ordered too, because the CTE's order isn't kept
            // through the join.
            if (orderByAttributes != null && orderByAttributes.Any())
            {
                OrderPart = BuildOrderBy(orderByAttributes);
            }

            if (limit > 0 && (!useLimitPager))
            {
                // With no ordering, OrderPart is null here, and concatenation yields just the
                // LIMIT text.
                OrderPart += $"  LIMIT {limit} OFFSET {offset}";
            }

            // Runs last so the renames reach every part already built. Only the selected
            // attributes are examined.
            RenameTooLongRelationAliases(attributes);
        }


        public const int MaximumNumberOfJoins = 300;

        // The renames RenameTooLongRelationAliases made, in order, so the paging WITH's list of ids,
        // built beside this query's clauses, takes the aliases they were given.
        private readonly List<KeyValuePair<string, string>> aliasRenames = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Set only in paging mode and otherwise null.
        /// </summary>
        public string WithPart { get; private set; }
        public string SelectPart { get; private set; }
        public string FromPart { get; private set; }
        public string WherePart { get; private set; }
        /// <summary>
        /// Null unless there is ordering or a plain limit.
        /// </summary>
        public string OrderPart { get; private set; }

        /// <summary>
        /// Null or empty parts are skipped, so no stray spaces appear for missing clauses.
        /// </summary>
        public string Query =>
            string.Join(" ",
            new[] { WithPart, SelectPart, FromPart, WherePart, OrderPart }.Where(p => !string.IsNullOrEmpty(p)));
        /// <summary>
        /// Maps each SelectAs, compared ordinally, to its f-number alias in the select list.
        /// </summary>
        public Dictionary<string, string> AttributeAliases { get; }

        private void ThrowIfTooManyJoins(ICollection<IDbExternalFromAttributeDefinition> externalDefsToJoin)
        {
            if (externalDefsToJoin.Count > MaximumNumberOfJoins)
            {
                throw new TooManyJoinsException();
            }
        }


        private string BuildOrderBy(IEnumerable<OrderByAttribute> orderByAttributes)
        {
            // An entry with no direction emits the bare column, with no NULLIF or NULLS clause.
            var orderBys = " ORDER BY " + string.Join(", ", orderByAttributes.Select(info =>
            {
                return info.Direction == null
                    ? info.Definition.SelectAttrib
                    : FormatOrderByClause(info);
            }));
            return orderBys;
        }

        private string FormatOrderByClause(OrderByAttribute info)
        {
            // NULLIF turns the type's empty value into NULL, so empty and null values sort
            // together at one end.
            return string.Format("NULLIF({0},{2}) {1}", info.Definition.SelectAttrib, FormatOrderByDirection(info.Direction), EmptyValueFor(info.Definition));
        }

        private string FormatOrderByDirection(OrderByDirection? direction)
        {
            // Any value other than Ascending sorts descending; null or empty values come first
            // ascending and last descending.
            return direction == OrderByDirection.Ascending ? "ASC NULLS FIRST" : "DESC NULLS LAST"; 
        }

        private string EmptyValueFor(DbAttributeDefinition attribute)
        {
            return attribute.AttributeType.GetSqlEmptyValue();
        }

        /// <summary>
        /// On a duplicate key the first value wins, including any value the caller already put
        /// there.
        /// </summary>
        private void AddToDictionary(IDictionary<string, object> dictionary, string key, object value)
        {
            if (dictionary.ContainsKey(key))
                return;

            dictionary.Add(key, value);
        }

        private string RenameAliases(string text)
        {
            // Applies the recorded renames in order, so a rename made in the second pass sees text
            // already changed by the first.
            return aliasRenames.Aggregate(text, (renamed, rename) => Regex.Replace(renamed, rename.Key, rename.Value));
        }

        private List<DbAttributeDefinition> OrderByDefinitions(IReadOnlyCollection<OrderByAttribute> orderByAttributes)
        {
            // Returns an empty list for null or empty input, or when every Definition is null.
            if (orderByAttributes != null && orderByAttributes.Any(o => o.Definition != null))
            {
                return orderByAttributes.Select(a => a.Definition).ToList();
            }
            return new List<DbAttributeDefinition>();
        }

        private List<DbAttributeDefinition> FilterAttributes(DbFilter filter)
        {
            // An empty filter contributes no attributes even if it lists some.
            if (filter != null && filter.Attributes.Any() && !filter.IsEmpty)
            {
                return filter.Attributes.Select(a => a.Definition).ToList();
            }

            return new List<DbAttributeDefinition>();
        }

        private void RenameTooLongRelationAliases(IEnumerable<DbAttributeDefinition> attributesToLoad)
        {
            // Only wrapped definitions whose relation alias is longer than 30 characters are
            // renamed; each distinct alias gets rel_1, rel_2 and so on.
            var wrappedAttributes = attributesToLoad.OfType<WrappedDbAttributeDefinitionProxy>().Where(def => def.RelationAlias.Length > 30).ToList();
            var renames = new Dictionary<string, string>(StringComparer.Ordinal);
            int counter = 0;
            if (wrappedAttributes.Any())
            {
                foreach (var attribute in wrappedAttributes)
                {
                    if (!renames.ContainsKey(attribute.RelationAlias))
                    {
                        counter++;
                        var newAlias = string.Format("rel_{0}", counter);
                        renames.Add(attribute.RelationAlias, newAlias);
                    }
                }
            }

            foreach (var wrappedAttribute in renames)
            {
                // The word boundaries stop the pattern from matching inside longer words, since
                // '_' and letters are word characters. The alias is inserted as regex text
                // unescaped.
                var exactMatchRegex = "\\b" + wrappedAttribute.Key + "\\b";
                aliasRenames.Add(new KeyValuePair<string, string>(exactMatchRegex, wrappedAttribute.Value));
                if (WithPart != null)
                {
                    WithPart = Regex.Replace(WithPart, exactMatchRegex, wrappedAttribute.Value);
                }
                SelectPart = Regex.Replace(SelectPart, exactMatchRegex, wrappedAttribute.Value);
                FromPart = Regex.Replace(FromPart, exactMatchRegex, wrappedAttribute.Value);
                WherePart = Regex.Replace(WherePart, exactMatchRegex, wrappedAttribute.Value);
                if (OrderPart != null)
                {
                    OrderPart = Regex.Replace(OrderPart, exactMatchRegex, wrappedAttribute.Value);
                }
            }

            // Second pass: words in SelectPart that start with a long alias and continue with more
            // word characters. If such words occur more than once in total, each distinct word
            // gets its own rel_N, and the counter continues from the first pass so names don't
            // collide.
            foreach (var wrappedAttribute in renames)
            {
                var approximateMatchRegex = "\\b" + wrappedAttribute.Key + "[A-Za-z0-9_]+\\b";
                var matches = Regex.Matches(SelectPart, approximateMatchRegex);
                if (matches.Count > 1)
                {
                    foreach (var attribute in matches.OfType<Match>().Select(x => x.Value).Distinct())
                    {
                        counter++;
                        var newAlias = string.Format("rel_{0}", counter);
                        approximateMatchRegex = "\\b" + attribute + "\\b";
                        aliasRenames.Add(new KeyValuePair<string, string>(approximateMatchRegex, newAlias));
                        SelectPart = Regex.Replace(SelectPart, approximateMatchRegex, newAlias);
                        FromPart = Regex.Replace(FromPart, approximateMatchRegex, newAlias);
                        WherePart = Regex.Replace(WherePart, approximateMatchRegex, newAlias);
                        if (OrderPart != null)
                        {
                            OrderPart = Regex.Replace(OrderPart, approximateMatchRegex, newAlias);
                        }
                    }
                }
            }
        }
    }
}
