using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.Units;
using Integration.Concepts.Configurations;
using Integration.Concepts.ElementData;
using Integration.Concepts.Model;
using Languages;

namespace Integration.Concepts.Syncing
{
    /// <summary>
    /// The element and key writing of the sync: one element's value moved in its direction, and
    /// the key that links a database item and an external item.
    /// </summary>
    public abstract partial class SyncDataManagerBase<TItem>
    {
        /// <summary>
        /// Writes the key that links the two items. Where the external key cannot be written (read
        /// only), or the database item has no key yet and the external key is not to be
        /// overwritten, the database item takes the external key and is saved; otherwise the
        /// external item takes the database key (committed later by the caller). Returns false
        /// when no key could be written: an item listed among duplicates that the failure handler
        /// skips, an external item without the key attribute, or an empty key.
        /// </summary>
        public bool WriteKeyData(TItem galtenixItem, IExternalItem externalItem, IEnumerable<TItem> duplicateDbItems,
            IEnumerable<IExternalItem> duplicateExternalItems, bool overwriteExternalKey)
        {
            ThrowIfConfigurationIsNull();
            externalItem.ThrowIfNull(nameof(externalItem));

            var keyAttribute = Configuration.KeyAttributeDefinition;
            ValidateKeyAttribute(keyAttribute, externalItem);

            if (duplicateDbItems != null && GaltenixItemIsDuplicated(galtenixItem, duplicateDbItems, keyAttribute))
            {
                return false;
            }

            if (duplicateExternalItems != null && ExternalItemIsDuplicated(externalItem, duplicateExternalItems, keyAttribute))
            {
                return false;
            }

            var externalKey = keyAttribute.ExternalAttributeDefinition;
            if (!ExternalItemHasRequiredKeyAttribute(externalItem, externalKey))
            {
                return false;
            }

            var galtenixKeyValue = galtenixItem.GetValue(keyAttribute.GaltenixAttributeDefinition);
            var galtenixKeyText = galtenixKeyValue == null ? string.Empty : Convert.ToString(galtenixKeyValue, CultureInfo.InvariantCulture);

            if (externalKey.IsReadOnly || (!overwriteExternalKey && string.IsNullOrEmpty(galtenixKeyText)))
            {
                var externalKeyText = externalItem.GetElementValue(externalKey)?.StringValue;
                if (!ShouldWriteToGaltenixItem(keyAttribute.GaltenixAttributeDefinition, externalKeyText))
                {
                    // Nothing to write: linked already when both hold the same key.
                    return !string.IsNullOrEmpty(externalKeyText) &&
                           string.Equals(externalKeyText, galtenixKeyText, StringComparison.OrdinalIgnoreCase);
                }

                CheckIfItemIsEditable(galtenixItem, Language.Get("LANG_OPERATION_REQUIRES_WRITE_ACCESS"));
                SetValue(galtenixItem, keyAttribute, externalKeyText);
                return Save(galtenixItem);
            }

            if (string.IsNullOrEmpty(galtenixKeyText))
            {
                return false;
            }

            var keyValue = new ElementValue(galtenixKeyValue);
            return externalItem.SetElementValue(keyValue, externalKey, false, false,
                error => ThrowSyncExceptionOnError(error, galtenixItem, externalItem, keyValue, keyAttribute));
        }

        /// <summary>
        /// Moves one element's value in the given direction: to the external item (or each of the
        /// external items), or from the external item (the first of the list) to the database item.
        /// Key and two-way elements move nothing here, nor do preserved attributes. Built-in
        /// attributes (the current date) give their computed value.
        /// </summary>
        private bool SyncElementData(TItem galtenixItem, IExternalItem externalItem, IEnumerable<IExternalItem> externalItems,
            AttributeConfigurationElementDirection direction, IAttributeConfigurationElement element, ISyncDataResultCollector resultBuilder)
        {
            var externalTargets = externalItem != null ? new[] { externalItem } : (externalItems ?? Enumerable.Empty<IExternalItem>()).ToArray();

            switch (direction)
            {
                case AttributeConfigurationElementDirection.ToExternalApplication:
                {
                    if (element.ExternalAttributeDefinition == null ||
                        element.ExternalAttributeDefinition.IsReadOnly ||
                        PreservedExternalAttributes.Contains(element.ExternalAttributeDefinition))
                    {
                        return true;
                    }

                    var value = new ElementValue(galtenixItem.GetValue(element.GaltenixAttributeDefinition), element.GaltenixAttributeDefinition.AttributeType?.UnitType ?? UnitTypes.None);
                    var result = true;
                    foreach (var target in externalTargets)
                    {
                        result &= target.SetElementValue(value, element.ExternalAttributeDefinition, false, false,
                            error => ThrowSyncExceptionOnError(error, galtenixItem, target, value, element));
                    }

                    resultBuilder?.Add(element, direction, value);
                    return result;
                }

                case AttributeConfigurationElementDirection.ToGaltenix:
                {
                    if (element.GaltenixAttributeDefinition == null ||
                        PreservedAttributes.Contains(element.GaltenixAttributeDefinition.StringId))
                    {
                        return true;
                    }

                    var source = externalTargets.FirstOrDefault();
                    if (source == null)
                    {
                        return false;
                    }

                    var value = element.ExternalAttributeDefinition is CustomAttributeDefinition builtIn
                        ? builtIn.GetValue()
                        : element.GaltenixAttributeDefinition.AttributeType == null
                            ? source.GetElementValue(element.ExternalAttributeDefinition)
                            : source.GetElementValue(element.ExternalAttributeDefinition, new RequestType(element.GaltenixAttributeDefinition.AttributeType, unitPreferences));

                    CheckIfItemIsEditable(galtenixItem, Language.Get("LANG_OPERATION_REQUIRES_WRITE_ACCESS"));
                    var stored = SetValue(galtenixItem, element, value?.Value);
                    resultBuilder?.Add(element, direction, new ElementValue(stored, value?.UnitType ?? UnitTypes.None));
                    return true;
                }

                default:
                    return true;
            }
        }
    }
}
