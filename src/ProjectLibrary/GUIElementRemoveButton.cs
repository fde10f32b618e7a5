/*
 * Provides a form element that draws only a fixed 20-by-20 remove button with an icon, a localized
 * delete tooltip and bottom-left owner alignment. The element's oGroupElementCache is handed to
 * the button, so the button carries which group it belongs to. Value is always "", and saving does
 * nothing, so the element adds no field data.
 */
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;

public class GUIElementRemoveButton : GUIElement
{
	/// <summary>The small button that removes its group element from the form.</summary>
	public GUIElementRemoveButton(params XSharp.__Usual[] args)
	{
		this.oSize = new Dimension(20, 20);
	}

	private const int OWNER_ALIGNMENT_BOTTOMLEFT = 3;

	public override __Usual Value
	{
		get
		{
			return "";
		}
	}

	public override void Draw(Window oOwner, Point oPoint)
	{
		RemoveGECButton oRemoveButton;

		oRemoveButton = new RemoveGECButton(oOwner, -1, new Point(oPoint.X, oPoint.Y - 20), new Dimension(20, 20));
		oRemoveButton.HyperLabel = new HyperLabel(h._removegec, "", "", "");
		oRemoveButton.Image = Library_XSharp.Functions.GetIcon(240u, 16);
		oRemoveButton.ToolTipText = Languages.Language.GetLang("LANG_DELETE");
		oRemoveButton.OwnerAlignment = OWNER_ALIGNMENT_BOTTOMLEFT;
		oRemoveButton.Show();
		oRemoveButton.GroupElementCache = oGroupElementCache;
		this.oCon = oRemoveButton;
		// The element's size is read back from the created button.
		this.oSize = (Dimension)__Usual.ToObject(oRemoveButton.Size);
	}

	public override void SaveValueToManager(Torvoza.Galtenix.Classes.FieldDataManager oFieldDataManager)
	{
	}
}
