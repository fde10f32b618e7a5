namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Transport element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcTransportElementTypeEnum
    {
        CRANEWAY, ELEVATOR, ESCALATOR, HAULINGGEAR, LIFTINGGEAR, MOVINGWALKWAY, USERDEFINED, NOTDEFINED
    }
}
