/*
 * A field data manager that also accepts a selected date.
 */
namespace Domain.Services.DynGUI
{
    using global::System;

    public interface IRoomRdsFieldHistoryDataManager : IFieldDataManager
    {
         void SetSelectedDate(DateTime selectedDate);
    }
}
