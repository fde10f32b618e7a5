namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcFillAreaStyle
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: An IfcFillAreaStyle is defined to be used as the style of a planar area.  The fill area style is defined as a combination of tiling patterns and fill symbols.
    /// 
    ///  Informal Proposition: At least one of the properties, FillStyles, TilingPattern shall be asserted
    /// </remarks>
    public partial class IfcFillAreaStyle : IfcPresentationStyle
    {

        /// <summary>
        /// Holds the handle to an ordered aggregate of select-typed fill styles whose members may
        /// differ in type.
        /// </summary>
        private Aggregate<IfcFillStyleSelect> aggFillStyles = null;

        /// <summary>
        /// Instance attribute getter/setter IfcFillAreaStyle.ModelOrDraughting : IfcBoolean. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: Indicator of whether the fill area style is to be used for model geometry or draughting elements:
        /// TRUE -> model geometry; FALSE -> draughting elements
        /// </summary>
        public IfcBoolean ModelOrDraughting
        {
            // Null passes through. A stored value must be a bool, or the cast throws.
            get
            {
                return (IfcBoolean)(Nullable<bool>)Attributes["ModelOrDraughting"];
            }

            set
            {
                this.SetAttribute<Nullable<bool>>("ModelOrDraughting", (Nullable<bool>)value);
            }
        }

        /// <summary>
        /// Instance attribute getter/setter IfcFillAreaStyle.FillStyles : Aggregate of IfcFillStyleSelect. This instance attribute is optional (0..unlimited) set.
        /// 
        /// IAI Description: An IfcFillAreaStyle may consist of multi colour fill symbols, including image fill areas.
        /// The collection is ordered in the sense that the next level overlay fill styles (filling stacking) are ordered one behind the other, following the order in the collection.
        /// Values: 
        /// externally defined style (class IfcExternallyDefinedHatchStyle),
        /// solid colour fill  (class IfcColour)solid model fill (IfcCurveStyleFontPatternIfcColour)
        /// </summary>
        public Aggregate<IfcFillStyleSelect> FillStyles
        {
            // Lazy load. Null is a valid state here because FillStyles is optional.
            get
            {
                EnsureLoaded();
                if (aggFillStyles == null) return null;
                else return ObjectStore.Get<Aggregate<IfcFillStyleSelect>>(aggFillStyles);
            }
            // The store write comes first, then the handle cache. Order in the aggregate sets the
            // stacking of fill layers.
            set
            {
                ObjectStore.SetAggregateAttribute<IfcFillStyleSelect>(this, "FillStyles", value);
                aggFillStyles = value;
            }
        }

        /// <summary>
        /// Base presentation-style columns are read before FillStyles.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_aggFillStyles = null;
            if (cols.Contains("FillStyles") == true)
            {
                attr_aggFillStyles = row.Field<long?>("FillStyles");
            }

            // The handle is created now, and the styles are read when FillStyles is accessed.
            if (attr_aggFillStyles != null) aggFillStyles = ObjectStore.Get<Aggregate<IfcFillStyleSelect>>((long)attr_aggFillStyles, false, null);
        }

        public IfcFillAreaStyle()
            : base()
        {
        }
    }
}
