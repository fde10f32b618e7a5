using System.Collections.Generic;
using System.Linq;
using Integration.Concepts;
using Integration.Concepts.Configurations;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The ArchiCAD parameters an attribute configuration maps to. The bridge lists no parameters
	/// of its own, so a configured parameter stands as the parameter of its id (the id the model
	/// calls read values by); ArchiCAD gets no new parameters from the add-in.
	/// </summary>
	public abstract class AcExternalAttributeManager : IExternalAttributeManager {
		private readonly string groupLabel;

		protected AcExternalAttributeManager(string groupLabel) {
			this.groupLabel = groupLabel;
		}

		public bool SupportsAttributeCreation => false;

		public IEnumerable<IExternalAttributeDefinition> GetAllExternalAttributeDefinitions() => Enumerable.Empty<IExternalAttributeDefinition>();

		public void HandleNotFoundExternalAttribute(IAttributeConfigurationElement element) {
			if (string.IsNullOrEmpty(element.ExternalAttributeId)) {
				return;
			}

			var label = string.IsNullOrEmpty(element.ExternalAttributeLabel) ? element.ExternalAttributeId : element.ExternalAttributeLabel;
			element.ExternalAttributeDefinition = new ExternalAttributeDefinitionCommon(element.ExternalAttributeId, $"{label}", $"{groupLabel}");
		}
	}
}
