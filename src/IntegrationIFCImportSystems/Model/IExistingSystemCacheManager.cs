using Domain;
using Ifc.Base.IfcClasses;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// The systems of the project that an earlier import made from a system of the model, found by
	/// the model system's GlobalId, with their system classification.
	/// </summary>
	public interface IExistingSystemCacheManager
	{
		/// <summary>The project's system imported from the model system; null for none.</summary>
		Domain.System GetSystemForIfcSystem(IfcSystem ifcSystem);

		/// <summary>The system's entry of the system classification; null for none.</summary>
		ClassificationEntry GetSystemClassificationForSystem(Domain.System system);
	}
}
