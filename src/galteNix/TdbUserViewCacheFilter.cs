using Domain.DynGui;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ProjectLibrary;
using XSharp;

/// <summary>
/// The Midafen user view filter (the view filter box of the Midafen toolbar): the group elements a
/// view type of tdb_user_view_type shows, kept in tdb_user_view. A list column is a field, so a
/// field is included when its group element is.
/// </summary>
public class TdbUserViewCacheFilter : DynamicCacheFilter
{
    public TdbUserViewCacheFilter(params __Usual[] args)
        : base((Project)__Usual.ToObject(args[0]), "tdb_user_view")
    {
    }

    public override bool Include(DynDataCache oWC)
    {
        if (oWC is FieldCache oField)
        {
            return base.Include(oField.GroupElement);
        }
        return base.Include(oWC);
    }
}
