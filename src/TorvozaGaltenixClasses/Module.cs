/*
 * Exposes one static entry point that forwards to Classes_XSharp.Functions.bu.
 */
using System.ComponentModel.Design;

internal static class Module
{
	public static void RunInitProcs()
	{
		Classes_XSharp.Functions.bu();
	}
}
