/*
 * Base for dialogs that run a derived class's DoActions from a Start button beside a Close button,
 * both created by AddButtons. StartStopActions sets lInProgress, disables buttons, runs DoActions
 * synchronously and then restores the buttons. With lAllowStopDuringActions the Start button
 * becomes Stop, and a stop click or a close request only clears lInProgress. ShowProgress grows
 * the window by the bar's height and embeds a ProgressBarDialog; HideProgress ends that dialog and
 * shrinks the window back by the bar's current height.
 */
using System;
using XSharp;
using VO;
using Languages;

public abstract class DialogWithProgressWindow : DialogWindow
{
    protected PushButton oStartStopButton;
    protected PushButton oCloseButton;
    protected bool lInProgress;
    protected ProgressBarDialog oProgress;
    protected bool lAllowStopDuringActions;

    protected DialogWithProgressWindow()
    {
    }

    /// <summary>A dialog of the given owner (a window or a window handle).</summary>
    protected DialogWithProgressWindow(object oOwner, object xResourceID = null, object lModal = null)
        : base(oOwner, xResourceID, lModal)
    {
    }

    public abstract void DoActions();

    public virtual void AddButtons(bool lEnableStart)
    {
        // The Start button sits 240 in from the canvas width and Close sits 120 in, each 100 wide.
        // On a 500-wide canvas they span 260 to 360 and 380 to 480, leaving 20 between them and 20
        // at the edge.
        oStartStopButton = new PushButton(new __Usual(this),
            1, new __Usual(new Point(XSharp.RT.Functions.IVarGet(__Usual.ToObject(CanvasArea), "width") - 240, 5)), new __Usual(new Dimension(100, 20)), "", 65536);
        oStartStopButton.HyperLabel = new __Usual(new HyperLabel(new __Symbol("STARTSTOPACTIONS"), Language.GetLang("LANG_START")));
        oStartStopButton.OwnerAlignment = 20608; //OA_BOTTOM_RIGHT
        oStartStopButton.Show();
        if (!lEnableStart)
        {
            oStartStopButton.Disable();
        }

        oCloseButton = new PushButton(new __Usual(this),
            2, new __Usual(new Point(XSharp.RT.Functions.IVarGet(__Usual.ToObject(CanvasArea), "width") - 120, 5)), new __Usual(new Dimension(100, 20)), "", 65536);
        oCloseButton.HyperLabel = new __Usual(new HyperLabel(new __Symbol("ENDDIALOG"), Language.GetLang("LANG_CLOSE")));
        oCloseButton.OwnerAlignment = 20608; //OA_BOTTOM_RIGHT
        oCloseButton.Show();
    }

    public virtual unsafe void HideProgress(params __Usual[] args)
    {
        if (oProgress == null)
        {
            return;
        }
        // The bar's height is read before EndDialog so the window can be shrunk by exactly that
        // amount.
        int nHeight = (int)XSharp.RT.Functions.IVarGet(__Usual.ToObject(oProgress.Size), "Height");
        // Window redraws stay locked until the resize and move are done, then are released with a
        // null handle.
        VOWin32APILibrary.Functions.LockWindowUpdate(Handle());

        oProgress.EndDialog(0);
        Size = new __Usual(new Dimension(XSharp.RT.Functions.IVarGet(__Usual.ToObject(Size), "width"), XSharp.RT.Functions.IVarGet(__Usual.ToObject(Size), "Height") - nHeight));
        Origin = new __Usual(new Point(XSharp.RT.Functions.IVarGet(__Usual.ToObject(Origin), "X"), XSharp.RT.Functions.IVarGet(__Usual.ToObject(Origin), "Y") + nHeight));

        VOWin32APILibrary.Functions.LockWindowUpdate(null);
    }

    public override __Usual QueryClose(params __Usual[] args)
    {
        __Usual oE = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
        // While actions run, a close that the base allows goes through only when stopping is
        // allowed, and then it also clears lInProgress; otherwise it is refused.
        bool lQueryClose = (bool)base.QueryClose(oE);
        if (lInProgress && lQueryClose)
        {
            if (lAllowStopDuringActions)
            {
                lInProgress = false;
                return true;
            }
            return false;
        }
        return lQueryClose;
    }

    public virtual unsafe ProgressBarDialog ShowProgress(bool lMakeRoomForText, int nNoSteps)
    {
        int nProgressBarHeight;
        if (lMakeRoomForText)
        {
            nProgressBarHeight = 70;
        }
        else
        {
            nProgressBarHeight = 50;
        }
        VOWin32APILibrary.Functions.LockWindowUpdate(Handle());
        Size = new __Usual(new Dimension(XSharp.RT.Functions.IVarGet(__Usual.ToObject(Size), "width"), XSharp.RT.Functions.IVarGet(__Usual.ToObject(Size), "Height") + nProgressBarHeight));
        Origin = new __Usual(new Point(XSharp.RT.Functions.IVarGet(__Usual.ToObject(Origin), "X"), XSharp.RT.Functions.IVarGet(__Usual.ToObject(Origin), "Y") - nProgressBarHeight));
        oProgress = new ProgressBarDialog(new __Usual(this), XSharp.RT.Functions.IVarGet(__Usual.ToObject(CanvasArea), "width"), nProgressBarHeight, false);
        oProgress.Origin = new __Usual(new Point(0, 38));
        oProgress.OwnerAlignment = 1408; //OA_BOTTOM_RENDER_AREA_LEFT+OA_BOTTOM_RENDER_AREA_RIGHT+OA_RENDER_AREA_TOP
        oProgress.Show();
        // The range holds one more than the step count: with nNoSteps 10 it runs from 1 to 11, so
        // ten single-unit advances fill it.
        oProgress.Range = new VO.Range(1, nNoSteps + 1);
        oProgress.UnitSize = 1;
        VOWin32APILibrary.Functions.LockWindowUpdate(null);
        return oProgress;
    }

    public virtual void StartStopActions(params __Usual[] args)
    {
        // A click while DoActions is still running only clears lInProgress and disables the
        // button; the call that is running does the rest of the cleanup.
        if (lInProgress)
        {
            lInProgress = false;
            oStartStopButton.Disable();
            return;
        }
        lInProgress = true;
        if (lAllowStopDuringActions)
        {
            oStartStopButton.Caption = Language.GetLang("LANG_STOP");
        }
        else
        {
            oStartStopButton.Disable();
        }
        oCloseButton.Disable();
        DoActions();
        if (lAllowStopDuringActions)
        {
            oStartStopButton.Caption = Language.GetLang("LANG_START");
        }
        // Re-enables Start whether it was disabled for a run without stopping or by a stop click.
        if (Library_XSharp.Functions.Control_IsDisabled(oStartStopButton))
        {
            oStartStopButton.Enable();
        }
        oCloseButton.Enable();
        lInProgress = false;
    }
}
