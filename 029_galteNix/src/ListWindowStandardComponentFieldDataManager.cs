using XSharp;


public class ListWindowStandardComponentFieldDataManager : Torvoza.Galtenix.Classes.ListWindowFieldDataManager
{
    public override Torvoza.Galtenix.Classes.DynamicFieldData Create(SQLQuery oIn)
    {
        // Each query row becomes field data for the standard component named by
        // standard_component_id.
        return (Torvoza.Galtenix.Classes.DynamicFieldData)(new Torvoza.Galtenix.Classes.TdbStandardComponentFieldData((SQLQuery)oIn, (Torvoza.Galtenix.Classes.Project)this.oProject, (Torvoza.Galtenix.Classes.DBItem)(new Torvoza.Galtenix.Classes.TdbStandardComponent((int)oIn.FieldGetByName("standard_component_id"), this.oProject))));
    }
}
