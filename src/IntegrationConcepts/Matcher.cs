using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.Model;

namespace Integration.Concepts
{
    /// <summary>
    /// Pairs database items with external elements by the configuration's key: the database key
    /// attribute's value against the external key attribute's value, as text, ignoring case and
    /// surrounding blanks. Each key value may appear once on the database side; on the external
    /// side too, unless one database item may match several external elements (oneToMany).
    /// </summary>
    public class Matcher<TExternalElement, TDbItem> : IMatcher<TExternalElement, TDbItem>
        where TExternalElement : IExternalItem
        where TDbItem : IParametricItem
    {
        private readonly IAttributeConfiguration configuration;

        public Matcher(IAttributeConfiguration configuration)
        {
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public SyncMatchResult<TExternalElement, TDbItem> Match(IEnumerable<TDbItem> galtenixItems, IEnumerable<TExternalElement> externalElements, bool oneToMany = false)
        {
            var galtenixKey = configuration.GaltenixAttributeKeyDefinition as AttributeDefinition
                              ?? throw new InvalidOperationException($"The configuration {configuration.Name} has no database key attribute.");
            var externalKey = configuration.ExternalAttributeKeyDefinition
                              ?? throw new InvalidOperationException($"The configuration {configuration.Name} has no external key attribute.");
            var result = new SyncMatchResult<TExternalElement, TDbItem>();

            var galtenixByKey = new Dictionary<string, List<TDbItem>>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in galtenixItems)
            {
                var key = KeyText(item.GetValue(galtenixKey));
                if (key.Length == 0)
                {
                    result.EmptyKeyParameterItemsGaltenix.Add(item);
                    continue;
                }

                Add(galtenixByKey, key, item);
            }

            var externalByKey = new Dictionary<string, List<TExternalElement>>(StringComparer.OrdinalIgnoreCase);
            foreach (var element in externalElements)
            {
                var key = element.ElementHasParam(externalKey) ? KeyText(element.GetElementValue(externalKey)?.Value) : string.Empty;
                if (key.Length == 0)
                {
                    result.EmptyKeyParameterItemsExternalApplication.Add(element);
                    continue;
                }

                Add(externalByKey, key, element);
            }

            foreach (var pair in galtenixByKey)
            {
                if (pair.Value.Count > 1)
                {
                    foreach (var item in pair.Value)
                    {
                        result.DuplicateKeyGaltenix.Add(item);
                    }

                    continue;
                }

                if (!externalByKey.TryGetValue(pair.Key, out var matching))
                {
                    result.OnlyGaltenix.Add(pair.Value[0]);
                    continue;
                }

                if (matching.Count == 1)
                {
                    result.Linked.Add(new LinkedItemBase<TExternalElement, TDbItem> { GaltenixItem = pair.Value[0], ExternalElement = matching[0] });
                }
                else if (oneToMany)
                {
                    var linked = new LinkedItemBase<TExternalElement, TDbItem> { GaltenixItem = pair.Value[0], State = LinkedItemStates.LinkedOneToMany };
                    linked.ExternalElements = matching;
                    result.Linked.Add(linked);
                }

                // Otherwise the external key is not unique: nothing is linked, and the external
                // elements are listed as duplicates below.
            }

            foreach (var pair in externalByKey)
            {
                if (!galtenixByKey.ContainsKey(pair.Key))
                {
                    foreach (var element in pair.Value)
                    {
                        if (pair.Value.Count > 1 && !oneToMany)
                        {
                            result.DuplicateKeyExternalApplication.Add(element);
                        }
                        else
                        {
                            result.OnlyExternalApplication.Add(element);
                        }
                    }
                }
                else if (pair.Value.Count > 1 && !oneToMany)
                {
                    foreach (var element in pair.Value)
                    {
                        result.DuplicateKeyExternalApplication.Add(element);
                    }
                }
            }

            return result;
        }

        private static string KeyText(object value)
        {
            return value == null ? string.Empty : (Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty).Trim();
        }

        private static void Add<T>(Dictionary<string, List<T>> byKey, string key, T item)
        {
            if (!byKey.TryGetValue(key, out var list))
            {
                byKey[key] = list = new List<T>();
            }

            list.Add(item);
        }
    }
}
