namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Entity IfcExternallyDefinedSurfaceStyle
    /// </summary>
    /// <remarks>
    ///  Application purpose: Provides external references or attachments of surface styles. This may include  normal maps or bump maps, as well as specific bitmapped reflection maps.
    /// </remarks>
    public partial class IfcExternallyDefinedSurfaceStyle : IfcExternalReference, IfcSurfaceStyleElementSelect
    {




        /// <summary>
        /// Adds no attributes and only marks the reference as usable as a surface style element.
        /// </summary>
        public IfcExternallyDefinedSurfaceStyle()
            : base()
        {
        }
    }
}
