using System.Windows;
using Frontend.Resources.WPF;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The add-in's resources: ArchiCAD runs no WPF Application of the add-in's own, so the
	/// dictionaries the views look up are merged into this one instead.
	/// </summary>
	internal sealed class ArchicadResourceSource : IResourceSource {
		public ResourceDictionary Resources { get; } = new ResourceDictionary();
	}
}
