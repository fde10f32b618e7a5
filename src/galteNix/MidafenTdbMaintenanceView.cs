using Torvoza.Galtenix.Classes;

/// <summary>
/// The maintenance view as the Midafen program (TdbManager.RunningAsMidafenExe) opens it, centred on
/// the Midafen application window by its caller.
/// </summary>
public class MidafenTdbMaintenanceView : TdbMaintenanceView
{
    public MidafenTdbMaintenanceView(object oOwner, Project oProject, bool lModal) : base(oOwner, oProject, lModal)
    {
    }
}
