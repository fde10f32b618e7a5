using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Holds the values for complex properties. A complex property is an aggregation of any properties.
    /// Remarks
    /// Attributes:
    /// KEY [1:1] Name : A identifier of the properity.
    /// [0:1] Description : A more detailed description of that particular property.
    ///  
    /// A property set may each hold complex properties. Complex properties are aggregation of individual properties or evaluated properties.
    /// </summary>
    public class IfcComplexProperty : IfcProperty
    {
        /// <summary>
        /// A handle to the sub-property set, resolved through the store.
        /// </summary>
        private Aggregate<IfcProperty> aggHasProperties;
        /// <summary>
        ///  >> IfcProperty.Name
        ///  >> IfcProperty.Description
        ///  >> UsageName
        ///  >> HasProperties
        /// </summary>
        public IfcIdentifier UsageName
        {
            get { return (IfcIdentifier)((string)Attributes["UsageName"]); }
            set { SetAttribute("UsageName", (string)value); }
        }

        /// <summary>[0:1] HasProperties : The collection of sub properties.
        /// </summary>
        /// <value>Attribute Type: SET [0:?] OF IfcProperty</value>
        public Aggregate<IfcProperty> HasProperties
        {
            get
            {
                // Loads before reading, so a handle that is stored but not yet loaded is still
                // seen.
                EnsureLoaded();
                if (aggHasProperties == null) return null;
                return ObjectStore.Get<Aggregate<IfcProperty>>(aggHasProperties);
            }
            set
            {
                // The store is written before the field, so a failed write leaves the cached
                // handle unchanged.
                ObjectStore.SetAggregateAttribute<IfcProperty>(this,"HasProperties",value);
                aggHasProperties = value;
            }
        }

        /// <summary>
        /// Reads the sub-property id from the row after the base class has read its columns.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols=row.Table.Columns;
            long? HasProperties_val=null;
            // Tolerates tables without this column.
            if(cols.Contains("HasProperties")){
                HasProperties_val=row.Field<long?>("HasProperties");
            }
            if(HasProperties_val.HasValue){
                aggHasProperties=ObjectStore.Get<Aggregate<IfcProperty>>(HasProperties_val.Value);
            }
        }
    }

}
