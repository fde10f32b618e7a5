/// <summary>
/// Holds display options as public fields with no behavior; each flag starts false and nTopPadding
/// zero, unless initialized below.
/// </summary>
public class FlatFlagWindowProperties
{
	public bool lDrawHeading;
	public bool lDrawSubAllHeaders;
	public bool lDrawRemoveButton;
	public bool lAutoSaveOnRemoveElement;
	public bool lExpandTextGUIElementeHeight;
	public bool lDrawAllInFirstColumn;
	public bool lDrawSubAddDynamicFieldButton;
	public bool lResizeMultilineControlsOnLineChange;

	public int nTopPadding;

	/// <summary>
	/// Only these two fields start true on a new instance.
	/// </summary>
	public bool lDrawOnlyData = true;
	public bool lDrawSubFlagHeaders = true;
}
