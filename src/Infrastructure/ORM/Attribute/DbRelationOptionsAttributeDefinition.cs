/*
 * An attribute definition for a foreign-key relation whose value must be one of a list of related
 * items. Setting Options also rebuilds ValueChoices. OptionsFunc can compute that list from a set
 * of source items, and RefreshValueOptions calls it and stores the result through the same setter.
 * CanAssignData then checks a candidate value against Options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Infrastructure.ORM.Relations;
using Languages;

namespace Infrastructure.ORM.Attribute
{
    public class DbRelationOptionsAttributeDefinition<TDbItemSource, TDbItem> : DbRelationAttributeDefinition<TDbItem>
        , IRefreshValueOptions
        where TDbItemSource : DbParametricItem
        where TDbItem : DbParametricItem
    {
        private IList<TDbItem> options;

        public DbRelationOptionsAttributeDefinition(IRelatedItemDefinition relation) : this(relation, Language.Empty, Language.Empty)
        {
        }

        public DbRelationOptionsAttributeDefinition(IRelatedItemDefinition relation, System.FormattableString labelFormat, System.FormattableString attributeGroupFormat) 
            : base(relation, labelFormat, attributeGroupFormat)
        {
            // The storage type follows the relation's first foreign key and falls back to Long
            // when there is no foreign key or its type is unknown.
            var idAttribute = relation.ForeignKeyDefinitions.FirstOrDefault();
            var storageType = idAttribute?.AttributeType?.StorageType ?? AttributeStorageType.Long;
            AttributeType = new AttributeType(storageType, AttributeDataType.ForeignKeyId);
        }

        public IList<TDbItem> Options
        {
            get { return this.options; }
            set
            {
                this.options = value;

                // ValueChoices gets a new list of objects; a null Options gives an empty list.
                var values = this.options == null ? new List<object>() : this.options.Cast<object>().ToList();

                // With the empty choice enabled, string.Empty goes first unless null or an empty
                // string is already present, so options [A, B] become choices ["", A, B].
                if (this.IncludeEmptyValueChoice)
                {
                    if (!values.Contains(null) && !values.Contains(string.Empty))
                    {
                        values.Insert(0, string.Empty);
                    }
                }
                this.ValueChoices = values;
            }
        }

        public Func<IEnumerable<TDbItemSource>, IList<TDbItem>> OptionsFunc { get; set; }

        public void RefreshValueOptions(IEnumerable<IParametricItem> forItems)
        {
            // Without OptionsFunc the call leaves Options unchanged.
            if (this.OptionsFunc != null)
            {
                // Function needs list of DbTable items to build path
                this.Options = this.OptionsFunc(forItems.Cast<TDbItemSource>().CopyList());
            }
        }

        public override bool CanAssignData(object valueToAssign, out string errorMessage)
        {
            if (valueToAssign != null && !(valueToAssign is TDbItem))
            {
                errorMessage = string.Format("Can not assign {0} to options of {1}", valueToAssign.GetType(), typeof(TDbItem));
                return false;
            }

            // A null value passes only when Options itself contains null; the empty string added
            // to ValueChoices does not count here. Options must be set for this check and the next
            // one.
            if (valueToAssign == null && !this.Options.Contains((TDbItem)valueToAssign))
            {
                errorMessage = "Empty value is not a valid option. Choose one of: '" + string.Join("', '", this.Options) + "'";
                return false;
            }

            if (valueToAssign != null)
            {
                if (!this.Options.Contains((TDbItem)valueToAssign))
                {
                    errorMessage = string.Format("'{0}' is not a valid option. Choose one of: '{1}'", valueToAssign, string.Join("', '", this.Options));
                    return false;
                }
            }

            errorMessage = string.Empty;
            return true;
        }
    }
}
