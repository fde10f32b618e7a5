namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Conveyor segment kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcConveyorSegmentTypeEnum
    {
        BELTCONVEYOR, BUCKETCONVEYOR, CHUTECONVEYOR, SCREWCONVEYOR, USERDEFINED, NOTDEFINED
    }
}
