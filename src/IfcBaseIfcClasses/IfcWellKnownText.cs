namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using System.Data.SqlTypes;
    using System.Linq;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcWellKnownText.
    /// </summary>
    public class IfcWellKnownText : Instance
    {
        #region Fields / Attributes

        /// <summary>
        /// Holds only the row id of the reference system. The concrete subtype is resolved when the
        /// property is read.
        /// </summary>
        private Unknown refCoordinateReferenceSystem = null;

        #endregion

        #region Properties / Inverses

        /// <summary>
        /// ISO Well Known Text expression of a geometry.
        /// </summary>
        public IfcWellKnownTextLiteral WellKnownText {
            get {
                // Read straight from the attribute table without EnsureLoaded. A missing value
                // reaches the literal type as a null string.
                return (IfcWellKnownTextLiteral)(string)this.Attributes["WellKnownText"];
            }
            set {
                this.SetAttribute<string>("WellKnownText", (string)value);
            }
        }
        
        /// <summary>
        /// Coordinate reference system of the geometry.
        /// </summary>
        public IfcCoordinateReferenceSystem CoordinateReferenceSystem {
            
            get
            {
                
                // refCoordinateReferenceSystem is only set by LoadValues, so the row is loaded
                // before testing it.
                EnsureLoaded();
                if (this.refCoordinateReferenceSystem == null) 
                    return null;

                return ObjectStore.Get<IfcCoordinateReferenceSystem>(this.refCoordinateReferenceSystem);
                
            }
            
            set
            {

                // Caches the id the store recorded, so the next read resolves the instance from
                // the store. A null value clears the cached reference.
                long id = ObjectStore.SetInstanceAttribute(this, "CoordinateReferenceSystem", value);
                this.refCoordinateReferenceSystem = value == null ? null : new Unknown(id);

            }
            
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the attribute values of the instance, if not already loaded.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            DataColumnCollection columns = row.Table.Columns;

            if (columns.Contains("CoordinateReferenceSystem"))
            {
                long? value = row.Field<long?>("CoordinateReferenceSystem");
                // A null column leaves the geometry without a reference system, and the getter
                // returns null.
                if (value.HasValue) this.refCoordinateReferenceSystem = new Unknown((long)value);
            }
        }

        #endregion

    }

    #endregion
}
