namespace Desktop.Common.Perspective
{
    /// <summary>The main views (modules) of the client's main window.</summary>
    public enum ModuleType
    {
        Midafen,
        FunctionProgram,
        GraphicalFunctionPlanner,
        Purchase,
        Consignation,
        Rooms,
        Articles
    }
}
