using System;

namespace Ifc.Base.IfcClasses
{
    using System.Data;

    /// <summary>
    /// <para>Information that has been changed and can be related to a particular change action for maintaining a history of changes.</para>
    /// </summary>
    public class IfcOwnerHistory : Instance
    {
        /// <summary>
        /// <para>State of information.</para>
        /// </summary>
        public IfcStateEnum? State
        {
            get
            {
                var val = this.Attributes["State"];
                // Only an exact, case-sensitive member name is parsed. Any other string yields
                // null instead of throwing.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcStateEnum), val))
                    return (IfcStateEnum)Enum.Parse(typeof(IfcStateEnum), (string)val);
                if (val is IfcStateEnum)
                    return (IfcStateEnum)val;
                // Null covers an absent attribute, an empty string and an unknown name alike.
                return null;
            }
            set
            {
                this.SetAttribute<IfcStateEnum?>("State", value);
            }
        }

        /// <summary>
        /// <para>Mandatory value set after information was changed, could be different to value of internal attribute <em>LastModifiedDate</em>. Options: ADDED, DELETED, MODIFIED, NOCHANGE.</para>
        /// </summary>
        public IfcChangeActionEnum? ChangeAction
        {
            get
            {
                var val = this.Attributes["ChangeAction"];
                // The same parsing rule as State applies. Strings are matched against enum names
                // only, never numeric text.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcChangeActionEnum), val))
                    return (IfcChangeActionEnum)Enum.Parse(typeof(IfcChangeActionEnum), (string)val);
                if (val is IfcChangeActionEnum)
                    return (IfcChangeActionEnum)val;
                // Returns null even though the description calls this value mandatory. Callers
                // must handle the unset case.
                return null;
            }
            set
            {
                this.SetAttribute<IfcChangeActionEnum?>("ChangeAction", value);
            }
        }

        /// <summary>
        /// <para>Date, at which information has been last changed, value could be set by an application software, if information has been modified. Stored in POSIX time format.</para>
        /// </summary>
        public IfcTimeStamp LastModifiedDate
        {
            get
            {
                // The stored value must be a boxed int or null. Unboxing any other numeric type,
                // such as a long, throws InvalidCastException. The int range caps seconds at
                // 2147483647. For example, 1000000000 fits, but any larger time in seconds past
                // 2147483647 cannot be held.
                return (IfcTimeStamp)(int?)this.Attributes["LastModifiedDate"];
            }
            set
            {
                // Written as int?, so whatever IfcTimeStamp converts to must fit in 32 bits.
                this.SetAttribute<int?>("LastModifiedDate", (int?)value);
            }
        }

        /// <summary>
        /// <para>Date, at which information was created or became valid.</para>
        /// </summary>
        public IfcTimeStamp CreationDate
        {
            get
            {
                // The same boxed-int rule as LastModifiedDate applies here.
                return (IfcTimeStamp)(int?)this.Attributes["CreationDate"];
            }
            set
            {
                this.SetAttribute<int?>("CreationDate", (int?)value);
            }
        }

        private IfcPersonAndOrganization refOwningUser = null;
        /// <summary>
        /// <para>User, who is responsible for the information and created the data.</para>
        /// </summary>
        public IfcPersonAndOrganization OwningUser
        {
            get
            {
                // Forces the row load so that the reference field reflects the stored row before
                // the null test.
                this.EnsureLoaded();
                if (this.refOwningUser == null) return null;
                return ObjectStore.Get<IfcPersonAndOrganization> (this.refOwningUser);
            }

            set
            {
                // The store is updated before the cached field, so a failed write does not change
                // what the getter returns.
                ObjectStore.SetInstanceAttribute<IfcPersonAndOrganization>(this, "OwningUser", value);
                this.refOwningUser = value;
            }
        }

        private IfcApplication refOwningApplication = null;
        /// <summary>
        /// <para>Software application used to create the data.</para>
        /// </summary>
        public IfcApplication OwningApplication
        {
            get
            {
                this.EnsureLoaded();
                if (this.refOwningApplication == null) return null;
                return ObjectStore.Get<IfcApplication> (this.refOwningApplication);
            }

            set
            {
                ObjectStore.SetInstanceAttribute<IfcApplication>(this, "OwningApplication", value);
                this.refOwningApplication = value;
            }
        }

        private IfcPersonAndOrganization refLastModifyingUser = null;
        /// <summary>
        /// <para>User, who last modified the information either manually by a user or by a software application.</para>
        /// </summary>
        public IfcPersonAndOrganization LastModifyingUser
        {
            get
            {
                this.EnsureLoaded();
                if (this.refLastModifyingUser == null) return null;
                return ObjectStore.Get<IfcPersonAndOrganization> (this.refLastModifyingUser);
            }

            set
            {
                ObjectStore.SetInstanceAttribute<IfcPersonAndOrganization>(this, "LastModifyingUser", value);
                this.refLastModifyingUser = value;
            }
        }

        private IfcApplication refLastModifyingApplication = null;
        /// <summary>
        /// <para>Software application used to modify information, if value is given, should be set/overwritten by the corresponding attribute of any application that modifies the information.</para>
        /// </summary>
        public IfcApplication LastModifyingApplication
        {
            get
            {
                this.EnsureLoaded();
                if (this.refLastModifyingApplication == null) return null;
                return ObjectStore.Get<IfcApplication> (this.refLastModifyingApplication);
            }

            set
            {
                ObjectStore.SetInstanceAttribute<IfcApplication>(this, "LastModifyingApplication", value);
                this.refLastModifyingApplication = value;
            }
        }

        /// <summary>
        /// Only the four reference columns are read here. The enum, timestamp and other scalar
        /// attributes are read through Attributes on each access.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            DataColumnCollection cols = row.Table.Columns;

            long? refValue;

            // Reset per column, so an absent column cannot inherit the id read for the previous
            // one.
            refValue = null;
            if (cols.Contains("OwningUser"))
            {
                refValue = row.Field<long?>("OwningUser");
            }
            if (refValue.HasValue)
            {
                // Resolved to a typed instance at load time, unlike the Unknown-wrapped references
                // that defer the type until they are read.
                this.refOwningUser = ObjectStore.Get<IfcPersonAndOrganization>(refValue.Value);
            }

            refValue = null;
            if (cols.Contains("OwningApplication"))
            {
                refValue = row.Field<long?>("OwningApplication");
            }
            if (refValue.HasValue)
            {
                this.refOwningApplication = ObjectStore.Get<IfcApplication>(refValue.Value);
            }

            refValue = null;
            if (cols.Contains("LastModifyingUser"))
            {
                refValue = row.Field<long?>("LastModifyingUser");
            }
            if (refValue.HasValue)
            {
                this.refLastModifyingUser = ObjectStore.Get<IfcPersonAndOrganization>(refValue.Value);
            }

            refValue = null;
            if (cols.Contains("LastModifyingApplication"))
            {
                refValue = row.Field<long?>("LastModifyingApplication");
            }
            if (refValue.HasValue)
            {
                this.refLastModifyingApplication = ObjectStore.Get<IfcApplication>(refValue.Value);
            }
        }
    }
}
