/*
 * Lists the analysis theory orders, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAnalysisTheoryTypeEnum
    {
        FIRST_ORDER_THEORY, FULL_NONLINEAR_THEORY, SECOND_ORDER_THEORY, THIRD_ORDER_THEORY, USERDEFINED, NOTDEFINED
    }
}
