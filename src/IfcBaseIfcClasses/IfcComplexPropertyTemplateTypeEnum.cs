/*
 * Lists the two complex property template kinds, P_COMPLEX and Q_COMPLEX.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcComplexPropertyTemplateTypeEnum
    {
        P_COMPLEX, Q_COMPLEX
    }
}
