namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// A system classification entry the import can give a system.
	/// </summary>
	public interface IImportSystemClassification
	{
		int Id { get; }

		string Code { get; }

		string Name { get; }

		string Label { get; }
	}
}
