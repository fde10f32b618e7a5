/*
 * Lists the analysis model loading kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAnalysisModelTypeEnum
    {
        IN_PLANE_LOADING_2D, LOADING_3D, OUT_PLANE_LOADING_2D, USERDEFINED, NOTDEFINED
    }
}
