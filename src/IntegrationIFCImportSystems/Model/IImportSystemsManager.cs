using System.Collections.Generic;
using Integration.IFCImport.Systems.ImportConfiguration;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// Finds the project's systems and their components for the import.
	/// </summary>
	public interface IImportSystemsManager
	{
		IEnumerable<IImportSystem> GetSystemsByClassification(IImportSystemClassification classification);

		IEnumerable<IExistingComponent> GetComponentsForSystem(IImportSystem system, TdbImportConfiguration tdbImportConfiguration);

		IImportSystem GetSystemById(int systemId);

		IImportSystemClassification GetClassificationByCode(string code);
	}
}
