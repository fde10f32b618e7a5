using System.Collections.Generic;

namespace Domain.Services.ViewFilters
{
  public interface IRoomGroupRdsViewFilterService
  {
    /// <summary>
    /// One filter per room group type, named after the type.
    /// </summary>
    IList<IViewFilter> LoadAllRoomGroupTypeViewFilters();
    bool UpdateViewFilter(IViewFilter oldViewFilter, IViewFilter newViewFilter);
  }
}
