namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Entity IfcExternallyDefinedTextFont
    /// </summary>
    /// <remarks>
    ///  Application purpose: Reference to external definition used for text fonts.
    /// </remarks>
    public partial class IfcExternallyDefinedTextFont : IfcExternalReference, IfcTextFontSelect
    {




        /// <summary>
        /// Adds no attributes and only marks the reference as a text font select.
        /// </summary>
        public IfcExternallyDefinedTextFont()
            : base()
        {
        }
    }
}
