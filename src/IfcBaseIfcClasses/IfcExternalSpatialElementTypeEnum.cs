namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// External spatial element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcExternalSpatialElementTypeEnum
    {
        EXTERNAL, EXTERNAL_EARTH, EXTERNAL_FIRE, EXTERNAL_WATER, USERDEFINED, NOTDEFINED
    }
}
