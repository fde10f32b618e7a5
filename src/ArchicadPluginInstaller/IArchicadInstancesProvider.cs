using System.Collections.Generic;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// Lists the supported Archicad installations of the current user.
	/// </summary>
	public interface IArchicadInstancesProvider
	{
		IReadOnlyList<ArchicadInstance> GetInstances();
	}
}
