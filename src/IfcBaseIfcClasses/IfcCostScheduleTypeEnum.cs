namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Cost schedule kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcCostScheduleTypeEnum
    {
        BUDGET, COSTPLAN, ESTIMATE, PRICEDBILLOFQUANTITIES, SCHEDULEOFRATES, TENDER, UNPRICEDBILLOFQUANTITIES, USERDEFINED, NOTDEFINED
    }
}
