using Torvoza.Galtenix.Classes;
using VO;
using XSharp;

/// <summary>
/// One group of filter controls of a log view: it draws its elements in a border at a position of
/// the owner window and adds its restriction to the log search.
/// </summary>
public abstract class LogFilterGroup
{
    protected DrawerProperties oDrawerProperties = new DrawerProperties();
    protected __Array aElements = new __Array(new __Usual[0]);
    protected GroupBox oBorder;
    /// <summary>The combo box controls whose changes are handed back to Draw.</summary>
    protected __Usual aCBControlsToGetEventsFrom;

    /// <summary>The elements drawn by the last Draw.</summary>
    public virtual __Array Elements => aElements;

    /// <summary>The border drawn around the elements.</summary>
    public virtual GroupBox Border => oBorder;

    public abstract void Draw(int nX, int nY, ComboBox oCB, Window oWin);

    /// <summary>Hides the border and the elements of the last Draw, before the group is drawn anew.</summary>
    public virtual void Hide()
    {
        if (oBorder != null)
        {
            oBorder.Hide();
        }
        _HideElements(aElements);
    }

    private static void _HideElements(__Array aList)
    {
        if (aList == null)
        {
            return;
        }
        foreach (__Usual uElement in aList)
        {
            if (uElement.IsArray)
            {
                _HideElements((__Array)uElement);
            }
            else if (__Usual.ToObject(uElement) is GUIElement oElement)
            {
                oElement.Hide();
            }
        }
    }

    public abstract void GetRestriction(SearchViewWindowResult oRestriction);

    /// <summary>The logs the group limits the view to; none by default.</summary>
    public virtual __Array GetLogs(params __Usual[] args)
    {
        return new __Array(new __Usual[0]);
    }
}
