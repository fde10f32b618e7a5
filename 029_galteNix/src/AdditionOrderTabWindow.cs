using Torvoza.Galtenix.Classes;

/// <summary>
/// The purchase view's tab window of one addition order. Addition orders carry the order tabs
/// (placement "order"), so it is the order tab window under its own name.
/// </summary>
public class AdditionOrderTabWindow : OrderTabWindow
{
    public AdditionOrderTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }
}
