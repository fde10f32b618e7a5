namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Electric distribution board kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcElectricDistributionBoardTypeEnum
    {
        CONSUMERUNIT, DISTRIBUTIONBOARD, MOTORCONTROLCENTRE, SWITCHBOARD, USERDEFINED, NOTDEFINED
    }
}
