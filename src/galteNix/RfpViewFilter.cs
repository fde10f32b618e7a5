using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ProjectLibrary;

/// <summary>
/// A view filter of the room data sheets (RFP): which fields a view type shows, read from the
/// rfp_view table, the view types being those of rfp_view_type.
/// </summary>
public class RfpViewFilter : DynamicCacheFilter
{
    public RfpViewFilter(Project oProject) : base(oProject, "rfp_view")
    {
    }
}
