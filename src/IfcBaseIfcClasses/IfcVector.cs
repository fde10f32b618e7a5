namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using System.Data.SqlTypes;
    using System.Linq;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcVector.
    /// </summary>
    public class IfcVector : 
        IfcGeometricRepresentationItem, 
        IfcHatchLineDistanceSelect, 
        ISelectBoth, 
        IfcVectorOrDirection, 
        ISelectClass, 
        IInstance
    {
        #region Fields / Attributes

        /// <summary>
        /// Holds the resolved direction instance once LoadValues has run or the setter has been
        /// called; null means no reference is stored.
        /// </summary>
        private IfcDirection refOrientation = null;

        #endregion

        #region Properties / Inverses

        /// <summary>
        /// Orientation of the vector.
        /// </summary>
        public IfcDirection Orientation {
            
            get
            {
                
                // The reference field is only filled by LoadValues, so the row must be loaded
                // before the null check can be trusted.
                EnsureLoaded();
                if (this.refOrientation == null) 
                    return null;

                // Resolves through the object store rather than returning the field directly, so
                // callers get the instance the store holds.
                return ObjectStore.Get<IfcDirection>(this.refOrientation);
                
            }
            
            set
            {

                // The store is updated before the local field, so a failing store write leaves the
                // cached reference unchanged.
                ObjectStore.SetInstanceAttribute(this, "Orientation", value);
                this.refOrientation = value;

            }
            
        }

        /// <summary>
        /// Length of the vector expressed by the given length unit. Has to be greater than or equal to zero.
        /// </summary>
        public IfcLengthMeasure Magnitude {
            
            get
            {

                // Reads straight from the attribute table with no EnsureLoaded call; the value
                // goes through a nullable double before it becomes a length measure.
                return (IfcLengthMeasure)(Nullable<double>)this.Attributes["Magnitude"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("Magnitude", (Nullable<double>)value);
                
            }
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the attribute values of the instance, if not already loaded.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;

            // Older or partial tables may lack the column; the reference then stays null and the
            // getter returns null.
            if (columns.Contains("Orientation"))
            {
                long? value = row.Field<long?>("Orientation");
                if (value.HasValue) this.refOrientation = ObjectStore.Get<IfcDirection>((long)value, false, null);
            }
        }

        #endregion

    }

    #endregion
}
