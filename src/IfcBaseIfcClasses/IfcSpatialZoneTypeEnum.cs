namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Spatial zone kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSpatialZoneTypeEnum
    {
        CONSTRUCTION, FIRESAFETY, INTERFERENCE, LIGHTING, OCCUPANCY, RESERVATION, SECURITY, THERMAL, TRANSPORT, VENTILATION, USERDEFINED, NOTDEFINED
    }
}
