namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// A project system as the import sees it: its number, name and system classification.
	/// </summary>
	public interface IImportSystem
	{
		Domain.System System { get; }

		IImportSystemClassification Classification { get; }

		int Id { get; }

		string Number { get; }

		string Name { get; }

		string Label { get; }

		bool IsEditable(Domain.IUserPermission forUser);

		void SetGuid(string guid);
	}
}
