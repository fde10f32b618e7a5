using Frontend.WPF.Services;

namespace Integration.IFCImport.Systems.DialogService
{
	/// <summary>
	/// Tells the user about problems of the IFC import.
	/// </summary>
	public interface IIfcErrorDialogService
	{
		TaskDialogResultSet ShowIfcImportMissingAttributesInConfigurationDialog(string mainInstruction, string content);
	}
}
