using System.Collections.Generic;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.ViewModel;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// Finds the stored components that model objects were imported into before, and loads them.
	/// </summary>
	public interface IImportComponentLoader
	{
		IEnumerable<int> GetExistingComponentIds(ComponentViewModel componentVM);

		int? GetExistingComponentId(global::Ifc.Base.IfcClasses.IfcObject forObject);

		IEnumerable<IImportComponent> GetByIds(IEnumerable<int> compIds, TdbImportConfiguration tdbImportConfiguration);

		IEnumerable<IImportComponent> GetBySystemId(int id, TdbImportConfiguration tdbImportConfiguration);
	}
}
