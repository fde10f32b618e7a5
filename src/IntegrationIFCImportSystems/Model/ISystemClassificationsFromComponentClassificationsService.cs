using System.Collections.Generic;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// Suggests system classification codes for a system from the classification codes of its
	/// components.
	/// </summary>
	public interface ISystemClassificationsFromComponentClassificationsService
	{
		IEnumerable<string> GetSuggestionsFor(IEnumerable<string> componentClassificationCodes);
	}
}
