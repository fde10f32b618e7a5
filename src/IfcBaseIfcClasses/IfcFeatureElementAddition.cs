namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;
    using System.Data;

    /// <summary>
    /// Entity IfcFeatureElementAddition
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: Feature elements that represent elements attached a host element. The principle is similar to opening element that provide a void to a host element. 	Opening elements (subtype of feature elements) affect the geometry of the host. Feature elements are elements on their own rights that don't change the geometry of the host element. Examples: wall covering element, paiting element.
    ///  
    ///  NOTE	Use of feature element addition: The use of an element addition is restricted to applications that do not  use the geometry of the element addition to multiply add to the geometry of another element, e.g. if there is  a wall with a window, and the windows's wall finish is to be modelled, this can be modelled using Element with material. If there is a wall with windows with combined wall finishes and window closing covers, neither can be modelled using the Element with material (since that would require that the geometry for the wall finish except its window closing could be derived from the geometry from each type of element combined -- this is not possible, but could be derived by geomertic operations from the combined geometry of the host element (wall) and its element additions (wall finish and window closing cover)).
    /// </remarks>
    public abstract partial class IfcFeatureElementAddition : IfcFeatureElement
    {

        /// <summary>
        /// The inverse is stored as an aggregate, but the property exposes only a single
        /// relationship.
        /// </summary>
        private Aggregate<IfcRelProjectsElement> invAggRefProjectsElements = null;

        /// <summary>
        /// reverse instance attribute getter IfcFeatureElementAddition.ProjectsElements of type IfcRelProjectsElement.RelatedFeatureElement.
        /// </summary>
        public IfcRelProjectsElement ProjectsElements
        {
            // Returns the first relationship only. Any further entries in the aggregate are not
            // reachable through this property.
            get
            {
                EnsureLoaded();
                if (invAggRefProjectsElements == null) return null;
                else
                {
                    Aggregate<IfcRelProjectsElement> refs = ObjectStore.Get<Aggregate<IfcRelProjectsElement>>(invAggRefProjectsElements);
                    // An empty aggregate gives null, the same as a missing column.
                    if (refs.Count > 0) return refs[0];
                    else return null;
                }
            }
        }

        /// <summary>
        /// Base element columns are read before the ProjectsElements id.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues (row);
            DataColumnCollection cols = row.Table.Columns;
            long? attr_invAggRefProjectsElements = null;
            if (cols.Contains("ProjectsElements") == true)
            {
                attr_invAggRefProjectsElements = row.Field<long?>("ProjectsElements");
            }

            // Only the handle is built here. The relationship rows are read when ProjectsElements
            // is accessed.
            if (attr_invAggRefProjectsElements != null) invAggRefProjectsElements = ObjectStore.Get<Aggregate<IfcRelProjectsElement>>((long)attr_invAggRefProjectsElements, false, null);
        }

        protected IfcFeatureElementAddition()
            : base()
        {
        }
    }
}
