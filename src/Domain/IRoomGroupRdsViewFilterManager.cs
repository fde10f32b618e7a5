/*
 * Contract for getting and reporting changes to room group view filters.
 */
namespace Domain
{
    public interface IRoomGroupRdsViewFilterManager
    {
        IViewFilter GetViewFilterForGroupType(RoomGroupType roomGroupType);

        void OnViewFilterChanged(IViewFilter viewFilter);
    }
}
