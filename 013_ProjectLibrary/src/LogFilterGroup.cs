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

    /// <summary>The elements drawn by the last Draw.</summary>
    public virtual __Array Elements => aElements;

    /// <summary>The border drawn around the elements.</summary>
    public virtual GroupBox Border => oBorder;

    public abstract void Draw(int nX, int nY, ComboBox oCB, Window oWin);

    public abstract void GetRestriction(SearchViewWindowResult oRestriction);

    /// <summary>The logs the group limits the view to; none by default.</summary>
    public virtual __Array GetLogs(params __Usual[] args)
    {
        return new __Array(new __Usual[0]);
    }
}
