namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 values. Names must match stored text exactly.
    /// </summary>
    public enum IfcObjectiveEnum
    {
        CODECOMPLIANCE, CODEWAIVER, DESIGNINTENT, EXTERNAL, HEALTHANDSAFETY, MERGECONFLICT, MODELVIEW, PARAMETER, REQUIREMENT, SPECIFICATION, TRIGGERCONDITION, USERDEFINED, NOTDEFINED
    }
}
