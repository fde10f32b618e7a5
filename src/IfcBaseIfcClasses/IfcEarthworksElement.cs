/*
 * Adds no members beyond IfcBuiltElement; IfcEarthworksFill derives from it.
 */
namespace Ifc.Base.IfcClasses
{
    using Ifc.Base;
    
    
    public class IfcEarthworksElement : IfcBuiltElement
    {
    }
}
