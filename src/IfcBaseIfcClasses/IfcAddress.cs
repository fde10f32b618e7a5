/*
 * Base for addresses that keeps three descriptive attributes in the shared Attributes store. The
 * OfPerson and OfOrganization inverse aggregates are loaded as ids from a DataRow and resolved
 * through ObjectStore when read. Being abstract, it is used only through subclasses.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public abstract class IfcAddress : Instance, IfcObjectReferenceSelect
    {
        // Inverse instances
        private Aggregate<IfcPerson> invAggOfPerson;

        /// <summary>
        /// Like invAggOfPerson, only LoadValues assigns this field, and there is no setter. A row
        /// lacking the column or holding DBNull leaves the property returning null.
        /// </summary>
        private Aggregate<IfcOrganization> invAggOfOrganization;

        public System.Nullable<IfcAddressTypeEnum> Purpose
        {
            get
            {
                object obj = Attributes["Purpose"];
                // Enum.IsDefined is checked before Enum.Parse, so Parse never sees an unknown name
                // and cannot throw here. Any other stored value yields null.
                if (obj is string && !String.IsNullOrEmpty((string)obj) && Enum.IsDefined(typeof(IfcAddressTypeEnum), obj))
                    return ((IfcAddressTypeEnum)(Enum.Parse(typeof(IfcAddressTypeEnum), (string)obj)));
                else if (obj is IfcAddressTypeEnum)
                    return ((IfcAddressTypeEnum)(obj));
                else
                    return null;
            }
            set
            {
                SetAttribute("Purpose", value);
            }
        }

        public IfcText Description
        {
            get
            {
                return ((IfcText)(string)Attributes["Description"]);
            }
            set
            {
                SetAttribute("Description", (string)value);
            }
        }

        public IfcLabel UserDefinedPurpose
        {
            get
            {
                return ((IfcLabel)(string)Attributes["UserDefinedPurpose"]);
            }
            set
            {
                SetAttribute("UserDefinedPurpose", (string)value);
            }
        }

        public Aggregate<IfcPerson> OfPerson
        {
            get
            {
                // EnsureLoaded is called before the field is tested. The field holds only what
                // LoadValues assigned, so null means no id was found for this column.
                EnsureLoaded();
                if (invAggOfPerson == null)
                    return null;
                return (ObjectStore.Get<Aggregate<IfcPerson>>(invAggOfPerson));
            }
        }

        public Aggregate<IfcOrganization> OfOrganization
        {
            get
            {
                EnsureLoaded();
                if (invAggOfOrganization == null)
                    return null;
                return (ObjectStore.Get<Aggregate<IfcOrganization>>(invAggOfOrganization));
            }
        }

        protected override void LoadValues(DataRow row)
        {
            DataColumnCollection cols = row.Table.Columns;
            #region Inverse Attributes
            System.Nullable<long> refId;
            refId = default(System.Nullable<long>);
            if (cols.Contains("OfPerson"))
                refId = row.Field<System.Nullable<long>>("OfPerson");
            if (refId.HasValue)
            {
                this.invAggOfPerson = ObjectStore.Get<Aggregate<IfcPerson>>(refId.Value, false);
            }
            // refId is reset here. Without the reset, an OfPerson id would be reused for
            // OfOrganization whenever the OfOrganization column is missing.
            refId = default(System.Nullable<long>);
            if (cols.Contains("OfOrganization"))
                refId = row.Field<System.Nullable<long>>("OfOrganization");
            if (refId.HasValue)
            {
                this.invAggOfOrganization = ObjectStore.Get<Aggregate<IfcOrganization>>(refId.Value, false);
            }
            #endregion
        }

    }
}
