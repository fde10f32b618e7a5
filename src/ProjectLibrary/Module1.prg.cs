using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Versioning;

internal static class Module1 
{
	/// <summary>
	/// Delegates entirely to one call, with nothing run before or after it.
	/// </summary>
	public static void RunInitProcs()
	{
		ProjectLibrary_XSharp.Functions.am();
		return;
	}
}
