/*
 * Holds the panel properties of a window: two required enums with fixed fallback members, two
 * optional frame measures and a shape aspect reference cached as an instance. Enum and numeric
 * values live in the inherited attribute store. The reference is filled by LoadValues from a data
 * row, or by the setter after the object store is written, and the getter reads it after
 * EnsureLoaded.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcWindowPanelProperties.
    /// </summary>
    public class IfcWindowPanelProperties : IfcPreDefinedPropertySet
    {
        #region Fields / Attributes

        /// <summary>
        /// Cached shape aspect instance; null until loaded from a row or set.
        /// </summary>
        private IfcShapeAspect refShapeAspectStyle = null;

        public IfcWindowPanelOperationEnum OperationType {
            
            get
            {

                var value = this.Attributes["OperationType"];
                // Only an exact name is parsed: "BOTTOMHUNG" gives that member. "bottomhung", "",
                // null or another stored type falls back to BOTTOMHUNG as well, so an unset value
                // reads the same as a set one.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWindowPanelOperationEnum), value))
                    return (IfcWindowPanelOperationEnum)Enum.Parse(typeof(IfcWindowPanelOperationEnum), (string)value);
                else if (value is IfcWindowPanelOperationEnum) 
                    return (IfcWindowPanelOperationEnum)value;
                else 
                    return IfcWindowPanelOperationEnum.BOTTOMHUNG;
                
            }
            
            set
            {

                this.SetAttribute("OperationType", value);
                
            }
            
        }

        public IfcWindowPanelPositionEnum PanelPosition {
            
            get
            {

                var value = this.Attributes["PanelPosition"];
                // The same exact-name rule applies here; any unmatched or missing value reads back
                // as BOTTOM.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWindowPanelPositionEnum), value))
                    return (IfcWindowPanelPositionEnum)Enum.Parse(typeof(IfcWindowPanelPositionEnum), (string)value);
                else if (value is IfcWindowPanelPositionEnum) 
                    return (IfcWindowPanelPositionEnum)value;
                else 
                    return IfcWindowPanelPositionEnum.BOTTOM;
                
            }
            
            set
            {

                this.SetAttribute("PanelPosition", value);
                
            }
            
        }

        public IfcPositiveLengthMeasure FrameDepth {
            
            get
            {

                // The stored object must be a boxed double or null for the unboxing to double? to
                // succeed; a boxed int raises InvalidCastException. FrameThickness follows the
                // same rule.
                return (IfcPositiveLengthMeasure)(Nullable<double>)this.Attributes["FrameDepth"];
                
            }
            
            set
            {

                // No positivity check is made; the double? is stored as given.
                this.SetAttribute<Nullable<double>>("FrameDepth", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcPositiveLengthMeasure FrameThickness {
            
            get
            {

                return (IfcPositiveLengthMeasure)(Nullable<double>)this.Attributes["FrameThickness"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("FrameThickness", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        #endregion

        #region Properties / Inverses

        public IfcShapeAspect ShapeAspectStyle {
            
            get
            {
                
                // After EnsureLoaded, a null field returns null directly, and otherwise the cached
                // instance is passed through ObjectStore.Get.
                EnsureLoaded();
                if (this.refShapeAspectStyle == null) 
                    return null;

                return ObjectStore.Get<IfcShapeAspect>(this.refShapeAspectStyle);
                
            }
            
            set
            {

                ObjectStore.SetInstanceAttribute(this, "ShapeAspectStyle", value);
                // Assigned only after the store call succeeds, so an exception there keeps the
                // previous cache.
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
            // Inherited attributes load first, then the reference column.
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;

            if (columns.Contains("ShapeAspectStyle"))
            {
                long? value = row.Field<long?>("ShapeAspectStyle");
                // A missing column or a DBNull cell leaves the cached reference unchanged;
                // otherwise the id is resolved to an instance at load time.
                if (value.HasValue) this.refShapeAspectStyle = ObjectStore.Get<IfcShapeAspect>((long)value, false, null);
            }
        }

        #endregion

    }

    #endregion
}
