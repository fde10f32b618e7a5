/*
 * Holds the lining dimensions of a window as a predefined property set: eleven optional numeric
 * attributes in the inherited attribute store and one reference to a shape aspect. Each numeric
 * property reads and writes a double? under its own name. The reference is cached in a field that
 * LoadValues fills from a data row and that the setter updates after writing the object store. The
 * getter reads that field only after EnsureLoaded.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using System.Data.SqlTypes;
    using System.Linq;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcWindowLiningProperties.
    /// </summary>
    public class IfcWindowLiningProperties : IfcPreDefinedPropertySet
    {
        #region Fields / Attributes

        /// <summary>
        /// Cached shape aspect, holding the instance itself rather than an id wrapper; null when
        /// nothing has been loaded or set.
        /// </summary>
        private IfcShapeAspect refShapeAspectStyle = null;

        public IfcPositiveLengthMeasure LiningDepth {
            
            get
            {

                // Unboxes to double?, so the stored object must be a boxed double or null; other
                // boxed numeric types raise InvalidCastException. The same rule holds for every
                // numeric property in this class.
                return (IfcPositiveLengthMeasure)(Nullable<double>)this.Attributes["LiningDepth"];
                
            }
            
            set
            {

                // No range check is made here; the converted double? goes to SetAttribute
                // unchanged.
                this.SetAttribute<Nullable<double>>("LiningDepth", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcNonNegativeLengthMeasure LiningThickness {
            
            get
            {

                // The lining, transom and mullion thicknesses share one read and write pattern and
                // differ only in their attribute key.
                return (IfcNonNegativeLengthMeasure)(Nullable<double>)this.Attributes["LiningThickness"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("LiningThickness", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcNonNegativeLengthMeasure TransomThickness {
            
            get
            {

                return (IfcNonNegativeLengthMeasure)(Nullable<double>)this.Attributes["TransomThickness"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("TransomThickness", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcNonNegativeLengthMeasure MullionThickness {
            
            get
            {

                return (IfcNonNegativeLengthMeasure)(Nullable<double>)this.Attributes["MullionThickness"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("MullionThickness", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcNormalisedRatioMeasure FirstTransomOffset {
            
            get
            {

                // The four offsets typed IfcNormalisedRatioMeasure are stored as plain doubles;
                // neither accessor checks a bound.
                return (IfcNormalisedRatioMeasure)(Nullable<double>)this.Attributes["FirstTransomOffset"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("FirstTransomOffset", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcNormalisedRatioMeasure SecondTransomOffset {
            
            get
            {

                return (IfcNormalisedRatioMeasure)(Nullable<double>)this.Attributes["SecondTransomOffset"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("SecondTransomOffset", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcNormalisedRatioMeasure FirstMullionOffset {
            
            get
            {

                return (IfcNormalisedRatioMeasure)(Nullable<double>)this.Attributes["FirstMullionOffset"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("FirstMullionOffset", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcNormalisedRatioMeasure SecondMullionOffset {
            
            get
            {

                return (IfcNormalisedRatioMeasure)(Nullable<double>)this.Attributes["SecondMullionOffset"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("SecondMullionOffset", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcLengthMeasure LiningOffset {
            
            get
            {

                // LiningOffset and the two panel offsets use IfcLengthMeasure rather than a
                // positive or non-negative measure, with the same double? storage.
                return (IfcLengthMeasure)(Nullable<double>)this.Attributes["LiningOffset"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("LiningOffset", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcLengthMeasure LiningToPanelOffsetX {
            
            get
            {

                return (IfcLengthMeasure)(Nullable<double>)this.Attributes["LiningToPanelOffsetX"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("LiningToPanelOffsetX", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcLengthMeasure LiningToPanelOffsetY {
            
            get
            {

                return (IfcLengthMeasure)(Nullable<double>)this.Attributes["LiningToPanelOffsetY"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("LiningToPanelOffsetY", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        #endregion

        #region Properties / Inverses

        public IfcShapeAspect ShapeAspectStyle {
            
            get
            {
                
                // EnsureLoaded runs before the cached field is checked; a null field then returns
                // null without consulting the store.
                EnsureLoaded();
                if (this.refShapeAspectStyle == null) 
                    return null;

                // The cached instance is passed back through ObjectStore.Get, so reads go through
                // the store instead of returning the field directly.
                return ObjectStore.Get<IfcShapeAspect>(this.refShapeAspectStyle);
                
            }
            
            set
            {

                ObjectStore.SetInstanceAttribute(this, "ShapeAspectStyle", value);
                // The cache is replaced only after the store call; if SetInstanceAttribute throws,
                // the old reference stays.
                this.refShapeAspectStyle = value;

            }
            
        } // OPTIONAL 

        #endregion

        #region Methods

        /// <summary>
        /// Loads the attribute values of the instance, if not already loaded.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            // Inherited attributes are loaded first, then the single reference column this class
            // adds.
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;

            // A row without this column, or with DBNull in it, leaves the cached reference
            // unchanged.
            if (columns.Contains("ShapeAspectStyle"))
            {
                long? value = row.Field<long?>("ShapeAspectStyle");
                // The id is resolved to an IfcShapeAspect instance at load time, whereas the
                // vertex classes keep only an id wrapper.
                if (value.HasValue) this.refShapeAspectStyle = ObjectStore.Get<IfcShapeAspect>((long)value, false, null);
            }
        }

        #endregion

    }

    #endregion
}
