/*
 * Lists the building system kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBuildingSystemTypeEnum
    {
        FENESTRATION, FOUNDATION, LOADBEARING, OUTERSHELL, SHADING, TRANSPORT, USERDEFINED, NOTDEFINED
    }
}
