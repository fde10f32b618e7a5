/*
 * Stores door lining, threshold, transom and casing dimensions as a predefined property set. Its
 * twelve measures are read from the inherited Attributes by name and written back through
 * SetAttribute as nullable doubles. The single object reference, ShapeAspectStyle, is cached in a
 * field instead. LoadValues fills that field from a row's id column, the setter fills it after
 * updating the ObjectStore, and the getter resolves it through the ObjectStore on each read.
 */
namespace Ifc.Base.IfcClasses {
    using System;
    using System.Data;
    
    public class IfcDoorLiningProperties : IfcPreDefinedPropertySet {
        
        /// <summary>
        /// Null until LoadValues finds an id or the setter runs. While it stays null,
        /// ShapeAspectStyle returns null without asking the store.
        /// </summary>
        private IfcShapeAspect refShapeAspectStyle;
        
        public IfcPositiveLengthMeasure LiningDepth {
            get {
                // The entry is unboxed straight to double?. A missing or null entry becomes a null
                // double? before the measure conversion, but a value boxed as another type, such
                // as int or string, throws InvalidCastException. Every measure property in this
                // class reads the same way.
                return ((IfcPositiveLengthMeasure)((double?)(Attributes["LiningDepth"])));
            }
            set {
                // The measure is turned back into a plain double? before it reaches SetAttribute,
                // which is the same type the getter unboxes.
                this.SetAttribute<double?>("LiningDepth", ((double?)(value)));
            }
        }
        
        public IfcNonNegativeLengthMeasure LiningThickness {
            get {
                return ((IfcNonNegativeLengthMeasure)((double?)(Attributes["LiningThickness"])));
            }
            set {
                this.SetAttribute<double?>("LiningThickness", ((double?)(value)));
            }
        }
        
        public IfcPositiveLengthMeasure ThresholdDepth {
            get {
                return ((IfcPositiveLengthMeasure)((double?)(Attributes["ThresholdDepth"])));
            }
            set {
                this.SetAttribute<double?>("ThresholdDepth", ((double?)(value)));
            }
        }
        
        public IfcNonNegativeLengthMeasure ThresholdThickness {
            get {
                return ((IfcNonNegativeLengthMeasure)((double?)(Attributes["ThresholdThickness"])));
            }
            set {
                this.SetAttribute<double?>("ThresholdThickness", ((double?)(value)));
            }
        }
        
        public IfcNonNegativeLengthMeasure TransomThickness {
            get {
                return ((IfcNonNegativeLengthMeasure)((double?)(Attributes["TransomThickness"])));
            }
            set {
                this.SetAttribute<double?>("TransomThickness", ((double?)(value)));
            }
        }
        
        public IfcLengthMeasure TransomOffset {
            get {
                return ((IfcLengthMeasure)((double?)(Attributes["TransomOffset"])));
            }
            set {
                this.SetAttribute<double?>("TransomOffset", ((double?)(value)));
            }
        }
        
        public IfcLengthMeasure LiningOffset {
            get {
                return ((IfcLengthMeasure)((double?)(Attributes["LiningOffset"])));
            }
            set {
                this.SetAttribute<double?>("LiningOffset", ((double?)(value)));
            }
        }
        
        public IfcLengthMeasure ThresholdOffset {
            get {
                return ((IfcLengthMeasure)((double?)(Attributes["ThresholdOffset"])));
            }
            set {
                this.SetAttribute<double?>("ThresholdOffset", ((double?)(value)));
            }
        }
        
        public IfcPositiveLengthMeasure CasingThickness {
            get {
                return ((IfcPositiveLengthMeasure)((double?)(Attributes["CasingThickness"])));
            }
            set {
                this.SetAttribute<double?>("CasingThickness", ((double?)(value)));
            }
        }
        
        public IfcPositiveLengthMeasure CasingDepth {
            get {
                return ((IfcPositiveLengthMeasure)((double?)(Attributes["CasingDepth"])));
            }
            set {
                this.SetAttribute<double?>("CasingDepth", ((double?)(value)));
            }
        }
        
        public IfcLengthMeasure LiningToPanelOffsetX {
            get {
                return ((IfcLengthMeasure)((double?)(Attributes["LiningToPanelOffsetX"])));
            }
            set {
                this.SetAttribute<double?>("LiningToPanelOffsetX", ((double?)(value)));
            }
        }
        
        public IfcLengthMeasure LiningToPanelOffsetY {
            get {
                return ((IfcLengthMeasure)((double?)(Attributes["LiningToPanelOffsetY"])));
            }
            set {
                this.SetAttribute<double?>("LiningToPanelOffsetY", ((double?)(value)));
            }
        }
        
        public IfcShapeAspect ShapeAspectStyle {
            get {
                // EnsureLoaded runs before the cache is tested, because only LoadValues and the
                // setter ever fill the field.
                this.EnsureLoaded();
                if ((this.refShapeAspectStyle == null)) {
                    return null;
                }
                return ObjectStore.Get<IfcShapeAspect>(this.refShapeAspectStyle);
            }
            set {
                // The store is written before the cache. If SetInstanceAttribute throws, the old
                // reference stays cached; assigning null clears the cache, so the next read
                // returns null.
                ObjectStore.SetInstanceAttribute(this, "ShapeAspectStyle", value);
                this.refShapeAspectStyle = value;
            }
        }
        
        protected override void LoadValues(DataRow row) {
            // Inherited columns load first, and only then is this class's own reference column
            // read.
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value = default(long?);
            // If the table has no such column, the local stays null and the cached reference is
            // left as it was rather than cleared.
            if (columns.Contains("ShapeAspectStyle")) {
                value = row.Field<long?>("ShapeAspectStyle");
            }
            // Field returns a null long? for a DBNull cell, so only a real id, for example 42, is
            // looked up through ObjectStore.Get and cached.
            if (value.HasValue) {
                this.refShapeAspectStyle = ObjectStore.Get<IfcShapeAspect>(value.Value, false, null);
            }
        }
    }
}
