/*
 * Models a space boundary relationship as typed properties over a generic attribute store. Two
 * enumerated flags live in the attribute collection, and three object references are held in
 * private fields that are resolved through ObjectStore on each read. LoadValues fills those fields
 * from a data row as Unknown key wrappers. The getters call EnsureLoaded before checking the
 * fields, so a reference becomes an object only when it is asked for. Setters write through
 * ObjectStore first and then update the local field.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRelSpaceBoundary : IfcRelConnects
    {
        /// <summary>
        /// Typed as IInstance so it can hold either an Unknown key from LoadValues or the select
        /// value passed to the setter; the getter resolves both with the non-generic
        /// ObjectStore.Get.
        /// </summary>
        private IInstance refRelatingSpace;
        private Unknown refRelatedBuildingElement;
        private Unknown refConnectionGeometry;

        public IfcPhysicalOrVirtualEnum PhysicalOrVirtualBoundary
        {
           get 
           {
               // Accepts either a stored name string or an enum value. A string must match a
               // member name exactly, because Enum.IsDefined is case-sensitive. For example,
               // "physical" in lower case fails the check, is not an enum, and falls through to
               // PHYSICAL, as do null and empty values.
               object aEnum = this.Attributes["PhysicalOrVirtualBoundary"];
               if (aEnum is string && !String.IsNullOrEmpty((string)aEnum) && Enum.IsDefined(typeof(IfcPhysicalOrVirtualEnum), aEnum))
               {
                   return (IfcPhysicalOrVirtualEnum)Enum.Parse(typeof(IfcPhysicalOrVirtualEnum), (string)aEnum);
               }
               else if (aEnum is IfcPhysicalOrVirtualEnum)
                   return (IfcPhysicalOrVirtualEnum)aEnum;
               else
                   return IfcPhysicalOrVirtualEnum.PHYSICAL;
           }
           set
           {
            this.SetAttribute<IfcPhysicalOrVirtualEnum>("PhysicalOrVirtualBoundary", value);
           }
        }
        public IfcInternalOrExternalEnum InternalOrExternalBoundary
        {
           get 
           {
               object aEnum = this.Attributes["InternalOrExternalBoundary"];
               // Decodes the same way as PhysicalOrVirtualBoundary, but anything unrecognised,
               // including an absent value, reads as EXTERNAL.
               if (aEnum is string && !String.IsNullOrEmpty((string)aEnum) && Enum.IsDefined(typeof(IfcInternalOrExternalEnum), aEnum))
               {
                   return (IfcInternalOrExternalEnum)Enum.Parse(typeof(IfcInternalOrExternalEnum), (string)aEnum);
               }
               else if (aEnum is IfcInternalOrExternalEnum)
                   return (IfcInternalOrExternalEnum)aEnum;
               else
                   return IfcInternalOrExternalEnum.EXTERNAL;
           }
           set
           {
            this.SetAttribute<IfcInternalOrExternalEnum>("InternalOrExternalBoundary", value);
           }
        }
        public IfcSpaceBoundarySelect RelatingSpace
        {
            get
            {
                EnsureLoaded();
                if (refRelatingSpace == null)
                {
                    return null;
                }
                return (IfcSpaceBoundarySelect)ObjectStore.Get(refRelatingSpace);
            }
            set
            {
                // Because of the explicit cast, any non-null value must derive from Instance, or
                // an InvalidCastException is thrown before anything is stored. The field then
                // keeps the value itself rather than a key.
                ObjectStore.SetInstanceAttribute(this, "RelatingSpace", (Instance)value);
                this.refRelatingSpace = value;
            }
        }
        public Ifc.Base.IfcClasses.IfcElement RelatedBuildingElement
        {
            get
            {
                EnsureLoaded();
                if (refRelatedBuildingElement == null)
                {
                    return null;
                }
                return ObjectStore.Get<Ifc.Base.IfcClasses.IfcElement>(refRelatedBuildingElement);
            }
            set
            {
                // The store returns a key for the assigned element, and only that key, wrapped in
                // Unknown, is kept, so each later read looks the element up again.
                long key = ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcElement>(this, "RelatedBuildingElement", value);
                refRelatedBuildingElement = new Unknown(key);
            }
        }
        public Ifc.Base.IfcClasses.IfcConnectionGeometry ConnectionGeometry
        {
            get
            {
                EnsureLoaded();
                if (refConnectionGeometry == null)
                {
                    return null;
                }
                return ObjectStore.Get<Ifc.Base.IfcClasses.IfcConnectionGeometry>(refConnectionGeometry);
            }
            set
            {
                long key = ObjectStore.SetInstanceAttribute<Ifc.Base.IfcClasses.IfcConnectionGeometry>(this, "ConnectionGeometry", value);
                refConnectionGeometry = new Unknown(key);
            }
        }

        #region Load functions

        protected override void LoadValues(System.Data.DataRow row)
        {
            base.LoadValues(row);
            System.Data.DataColumnCollection columns = row.Table.Columns;
            if (columns.Contains("RelatingSpace"))
            {
                // Field<long?> yields null for DBNull, so a null column leaves the field
                // untouched, as does a missing column. The column must hold 64-bit integers for
                // the unboxing to succeed. A value of 42 becomes new Unknown(42), which is
                // resolved only when RelatingSpace is read.
                long? value = row.Field<long?>("RelatingSpace");
                if (value.HasValue)
                    refRelatingSpace = new Unknown(value.Value);
            }
            if (columns.Contains("RelatedBuildingElement"))
            {
                long? value = row.Field<long?>("RelatedBuildingElement");
                if (value.HasValue)
                    refRelatedBuildingElement = new Unknown(value.Value);
            }
            if (columns.Contains("ConnectionGeometry"))
            {
                long? value = row.Field<long?>("ConnectionGeometry");
                if (value.HasValue)
                    refConnectionGeometry = new Unknown(value.Value);
            }
        }

        #endregion
    }
}
