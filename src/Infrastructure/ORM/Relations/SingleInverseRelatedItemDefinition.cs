/*
 * Describes a record of type TWrappedItem that sits inside an owning TDbItem at most once, and is
 * joined back to the owner by a foreign key on the wrapped row plus optional fixed key values.
 * Fluent setters collect the value attribute, keys, static values, labels and type overrides, and
 * Build then derives the relation alias and string id. From that state, GetAttributeDefinition,
 * WrapAttributeDefinition and GetFromPart each emit an SQL join clause with bound parameters for
 * reading. PersistValue and PersistValueAsync write the wrapped item back: they copy the fixed
 * values and the owner's key into it, then save it, or delete it when its value is empty.
 * CloneWithParent copies the definition under a parent relation so that every alias gets the
 * parent's alias as a prefix.
 */
using Infrastructure.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Infrastructure.Units;
using Languages;

namespace Infrastructure.ORM.Relations {
    /// <summary>
    /// This class is for defining an item contained in another item
    /// This class uses the heuristic that the wrapped item contains a value and so is 0..1 multiplicity in other item.
    /// Optionally:
    /// - A static key value can be added for the target object (e.g. type information)
    /// - A static key value can be added on the source object (e.g. a shared parameter approach)
    /// - A custom name can be added for the target item
    /// </summary>
    public class SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem>
        : ISingleInverseRelatedItemDefinition
          where TDbItem : DbParametricItem
          where TWrappedItem : DbParametricItem, new() {

        /// <summary>
        /// Takes the owning item's key from the TDbItem mapper, using only the first key it
        /// reports; if the mapper has no keys the field stays null, and Build and
        /// GetAttributeDefinition then throw.
        /// </summary>
        public SingleInverseRelatedItemDefinition() {
            this.staticValues = new List<StaticValueInfo>();
            var itemMapper = DbItemMapperFactory.Instance.Get<TDbItem>();
            this.itemKey = (DbValueAttributeDefinition)itemMapper.GetKeys().FirstOrDefault();
        }

        /// <summary>
        /// Used by CloneWithParent to nest this definition under another relation, with the
        /// parent's alias put in front of each alias, e.g. parent alias P and source alias R_A give
        /// P_R_A.
        /// </summary>
        private SingleInverseRelatedItemDefinition(SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> source,
            IRelatedItemDefinitionBase parentRelatedDefinition) {
            // This assigns the source's list object, so the clone and the source hold the same
            // static value list and an AddStaticValue on either shows up in both.
            this.staticValues = source.staticValues;
            this.itemKey = source.itemKey;
            this.foreignKey = source.foreignKey;
            this.foreignKeyRel = source.foreignKeyRel;
            this.valueDef = source.valueDef;
            this.unitTypeOverride = source.unitTypeOverride;
            this.dataTypeOverride = source.dataTypeOverride;
            this.numberOfDigitsOverride = source.numberOfDigitsOverride;
            this.precisionOverride = source.precisionOverride;
            // The string id is prefixed with the parent's relation alias, so the same wrapped
            // attribute gets a distinct id under each parent.
            this.stringId = parentRelatedDefinition.RelationAlias + "_" + source.stringId;
            this.relationAliasPostFix = source.relationAliasPostFix;
            this.labelFormat = source.labelFormat;
            this.longLabelFormat = source.longLabelFormat;
            this.alwaysReadOnly = source.alwaysReadOnly;

            this.parentRelated = parentRelatedDefinition;
            this.RelationAlias = parentRelatedDefinition.RelationAlias + "_" + source.RelationAlias;
            // Stored as the set public alias, which PublicRelationAlias returns when no public
            // override is present.
            this.publicRelationAliasSet = parentRelatedDefinition.PublicRelationAlias + "_" + source.PublicRelationAlias;
        }

        public IRelatedItemDefinitionBase ParentRelatedDefinition {
            get { return this.parentRelated; }
        }

        public Type RelatedItemType {
            get { return typeof(TDbItem); }
        }

        /// <summary>
        /// Builds a fresh list of tuples on every call, so changes to the returned list do not
        /// reach the definition.
        /// </summary>
        public IList<(DbValueAttributeDefinition attributeDefinition, object staticValue)> StaticValues {
            get {
                return this.staticValues
                    .Select(
                        v => {
                            var attributeDefinition = v.AttributeDefinition;
                            var staticValue = v.StaticValue;
                            return (attributeDefinition, staticValue);
                        })
                    .ToList();
            }
        }

        public String StringId {
            get { return this.stringId; }
        }

        /// <summary>
        /// Only a nested definition reports a foreign key: the owner's key as wrapped by the parent
        /// relation, so it is read through the parent's join. A top-level definition returns an
        /// empty list.
        /// </summary>
        public IReadOnlyCollection<DbAttributeDefinition> ForeignKeyDefinitions {
            get {
                if (parentRelated != null) {
                    return new List<DbAttributeDefinition> {
                        this.parentRelated.WrapAttributeDefinition(this.itemKey)
                    };
                }
                return new List<DbAttributeDefinition>();
            }
        }

        /// <summary>
        /// Exposes the wrapped item's key and bound attributes as attributes of the owner, each one
        /// routed through WrapAttributeDefinition so that it carries this relation's join.
        /// </summary>
        public IEnumerable<DbAttributeDefinition> PropertyBoundSiblingAttributes {
            get { 
                return DbItemMapperFactory.Instance.Get<TWrappedItem>().ValueAttributes
                    .Where(a => a.IsKey() || a.IsBound())
                    .Select(WrapAttributeDefinition)
                    .Cast<DbAttributeDefinition>().ToList();
            }
        }

        public String RelationAlias { get; private set; }

        /// <summary>
        /// An override from WithPublicRelationId wins and gets the parent's public alias in front
        /// of it. Without one, the alias set by the clone constructor or by GetAttributeDefinition
        /// is used, and failing that the plain RelationAlias.
        /// </summary>
        public virtual String PublicRelationAlias {
            get {
                if (!String.IsNullOrEmpty(this.publicRelationAliasOverride)) {
                    return (this.parentRelated != null ? this.parentRelated.PublicRelationAlias + "_" : String.Empty) + this.publicRelationAliasOverride;
                }

                return this.publicRelationAliasSet ?? this.RelationAlias;
            }
        }

        /// <summary>
        /// The id is stored as given; Build later adds the relation postfix to it.
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> WithPublicRelationId(string publicRelationId) {
            this.publicRelationAliasOverride = publicRelationId;
            return this;
        }

        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> Label(FormattableString attributeLabel) {
            this.labelFormat = attributeLabel;
            return this;
        }

        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> LongLabel(FormattableString attributeLongLabelFormat) {
            this.longLabelFormat = attributeLongLabelFormat;
            return this;
        }

        /// <summary>
        ///     Defines a property on the contained item to provide the value (e.g. .Value in HasValue double) of the wrapping
        ///     attribute
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> WrappedValue<TProperty>(
            Expression<Func<TWrappedItem, TProperty>> sourcePropertyLambda) {

            // When CloneValueAttribute returns an object, that object becomes the value
            // definition, so the Wrapped* overrides below act on it and not on the definition that
            // GetProperty returned.
            var itemMapper = this.GetDbMapper<TWrappedItem>();
            var property = itemMapper.GetProperty(sourcePropertyLambda);
            var clonedProperty = itemMapper.CloneValueAttribute(property);
            if (clonedProperty != null) {
                property = clonedProperty;
            }

            this.valueDef = property;
            return this;
        }


        /// <summary>
        ///     Overrides the unit type of the wrapped value attribute
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> WrappedUnitType(UnitTypes unitType) {
            // WrappedValue must be called first, because valueDef is used here directly. The
            // override is also stored in a field so the attribute proxy can apply it to its
            // options.
            this.unitTypeOverride = unitType;
            this.valueDef.OverrideUnitType(unitType);
            return this;
        }


        /// <summary>
        ///     Overrides the data type of the wrapped value attribute
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> WrappedDataType(
            AttributeDataType dataType) {

            this.dataTypeOverride = dataType;
            this.valueDef.OverrideDataType(dataType);
            return this;
        }

        /// <summary>
        /// Only a value attribute definition can take the null override; any other kind of value
        /// definition raises OrmException. The setting is not stored in a field, so it exists only
        /// on valueDef.
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> WrappeAllowNullValue(bool allowNullValue) {
            if (!(this.valueDef is DbValueAttributeDefinition valueAttributeDef)) {
                throw new OrmException($"Value definition {this.valueDef} is not of type {nameof(DbValueAttributeDefinition)}");
            }
            valueAttributeDef.OverrideAllowNullValue(allowNullValue);
            return this;
        }

        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> WrappedNumericPrecision(int numberOfDigits,
            int precision) {
            // Both values are stored for the proxy's options and also pushed onto valueDef, which
            // must already be set by WrappedValue.
            this.numberOfDigitsOverride = numberOfDigits;
            this.precisionOverride = precision;
            this.valueDef.OverrideNumberOfDigits(numberOfDigits);
            this.valueDef.OverridePrecision(precision);

            return this;
        }

        /// <summary>
        ///     Sets key on value, so that the attribute of the wrapped item is linked to the property value of the wrapping item
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> ForeignKey(
            DbValueAttributeDefinition foreignKeyOnRelatedItem) {

            // The foreign key is an attribute of the wrapped item. Before each save it is filled
            // with the owner's itemKey value, and it is the left side of every join condition.
            this.foreignKey = foreignKeyOnRelatedItem;
            return this;
        }

        /// <summary>
        ///     Sets key on value, so that the attribute of the wrapped item is linked to the property value of the wrapping item
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> ForeignKey<TProperty>(
            Expression<Func<TWrappedItem, TProperty>> sourcePropertyLambda) {

            // The selected property of the wrapped item becomes the foreign key attribute; the
            // cast assumes the mapper returns a value attribute for it.
            var itemMapper = DbItemMapperFactory.Instance.Get<TWrappedItem>();
            this.foreignKey = (DbValueAttributeDefinition)(itemMapper.GetProperty(sourcePropertyLambda));
            // When the foreign key property is itself an item type, the related definition with
            // the same property name is remembered, so PreparePersistence can also set that
            // property to the owning item.
            if (typeof(DbParametricItem).IsAssignableFrom(typeof(TProperty))) {
                var propertyInfo = ReflectionHelper.GetPropertyInfo(sourcePropertyLambda);
                this.foreignKeyRel = itemMapper.RelatedItemDefinitions.FirstOrDefault(
                    def => def.PropertyInfo.Name == propertyInfo.Name);
            }

            return this;
        }


        /// <summary>
        ///     Sets a static key value, so that the attribute of the wrapped item must match this value (e.g. word Machine
        ///     vs. alternative text)
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> AddStaticValue(
            DbValueAttributeDefinition staticKeyOnRelatedItem, object value) {

            // The value's ToString() result becomes the alias postfix, so value must not be null.
            this.staticValues.Add(
                new StaticValueInfo(value, value.ToString(), staticKeyOnRelatedItem));
            return this;
        }

        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> AddStaticValue<TProperty>(
            Expression<Func<TWrappedItem, TProperty>> sourcePropertyLambda, object value) {

            // The value's ToString() result serves as the postfix here too, so value must not be
            // null.
            return AddStaticValue(sourcePropertyLambda, value, value.ToString());
        }

        /// <summary>
        ///     Sets a static key value on the wrapped item with a custom attribute id postfix
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> AddStaticValue<TProperty>(
            Expression<Func<TWrappedItem, TProperty>> sourcePropertyLambda, object value,
            string attributeIdPostfix) {

            // Static values are kept in the order they were added, and that order sets the postfix
            // order in the relation alias.
            var itemMapper = DbItemMapperFactory.Instance.Get<TWrappedItem>();
            var attribute = (DbValueAttributeDefinition)(itemMapper.GetProperty(sourcePropertyLambda));
            this.staticValues.Add(
                new StaticValueInfo(value, attributeIdPostfix, attribute));
            return this;
        }

        /// <summary>
        ///     Sets the wrapped item id. This is for easy finding of the attribute of the wrapped item's definition
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> CustomStringId(string stringIdForAttribute) {
            // If no id is set here, Build or GetAttributeDefinition fills it with the computed
            // relation alias.
            this.stringId = stringIdForAttribute;
            return this;
        }

        /// <summary>
        ///     Sets the relation alias, so that related items can be uniquely identified (also used for Sql)
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> CustomRelationAliasPostfix(
            string uniqueAliasPostFix) {

            // A custom postfix replaces the joined static value postfixes in every alias
            // derivation.
            this.relationAliasPostFix = uniqueAliasPostFix;
            return this;
        }

        /// <summary>
        ///     Sets alwaysReadOnly to true so that written values are disregarded
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> AsReadOnly() {
            this.alwaysReadOnly = true;
            return this;
        }

        /// <summary>
        ///     Sets alwaysReadOnly to the specified value
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> AsReadOnly(bool isReadOnly) {
            this.alwaysReadOnly = isReadOnly;
            return this;
        }

        /// <summary>
        ///     Calculates some supporting values like the Relation Alias
        /// </summary>
        public SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem> Build() {
            // Build needs a key on the owner and a foreign key on the wrapped item; without either
            // one it throws OrmException.
            this.AssertPrerequisite(this.itemKey != null, "No key on item defined");
            this.AssertPrerequisite(this.foreignKey != null, "No foreign key on item defined");

            // for id generation and debugging report
            if (!this.staticValues.Any()) {
                // With no static values and no custom postfix, the postfix falls back to XX;
                // without this, the Aggregate below would throw on an empty sequence.
                this.relationAliasPostFix = this.relationAliasPostFix ?? "XX";
            }

            var itemMapper = DbItemMapperFactory.Instance.Get<TWrappedItem>();
            // Example: relation name R, no custom postfix, and static postfixes A then B give
            // postfix A_B and alias R_A_B; with no static values it is R_XX.
            var relationPostFix = this.relationAliasPostFix
                                  ?? this.staticValues.Select(s => s.AttributeIdPostfix)
                                      .Aggregate((i, j) => i + "_" + j);
            var relationAlias = itemMapper.RelationName + "_" + relationPostFix;

            this.RelationAlias = relationAlias;

            // A public override gains the postfix here, e.g. X becomes X_A_B.
            if (!String.IsNullOrEmpty(this.publicRelationAliasOverride)) {
                this.publicRelationAliasOverride = this.publicRelationAliasOverride + "_" + relationPostFix;
            }

            if (String.IsNullOrEmpty(this.stringId)) {
                this.stringId = relationAlias;
            }

            // The key check runs only in debug builds. It passes when the foreign key is a key or
            // the wrapped item's mapper reports any key.
            if (GaltenixInfo.DebugBuild()) {
                if (!(this.foreignKey.IsKey || itemMapper.GetKeys().Any())) {
                    throw new OrmException("Single contained item, but foreign key is not key or related item does not have a key. CRUD will likely fail! Id: " + this.StringId + ". Foreign key: " + this.foreignKey.StringId);
                }
                // PreparePersistence reads this flag to skip its own stricter key check. The flag
                // is only ever set here, so in non-debug builds it stays false.
                this.foreignKeyIsKeyOrRelatedItemHasKey = true;
            }

            return this;
        }

        /// <summary>
        /// This repeats the alias derivation from Build and adds the parent's alias. With no custom
        /// postfix and no static values, the Aggregate throws unless Build has set the XX postfix
        /// first, so Build is expected to run before this.
        /// </summary>
        public RelatedDbAttributeDefinitionProxy GetAttributeDefinition() {
            this.AssertPrerequisite(this.itemKey != null, "No key on item defined");
            this.AssertPrerequisite(this.foreignKey != null, "No foreign key on item defined");
            this.AssertPrerequisite(this.valueDef != null, "No attribute on related item set");

            var itemMapper = DbItemMapperFactory.Instance.Get<TWrappedItem>();
            var relationPostFix = this.relationAliasPostFix
                                  ?? this.staticValues.Select(s => s.AttributeIdPostfix)
                                      .Aggregate((i, j) => i + "_" + j);
            var relationAlias = itemMapper.RelationName + "_" + relationPostFix;
            // A nested definition puts the parent's alias in front, e.g. parent P and alias R_A_B
            // give P_R_A_B, and it records the matching public alias.
            if (this.parentRelated != null) {
                this.publicRelationAliasSet = this.parentRelated.PublicRelationAlias + "_" + relationAlias;
                relationAlias = this.parentRelated.RelationAlias + "_" + relationAlias;
            }

            this.RelationAlias = relationAlias;

            if (String.IsNullOrEmpty(this.stringId)) {
                this.stringId = relationAlias;
            }

            var fromPart = itemMapper.ReadRelationName;

            var joinCondition = new StringBuilder(128);
            // The clause has the form "<read relation> <alias> ON (<fk on alias> = <owner key>".
            // The owner key is taken under the parent's alias when there is a parent, and
            // otherwise in its plain select form.
            joinCondition.AppendFormat(
                "{0} {1} ON ({2} = {3}", fromPart, relationAlias,
                this.foreignKey.GetSelectAttrib(relationAlias),
                this.parentRelated != null
                    ? this.itemKey.GetSelectAttrib(this.parentRelated.RelationAlias)
                    : this.itemKey.SelectAttrib);

            var joinParameters = new ParamDictionary();
            // Each static value adds an "AND <attribute on alias> = :<param>" term. The value is
            // passed as a bound parameter, and its name comes from ParameterUtils based on the
            // attribute's select-as name.
            foreach (var staticItem in this.staticValues) {
                var kvPair = ParameterUtils.GetSqlParameter(
                    staticItem.StaticValue, staticItem.AttributeDefinition,
                    staticItem.AttributeDefinition.GetSelectAs(relationAlias));
                joinCondition.AppendFormat(
                    " AND {0} = :{1}", staticItem.AttributeDefinition.GetSelectAttrib(relationAlias),
                    kvPair.Key);
                joinParameters.Add(kvPair.Key, kvPair.Value);
            }
            // This closing parenthesis matches the one opened in the ON clause, after all static
            // value terms are added.
            joinCondition.Append(')');

            // The proxy carries the join and its parameters. Its callback applies the stored
            // overrides to the options each time it runs, so the overrides set through the fluent
            // calls are what shape the exposed attribute.
            var res = new RelatedDbAttributeDefinitionProxy(
                this.stringId,
                this.valueDef,
                this,
                relationAlias,
                joinCondition.ToString(),
                joinParameters,
                options => {
                    // Precision, digits, unit type and data type are only replaced when an
                    // override was set; otherwise the options keep what they came with.
                    if (this.precisionOverride.HasValue) {
                        options.Precision = this.precisionOverride;
                    }

                    if (this.numberOfDigitsOverride.HasValue) {
                        options.NumberOfDigits = this.numberOfDigitsOverride;
                    }

                    if (this.unitTypeOverride.HasValue || this.dataTypeOverride.HasValue) {
                        options.AttributeType = options.AttributeType.Mutate(
                            unitType: this.unitTypeOverride, dataType: this.dataTypeOverride);
                    }

                    // The short label is always replaced, even when it is still the empty default.
                    // The long label is only replaced when it is non-empty.
                    options.LabelFormat = this.labelFormat;
                    if (!this.longLabelFormat.IsNullOrEmpty()) {
                        options.LongLabelFormat = this.longLabelFormat;
                    }

                    // The attribute is read-only when this definition was marked read-only or when
                    // the value definition itself is.
                    options.IsReadOnly = this.alwaysReadOnly || this.valueDef.IsReadOnly;
                });
            if (!String.IsNullOrEmpty(this.publicRelationAliasOverride)) {
                // The public id removes the underscores from the postfix, e.g. postfix A_B with
                // override V gives V_AB.
                var publicId = this.publicRelationAliasOverride + "_" + relationPostFix.Replace("_", String.Empty, StringComparison.Ordinal);
                res.OverridePublicId(publicId);
            }

            return res;
        }

        /// <summary>
        /// Returns a new definition and leaves this one unchanged, apart from the static value list
        /// that both share.
        /// </summary>
        public IRelatedItemDefinitionBase CloneWithParent(IRelatedItemDefinitionBase parentRelatedDefinition) {
            return new SingleInverseRelatedItemDefinition<TDbItem, TWrappedItem>(this, parentRelatedDefinition);
        }

        /// <summary>
        /// This builds the same join as GetAttributeDefinition, but from the two aliases passed in
        /// rather than from stored state, so it works for any nesting level. Example: parent alias
        /// P and relation alias R_A give the join alias P_R_A.
        /// </summary>
        public void GetFromPart(string parentRelatedAlias, string definitionRelationAlias,
            out string fromPartRes,
            out Dictionary<string, object> joinParams) {
            var relationAlias = parentRelatedAlias + "_" + definitionRelationAlias;
            var itemMapper = DbItemMapperFactory.Instance.Get<TWrappedItem>();
            var fromPart = itemMapper.ReadRelationName;

            var joinCondition = new StringBuilder(128);
            joinCondition.AppendFormat(
                "{0} {1} ON ({2} = {3}", fromPart, relationAlias,
                this.foreignKey.GetSelectAttrib(relationAlias), this.itemKey.GetSelectAttrib(parentRelatedAlias));

            var joinParameters = new ParamDictionary();
            foreach (var staticItem in this.staticValues) {
                var kvPair = ParameterUtils.GetSqlParameter(
                    staticItem.StaticValue, staticItem.AttributeDefinition,
                    staticItem.AttributeDefinition.GetSelectAs(relationAlias));
                var selectAttrib = staticItem.AttributeDefinition.GetSelectAttrib(relationAlias);
                joinCondition.AppendFormat(" AND {0} = :{1}", selectAttrib, kvPair.Key);
                joinParameters.Add(kvPair.Key, kvPair.Value);
            }
            joinCondition.Append(')');

            // Only the join clause is returned through the out parameter; the relation alias it
            // uses is not returned separately.
            fromPartRes = joinCondition.ToString();
            joinParams = joinParameters;
        }


        /// <summary>
        /// Lazily attaches a new, empty TWrappedItem to the owner the first time it is asked for,
        /// so later calls return the same instance.
        /// </summary>
        public DbParametricItem GetOrCreateRelatedObject(DbParametricItem forItem) {
            TWrappedItem attributeValue;
            if (forItem.TryGetContainedItem(this, out DbParametricItem value)) {
                attributeValue = (TWrappedItem)value;
            } else {
                attributeValue = this.CreateRelatedObject();
                forItem.AddContainedItem(this, attributeValue);
            }

            return attributeValue;
        }


        /// <summary>
        /// Unlike GetOrCreateRelatedObject, this never creates an item. It returns whatever
        /// TryGetContainedItem leaves in its out parameter.
        /// </summary>
        public DbParametricItem GetRelatedObject(DbParametricItem forItem) {
            forItem.TryGetContainedItem(this, out DbParametricItem attributeValue);

            return attributeValue;
        }

        /// <summary>
        /// This exposes an attribute of the wrapped item as one of the owner, adding this
        /// relation's join. It returns null for attributes that are already related proxies and for
        /// attributes that are not context attributes.
        /// </summary>
        public WrappedDbAttributeDefinitionProxy WrapAttributeDefinition(DbAttributeDefinition definition) {
            if (definition is RelatedDbAttributeDefinitionProxy) {
                // only handle attributes of wrapped item
                return null;
            }

            if (!(definition is IContextDbAttributeDefinition)) {
                // only handle context attributes
                return null;
            }

            var itemMapper = DbItemMapperFactory.Instance.Get<TWrappedItem>();
            var relationAlias = this.RelationAlias;
            // Without a parent, the owner key is joined on its own table alias. This uses
            // RelationAlias as set by Build or GetAttributeDefinition, so one of those must run
            // first.
            var parentRelationAlias = this.parentRelated != null
                ? this.parentRelated.RelationAlias
                : this.itemKey.TableRelationAlias;

            var fromPart = itemMapper.ReadRelationName;

            var joinCondition = new StringBuilder(128);
            joinCondition.AppendFormat(
                "{0} {1} ON ({2} = {3}", fromPart, relationAlias,
                this.foreignKey.GetSelectAttrib(relationAlias),
                this.itemKey.GetSelectAttrib(parentRelationAlias));

            var joinParameters = new ParamDictionary();
            foreach (var staticItem in this.staticValues) {
                var kvPair = ParameterUtils.GetSqlParameter(
                    staticItem.StaticValue, staticItem.AttributeDefinition,
                    staticItem.AttributeDefinition.GetSelectAs(relationAlias));
                joinCondition.AppendFormat(
                    " AND {0} = :{1}", staticItem.AttributeDefinition.GetSelectAttrib(relationAlias),
                    kvPair.Key);
                joinParameters.Add(kvPair.Key, kvPair.Value);
            }
            joinCondition.Append(')');

            var res = new WrappedDbAttributeDefinitionProxy(
                definition, this,
                joinCondition.ToString(),
                joinParameters, null,
                options => {
                    options.LabelFormat = this.labelFormat;
                    if (!this.longLabelFormat.IsNullOrEmpty()) {
                        options.LongLabelFormat = this.longLabelFormat;
                    }

                    // Read-only can only be forced on here; a false flag leaves the wrapped
                    // attribute's own setting as it is.
                    if (this.alwaysReadOnly) {
                        options.IsReadOnly = true;
                    }
                });

            return res;
        }

        /// <summary>
        /// Example: a new item whose value is empty gives false, so no insert happens. An existing
        /// item with an empty value gives true when it is modified, and PersistValue then deletes
        /// it.
        /// </summary>
        public bool IsModified(DbParametricItem wrappedItem) {
            if (wrappedItem.IsNew && this.IsEmptyValueOnItem(wrappedItem)) {
                // no CRUD for empty value on new item
                return false;
            }

            if (!wrappedItem.IsModified) {
                // or unchanged item
                return false;
            }

            return true;
        }

        /// <summary>
        /// A return of true means nothing needed writing or the write succeeded; false comes only
        /// from a failed save or delete.
        /// </summary>
        public bool PersistValue(DbParametricItem wrappedItem, DbParametricItem forItem, ISqlExecuter writeExecuter) {
            if (!this.IsModified(wrappedItem)) {
                return true;
            }

            // The static values and the foreign key must be copied into the wrapped item before
            // the custom hook and the persister see it.
            this.PreparePersistence(wrappedItem, forItem);

            var definition = (TWrappedItem)wrappedItem;

            var persister = new DbItemPersisterBase<TWrappedItem>(
                DbItemMapperFactory.Instance.Get<TWrappedItem>(), writeExecuter);
            // A derived class can take over the write entirely; returning true here skips the
            // standard save and delete.
            if (this.CustomSaveHandlingHandled(definition, (TDbItem)forItem, writeExecuter)) {
                return true;
            }

            // A non-empty value is saved. An empty value on an item that reached this point means
            // the row is removed.
            if (!this.ShouldDelete(definition)) {
                return persister.Save(definition);
            }

            if (!persister.Delete(definition)) {
                return false;
            }

            // After a delete, the owner gets a fresh empty item with its value attribute created,
            // so later reads find a contained item again instead of the deleted one.
            forItem.TryRemoveContainedItem(this);
            var newWrappedItem = this.CreateRelatedObject();
            this.valueDef.CreateAttribute(newWrappedItem); // create sub value attribute
            forItem.AddContainedItem(this, newWrappedItem);
            return true;
        }

        /// <summary>
        /// Follows the same steps as PersistValue, but awaits the custom hook, save and delete
        /// without resuming on the captured context.
        /// </summary>
        public async Task<bool> PersistValueAsync(DbParametricItem wrappedItem, DbParametricItem forItem, ISqlExecuter writeExecuter, CancellationToken cancellationToken = default)
        {
            if (!this.IsModified(wrappedItem)) {
                return true;
            }

            this.PreparePersistence(wrappedItem, forItem);

            var definition = (TWrappedItem)wrappedItem;

            var persister = new DbItemPersisterBase<TWrappedItem>(
                DbItemMapperFactory.Instance.Get<TWrappedItem>(), writeExecuter);
            if (await this.CustomSaveHandlingHandledAsync(definition, (TDbItem)forItem, writeExecuter, cancellationToken).ConfigureAwait(continueOnCapturedContext:false))
            {
                return true;
            }

            if (!this.ShouldDelete(definition))
            {
                return await persister.SaveAsync(definition, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            }

            if (!await persister.DeleteAsync(definition, cancellationToken).ConfigureAwait(continueOnCapturedContext: false))
            {
                return false;
            }

            forItem.TryRemoveContainedItem(this);
            var newWrappedItem = this.CreateRelatedObject();
            this.valueDef.CreateAttribute(newWrappedItem); // create sub value attribute
            forItem.AddContainedItem(this, newWrappedItem);
            return true;
        }

        public bool IsSinglePropertyFor(object staticValue) {
            // Example: with no static values any argument gives true; with a single static value
            // 3, an argument of 3 gives true; with two static values the result is always false.
            return this.staticValues.Count == 0 ||
                   this.staticValues.Count == 1 && this.staticValues.First().StaticValue.Equals(staticValue);
        }


        /// <summary>
        ///     Provides extension point for extended persistence handling based on system context in derived classes
        /// </summary>
        protected virtual bool CustomSaveHandlingHandled(TWrappedItem wrappedItem, TDbItem forItem, ISqlExecuter executer) {
            // The base version never handles the write, so the standard save and delete path runs.
            return false;
        }

        /// <summary>
        ///     Provides extension point for extended persistence handling based on system context in derived classes
        /// </summary>
        protected virtual Task<bool> CustomSaveHandlingHandledAsync(TWrappedItem wrappedItem, TDbItem forItem, ISqlExecuter executer, CancellationToken cancellationToken)
        {
            // Asynchronous form of the hook; the base version always gives false.
            return Task.FromResult(false);
        }

        protected bool ShouldDelete(TWrappedItem wrappedItem) {
            // Deletion is decided only by whether the value attribute is empty on the wrapped
            // item.
            return this.IsEmptyValueOnItem(wrappedItem);
        }

        protected IDbItemMapper<TOther> GetDbMapper<TOther>() where TOther : DbParametricItem {
            return DbItemMapperFactory.Instance.Get<TOther>();
        }

        /// <summary>
        /// Writes each static value and the owner's itemKey value into the matching attributes of
        /// the wrapped item, so the saved row matches the join conditions used for reading.
        /// </summary>
        private void PreparePersistence(DbParametricItem wrappedItem, DbParametricItem forItem) {
            foreach (var staticItem in this.staticValues) {
                staticItem.AttributeDefinition.LoadPersistedValue(staticItem.StaticValue, wrappedItem);
            }

            this.foreignKey.LoadPersistedValue(forItem.GetValue(this.itemKey), wrappedItem);

            // In debug builds this throws when the foreign key, or the wrapped item's attribute
            // with the same string id, is not a key, unless Build's check has already passed.
            if (GaltenixInfo.DebugBuild()) {
                var wrappedKeyDefinition = wrappedItem.Attributes
                    .FirstOrDefault(d => d.Definition.StringId == this.foreignKey.StringId)?.Definition;
                if (!this.foreignKey.IsKey || wrappedKeyDefinition != null && !wrappedKeyDefinition.IsKey()) {
                    if (!this.foreignKeyIsKeyOrRelatedItemHasKey) {
                        throw new OrmException(String.Format(
                            "Single contained item, but wrappeditem foreign key is not key. CRUD will likely fail! Definition on wrappedItem: '{0}', is key? {1}. InverseRelatedDef '{2}', is key? {3}.",
                            wrappedKeyDefinition?.StringId,
                            wrappedKeyDefinition?.IsKey(),
                            this.foreignKey.StringId,
                            this.foreignKey.IsKey));
                    }
                }
            }

            // Runs only when ForeignKey selected an item-typed property; it sets that property on
            // the wrapped item to the owning item.
            this.foreignKeyRel?.PropertyInfo.SetValue(wrappedItem, forItem);
        }

        private TWrappedItem CreateRelatedObject() {
            return new TWrappedItem();
        }

        /// <summary>
        /// The value definition must be set, because the wrapped item's attribute for it is read
        /// directly.
        /// </summary>
        private bool IsEmptyValueOnItem(IParametricItem item) {
            var attribute = item.GetAttribute(this.valueDef);
            return attribute.IsEmpty;
        }

        private void AssertPrerequisite(bool condition, string message) {
            if (!condition) {
                throw new OrmException(message);
            }
        }

        /// <summary>
        /// Holds one fixed join value: the attribute it applies to, the value, and the postfix that
        /// goes into the relation alias.
        /// </summary>
        private sealed class StaticValueInfo {
            public StaticValueInfo(object staticValue, string attributeIdPostfix,
                DbValueAttributeDefinition attributeDefinition) {
                this.AttributeDefinition = attributeDefinition;
                this.StaticValue = staticValue;
                this.AttributeIdPostfix = attributeIdPostfix;
            }

            public String AttributeIdPostfix { get; }

            public object StaticValue { get; }

            public DbValueAttributeDefinition AttributeDefinition { get; }
        }

        /// <summary>
        /// This list is filled by AddStaticValue and read by every join builder and by
        /// PreparePersistence; clones share it.
        /// </summary>
        private readonly List<StaticValueInfo> staticValues;
        private readonly DbValueAttributeDefinition itemKey;
        /// <summary>
        /// Both labels start as the language's empty value. The short label is always passed to the
        /// options, and the long label only when it is non-empty.
        /// </summary>
        private FormattableString labelFormat = Language.Empty;
        private FormattableString longLabelFormat = Language.Empty;
        /// <summary>
        /// Null for a top-level definition. It is set only by the clone constructor, and it changes
        /// alias prefixes and key wrapping throughout.
        /// </summary>
        private readonly IRelatedItemDefinitionBase parentRelated;
        private string publicRelationAliasOverride;
        private DbValueAttributeDefinition foreignKey;
        private IRelatedItemDefinition foreignKeyRel;
        /// <summary>
        /// The attribute of the wrapped item that supplies the exposed value. It decides emptiness
        /// and therefore whether a write is a save or a delete.
        /// </summary>
        private DbAttributeDefinition valueDef;
        private UnitTypes? unitTypeOverride;
        private AttributeDataType? dataTypeOverride;
        private int? numberOfDigitsOverride;
        private int? precisionOverride;
        private String stringId;
        private string relationAliasPostFix;
        private bool alwaysReadOnly;
        private string publicRelationAliasSet;

        /// <summary>
        /// Set by Build in debug builds once the key check passes, and read by PreparePersistence
        /// to skip its own key check.
        /// </summary>
        private bool foreignKeyIsKeyOrRelatedItemHasKey;
    }
}
