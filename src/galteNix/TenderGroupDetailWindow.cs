using Torvoza.Galtenix.Classes;
using XSharp;
using VO;

/// <summary>
/// The detail page of a tender group in the tender group tab windows: its number, name and tender
/// demands, bound to the group.
/// </summary>
public class TenderGroupDetailWindow : DBItemDetailWindow
{
    public TenderGroupDetailWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        oContainer = new GUIElementDBItemContainer();
        var oDrawer = new DynamicGUIDrawer();
        oDrawer.Add(Languages.Language.GetLang("LANG_NUMBER"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), new __Symbol("TextValue"), new __Symbol("No"))));
        oDrawer.Add(Languages.Language.GetLang("LANG_NAME"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(300, 20))), new __Symbol("TextValue"), new __Symbol("Name"))));
        oDrawer.Add(Languages.Language.GetLang("LANG_TENDER_DEMANDS"), new __Usual(oContainer.bind(new GUIElementMultiLine(new __Array(new __Usual[] { 300, 8 }), 2), new __Symbol("TextValue"), new __Symbol("TenderDemands"))));
        this.Draw(new __Usual(oDrawer), new __Usual(new Point(15, this.CanvasArea.Top - 15)), 1, new __Usual(new __Array()));
    }
}
