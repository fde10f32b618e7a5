/*
 * Registers the GUID under which the IFC viewer pane is known, mapping it to a pane configuration
 * for IfcViewerViewModel.
 */
using System.Collections.Generic;
using Desktop.Common;
using Desktop.Common.ModuleRegistration;
using Infrastructure.Extensions;

namespace Desktop.Ifc.Configuration
{
	public class RegisterCommonGuidMappings : INeedToRegisterGuidMappings
	{
		#region Implementation of INeedToRegisterGuidMappings

		public void RegisterGuidToTypeMappings()
		{
			// The local dictionary compares keys case-insensitively; its entries are then merged
			// into the shared GuidToPaneConfigurationMap through AddRangeUnique.
			var paneConfigurationGuidMappings = new Dictionary<string, PaneConfiguration>(System.StringComparer.OrdinalIgnoreCase)
			{
				{ "{A186CDF5-1F03-4C9D-8F16-9057F7951650}", new PaneConfiguration(typeof(IfcViewerViewModel), null) },
			};

			GuidToPaneConfigurationMap.GuidToPaneConfigurationMapping.AddRangeUnique(paneConfigurationGuidMappings);
		}

		#endregion
	}
}
