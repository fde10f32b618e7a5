/*
 * Lists the annotation kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAnnotationTypeEnum
    {
        CONTOURLINE, DIMENSION, ISOBAR, ISOLUX, ISOTHERM, LEADER, SURVEY, SYMBOL, TEXT, USERDEFINED, NOTDEFINED
    }
}
