/*
 * Lists the built system kinds, covering railway, mooring and reinforcing systems among others,
 * ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBuiltSystemTypeEnum
    {
        EROSIONPREVENTION, FENESTRATION, FOUNDATION, LOADBEARING, MOORING, OUTERSHELL, PRESTRESSING, RAILWAYLINE, RAILWAYTRACK, REINFORCING, SHADING, TRACKCIRCUIT, TRANSPORT, USERDEFINED, NOTDEFINED
    }
}
