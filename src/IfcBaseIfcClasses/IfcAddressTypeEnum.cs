/*
 * Lists the purposes an address can serve, including USERDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAddressTypeEnum
    {
        DISTRIBUTIONPOINT, HOME, OFFICE, SITE, USERDEFINED
    }
}
