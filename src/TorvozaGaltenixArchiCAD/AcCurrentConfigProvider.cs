using System;
using Integration.Concepts;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The configuration in use for one ArchiCAD type, read anew at each call through a builder
	/// made for the project open then (the selection service lives as long as ArchiCAD does).
	/// </summary>
	public sealed class AcCurrentConfigProvider : IRoomConfigProvider, IArticleConfigProvider {
		private readonly Func<AcAttributeConfigurationBuilder> getBuilder;

		public AcCurrentConfigProvider(Func<AcAttributeConfigurationBuilder> getBuilder) {
			this.getBuilder = getBuilder;
		}

		public IAttributeConfigurationExtended GetCurrentConfig() => getBuilder().GetCurrentConfig();
	}
}
