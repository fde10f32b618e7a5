/*
 * Saves the contact container first, then returns only the base window's save result.
 */
using XSharp;

public class AbstractSupplierWindow : DBItemDetailWindow
{
	// Deklarasjon
	protected GUIElementDBItemContainer oContactContainer;

	public override bool Save(params __Usual[] args)
	{
		oContactContainer.Save();
		return base.Save();
	}
}
