/*
 * Stores door panel depth, width, operation and position as a predefined property set. The
 * measures and enumerations are read from the inherited Attributes by name. The shape aspect
 * reference is cached in a field that LoadValues and the setter fill and the getter resolves
 * through the ObjectStore, the same way as for the lining properties.
 */
namespace Ifc.Base.IfcClasses {
    using System;
    using System.Data;
    
    public class IfcDoorPanelProperties : IfcPreDefinedPropertySet {
        
        private IfcShapeAspect refShapeAspectStyle;
        
        public IfcPositiveLengthMeasure PanelDepth {
            get {
                return ((IfcPositiveLengthMeasure)((double?)(Attributes["PanelDepth"])));
            }
            set {
                this.SetAttribute<double?>("PanelDepth", ((double?)(value)));
            }
        }
        
        public IfcDoorPanelOperationEnum PanelOperation {
            get {
                // Enum.IsDefined with a string matches constant names exactly, so a lower-case
                // name or a numeric string such as "1" fails and falls through. An entry that
                // already holds the enum value is returned as is. Anything else, including a
                // missing entry, yields DOUBLE_ACTING, which callers cannot tell apart from a
                // stored DOUBLE_ACTING.
                object obj = Attributes["PanelOperation"];
                if (((obj is string) 
                            && (string.IsNullOrEmpty(((string)(obj))) == false))) {
                    if (Enum.IsDefined(typeof(IfcDoorPanelOperationEnum), obj)) {
                        return ((IfcDoorPanelOperationEnum)(Enum.Parse(typeof(IfcDoorPanelOperationEnum), ((string)(obj)))));
                    }
                }
                if ((obj is IfcDoorPanelOperationEnum)) {
                    return ((IfcDoorPanelOperationEnum)(obj));
                }
                return IfcDoorPanelOperationEnum.DOUBLE_ACTING;
            }
            set {
                this.SetAttribute("PanelOperation", value);
            }
        }
        
        public IfcNormalisedRatioMeasure PanelWidth {
            get {
                return ((IfcNormalisedRatioMeasure)((double?)(Attributes["PanelWidth"])));
            }
            set {
                this.SetAttribute<double?>("PanelWidth", ((double?)(value)));
            }
        }
        
        public IfcDoorPanelPositionEnum PanelPosition {
            get {
                // Parsed by the same rules as PanelOperation, but an unrecognised or missing entry
                // falls back to LEFT.
                object obj = Attributes["PanelPosition"];
                if (((obj is string) 
                            && (string.IsNullOrEmpty(((string)(obj))) == false))) {
                    if (Enum.IsDefined(typeof(IfcDoorPanelPositionEnum), obj)) {
                        return ((IfcDoorPanelPositionEnum)(Enum.Parse(typeof(IfcDoorPanelPositionEnum), ((string)(obj)))));
                    }
                }
                if ((obj is IfcDoorPanelPositionEnum)) {
                    return ((IfcDoorPanelPositionEnum)(obj));
                }
                return IfcDoorPanelPositionEnum.LEFT;
            }
            set {
                this.SetAttribute("PanelPosition", value);
            }
        }
        
        public IfcShapeAspect ShapeAspectStyle {
            get {
                // A null cache returns null; otherwise the ObjectStore resolves the cached
                // reference.
                this.EnsureLoaded();
                if ((this.refShapeAspectStyle == null)) {
                    return null;
                }
                return ObjectStore.Get<IfcShapeAspect>(this.refShapeAspectStyle);
            }
            set {
                ObjectStore.SetInstanceAttribute(this, "ShapeAspectStyle", value);
                this.refShapeAspectStyle = value;
            }
        }
        
        protected override void LoadValues(DataRow row) {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value = default(long?);
            // A missing column or a DBNull cell leaves the cached reference untouched.
            if (columns.Contains("ShapeAspectStyle")) {
                value = row.Field<long?>("ShapeAspectStyle");
            }
            if (value.HasValue) {
                this.refShapeAspectStyle = ObjectStore.Get<IfcShapeAspect>(value.Value, false, null);
            }
        }
    }
}
