/*
 * Builds component field data from query rows keyed by component_id, which
 * ListWindowComponentFieldDataManager reads for unique values.
 */
using XSharp;


public class ListWindowUniqueComponentFieldDataManager : Torvoza.Galtenix.Classes.ListWindowFieldDataManager
{
    /// <summary>ListWindowUniqueComponentFieldDataManager(oProject): the rows are keyed by their component_id column.</summary>
    public ListWindowUniqueComponentFieldDataManager(params __Usual[] args) : base(args)
    {
        this.cItemIdAttribute = "component_id";
    }

    public override Torvoza.Galtenix.Classes.DynamicFieldData Create(SQLQuery oIn)
    {
        // The id is cast to int and loads the TdbComponent for this row.
        return new Torvoza.Galtenix.Classes.TdbComponentFieldData(oIn, this.oProject, new Torvoza.Galtenix.Classes.TdbComponent((int)oIn.FieldGetByName("component_id"), this.oProject));
    }
}
