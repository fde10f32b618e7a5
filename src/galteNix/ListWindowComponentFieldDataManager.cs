/*
 * Supplies dynamic field values for component rows by delegating to two other managers. Get sends
 * unique components to the unique manager and standard components to the standard manager by their
 * standard component id; any other component uses a unique value when one exists and otherwise the
 * standard one. Create turns a query row into component field data.
 */
using XSharp;


public class ListWindowComponentFieldDataManager : Torvoza.Galtenix.Classes.ListWindowFieldDataManager
{
    protected ListWindowUniqueComponentFieldDataManager oUniqueManager;
    protected ListWindowStandardComponentFieldDataManager oStdManager;

    /// <summary>
    /// ListWindowComponentFieldDataManager(oProject, oUniqueManager, oStdManager): the component
    /// rows (keyed by component_id), with the managers of the unique and standard data it reads from.
    /// </summary>
    public ListWindowComponentFieldDataManager(params __Usual[] args) : base(args)
    {
        this.cItemIdAttribute = "component_id";
        // Positions 2 and 3 of args; a missing argument leaves that manager null.
        this.oUniqueManager = args.Length >= 2 ? (ListWindowUniqueComponentFieldDataManager)__Usual.ToObject(args[1]) : null;
        this.oStdManager = args.Length >= 3 ? (ListWindowStandardComponentFieldDataManager)__Usual.ToObject(args[2]) : null;
    }

    public override Torvoza.Galtenix.Classes.DynamicFieldData Create(SQLQuery oIn)
    {
        return new Torvoza.Galtenix.Classes.TdbComponentFieldData(oIn, this.oProject, new Torvoza.Galtenix.Classes.TdbComponent((int)oIn.FieldGetByName("component_id"), this.oProject));
    }

    public override __Usual Get(string cFieldId, Torvoza.Galtenix.Classes.DBItem oForItem)
    {
        // Any non-component item gives an empty string and a debug message.
        if (!XSharp.RT.Functions.IsInstanceOfUsual((__Usual)oForItem, "TDBCOMPONENT"))
        {
            Library_XSharp.Functions.DebugOutput("Error: Trying to get data for non component", (__Usual)oForItem);
            return "";
        }
        Torvoza.Galtenix.Classes.TdbComponent oComp = (Torvoza.Galtenix.Classes.TdbComponent)((object)oForItem);
        // IsUnique is tested before IsStandard, so a component flagged as both reads from the
        // unique manager.
        if (oComp.IsUnique)
        {
            return this.oUniqueManager.Get(cFieldId, oForItem);
        }
        if (oComp.IsStandard)
        {
            return this.oStdManager.GetUsingId(cFieldId, oComp.StandardComponentId);
        }
        // A unique value for this field, when present, takes precedence over the standard
        // component's value.
        if (this.oUniqueManager.HasValue(cFieldId, oForItem))
        {
            return this.oUniqueManager.Get(cFieldId, oForItem);
        }
        return this.oStdManager.GetUsingId(cFieldId, oComp.StandardComponentId);
    }
}
