/*
 * Coordinates drag-and-drop between the panes of a fixed split window. DoStartDrag records the
 * source pane and the dragged objects, then captures the mouse so this window receives every move
 * and release. MouseDrag moves the drag image, asks the pane under the pointer through its
 * DoMouseDrag method whether it accepts the drop, and sets the cursor from the answer.
 * MouseButtonUp ends the image drag, hands the objects to that pane's DoMouseButtonUp and releases
 * the capture. Pane methods are called by name through Send with an offset of 0, so any pane
 * window that has them takes part.
 */
#pragma warning disable 1591

using System.Runtime.CompilerServices;
using VOWin32APILibrary;
using Torvoza.Galtenix.Classes;
using Desktop.Common.Login;
using Infrastructure;
using XSharp;
using VO;
using static VOWin32APILibrary.Functions;
using static Library_XSharp.Functions;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

public class SplitWinWithDragAndDrop : FixedSplitWindow
{
    /// <summary>
    /// Set by DoStartDrag so the first MouseDrag enters the drag image exactly once; MouseDrag then
    /// clears it.
    /// </summary>
    protected bool lDragFirst;
    /// <summary>
    /// Null when no drag is in progress. MouseDrag then does nothing beyond the base handling, and
    /// MouseButtonUp clears it at the end of every release.
    /// </summary>
    protected Window oDragWindow;
    protected __Array aDragObjects;

    public SplitWinWithDragAndDrop()
    {
    }

    public SplitWinWithDragAndDrop(object oOwner, object lHorizontalDrag = null, object lVerticalDrag = null, object kAlignment = null)
        : base(oOwner, lHorizontalDrag, lVerticalDrag, kAlignment)
    {
    }

    /// <summary>
    /// Checks pane numbers 1 to Width times Height of the layout, so a layout 2 wide and 1 high
    /// checks panes 1 and 2. It returns the first pane client that is a window whose Origin and
    /// Size box contains the point, or null.
    /// </summary>
    public virtual Window _GetWindowAtPosition(Point oPoint)
    {
        uint i;
        BoundingBox oBounding;

        uint panesCount = (uint)IVarGet(__Usual.ToObject(this.Layout), "Width");
        uint loops = (uint)IVarGet(__Usual.ToObject(this.Layout), "Height");

        for (i = 1; i <= loops * panesCount; ++i)
        {
            if (IsInstanceOfUsual(this.GetPaneClient(i), "WINDOW"))
            {
                Window oWin = (Window)__Usual.ToObject(this.GetPaneClient(i));
                oBounding = new BoundingBox(oWin.Origin, oWin.Size);
                if (oBounding.PointInside(oPoint))
                {
                    return oWin;
                }
            }
        }

        return null;
    }

    public virtual unsafe void DoStartDrag(Window oWin, __Array aObjects)
    {
        lDragFirst = true;

        oDragWindow = oWin;
        aDragObjects = aObjects;
        // Capture makes moves and the release come to this window even while the pointer is over a
        // pane.
        SetCapture(this.Handle());
    }

    public override __Usual MouseButtonUp(params __Usual[] aArgs)
    {
        __Usual oE = aArgs != null && aArgs.Length >= 1 ? aArgs[0] : __Usual._NIL;

        // The objects of a drag that has ended are not dropped again. Those of this drag stay set
        // after the drag ends below, for the subclasses that drop them after this call.
        if (Empty((object)oDragWindow))
        {
            aDragObjects = null;
        }

        // The base handling runs first, before the drag image is ended and the drop is handed on.
        var res = base.MouseButtonUp(oE);

        if (oDragImageList != null)
        {
            oDragImageList.EndDrag();
        }

        // The drop target is found from the release position. A pane without DoMouseButtonUp is
        // skipped and nothing is dropped.
        var oWin = _GetWindowAtPosition((Point)__Usual.ToObject(IVarGet(__Usual.ToObject(oE), "Position")));
        if (!Empty((object)oWin))
        {
            if (IsMethod(oWin, "DOMOUSEBUTTONUP"))
            {
                Send(oWin, new __Symbol("DOMOUSEBUTTONUP"), oE, aDragObjects, 0);
            }
        }
        // Capture and drag state are reset whether or not a pane took the drop, so a new drag must
        // start through DoStartDrag again.
        ReleaseCapture();
        oDragImageList = null;
        oDragWindow = null;

        return res;
    }

    public override unsafe __Usual MouseDrag(params __Usual[] aArgs)
    {
        __Usual oE = aArgs != null && aArgs.Length >= 1 ? aArgs[0] : __Usual._NIL;
        var res = base.MouseDrag(oE);
        if (Empty((object)oDragWindow))
        {
            return res;
        }

        // The image list is read from the source window on every move. When it is null, only the
        // cursor gives feedback.
        oDragImageList = (ImageList)__Usual.ToObject(oDragWindow.DragImageList);
        if (oDragImageList != null)
        {
            if (lDragFirst)
            {
                // On the first move the image is left and then entered relative to this window, so
                // it is shown once at the pointer.
                oDragImageList.DragLeave();
                oDragImageList.DragEnter(IVarGet(__Usual.ToObject(oE), "Position"), this);
                lDragFirst = false;
            }

            oDragImageList.DragMove(IVarGet(__Usual.ToObject(oE), "Position"), this);
        }

        var oWin = _GetWindowAtPosition((Point)__Usual.ToObject(IVarGet(__Usual.ToObject(oE), "Position")));
        if (!Empty((object)oWin))
        {
            if (IsMethod(oWin, "DOMOUSEDRAG"))
            {
                // The drag image is taken down while the pane redraws its highlight and is put
                // back at the same position afterwards.
                if (!Empty((object)oDragImageList))
                {
                    oDragImageList.DragLeave();
                }

                bool lSuccess = (bool)Send(oWin, new __Symbol("DOMOUSEDRAG"), oE, aDragObjects, 0);

                if (!Empty((object)oDragImageList))
                {
                    oDragImageList.DragEnter(IVarGet(__Usual.ToObject(oE), "Position"), this);
                }
                // The arrow cursor shows when the pane reports an item under the pointer. The
                // no-entry cursor shows otherwise or when the pane lacks DoMouseDrag. Over no pane
                // the cursor is left unchanged.
                if (lSuccess)
                {
                    SetCursor(LoadCursor(null, new __Psz(IDC_ARROW)));
                }
                else
                {
                    SetCursor(LoadCursor(null, new __Psz(IDC_NO)));
                }
            }
            else
            {
                SetCursor(LoadCursor(null, new __Psz(IDC_NO)));
            }
        }

        return res;
    }
}
