/*
 * Holds a blob texture's raster format label and raster code by name in Attributes.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBlobTexture : IfcSurfaceTexture 
    {
        public IfcIdentifier RasterFormat
        {
            get
            {
                // The stored object is cast to string, so any non-string value throws
                // InvalidCastException.
                return (IfcIdentifier)(string)Attributes["RasterFormat"];
            }
            set
            {
                SetAttribute("RasterFormat", (string)value);
            }
        }

        public IfcBinary RasterCode
        {
            get
            {
                // RasterCode must be stored as a boxed uint or null to unbox to uint?.
                return (IfcBinary)(uint?)Attributes["RasterCode"];
            }
            set
            {
                SetAttribute("RasterCode", (uint?)value);
            }
        }
    }
}
