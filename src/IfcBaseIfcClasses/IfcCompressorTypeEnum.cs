/*
 * Lists the compressor kinds, from booster to welded-shell hermetic, ending with USERDEFINED and
 * NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcCompressorTypeEnum
    {
        BOOSTER, DYNAMIC, HERMETIC, OPENTYPE, RECIPROCATING, ROLLINGPISTON, ROTARY, ROTARYVANE, SCROLL, SEMIHERMETIC, SINGLESCREW, SINGLESTAGE, TROCHOIDAL, TWINSCREW, WELDEDSHELLHERMETIC, USERDEFINED, NOTDEFINED
    }
}
