namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcExtendedProperties
    /// </summary>
    /// <remarks>
    ///  Grouping mechanics for the definition of specific set of properties as they often appear in implementations by enhancing  the second level properties in groups that are used in multiple instances of entities. The properties defined  within the extended properties are thought to be used within a specific context  - identified by the name of that extended properties.  NOTE The use of individual properties requires multiple references to the IfcExtendedProperties, as the entity to  define properties is strictly one to one.
    /// </remarks>
    public abstract partial class IfcExtendedProperties : IfcPropertyAbstraction
    {

        /// <summary>
        /// Holds the handle of the loaded Properties aggregate. It stays null until LoadValues
        /// finds a non-null column value or the setter runs.
        /// </summary>
        private Aggregate<IfcProperty> aggProperties = null;

        /// <summary>
        /// Instance attribute getter/setter IfcExtendedProperties.Name : IfcIdentifier. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: Designation of the specific set of extend properties.
        /// </summary>
        public IfcIdentifier Name
        {
            get
            {
                return (IfcIdentifier)(string)Attributes["Name"];
            }

            set
            {
                this.SetAttribute<string>("Name", (string)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcExtendedProperties.Description : IfcText. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Description of the specific set of extend properties.
        /// </summary>
        public IfcText Description
        {
            get
            {
                return (IfcText)(string)Attributes["Description"];
            }

            set
            {
                this.SetAttribute<string>("Description", (string)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcExtendedProperties.Properties : Aggregate of IfcProperty. This instance attribute is mandatory (1..unlimited) set.
        /// 
        /// IAI Description: Set of individual properties specified in the extended properties specification.
        /// </summary>
        public Aggregate<IfcProperty> Properties
        {
            // EnsureLoaded must run before the null check, because aggProperties is only filled by
            // LoadValues.
            get
            {
                EnsureLoaded();
                // A null result means the row had no Properties column or a null value in it, even
                // though the attribute is declared mandatory.
                if (aggProperties == null) return null;
                else return ObjectStore.Get<Aggregate<IfcProperty>>(aggProperties);
            }
            // The store is written first and the cached handle is updated after, so a throwing
            // store call leaves the old handle in place.
            set
            {
                ObjectStore.SetAggregateAttribute<IfcProperty>(this, "Properties", value);
                aggProperties = value;
            }
        }

        /// <summary>
        /// Runs the base class first so inherited columns are read before this class's own.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            // Older or partial tables may lack the column, so its presence is checked before
            // Field<long?> is read.
            long? attr_aggProperties = null;
            if (cols.Contains("Properties") == true)
            {
                attr_aggProperties = row.Field<long?>("Properties");
            }

            // The stored value is an id of the aggregate row. It is resolved into a handle here,
            // and the items are only fetched when Properties is read.
            if (attr_aggProperties != null) aggProperties = ObjectStore.Get<Aggregate<IfcProperty>>((long)attr_aggProperties, false, null);
        }

        protected IfcExtendedProperties()
            : base()
        {
        }
    }
}
