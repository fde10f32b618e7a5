namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// Makes new systems and saves them.
	/// </summary>
	public interface IImportSystemPersister
	{
		IImportSystem CreateNewSystem(string name, IImportSystemClassification classification);

		bool Save(IImportSystem system);
	}
}
