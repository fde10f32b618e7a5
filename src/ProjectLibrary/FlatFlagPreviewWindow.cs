using Torvoza.Galtenix.Classes;
using XSharp;

/// <summary>
/// The layout editor's preview of flags drawn flat (one under another) without a record:
/// FlatFlagPreviewWindow(oOwner, oProject, aFlagCaches).
/// </summary>
public class FlatFlagPreviewWindow : FlatFlagWindow
{
	public FlatFlagPreviewWindow(params __Usual[] args)
		: base(__Usual.ToObject(args[0]), (Project)__Usual.ToObject(args[1]))
	{
		aFlagCaches = (__Array)args[2];
		oProperties.lDrawOnlyData = false;
	}
}
