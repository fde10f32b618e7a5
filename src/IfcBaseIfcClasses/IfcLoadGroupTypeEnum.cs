namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Load group kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcLoadGroupTypeEnum
    {
        LOAD_CASE, LOAD_COMBINATION, LOAD_GROUP, USERDEFINED, NOTDEFINED
    }
}
