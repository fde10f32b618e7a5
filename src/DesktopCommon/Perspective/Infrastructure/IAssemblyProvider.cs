/*
 * Abstracts access to the entry assembly so callers can substitute it.
 */
using System.Reflection;

namespace Desktop.Common.Perspective.Infrastructure
{
	public interface IAssemblyProvider
	{
		Assembly GetEntryAssembly();
	}
}
