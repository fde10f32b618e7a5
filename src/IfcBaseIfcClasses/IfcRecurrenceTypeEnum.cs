namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Recurrence kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcRecurrenceTypeEnum
    {
        BY_DAY_COUNT, BY_WEEKDAY_COUNT, DAILY, MONTHLY_BY_DAY_OF_MONTH, MONTHLY_BY_POSITION, WEEKLY, YEARLY_BY_DAY_OF_MONTH, YEARLY_BY_POSITION
    }
}
