namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// A component classification entry the import can give a component.
	/// </summary>
	public interface IImportComponentClassification
	{
		int Id { get; }

		string Classification { get; }

		string ClassificationName { get; }
	}
}
