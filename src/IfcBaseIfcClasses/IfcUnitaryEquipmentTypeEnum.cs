namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Unitary equipment kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcUnitaryEquipmentTypeEnum
    {
        AIRCONDITIONINGUNIT, AIRHANDLER, DEHUMIDIFIER, ROOFTOPUNIT, SPLITSYSTEM, HEATPUMP, USERDEFINED, NOTDEFINED
    }
}
