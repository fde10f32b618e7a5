namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Reinforcing mesh kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcReinforcingMeshTypeEnum
    {
        USERDEFINED, NOTDEFINED
    }
}
