namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Distribution board kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcDistributionBoardTypeEnum
    {
        CONSUMERUNIT, DISPATCHINGBOARD, DISTRIBUTIONBOARD, DISTRIBUTIONFRAME, MOTORCONTROLCENTRE, SWITCHBOARD, USERDEFINED, NOTDEFINED
    }
}
