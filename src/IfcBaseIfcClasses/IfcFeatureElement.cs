namespace Ifc.Base.IfcClasses
{
    using System.Linq;

    /// <summary>
    /// Entity IfcFeatureElement
    /// </summary>
    /// <remarks>
    ///  Feature elements are elements that are associated with only one other element. They are not meant to be physical  elements of the model view of IFC2x, from which attributes could be retrieved or on which operations such as load distribution  analysis could work, in which case they could eventually be attached, stripped or anchored and have materials genuinely  allocated to them. Examples: building elements that only form an extension to another element like a 'closing element', of which  only the specific attribute, and no extra shape is modelled. This class covers a multitude of different objects  that are to be found in defining architectural objects, examples are 'IfcElementAssembly', 'IfcRelectingElement', ... Instances of IfcFeatureElement are therefore assigned one shape representation of type EXTRUSION representing its bounding box.
    /// </remarks>
    public abstract partial class IfcFeatureElement : IfcElement
    {




        /// <summary>
        /// An abstract base with no attributes, shared by the addition and subtraction features.
        /// </summary>
        protected IfcFeatureElement()
            : base()
        {
        }
    }
}
