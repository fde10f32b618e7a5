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
        // Maps a row the same way as the component manager does, through its component_id column.
        return (Torvoza.Galtenix.Classes.DynamicFieldData)(new Torvoza.Galtenix.Classes.TdbComponentFieldData((SQLQuery)oIn, (Torvoza.Galtenix.Classes.Project)this.oProject, (Torvoza.Galtenix.Classes.DBItem)(new Torvoza.Galtenix.Classes.TdbComponent((int)oIn.FieldGetByName("component_id"), this.oProject))));
    }
}
