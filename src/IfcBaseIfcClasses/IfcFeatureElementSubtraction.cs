namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcFeatureElementSubtraction
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: Feature elements that represent the volume voided or subtracted from a host element. It is used to represent geometry   (e.g. hole, space) as its own physical object. 
    /// 
    ///  NOTE	Use of feature element substraction:  An element can have only one 'feature' of any particular 'feature element' type (e.g. requirement is that  one IfcOpeningElement cannot overlap (in either geometry or coincidence) with any other IfcOpeningElement  on the same wall, or by implication on any other element type; a wall cannot have a wall slot)
    /// </remarks>
    public abstract partial class IfcFeatureElementSubtraction : IfcFeatureElement
    {

        /// <summary>
        /// Like the addition feature, this inverse aggregate is exposed as a single relationship.
        /// </summary>
        private Aggregate<IfcRelVoidsElement> invAggRefVoidsElements = null;

        /// <summary>
        /// reverse instance attribute getter IfcFeatureElementSubtraction.VoidsElements of type IfcRelVoidsElement.RelatedOpeningElement.
        /// 
        /// IAI Description: Reference to the relationship that defines the void geometry of the building element. IfcRelVoidsElement requires the related opening element object and the voided building element that are assigned via this inverse reference.
        /// </summary>
        public IfcRelVoidsElement VoidsElements
        {
            // Only the first relationship is returned, and null if there is none or the column was
            // absent.
            get
            {
                EnsureLoaded();
                if (invAggRefVoidsElements == null) return null;
                else
                {
                    Aggregate<IfcRelVoidsElement> refs = ObjectStore.Get<Aggregate<IfcRelVoidsElement>>(invAggRefVoidsElements);
                    // Guards refs[0] against an empty aggregate.
                    if (refs.Count > 0) return refs[0];
                    else return null;
                }
            }
        }

        /// <summary>
        /// Base columns are read before the VoidsElements id.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_invAggRefVoidsElements = null;
            if (cols.Contains("VoidsElements") == true)
            {
                attr_invAggRefVoidsElements = row.Field<long?>("VoidsElements");
            }

            // The handle is resolved now, and the relationship rows are read on access.
            if (attr_invAggRefVoidsElements != null) invAggRefVoidsElements = ObjectStore.Get<Aggregate<IfcRelVoidsElement>>((long)attr_invAggRefVoidsElements, false, null);
        }

        protected IfcFeatureElementSubtraction()
            : base()
        {
        }
    }
}
