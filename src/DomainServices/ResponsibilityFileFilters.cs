using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services
{
  public static class ResponsibilityFileFilters
  {
    /// <summary>
    /// Gets a filter for filtering ResponsibilityFile to only return files belonging to the given responsibility.
    /// </summary>
    public static DbFilter FilterByResponsibility(this Responsibility responsibility)
    {
      // Only the responsibility's Code reaches the filter; it is dereferenced here, so a null
      // responsibility throws.
      return FilterByResponsibility(responsibility.Code);
    }

    /// <summary>
    /// Gets a filter for filtering ResponsibilityFile to only return files belonging to the given responsibility.
    /// </summary>
    public static DbFilter FilterByResponsibility(string responsibilityCode)
    {
      // The code is passed as a bound parameter, so it can never change the SQL text; an unknown
      // code yields an empty result, not an error.
      return new DbFilter("fileid IN (SELECT fileid from article_responsibility_file_map WHERE responsibility = :id)",
        new ParamDictionary { { "id", responsibilityCode } });
    }
  }
}
