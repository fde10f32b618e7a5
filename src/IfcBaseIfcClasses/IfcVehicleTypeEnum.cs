namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Vehicle kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcVehicleTypeEnum
    {
        CARGO, ROLLINGSTOCK, VEHICLE, VEHICLEAIR, VEHICLEMARINE, VEHICLETRACKED, VEHICLEWHEELED, USERDEFINED, NOTDEFINED
    }
}
