/*
 * Builds standard component field data from query rows keyed by standard_component_id, which
 * ListWindowComponentFieldDataManager reads through GetUsingId.
 */
using XSharp;


public class ListWindowStandardComponentFieldDataManager : Torvoza.Galtenix.Classes.ListWindowFieldDataManager
{
    /// <summary>ListWindowStandardComponentFieldDataManager(oProject): the rows are keyed by their standard_component_id column.</summary>
    public ListWindowStandardComponentFieldDataManager(params __Usual[] args) : base(args)
    {
        this.cItemIdAttribute = "standard_component_id";
    }

    public override Torvoza.Galtenix.Classes.DynamicFieldData Create(SQLQuery oIn)
    {
        // Each row's id is cast to int and loads the TdbStandardComponent the field data is
        // attached to.
        return new Torvoza.Galtenix.Classes.TdbStandardComponentFieldData(oIn, this.oProject, new Torvoza.Galtenix.Classes.TdbStandardComponent((int)oIn.FieldGetByName("standard_component_id"), this.oProject));
    }
}
