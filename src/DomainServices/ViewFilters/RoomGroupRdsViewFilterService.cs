using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;

namespace Domain.Services.ViewFilters
{
  public class RoomGroupRdsViewFilterService : IRoomGroupRdsViewFilterService
  {
    private readonly ISqlExecuter sqlExecuter;
    private readonly IItemCache itemCache;
    private readonly IDbItemBuilder<RoomGroupRdsViewFilterElement> builder;

    public RoomGroupRdsViewFilterService(ISqlExecuter sqlExecuter, IItemCache itemCache, IDbItemBuilder<RoomGroupRdsViewFilterElement> builder)
    {
      this.sqlExecuter = sqlExecuter;
      this.itemCache = itemCache;
      this.builder = builder;
    }

    public IList<IViewFilter> LoadAllRoomGroupTypeViewFilters()
    {
      IList<IViewFilter> result = new List<IViewFilter>();
      // With no cached room group types the result is an empty list, never null.
      var groupRooms = itemCache.Items<RoomGroupType>();
      if (groupRooms.IsNullOrEmpty())
      {
        return result;
      }
      foreach (var roomGroup in groupRooms)
      {
        var filterName = roomGroup.Name;

        // One query per room group type.
        var filterElements = builder
          .Filter(f => f.Where(e => e.FilterName).IsEqualTo(filterName))
          .Get()
          .Cast<IViewFilterElement>()
          .ToList();
        IViewFilter filter = new ViewFilter(filterName, filterElements);
        result.Add(filter);
      }
      return result;
    }

    public bool UpdateViewFilter(IViewFilter oldViewFilter, IViewFilter newViewFilter)
    {
      // Returns false only for null input; otherwise true, even when nothing changed.
      if (oldViewFilter == null || newViewFilter == null)
      {
        return false;
      }

      var sbDelete = new StringBuilder();
      var sbInsert = new StringBuilder();
      var deleteParams = new ParamDictionary { { "filter_name", newViewFilter.Name } };
      var insertParams = new ParamDictionary { { "filter_name", newViewFilter.Name } };
      // The index makes parameter names unique per element, e.g. flag_no_0, flag_no_1.
      var index = 0;

      foreach (var newViewFilterElement in newViewFilter.FilterElements)
      {
        var flagParam = "flag_no_" + index;
        var groupParam = "group_no_" + index;
        var groupElementParam = "group_element_no_" + index;
        index++;

        // Elements already in the old filter are excluded from the delete so they are kept; every
        // other row of this type is deleted.
        if (oldViewFilter.IsElementIncluded(newViewFilterElement))
        {
          sbDelete.Append("AND NOT (flag_no = :" + flagParam + " AND group_no = :" + groupParam
                          + " AND group_element_no = :" + groupElementParam + ") ");
          deleteParams.Add(flagParam, ParamValue(newViewFilterElement.FlagNumber));
          deleteParams.Add(groupParam, ParamValue(newViewFilterElement.GroupNumber));
          deleteParams.Add(groupElementParam, ParamValue(newViewFilterElement.GroupElementNumber));
        }
        else
        {
          if (sbInsert.Length > 0)
          {
            sbInsert.Append(", ");
          }
          sbInsert.Append("(:" + flagParam + ", :" + groupParam + ", :" + groupElementParam + ", :filter_name) ");
          insertParams.Add(flagParam, ParamValue(newViewFilterElement.FlagNumber));
          insertParams.Add(groupParam, ParamValue(newViewFilterElement.GroupNumber));
          insertParams.Add(groupElementParam, ParamValue(newViewFilterElement.GroupElementNumber));
        }
      }

      // Delete runs before insert, so newly inserted rows cannot be removed by it; with no kept
      // elements all rows of the type are deleted.
      sqlExecuter.ExecuteNonQuery(
        $"DELETE FROM rfp_zone_view WHERE type = :filter_name {sbDelete};",
        deleteParams);
      if (sbInsert.Length > 0)
      {
        sqlExecuter.ExecuteNonQuery(
          $"INSERT INTO rfp_zone_view (flag_no, group_no, group_element_no, type) VALUES {sbInsert};",
          insertParams);
      }
      return true;
    }

    /// <summary>
    /// Null element numbers are bound as empty strings.
    /// </summary>
    private static object ParamValue(object value)
    {
      return value ?? string.Empty;
    }
  }
}
