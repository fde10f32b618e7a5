namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Mobile telecommunications appliance kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcMobileTelecommunicationsApplianceTypeEnum
    {
        ACCESSPOINT, BASEBANDUNIT, BASETRANSCEIVERSTATION, E_UTRAN_NODE_B, GATEWAY_GPRS_SUPPORT_NODE, MASTERUNIT, MOBILESWITCHINGCENTER, MSCSERVER, PACKETCONTROLUNIT, REMOTERADIOUNIT, REMOTEUNIT, SERVICE_GPRS_SUPPORT_NODE, SUBSCRIBERSERVER, USERDEFINED, NOTDEFINED
    }
}
