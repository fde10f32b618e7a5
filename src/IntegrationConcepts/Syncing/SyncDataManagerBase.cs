/*
 * Keeps the attribute values of an internal item (TItem) and external items in step, following the
 * element list of an attribute configuration. Callers must first supply the configuration and the
 * external application name through the setters; most operations throw InvalidOperationException
 * until a configuration is set. Link, Unlink and the ClearValues overloads are built on one core
 * pass, SyncItemDataBase, which writes key data, picks a direction for each element, saves the
 * internal item, syncs deferred read-only attributes and commits the external side. Preserved
 * attributes shield values from clearing. The failure handler decides whether a missing external
 * key attribute or a duplicate key cancels or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Domain;
using Infrastructure;
using Infrastructure.Extensions;
using Integration.Concepts.ElementData;
using Infrastructure.ORM;
using Infrastructure.Units;
using Integration.Concepts.Configurations.Exceptions;
using Integration.Concepts.Exceptions;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing.Exceptions;
using Integration.Concepts.Syncing.Helpers;
using Languages;
using YieldExtensions = Integration.Concepts.Syntax.YieldExtensions;

namespace Integration.Concepts.Syncing
{
    // Note: Marked as public for effective testing.
    public abstract partial class SyncDataManagerBase<TItem> : ISyncDataManager<TItem>, ICanWriteKeyData<TItem> where TItem : IParametricItem
    {
        /// <summary>
        /// Describes how a value should be requested for one attribute type: its data type, its
        /// decimal precision and the unit the value should be in.
        /// </summary>
        public class RequestType : IGetElementValueRequestType
        {
            /// <summary>
            /// May be null; RequestUnitType then falls back to UnitTypes.None instead of asking for
            /// a preferred unit.
            /// </summary>
            private readonly IUnitPreferences unitPreferences;
            /// <summary>
            /// Unit fixed by the attribute type; None means the unit is taken from the current
            /// preferences for area and length values.
            /// </summary>
            private readonly UnitTypes requestUnitType = UnitTypes.None;

            public RequestType(AttributeType forType, IUnitPreferences unitPreferences)
            {
                this.unitPreferences = unitPreferences;
                RequestDataType = forType.DataType;
                requestUnitType = forType.UnitType;

                // Precision is only set for decimal storage, so for any other storage type it
                // stays null.
                if (forType.StorageType == AttributeStorageType.Decimal)
                {
                    Precision = forType.DecimalPrecision;
                }
            }

            public AttributeDataType RequestDataType { get; }
            public int? Precision { get; }
            /// <summary>
            /// Worked each time it is read, so a change in the unit preferences shows up at once.
            /// For example, an Area type with UnitTypes.None returns the current area unit, while a
            /// Length type with an explicit unit returns that unit unchanged.
            /// </summary>
            public UnitTypes RequestUnitType
            {
                get
                {
                    if (requestUnitType == UnitTypes.None && RequestDataType == AttributeDataType.Area)
                    {
                        return unitPreferences?.GetCurrentAreaUnitType() ?? UnitTypes.None;
                    }

                    if (requestUnitType == UnitTypes.None && RequestDataType == AttributeDataType.Length)
                    {
                        return unitPreferences?.GetCurrentLengthUnitType() ?? UnitTypes.None;
                    }

                    return requestUnitType;
                }
            }
        }

        /// <summary>
        /// Consulted when the external key attribute is missing or when key values are duplicated;
        /// it decides between cancelling and throwing.
        /// </summary>
        private readonly ISyncManagerFailureHandler syncManagerFailureHandler;
        private readonly IUnitPreferences unitPreferences;
        /// <summary>
        /// Internal attribute ids, matched against StringId, whose values ClearValues leaves in
        /// place on the internal item.
        /// </summary>
        private readonly List<string> preservedAttributes;
        /// <summary>
        /// External definitions that ClearValues(IExternalItem) leaves untouched; matched with
        /// Contains, so the definitions' equality decides what counts as the same attribute.
        /// </summary>
        private readonly List<IExternalAttributeDefinition> preservedExternalAttributes;

        protected abstract bool Save(TItem item);
        protected abstract void CheckIfItemIsEditable(TItem item, FormattableString errorMessageIfNot);

        protected SyncDataManagerBase(ISyncManagerFailureHandler syncManagerFailureHandler, IUnitPreferences unitPreferences)
        {
            // The failure handler is required. Unit preferences may be null.
            this.syncManagerFailureHandler = syncManagerFailureHandler ?? throw new ArgumentNullException(nameof(syncManagerFailureHandler));
            this.unitPreferences = unitPreferences;
            preservedAttributes = new List<string>();
            preservedExternalAttributes = new List<IExternalAttributeDefinition>();
        }

        public string ExternalLinkedApplicationName { get; private set; }
        protected IAttributeConfiguration Configuration { get; private set; }
        protected IReadOnlyCollection<string> PreservedAttributes => preservedAttributes;
        protected IReadOnlyCollection<IExternalAttributeDefinition> PreservedExternalAttributes => preservedExternalAttributes;

        /// <summary>
        /// Appends to the current lists, so repeated calls add up and duplicates are kept; a null
        /// sequence throws from AddRange.
        /// </summary>
        public void SetPreservedAttributes(IEnumerable<string> attributes, IEnumerable<IExternalAttributeDefinition> externalAttributes)
        {
            preservedAttributes.AddRange(attributes);
            preservedExternalAttributes.AddRange(externalAttributes);
        }

        /// <summary>
        /// A null value is accepted here; the first operation that needs the configuration then
        /// throws.
        /// </summary>
        public void SetConfiguration(IAttributeConfiguration config)
        {
            Configuration = config;
        }

        public void SetExternalApplicationName(string externalApplicationName)
        {
            // The name goes into exception messages and the failure handler's prompts, so it
            // cannot be null.
            ExternalLinkedApplicationName = externalApplicationName ?? throw new ArgumentNullException(nameof(externalApplicationName));
        }

        /// <summary>
        /// Clears the key on the external element only, and commits at once. A missing key
        /// definition gives a warning; a missing or read-only external key definition returns
        /// quietly.
        /// </summary>
        public virtual void ClearKeyValue(IExternalItem externalElement)
        {
            ThrowIfConfigurationIsNull();

            externalElement.ThrowIfNull(nameof(externalElement));

            var config = Configuration;
            var keyAttribute = config.KeyAttributeDefinition;

            if (keyAttribute == null)
            {
                GaltenixLogger.LogWarning<SyncDataManagerBase<TItem>>(FormattableStringFactory.Create(
                    "Cannot clear key value when the configuration {0} has no key definition.", config.Name ?? "<NO NAME>"));
                return;
            }

            if (keyAttribute.ExternalAttributeDefinition == null || keyAttribute.ExternalAttributeDefinition.IsReadOnly)
            {
                return;
            }

            // An ElementValue wrapping null is what clears an external attribute.
            externalElement.SetElementValue(new ElementValue(null), keyAttribute.ExternalAttributeDefinition);
            externalElement.CommitChanges();
        }

        /// <summary>
        /// Clears internal values for the given elements and then saves once, whatever happened.
        /// Synchronous elements are cleared only when their external side is missing or read-only
        /// and the internal side is writable; they are written directly, without the import
        /// converter. ExternalToGaltenix elements go through SetValue unless preserved. ToExternal
        /// elements and elements without an internal definition are skipped.
        /// </summary>
        public void ClearValues(TItem galtenixItem, IEnumerable<IAttributeConfigurationElement> elements)
        {
            elements.ThrowIfNull(nameof(elements));

            // Checked before any value is touched, so a read-only item fails before anything
            // changes.
            CheckIfItemIsEditable(galtenixItem, Language.Get("LANG_OPERATION_REQUIRES_WRITE_ACCESS"));

            foreach (var element in elements)
            {
                if (element?.GaltenixAttributeDefinition == null)
                {
                    continue;
                }

                if (element.Direction == AttributeConfigurationElementDirection.Synchronous)
                {
                    if (element.ExternalAttributeDefinition != null && !element.ExternalAttributeDefinition.IsReadOnly)
                    {
                        continue;
                    }
                    if (!element.GaltenixAttributeDefinition.IsReadOnly)
                    {
                        galtenixItem.SetValue(element.GaltenixAttributeDefinition, null);
                        continue;
                    }
                }

                // Reached by Synchronous elements only when the internal attribute is read-only;
                // such elements are skipped here as well.
                if (element.Direction != AttributeConfigurationElementDirection.ExternalToGaltenix ||
                    PreservedAttributes.Contains(element.GaltenixAttributeDefinition.StringId))
                {
                    continue;
                }

                // SetValue routes through the import converter and validator when the element has
                // one, so clearing can throw a conversion or validation exception.
                SetValue(galtenixItem, element, null);
            }
            // The result of Save is not passed on to the caller.
            Save(galtenixItem);
        }

        /// <summary>
        /// Commits twice: once inside ClearKeyValue for the key, then once for the other ToExternal
        /// attributes. Read-only and preserved external attributes keep their values.
        /// </summary>
        public void ClearValues(IExternalItem externalElement)
        {
            ThrowIfConfigurationIsNull();

            externalElement.ThrowIfNull(nameof(externalElement));

            ClearKeyValue(externalElement);
            foreach (var element in Configuration.Elements)
            {
                if (element.Direction == AttributeConfigurationElementDirection.ToExternal &&
                    element.ExternalAttributeDefinition != null &&
                    !element.ExternalAttributeDefinition.IsReadOnly &&
                    !PreservedExternalAttributes.Contains(element.ExternalAttributeDefinition))
                {
                    externalElement.SetElementValue(new ElementValue(null), element.ExternalAttributeDefinition);
                }
            }

            externalElement.CommitChanges();
        }

        /// <summary>
        /// Clears every element of the configuration on the internal item.
        /// </summary>
        public virtual void ClearValues(TItem galtenixItem)
        {
            ThrowIfConfigurationIsNull();
            var elements = Configuration.Elements;
            ClearValues(galtenixItem, elements);
        }

        /// <summary>
        /// For a new external item, data is first pushed out only, then optionally pulled back in a
        /// second pass. For an existing item, the key is written first, and when that fails no data
        /// is synced and false is returned.
        /// </summary>
        public bool Link(TItem galtenixItem, IExternalItem externalItem, bool updateGaltenix, bool newExternalItem, bool newGaltenixItem)
        {
            externalItem.ThrowIfNull(nameof(externalItem));
            if (newExternalItem)
            {
                if (!SyncItemData(galtenixItem, externalItem, false, false, true))
                {
                    return false;
                }
                if (updateGaltenix)
                {
                    return SyncItemData(galtenixItem, externalItem, true, newGaltenixItem, false);
                }
            }
            else if (WriteKeyData(galtenixItem, externalItem, null, null, true))
            {
                return SyncItemData(galtenixItem, externalItem, updateGaltenix, newGaltenixItem, false);
            }
            else
            {
                return false;
            }

            // Reached only for a new external item when updateGaltenix is false and the push-only
            // pass succeeded.
            return true;
        }

        /// <summary>
        /// The only overload that lets the caller turn off updates to the external side.
        /// </summary>
        public bool SyncItemData(TItem galtenixItem, IExternalItem externalItem, IEnumerable<IExternalItem> externalItems, bool updateGaltenix,
                                    bool updateExternalItem, bool newGaltenixItem, bool newExternalItem)
        {
            return SyncItemDataBase(galtenixItem, externalItem, externalItems, updateGaltenix, updateExternalItem, newGaltenixItem, newExternalItem);
        }

        /// <summary>
        /// Single-item form: it fails early on a null external item and always allows external
        /// updates.
        /// </summary>
        public bool SyncItemData(TItem galtenixItem, IExternalItem externalItem, bool updateGaltenix, bool newGaltenixItem, bool newExternalItem)
        {
            externalItem.ThrowIfNull(nameof(externalItem));

            return SyncItemDataBase(galtenixItem, externalItem, null, updateGaltenix, true, newGaltenixItem, newExternalItem);
        }

        /// <summary>
        /// Adds an optional result collector and an element subset; a null subset means all
        /// configuration elements.
        /// </summary>
        public virtual bool SyncItemData(TItem galtenixItem, IExternalItem externalItem, IEnumerable<IExternalItem> externalItems, bool updateGaltenix, 
            bool newGaltenixItem, bool newExternalItem, ISyncDataResultCollector resultBuilder = null, 
            IEnumerable<IAttributeConfigurationElement> elementsToSync = null)
        {
            return SyncItemDataBase(galtenixItem, externalItem, externalItems, updateGaltenix, true, newGaltenixItem, newExternalItem, resultBuilder, elementsToSync);
        }

        /// <summary>
        /// Clears the external side first. If the database is not being updated, only a database
        /// key that mirrors a read-only external key is cleared, because that link cannot be
        /// removed from the external side. A key without an external definition is left as it is.
        /// </summary>
        public void Unlink(TItem galtenixItem, IExternalItem externalItem, bool updateGaltenix)
        {
            externalItem.ThrowIfNull(nameof(externalItem));
            ClearValues(externalItem);

            if (updateGaltenix)
            {
                ClearValues(galtenixItem);
                return;
            }

            ThrowIfConfigurationIsNull();
            var keyAttribute = Configuration.KeyAttributeDefinition;

            if (keyAttribute == null || keyAttribute.ExternalAttributeDefinition == null || !keyAttribute.ExternalAttributeDefinition.IsReadOnly)
            {
                return;
            }

            // The write-access check comes before clearing the internal key, and the item is then
            // saved so that the unlink persists.
            CheckIfItemIsEditable(galtenixItem, Language.Get("LANG_OPERATION_REQUIRES_WRITE_ACCESS"));
            galtenixItem.SetValue(keyAttribute.GaltenixAttributeDefinition, null);
            Save(galtenixItem);
        }

        /// <summary>
        /// True only when the internal key attribute is writable and the external value is
        /// non-empty, so a blank external key never overwrites the internal one.
        /// </summary>
        private bool ShouldWriteToGaltenixItem(IAttributeDefinition galtenixKeyAttributeDefition, string externalAttributeValueAsString)
        {
            return !galtenixKeyAttributeDefition.IsReadOnly && !string.IsNullOrEmpty(externalAttributeValueAsString);
        }

        /// <summary>
        /// Throws for a missing key element or internal definition first, then for a missing
        /// external definition, so both sides of the key are present afterwards.
        /// </summary>
        private void ValidateKeyAttribute(IAttributeConfigurationElement keyAttribute, IExternalItem externalItem)
        {
            if (keyAttribute?.GaltenixAttributeDefinition == null)
            {
                throw new InternalKeyAttributeNullException(Configuration.Name, "The configuration has no key value, or the key value was null.");
            }

            if (keyAttribute.ExternalAttributeDefinition == null)
            {
                throw new ExternalKeyAttributeNullException(Configuration.Name, ExternalLinkedApplicationName, "Unable to write key to " + externalItem);
            }
        }

        /// <summary>
        /// Returns true when the external item carries the key attribute. Returns false when the
        /// attribute is missing and the failure handler agreed to create it. Throws when the
        /// handler refuses.
        /// </summary>
        private bool ExternalItemHasRequiredKeyAttribute(IExternalItem externalItem, IExternalAttributeDefinition externalKeyAttribute)
        {
            if (!externalItem.ElementHasParam(externalKeyAttribute))
            {
                if (!syncManagerFailureHandler.ShouldCreateExternalAttribute(ExternalLinkedApplicationName, externalItem.Label, externalKeyAttribute.Label))
                {
                    throw new ExternalKeyAttributeNullException(Configuration.Name, ExternalLinkedApplicationName,
                        "Unable to get the external key attribute for the external application: '" + ExternalLinkedApplicationName + "'");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the handler chooses to cancel on a duplicated internal key. Throws
        /// when it does not. Returns false when the item is not in the duplicate list, which is
        /// matched with TItem's equality.
        /// </summary>
        private bool GaltenixItemIsDuplicated(TItem galtenixItem, IEnumerable<TItem> duplicateDbItems, IAttributeConfigurationElement keyAttribute)
        {
            if (duplicateDbItems.Contains(galtenixItem))
            {
                if (!syncManagerFailureHandler.ShouldCancelIfDuplicateKeyValuesInGaltenix())
                {
                    throw new DuplicateInternalKeyAttributeException(keyAttribute?.GaltenixAttributeLabel, Configuration.Name, "The galteNix item does not have unique key data.");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as the internal check, for external items: true means cancel, a refusal
        /// throws, and false means the item is not a duplicate.
        /// </summary>
        private bool ExternalItemIsDuplicated(IExternalItem externalItem, IEnumerable<IExternalItem> duplicateExternalItems, IAttributeConfigurationElement keyAttribute)
        {
            if (duplicateExternalItems.Contains(externalItem))
            {
                if (!syncManagerFailureHandler.ShouldCancelIfDuplicateExternalKeyValues(ExternalLinkedApplicationName, externalItem.Label))
                {
                    throw new DuplicateExternalKeyAttributeException(keyAttribute?.ExternalAttributeLabel, Configuration.Name, ExternalLinkedApplicationName, "The external item does not have unique key data.");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing here. SyncItemDataBase calls it after a save to load a read-only key, and
        /// LoadMissingAttributes calls it to load read-only attributes before they are pushed out.
        /// </summary>
        protected virtual void Reload(TItem item, IEnumerable<IAttributeDefinition> attributeDefinitionsToReload)
        {
            /* OBS: Subclass should override this method in order to force loading of attributes that may expand 
             * complex values from the database row. In the galteNix system, this is an issue with ReferenceLookup
             * attributes that will need their BaseKey attribute loaded in order to set the correct values.
             * 
             */
        }

        /// <summary>
        /// Returns a one-symbol marker for the direction in debug builds, for example "&gt;" for
        /// ToExternal, and "!!!!!" for an unknown value. Release builds always get an empty string.
        /// </summary>
        private static string GetDirectionForDebugOutput(AttributeConfigurationElementDirection direction)
        {
            var directionVisualisation = string.Empty;

            if (!GaltenixInfo.DebugBuild())
            {
                return directionVisualisation; 
            }

            switch (direction)
            {
                case AttributeConfigurationElementDirection.Synchronous:
                    directionVisualisation = "=";
                    break;
                case AttributeConfigurationElementDirection.ToExternal:
                    directionVisualisation = ">";
                    break;
                case AttributeConfigurationElementDirection.ExternalToGaltenix:
                    directionVisualisation = "<";
                    break;
                default:
                    directionVisualisation = "!!!!!";
                    break;
            }

            return directionVisualisation;
        }

        /// <summary>
        /// The checks run in order: both sources null, then both given, then both "new" flags set.
        /// Each one throws ArgumentException.
        /// </summary>
        private static void VerifySyncArguments(IExternalItem externalItem, IEnumerable<IExternalItem> externalItems, bool newGaltenixItem, bool newExternalItem)
        {
            if (externalItem == null && externalItems == null)
            {
                throw new ArgumentException("Both externalItem and externalItems cannot be null.");
            }

            if (externalItem != null && externalItems != null)
            {
                throw new ArgumentException("Can't synchronize both one-to-one and one-to-many. Use either externalItem or externalItems parameter, not both.");
            }

            if (newGaltenixItem && newExternalItem)
            {
                throw new ArgumentException("Unable to synchronize item data with both newGaltenixItem and newExternalItem set true");
            }
        }

        /// <summary>
        /// Runs one sync pass. Exactly one of externalItem and externalItems must be non-null, and
        /// newGaltenixItem and newExternalItem cannot both be true. Returns false when key writing
        /// or saving fails; element failures are ANDed into the result, so one failing element
        /// still lets the rest run.
        /// </summary>
        private bool SyncItemDataBase(TItem galtenixItem, IExternalItem externalItem, IEnumerable<IExternalItem> externalItems, bool updateGaltenix,
            bool updateExternalItem, bool newGaltenixItem, bool newExternalItem, ISyncDataResultCollector resultBuilder = null, 
            IEnumerable<IAttributeConfigurationElement> elementsToSync = null)
        {
            ThrowIfConfigurationIsNull();
            // Turned into a list before the several passes made over it below, for key writing and
            // for committing.
            externalItems = externalItems?.AsList();
            VerifySyncArguments(externalItem, externalItems, newGaltenixItem, newExternalItem);
            CheckConfigIsValid(Configuration, galtenixItem, externalItem);
            // elementsToSync narrows the pass to a subset; every later loop, including the
            // deferred read-only pass, works on this list.
            var elements = (elementsToSync ?? Configuration.Elements).AsList();
            var isItemDirty = false;
            var returnValue = true;
            // Only a DbParametricItem can report that it is new. For other item types this stays
            // false and no missing attributes are loaded before the deferred pass.
            var galtenixItemIsNew = false;

            switch (galtenixItem)
            {
                case DbParametricItem dbParametricItem:
                    galtenixItemIsNew = dbParametricItem.IsNew;
                    break;
            }

            if (newGaltenixItem || newExternalItem)
            {
                if (Configuration.GaltenixAttributeKeyDefinition != null)
                {
                    // Writes the key before the element loop, except for a new internal item whose
                    // key is read-only. That key may only exist after saving, so it is written
                    // after Save further down. A new external item always gets its key here.
                    if (!newGaltenixItem || !Configuration.GaltenixAttributeKeyDefinition.IsReadOnly)
                    {
                        // when we have an item with a binding to the foreign application
                        // and we set the key we might get the same key as another item in the model
                        // (it does not occur in the foreign application, since this is the binding item).
                        if (!WriteKeyData(galtenixItem, externalItem, externalItems))
                        {
                            return false;
                        }
                    }
                }

                // Forces a save for any new item, even when no key definition exists or no element
                // writes inward.
                isItemDirty = true;
            }

            foreach (var element in elements)
            {
                var realDirection = element.Direction;

                // Synchronous elements are handled only by the clearing methods, not by this pass.
                if (realDirection == AttributeConfigurationElementDirection.Synchronous)
                {
                    // Not possible to synchronize in both directions
                    continue;
                }

                var externalAttributeDefinition = element.ExternalAttributeDefinition;

                // For a new internal item, a ToExternal element is turned around when the external
                // item already holds a non-empty value and the internal attribute is writable. For
                // example, an external value "A-12" is pulled in instead of being overwritten.
                if (newGaltenixItem &&
                    realDirection == AttributeConfigurationElementDirection.ToExternal &&
                    !element.GaltenixAttributeDefinition.IsReadOnly &&
                    externalItem != null &&
                    externalItem.GetElementValue(externalAttributeDefinition)?.Value != null &&
                    !string.IsNullOrEmpty(externalItem.GetElementValue(externalAttributeDefinition)?.StringValue))
                {
                    realDirection = AttributeConfigurationElementDirection.ExternalToGaltenix;
                }

                // A new external item receives every element outward, except external attributes
                // that are read-only. newGaltenixItem cannot also be true here, so this never
                // undoes the turn-around above.
                if (newExternalItem)
                {
                    if (externalAttributeDefinition != null && externalAttributeDefinition.IsReadOnly)
                    {
                        continue;
                    }

                    realDirection = AttributeConfigurationElementDirection.ToExternal;
                }
                
                // Drops elements whose resolved direction targets a side that the caller said not
                // to update.
                if ((realDirection == AttributeConfigurationElementDirection.ExternalToGaltenix && !updateGaltenix)
                    || realDirection == AttributeConfigurationElementDirection.ToExternal && !updateExternalItem)
                {
                    continue;
                }

                // Defers read-only internal values going outward until after the save, but only
                // when a save will happen; otherwise they sync in this loop.
                if (isItemDirty && 
                    realDirection == AttributeConfigurationElementDirection.ToExternal && 
                    element.GaltenixAttributeDefinition.IsReadOnly)
                {
                    // Read only direction, skip it, we will synchronize it after
                    // the galtenix item has been saved.
                    continue;
                }

                if (realDirection == AttributeConfigurationElementDirection.ExternalToGaltenix)
                {
                    // Any inward write means the internal item must be saved.
                    isItemDirty = true;
                }

                // Combines with &=, so a failed element makes the result false but the remaining
                // elements still run.
                returnValue &= SyncElementData(galtenixItem, externalItem, externalItems, realDirection, element, resultBuilder);
            }

            if (isItemDirty)
            {
                // A failed save returns before the commit at the end, so external changes from
                // this pass are not committed.
                if (!Save(galtenixItem))
                {
                    return false;
                }

                // Completes the key for a new internal item whose key is read-only: it loads the
                // key if absent, then writes it. A failure lowers the result but does not stop the
                // deferred pass.
                if (newGaltenixItem && Configuration.GaltenixAttributeKeyDefinition != null && Configuration.GaltenixAttributeKeyDefinition.IsReadOnly)
                {
                    //the value is not loaded or not set, i.e reload and/or set value
                    if (!galtenixItem.HasAttribute(Configuration.GaltenixAttributeKeyDefinition))
                    {
                        Reload(galtenixItem, YieldExtensions.Yield(Configuration.GaltenixAttributeKeyDefinition));
                    }
                    returnValue &= WriteKeyData(galtenixItem, externalItem, externalItems);
                }

                if (updateExternalItem)
                {
                    // Picks elements by their configured direction, not by the direction resolved
                    // in the loop.
                    var readOnlyConfigElements = elements.Where(e =>
                            e.Direction == AttributeConfigurationElementDirection.ToExternal &&
                            e.GaltenixAttributeDefinition.IsReadOnly).AsList();

                    // New database items get the needed read-only attributes loaded before their
                    // values are read.
                    if (galtenixItemIsNew)
                    {
                        LoadMissingAttributes(galtenixItem, readOnlyConfigElements);
                    }

                    // time to synchronize the read only directions
                    foreach (var configElement in readOnlyConfigElements)
                    {
                        returnValue &= SyncElementData(galtenixItem, externalItem, externalItems, configElement.Direction,
                            configElement, resultBuilder);
                    }
                }
            }

            // A non-editable single item is not committed. The list branch runs only when no
            // single item was given, because VerifySyncArguments forbids both.
            if (externalItem != null && externalItem.IsEditable)
            {
                externalItem.CommitChanges();
            }
            else if (!externalItems.IsNullOrEmpty())
            {
                foreach (var item in externalItems.Where(i => i.IsEditable))
                {
                    item.CommitChanges();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Writes the key to the single item, or to each listed item in order. It stops at the
        /// first failure, leaving earlier items written. It returns true when neither source has
        /// items.
        /// </summary>
        private bool WriteKeyData(TItem galtenixItem, IExternalItem externalItem, IEnumerable<IExternalItem> externalItems)
        {
            if (externalItem != null)
            {
                if (!WriteKeyData(galtenixItem, externalItem, null, null, false))
                {
                    return false;
                }
            }
            else if (!externalItems.IsNullOrEmpty())
            {
                foreach (var item in externalItems)
                {
                    if (!WriteKeyData(galtenixItem, item, null, null, true))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Only long and decimal storage types are checked, and only when the value's string parses
        /// as a long. For example, 10000000000 throws, 9999999999 passes, and a decimal such as
        /// 12.5 fails to parse and goes unchecked. Only the upper bound is compared.
        /// </summary>
        private void ThrowIfLengthTooLongForDatabase(IAttributeConfigurationElement element, object valueToSet)
        {
            if (valueToSet == null)
                return;

            // galteNix only saves long/double to DB.
            if (element.GaltenixAttributeDefinition.AttributeType.StorageType != AttributeStorageType.Long &&
                element.GaltenixAttributeDefinition.AttributeType.StorageType != AttributeStorageType.Decimal)
            {
                // no need to check other types
                return;
            }

            if (!long.TryParse(valueToSet.ToString(), out var longValue))
            {
                // cant check if it is not valid long
                return;
            }

            const long maxLongValue = 9999999999;
            if (longValue > maxLongValue)
            {
                var galtenixAttribute = element.GaltenixAttributeLabel;
                var externalAttribute = element.ExternalAttributeLabel;
                var value = longValue.ToString();
                var unitType = element.GaltenixAttributeDefinition?.AttributeType?.UnitType.ToString();

                throw new SyncDataFormatException(galtenixAttribute, externalAttribute, value, unitType, ExternalLinkedApplicationName, $"Value is too high. Value: {longValue}. Maximum allowed value: {maxLongValue}.");
            }
        }

        /// <summary>
        /// Always throws, with the internal label, the external label, the configuration name and
        /// the failed value in the message.
        /// </summary>
        void ThrowSyncExceptionOnError(string errorMessage, TItem galtenixItem, IExternalItem externalItem, ElementValue value, IAttributeConfigurationElement element)
        {
            throw new SyncToExternalApplicationException(InternalLabelProvider.Get(galtenixItem), externalItem?.Label, Configuration?.Name, ExternalLinkedApplicationName, "Unable to set value '" + value.StringValue + "' to attribute '" + element.ExternalAttributeLabel + "' due to error: '" + errorMessage + "'");
        }

        /// <summary>
        /// With an import attribute, the value is converted, then validated against the item, then
        /// written to the import attribute's own definition; a failure in either step throws.
        /// Without one, the value is written only when CanSetValue allows it, after the size check.
        /// The value returned is the validated or original value, whether or not it was written.
        /// </summary>
        private object SetValue(TItem galtenixItem, IAttributeConfigurationElement element, object valueToSet)
        {
            if (element.GaltenixImportAttribute != null)
            {
                var importAttribute = element.GaltenixImportAttribute;
                var conversionResult = importAttribute.Converter.Convert(valueToSet);

                if (!conversionResult.IsValid)
                {
                    throw new SyncDataConversionException(conversionResult.Error?.ErrorMessage, importAttribute.StringId, valueToSet?.ToString());
                }

                var validationResult = importAttribute.Validator.Validate(conversionResult.Value, galtenixItem);

                if (!validationResult.IsValid)
                {
                    throw new SyncDataValidationException(validationResult.Error?.ErrorMessage, importAttribute.StringId, conversionResult.Value?.ToString());
                }

                valueToSet = validationResult.Value;
                galtenixItem.SetValue(importAttribute.AttributeDefinition, valueToSet);
            }
            else
            {
                if (galtenixItem.CanSetValue(element.GaltenixAttributeDefinition, valueToSet))
                {
                    ThrowIfLengthTooLongForDatabase(element, valueToSet);
                    galtenixItem.SetValue(element.GaltenixAttributeDefinition, valueToSet);
                }
            }

            return valueToSet;
        }

        /// <summary>
        /// Rejects the whole configuration when any element lacks an external definition, before
        /// any key or value is written.
        /// </summary>
        private void CheckConfigIsValid(IAttributeConfiguration config, TItem galtenixItem, IExternalItem externalItem)
        {
            config.ThrowIfNull(nameof(config));
            config.Elements.ThrowIfNull(nameof(config.Elements));
            var invalidElement = config.Elements.Any(e => e.ExternalAttributeDefinition == null);

            if (invalidElement)
            {
                throw new SyncToExternalApplicationException(InternalLabelProvider.Get(galtenixItem), externalItem?.Label, Configuration?.Name, ExternalLinkedApplicationName, "Configuration " +
                                                                 config.Name + " is invalid for use in sync since some of its elements does not have an external attribute definition");
            }
        }

        /// <summary>
        /// Skips Reload when the list is empty.
        /// </summary>
        private void LoadMissingAttributes(TItem galtenixItem, IList<IAttributeConfigurationElement> readOnlyConfigElements)
        {
            // Reload the item with the necessary
            // attribute definitions added
            if (readOnlyConfigElements.Any())
            {
                Reload(galtenixItem, readOnlyConfigElements.Select(a => a.GaltenixAttributeDefinition));
            }
        }

        /// <summary>
        /// Marked so that the debugger steps over this guard.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void ThrowIfConfigurationIsNull()
        {
            if (Configuration == null)
            {
                throw new InvalidOperationException("The configuration is not set.");
            }
        }
    }
}
