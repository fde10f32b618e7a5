namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Entity IfcExternallyDefinedHatchStyle
    /// </summary>
    /// <remarks>
    ///  Hatches are used to fill definition areas with cross-hatching lines or with symbols. The referenced source  is a source for either line hatching or symbol definition as for instance typical for surface patterns which is occurring in architectural documentation in particular for sections through unspecified materials.
    /// </remarks>
    public partial class IfcExternallyDefinedHatchStyle : IfcExternalReference, IfcFillStyleSelect
    {




        /// <summary>
        /// Adds no attributes. It inherits Location, Identification and Name, and can be used
        /// wherever a fill style select is expected.
        /// </summary>
        public IfcExternallyDefinedHatchStyle()
            : base()
        {
        }
    }
}
