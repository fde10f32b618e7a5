namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Fire suppression terminal kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcFireSuppressionTerminalTypeEnum
    {
        BREECHINGINLET, FIREHYDRANT, FIREMONITOR, HOSEREEL, SPRINKLER, SPRINKLERDEFLECTOR, FIREHYDRANTS, HYDRANT, USERDEFINED, NOTDEFINED
    }
}
