namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcExtrudedAreaSolidTapered
    /// </summary>
    /// <remarks>
    ///  A tapered extruded area solid is an IfcSweptAreaSolid created by sweeping a starting profile along a straight  line at least to an end profile, with the area of the profile varying along its height.
    /// 
    ///  The changing profile areas have undetermined but similar shapes (if not start and end profile are congruent). They only differ  in size. The profiles do not contain openings.
    /// </remarks>
    public partial class IfcExtrudedAreaSolidTapered : IfcExtrudedAreaSolid
    {

        /// <summary>
        /// Stored as an Unknown id because IfcProfileDef is abstract and the concrete profile type
        /// is resolved when it is read.
        /// </summary>
        private Unknown refEndSweptArea = null;

        /// <summary>
        /// Instance attribute getter/setter IfcExtrudedAreaSolidTapered.EndSweptArea : IfcProfileDef. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: Definition of the area with geometric representation.
        /// </summary>
        public IfcProfileDef EndSweptArea
        {
            // This is the end profile. The start profile is handled by the swept-area base class.
            get
            {
                EnsureLoaded();
                if (refEndSweptArea == null) return null;
                else return ObjectStore.Get<IfcProfileDef>(refEndSweptArea);
            }

            // Only the id returned by the store is kept, and it is re-resolved on every get.
            set
            {
                long val = ObjectStore.SetInstanceAttribute<IfcProfileDef>(this, "EndSweptArea", value);
                refEndSweptArea = new Unknown(val);
            }
        }

        /// <summary>
        /// The base class loads the depth, direction and start profile before the end profile is
        /// read here.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_refEndSweptArea = null;
            if (cols.Contains("EndSweptArea") == true)
            {
                attr_refEndSweptArea = row.Field<long?>("EndSweptArea");
            }

            // Wrapping the id defers both the type lookup and the loading of the row.
            if (attr_refEndSweptArea != null) refEndSweptArea = new Unknown((long)attr_refEndSweptArea);
        }

        public IfcExtrudedAreaSolidTapered()
            : base()
        {
        }
    }
}
