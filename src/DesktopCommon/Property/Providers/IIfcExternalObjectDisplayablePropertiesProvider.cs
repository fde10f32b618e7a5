using Frontend.Controls.WPF.Property;

using Integration.Ifc.Model;

using System;

namespace Desktop.Common.Property.Providers
{
	public interface IIfcExternalObjectDisplayablePropertiesProvider : IDisplayablePropertiesProvider
	{
		/// <summary>
		/// The type this provider handles, used to pick the provider for IfcObject.
		/// </summary>
		Type SupportedTypes { get; }
		IExternalIfcItem IfcObject { get; }

		/// <summary>Loads the model item whose properties the provider gives.</summary>
		void Load(IExternalIfcItem ifcObject);
	}
}
