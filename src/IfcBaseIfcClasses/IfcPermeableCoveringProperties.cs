/*
 * Exposes a permeable covering's operation, panel position, frame sizes and shape aspect. Enum and
 * measure values live in the Attributes store. The shape aspect is a reference field that
 * LoadValues resolves through ObjectStore after the base class has loaded its own columns. The two
 * enum getters accept either a member name string or an enum value, and fall back to a fixed
 * default otherwise.
 */
using System;

namespace Ifc.Base.IfcClasses
{
    using System.Data;

    /// <summary>
    /// <para>Properties describing the shape and characteristics of a permeable covering such as a grille or louver.</para>
    /// </summary>
    public class IfcPermeableCoveringProperties : IfcPreDefinedPropertySet
    {
        /// <summary>
        /// <para>Specifies the operation of the permeable covering.</para>
        /// </summary>
        public IfcPermeableCoveringOperationEnum OperationType
        {
            get
            {
                var val = this.Attributes["OperationType"];
                // Enum.IsDefined with a string matches member names exactly, case included; a name
                // in another case, a numeric string, null or an empty string skips this branch.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcPermeableCoveringOperationEnum), val))
                    return (IfcPermeableCoveringOperationEnum)Enum.Parse(typeof(IfcPermeableCoveringOperationEnum), (string)val);
                if (val is IfcPermeableCoveringOperationEnum)
                    return (IfcPermeableCoveringOperationEnum)val;
                // The return type is not nullable, so an unset or unrecognised value reads as
                // GRILL and cannot be told apart from a stored GRILL.
                return IfcPermeableCoveringOperationEnum.GRILL;
            }
            set
            {
                this.SetAttribute<IfcPermeableCoveringOperationEnum>("OperationType", value);
            }
        }

        /// <summary>
        /// <para>Position of the permeable covering panel.</para>
        /// </summary>
        public IfcWindowPanelPositionEnum PanelPosition
        {
            get
            {
                var val = this.Attributes["PanelPosition"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcWindowPanelPositionEnum), val))
                    return (IfcWindowPanelPositionEnum)Enum.Parse(typeof(IfcWindowPanelPositionEnum), (string)val);
                if (val is IfcWindowPanelPositionEnum)
                    return (IfcWindowPanelPositionEnum)val;
                // Same fallback rule as OperationType: anything that is neither a defined name nor
                // an enum value reads as BOTTOM.
                return IfcWindowPanelPositionEnum.BOTTOM;
            }
            set
            {
                this.SetAttribute<IfcWindowPanelPositionEnum>("PanelPosition", value);
            }
        }

        /// <summary>
        /// <para>Depth of the permeable covering frame.</para>
        /// </summary>
        public IfcPositiveLengthMeasure FrameDepth
        {
            get
            {
                // The stored object must be a boxed double or null; a boxed int or any other type
                // makes this cast throw.
                return (IfcPositiveLengthMeasure)(double?)this.Attributes["FrameDepth"];
            }
            set
            {
                this.SetAttribute<double?>("FrameDepth", (double?)value);
            }
        }

        /// <summary>
        /// <para>Thickness of the permeable covering frame.</para>
        /// </summary>
        public IfcPositiveLengthMeasure FrameThickness
        {
            get
            {
                return (IfcPositiveLengthMeasure)(double?)this.Attributes["FrameThickness"];
            }
            set
            {
                this.SetAttribute<double?>("FrameThickness", (double?)value);
            }
        }

        private IfcShapeAspect refShapeAspectStyle = null;
        /// <summary>
        /// <para>A link to the shape aspect representing the outline of the covering.</para>
        /// </summary>
        public IfcShapeAspect ShapeAspectStyle
        {
            get
            {
                this.EnsureLoaded();
                if (this.refShapeAspectStyle == null) return null;
                return ObjectStore.Get<IfcShapeAspect> (this.refShapeAspectStyle);
            }

            set
            {
                // Called before the field is cached, so if ObjectStore rejects the value,
                // refShapeAspectStyle keeps its old reference.
                ObjectStore.SetInstanceAttribute<IfcShapeAspect>(this, "ShapeAspectStyle", value);
                this.refShapeAspectStyle = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            // Runs first so inherited columns are loaded before this class reads ShapeAspectStyle.
            base.LoadValues(row);

            DataColumnCollection cols = row.Table.Columns;

            long? refValue;

            refValue = null;
            if (cols.Contains("ShapeAspectStyle"))
            {
                refValue = row.Field<long?>("ShapeAspectStyle");
            }
            // Without an id the field is left as it was, so a missing or DBNull column never
            // clears an existing reference.
            if (refValue.HasValue)
            {
                this.refShapeAspectStyle = ObjectStore.Get<IfcShapeAspect>(refValue.Value);
            }
        }
    }
}
