namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Referent kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcReferentTypeEnum
    {
        BOUNDARY, INTERSECTION, KILOPOINT, LANDMARK, MILEPOINT, POSITION, REFERENCEMARKER, STATION, USERDEFINED, NOTDEFINED
    }
}
