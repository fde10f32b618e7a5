namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Marine facility kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcMarineFacilityTypeEnum
    {
        BARRIERBEACH, BREAKWATER, CANAL, DRYDOCK, FLOATINGDOCK, HYDROLIFT, JETTY, LAUNCHRECOVERY, MARINEDEFENCE, NAVIGATIONALCHANNEL, PORT, QUAY, REVETMENT, SHIPLIFT, SHIPLOCK, SHIPYARD, SLIPWAY, WATERWAY, WATERWAYSHIPLIFT, USERDEFINED, NOTDEFINED
    }
}
