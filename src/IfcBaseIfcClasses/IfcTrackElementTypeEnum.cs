namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Track element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcTrackElementTypeEnum
    {
        BLOCKINGDEVICE, DERAILER, FROG, HALF_SET_OF_BLADES, SLEEPER, SPEEDREGULATOR, TRACKENDOFALIGNMENT, VEHICLESTOP, USERDEFINED, NOTDEFINED
    }
}
