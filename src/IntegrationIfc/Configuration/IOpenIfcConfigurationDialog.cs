namespace Integration.Ifc.Configuration
{
    /// <summary>
    /// Opens the dialog that edits the IFC attribute configurations of one kind; returns when it is
    /// closed.
    /// </summary>
    public interface IOpenIfcConfigurationDialog
    {
        void OpenIfcConfiguration(IfcConfigurationType configurationType);
    }
}
