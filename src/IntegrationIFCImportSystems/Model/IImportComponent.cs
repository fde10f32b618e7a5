using Domain;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// An occurrence of the project that a component of the model is imported as.
	/// </summary>
	public interface IImportComponent : IExistingComponent
	{
		Occurrence Occurrence { get; }

		int PrimarySystemId { get; }

		IImportComponentClassification GetClassification();
	}
}
