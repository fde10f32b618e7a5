/*
 * Lists the boiler kinds: steam, water, user-defined, not defined.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBoilerTypeEnum
    {
        STEAM, WATER, USERDEFINED, NOTDEFINED
    }
}
