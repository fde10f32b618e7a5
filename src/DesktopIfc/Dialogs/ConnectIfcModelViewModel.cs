using Frontend.WPF.ViewModels;

namespace Desktop.Ifc.Dialogs
{
	/// <summary>
	/// The IFC model to connect to: the database its store is kept in (a connection string) and the
	/// model's name there (stubs/IfcLoader loads a model under a name).
	/// </summary>
	public class ConnectIfcModelViewModel : ViewModel
	{
		public string Database { get; set; }

		public string ModelName { get; set; }
	}
}
