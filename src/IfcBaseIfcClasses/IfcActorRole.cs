/*
 * Holds an actor role's enum, user-defined label and description in the shared Attributes store.
 * It also has one inverse aggregate of external references, whose id is read from a DataRow and
 * resolved through ObjectStore on each access.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcActorRole : Instance, IfcResourceObjectSelect
    {
        // Inverse instances
        private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReference;

        /// <summary>
        /// Role is non-nullable, so an unset, empty or unrecognised stored value reads as
        /// ARCHITECT. As a result, a missing role and an explicit ARCHITECT read the same.
        /// </summary>
        public IfcRoleEnum Role
        {
            get
            {
                object obj = Attributes["Role"];
                if (obj is string && !String.IsNullOrEmpty((string)obj) && Enum.IsDefined(typeof(IfcRoleEnum), obj))
                    return ((IfcRoleEnum)(Enum.Parse(typeof(IfcRoleEnum), (string)obj)));
                else if (obj is IfcRoleEnum)
                    return ((IfcRoleEnum)(obj));
                else
                    return IfcRoleEnum.ARCHITECT;
            }
            set
            {
                SetAttribute("Role", value);
            }
        }

        public IfcLabel UserDefinedRole
        {
            get
            {
                return ((IfcLabel)(string)Attributes["UserDefinedRole"]);
            }
            set
            {
                SetAttribute("UserDefinedRole", (string)value);
            }
        }

        public IfcText Description
        {
            get
            {
                // A null entry comes back as an IfcText wrapping null. IfcText is a struct and
                // cannot itself be null.
                return ((IfcText)(string)Attributes["Description"]);
            }
            set
            {
                SetAttribute("Description", (string)value);
            }
        }

        public Aggregate<IfcExternalReferenceRelationship> HasExternalReference
        {
            get
            {
                EnsureLoaded();
                if (invAggHasExternalReference == null)
                    return null;
                return (ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReference));
            }
        }

        protected override void LoadValues(DataRow row)
        {
            // Only the HasExternalReference column is read here. The other three properties read
            // Attributes rather than fields set by this method.
            DataColumnCollection cols = row.Table.Columns;
            #region Inverse Attributes
            System.Nullable<long> refId;
            refId = default(System.Nullable<long>);
            if (cols.Contains("HasExternalReference"))
                refId = row.Field<System.Nullable<long>>("HasExternalReference");
            if (refId.HasValue)
            {
                this.invAggHasExternalReference = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(refId.Value, false);
            }
            #endregion
        }

    }
}
