/*
 * Dynamic GUI data row linked back to its MidafenSystemOrComponent.
 */
using Domain;
using Domain.DynGui;

namespace Desktop.Reports.CustomSources.Midafen
{
	class MidafenSystemOrComponentData : DynGuiData<MidafenDataField>
	{
		public MidafenSystemOrComponent MidafenSystemOrComponent { get; set; }
	}
}
