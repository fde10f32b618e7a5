using System.Collections.Generic;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// What an install or uninstall did: the installations it handled and the errors it met.
	/// </summary>
	public sealed class InstallationResult
	{
		public InstallationResult(IReadOnlyList<string> handledInstances, IReadOnlyList<string> errors)
		{
			HandledInstances = handledInstances;
			Errors = errors;
		}

		public IReadOnlyList<string> HandledInstances { get; }

		public IReadOnlyList<string> Errors { get; }

		public bool Success => Errors.Count == 0;
	}
}
