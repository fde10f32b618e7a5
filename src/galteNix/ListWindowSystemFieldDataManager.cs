/*
 * Builds system field data from query rows keyed by system_id.
 */
using XSharp;


public class ListWindowSystemFieldDataManager : Torvoza.Galtenix.Classes.ListWindowFieldDataManager
{
    /// <summary>ListWindowSystemFieldDataManager(oProject): the rows are keyed by their system_id column.</summary>
    public ListWindowSystemFieldDataManager(params __Usual[] args) : base(args)
    {
        this.cItemIdAttribute = "system_id";
    }

    public override Torvoza.Galtenix.Classes.DynamicFieldData Create(SQLQuery oIn)
    {
        // The TdbSystem gets the raw system_id value, not an int cast, with an empty string as its
        // second argument.
        return new Torvoza.Galtenix.Classes.TdbSystemFieldData(oIn, this.oProject, new Torvoza.Galtenix.Classes.TdbSystem(oIn.FieldGetByName("system_id"), "", (__Usual)this.oProject));
    }
}
