using Torvoza.Galtenix.Classes;
using XSharp;
using Language = Languages.Language;

/// <summary>
/// Picks a maintenance routine (id, maintenance_routine) to link to a system or component; the
/// routine's id is the row's id. New routines are made in the maintenance view, not here.
/// </summary>
public class SelectMaintenanceDialog : SearchableListSelectorDialog
{
    public SelectMaintenanceDialog(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.Caption = Language.GetLang("LANG_MAINTENANCE_ROUTINE");
        symIdCol = new __Symbol("ID");
        aListViewColumFields = new __Array(new __Usual[] { "MAINTENANCE_ROUTINE", "ID" });
        aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_MAINTENANCE_ROUTINE"), "Id" });
        aListViewColumWidth = new __Array(new __Usual[] { 40, 8 });
    }
}
