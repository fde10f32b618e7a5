namespace Desktop.Ifc.Dialogs
{
	/// <summary>Asks the user for the IFC model to connect to; false when the user cancels.</summary>
	public interface IConnectIfcModelDialog
	{
		bool Ask(ConnectIfcModelViewModel model);
	}
}
