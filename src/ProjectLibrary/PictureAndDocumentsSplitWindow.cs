/*
 * Split window holding a picture pane and a document pane, exposed through read-only properties.
 * Notify forwards an event and its extra value to the owner, but only if the owner has a Notify
 * method; missing arguments are passed as NIL.
 */
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using VO;
using XSharp;
using static XSharp.RT.Functions;

public class PictureAndDocumentsSplitWindow : FixedSplitWindow
{
    protected PictureWindow oPictureWin;
    protected FileRecordListWindow oDocumentWin;

    public virtual FileRecordListWindow DocumentWin
    {
        get { return oDocumentWin; }
    }

    public virtual PictureWindow PictureWin
    {
        get { return oPictureWin; }
    }

    public virtual __Usual Notify(params __Usual[] a)
    {
        int nArgs = a != null ? a.Length : 0;
        __Usual sEvent = nArgs >= 1 ? a[0] : __Usual._NIL;
        __Usual uExtra = nArgs >= 2 ? a[1] : __Usual._NIL;

        if (IsMethod(__Usual.ToObject(this.Owner), "Notify"))
        {
            Send(this.Owner, "Notify", sEvent, uExtra);
        }

        return __Usual._NIL;
    }
}
