/*
 * Scrolls a window whose content area can be larger than its canvas, using one vertical and one
 * horizontal scroll bar. EnableScrollBars creates both bars and must run before any handler, since
 * every handler uses them. Wheel, scroll-bar and resize handlers turn their events into pixel
 * offsets for DoScroll, which calls ScrollWindow and then lays the bars out again. The ranges are
 * worked out from the content size and the canvas size, and a range Max above 0 serves as the sign
 * that a bar is visible.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;

    public class ScrollBarHelper
    {
        private bool lEnableVersticalScrollBar;
        private VerticalScrollBar oVerticalScrollBar;
        private HorizontalScrollBar oHorizontalScrollBar;
        private Window oWindow;
        /// <summary>
        /// Full size of the scrollable content, fixed at construction; the ranges are its overflow
        /// beyond the canvas.
        /// </summary>
        private Dimension oContentArea;
        /// <summary>
        /// Set by EnableScrollBars and read by both layout methods.
        /// </summary>
        private ScrollBarHelperStyle nStyle;

        public ScrollBarHelper(Window oWindow, Dimension oContentArea)
        {
            this.oWindow = oWindow;
            this.oContentArea = oContentArea;
        }

        public virtual void EnableScrollBars()
        {
            // With no style given, bars are hidden whenever they are not needed.
            this.EnableScrollBars(ScrollBarHelperStyle.AutoHideScrollBars);
        }

        public virtual void EnableScrollBars(ScrollBarHelperStyle nStyle)
        {
            this.nStyle = nStyle;
            // Both bars start 15 pixels thick and fill the canvas edge, with the thumb at 0. The
            // two update calls then set the real ranges and shorten each bar where the other one
            // shows.
            this.oVerticalScrollBar = new VerticalScrollBar(this.oWindow, -1, new Point(IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Width") - 15, 0), new Dimension(15, IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Height")));
            oVerticalScrollBar.BlockSize = 25;
            oVerticalScrollBar.UnitSize = 10;
            oVerticalScrollBar.ThumbPosition = 0;
            oVerticalScrollBar.Show();
            this.oHorizontalScrollBar = new HorizontalScrollBar(this.oWindow, -1, new Point(0, 0), new Dimension(IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Width"), 15));
            oHorizontalScrollBar.BlockSize = 25;
            oHorizontalScrollBar.UnitSize = 10;
            oHorizontalScrollBar.ThumbPosition = 0;
            oHorizontalScrollBar.Show();
            this.UpdateScrollbarsRange();
            this.UpdateScrollBarSizeAndOrigion();
        }

        public virtual void HandleMouseScrollEvent(Event oEvent)
        {
            int nMoveForHorizontalScroll = 10;
            int nMoveForVerticalScroll = 10;
            // The wheel delta is the signed high word of wParam, so a value above 32767 is a
            // negative delta, meaning the wheel is turned toward the user. That moves the thumb up
            // by 10 and the content the opposite way. Holding Ctrl scrolls horizontally instead of
            // vertically.
            if (XSharp.Core.Functions.HiWord(oEvent.wParam) > 32767)
            {
                if (GetKeyState(VK_CONTROL) < 0)
                {
                    // The step is clipped so the thumb cannot pass Max. For example, thumb 95 with
                    // Max 100 gives a move of 5, DoScroll(-5, 0) and thumb 100; at Max the move is
                    // 0.
                    if ((this.oHorizontalScrollBar.ThumbPosition + nMoveForHorizontalScroll) > IVarGet(__Usual.ToObject(this.oHorizontalScrollBar.Range), "Max"))
                    {
                        nMoveForHorizontalScroll = (int)(IVarGet(__Usual.ToObject(this.oHorizontalScrollBar.Range), "Max") - this.oHorizontalScrollBar.ThumbPosition);
                    }
                    this.DoScroll(nMoveForHorizontalScroll * -1, 0);
                    this.oHorizontalScrollBar.ThumbPosition = this.oHorizontalScrollBar.ThumbPosition + nMoveForHorizontalScroll;
                }
                else
                {
                    if ((this.oVerticalScrollBar.ThumbPosition + nMoveForVerticalScroll) > IVarGet(__Usual.ToObject(this.oVerticalScrollBar.Range), "Max"))
                    {
                        nMoveForVerticalScroll = (int)(IVarGet(__Usual.ToObject(this.oVerticalScrollBar.Range), "Max") - this.oVerticalScrollBar.ThumbPosition);
                    }
                    this.DoScroll(0, nMoveForVerticalScroll * -1);
                    this.oVerticalScrollBar.ThumbPosition = this.oVerticalScrollBar.ThumbPosition + nMoveForVerticalScroll;
                }
            }
            else
            {
                if (GetKeyState(VK_CONTROL) < 0)
                {
                    // The wheel turned away from the user moves the thumb down, clipped at Min.
                    // For example, thumb 4 with Min 0 gives a move of 4 and thumb 0.
                    if ((this.oHorizontalScrollBar.ThumbPosition - nMoveForHorizontalScroll) < IVarGet(__Usual.ToObject(this.oHorizontalScrollBar.Range), "Min"))
                    {
                        nMoveForHorizontalScroll = (int)(this.oHorizontalScrollBar.ThumbPosition - IVarGet(__Usual.ToObject(this.oHorizontalScrollBar.Range), "Min"));
                    }
                    this.DoScroll(nMoveForHorizontalScroll, 0);
                    this.oHorizontalScrollBar.ThumbPosition = this.oHorizontalScrollBar.ThumbPosition - nMoveForHorizontalScroll;
                }
                else
                {
                    if ((this.oVerticalScrollBar.ThumbPosition - nMoveForVerticalScroll) < IVarGet(__Usual.ToObject(this.oVerticalScrollBar.Range), "Min"))
                    {
                        nMoveForVerticalScroll = (int)(this.oVerticalScrollBar.ThumbPosition - IVarGet(__Usual.ToObject(this.oVerticalScrollBar.Range), "Min"));
                    }
                    this.DoScroll(0, nMoveForVerticalScroll);
                    this.oVerticalScrollBar.ThumbPosition = this.oVerticalScrollBar.ThumbPosition - nMoveForVerticalScroll;
                }
            }
        }

        public virtual void HandleReSizeEvent(ResizeEvent oRE)
        {
            bool llVScrollbarCurrentlyVisible;
            bool llHScrollbarCurrentlyVisible;
            int liCurrentVThumb;
            int liCurrentHThumb;
            // Visibility and thumbs are captured before the range update, because that update can
            // change the thumb position.
            llVScrollbarCurrentlyVisible = IVarGet(__Usual.ToObject(this.oVerticalScrollBar.Range), "Max") > 0;
            liCurrentVThumb = this.oVerticalScrollBar.ThumbPosition;
            llHScrollbarCurrentlyVisible = IVarGet(__Usual.ToObject(this.oHorizontalScrollBar.Range), "Max") > 0;
            liCurrentHThumb = this.oHorizontalScrollBar.ThumbPosition;
            this.UpdateScrollbarsRange();
            // If the thumb moved during the range update, the content is scrolled by the
            // difference to match it. For example, a vertical thumb going from 80 to 50 gives
            // DoScroll(0, 30).
            if (llVScrollbarCurrentlyVisible && ((liCurrentVThumb - this.oVerticalScrollBar.ThumbPosition) != 0))
            {
                this.DoScroll(0, liCurrentVThumb - this.oVerticalScrollBar.ThumbPosition);
            }
            if (llHScrollbarCurrentlyVisible && ((liCurrentHThumb - this.oHorizontalScrollBar.ThumbPosition) != 0))
            {
                this.DoScroll(liCurrentHThumb - this.oHorizontalScrollBar.ThumbPosition, 0);
            }
            this.UpdateScrollBarSizeAndOrigion();
        }

        public virtual void ScrollToTop()
        {
            // used in cases like tree redraw when 
            // we want to have the scrollbar at the top
            bool llVScrollbarCurrentlyVisible;
            int liCurrentVThumb;
            llVScrollbarCurrentlyVisible = IVarGet(__Usual.ToObject(this.oVerticalScrollBar.Range), "Max") > 0;
            liCurrentVThumb = this.oVerticalScrollBar.ThumbPosition;
            // Scrolling by the whole thumb value puts the content back at its origin; the thumb is
            // then reset to 0 by hand.
            if (llVScrollbarCurrentlyVisible && liCurrentVThumb > 0)
            {
                this.DoScroll(0, liCurrentVThumb);
                this.oVerticalScrollBar.ThumbPosition = 0;
            }
        }

        public virtual void HandleVerticalScrollEvent(ScrollEvent oSE)
        {
            if (!Empty(oSE))
            {
                // A move from 0 to 1 is skipped; any other move scrolls by old minus new. For
                // example, 20 to 30 gives DoScroll(0, -10).
                if (oSE.OldPosition != 0 || oSE.Position != 1)
                {
                    this.DoScroll(0, oSE.OldPosition - oSE.Position);
                }
            }
        }

        public virtual void HandleHorizontalScrollEvent(ScrollEvent oSE)
        {
            if (!Empty(oSE))
            {
                if (oSE.OldPosition != 0 || oSE.Position != 1)
                {
                    // Same rule as the vertical handler, applied on the x axis.
                    this.DoScroll(oSE.OldPosition - oSE.Position, 0);
                }
            }
        }

        private unsafe void DoScroll(int nDiffX, int nDiffY)
        {
            // With null rectangles the whole client area scrolls, including child windows such as
            // the scroll bars, so the bars are laid out again right after.
            ScrollWindow(this.oWindow.Handle(), nDiffX, nDiffY, null, null);
            this.UpdateScrollBarSizeAndOrigion();
        }

        private void UpdateScrollbarsRange()
        {
            bool llNeedsHScrollbar;
            bool llNeedsVScrollbar;
            __Usual uComputedVerticalBottoRange;
            __Usual uComputedHorizontalRightRange;
            // A bar is needed when the content is larger than the canvas in that direction.
            llNeedsVScrollbar = oContentArea.Height > IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Height");
            llNeedsHScrollbar = oContentArea.Width > IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Width");
            //  The default ScrollBar v-thickness is 15, that is, if WITH the verticad scroll bar v-th is 15, then the horizontal width is reduced by 15 to accommodate the vertical
            // and vise versa

            if ((llNeedsVScrollbar || this.nStyle == ScrollBarHelperStyle.AlwaysShowVerticalScrollBar) && !llNeedsHScrollbar)
            {
                // A bar 15 pixels thick takes space from the other direction, so each test is
                // repeated with 15 added. For example, content width 390 on a 400 canvas fits
                // alone but needs a horizontal bar once the vertical one shows.
                llNeedsHScrollbar = (oContentArea.Width + 15) > IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Width");
            }
            if (llNeedsHScrollbar && !llNeedsVScrollbar)
            {
                llNeedsVScrollbar = (oContentArea.Height + 15) > IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Height");
            }
            // Max is the overflow plus 15 when the other bar is present. For example, content 500
            // by 300 on a 400 by 400 canvas needs only the vertical bar, with Max 100.
            uComputedVerticalBottoRange = oContentArea.Height - IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Height") + (!llNeedsHScrollbar ? 0 : 15);
            uComputedHorizontalRightRange = oContentArea.Width - IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Width") + (!llNeedsVScrollbar && this.nStyle != ScrollBarHelperStyle.AlwaysShowVerticalScrollBar ? 0 : 15);
            if (!Empty(this.oVerticalScrollBar))
            {
                // When If we want to show scrollbar when it is nessesary only then we should:
                // Should set range to 0 in the case it is not needed 
                // use SELF:Vscrollbar:Hide() insted of SELF:Vscrollbar:Disable()
                if (llNeedsVScrollbar)
                {
                    this.oVerticalScrollBar.Range = new Range(0, (int)uComputedVerticalBottoRange);
                    if (this.nStyle == ScrollBarHelperStyle.AutoHideScrollBars)
                    {
                        this.oVerticalScrollBar.Show();
                    }
                    else
                    {
                        this.oVerticalScrollBar.Enable();
                    }
                }
                else
                {
                    this.oVerticalScrollBar.Range = new Range(0, 0);
                    if (this.nStyle == ScrollBarHelperStyle.AutoHideScrollBars)
                    {
                        this.oVerticalScrollBar.Hide();
                    }
                    else
                    {
                        this.oVerticalScrollBar.Disable();
                    }
                }
            }
            if (!Empty(this.oHorizontalScrollBar))
            {
                // The horizontal bar is shown or hidden whatever the style.
                if (llNeedsHScrollbar)
                {
                    this.oHorizontalScrollBar.Range = new Range(0, (int)uComputedHorizontalRightRange);
                    this.oHorizontalScrollBar.Show();
                }
                else
                {
                    this.oHorizontalScrollBar.Range = new Range(0, 0);
                    this.oHorizontalScrollBar.Hide();
                }
            }
        }

        private void UpdateScrollBarSizeAndOrigion()
        {
            bool lVScrollbarVisible;
            bool lHScrollbarVisible;
            // If we always show the V-scrollbar we should not check if its visible by the range>0 straight cause it may remain 0
            lVScrollbarVisible = Empty(this.oVerticalScrollBar) ? false : (IVarGet(__Usual.ToObject(this.oVerticalScrollBar.Range), "Max") > 0 || nStyle == ScrollBarHelperStyle.AlwaysShowVerticalScrollBar);
            lHScrollbarVisible = Empty(this.oHorizontalScrollBar) ? false : IVarGet(__Usual.ToObject(this.oHorizontalScrollBar.Range), "Max") > 0;
            oHorizontalScrollBar.Origin = new Point(0, 0);
            // The horizontal bar leaves 15 pixels for a visible vertical bar. The vertical bar
            // moves 15 down and loses 15 of its height when the horizontal bar is visible.
            oHorizontalScrollBar.Size = new Dimension(IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Width") - (!lVScrollbarVisible ? 0 : 15), 15);
            this.oVerticalScrollBar.Origin = new Point(IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Width") - 15, !lHScrollbarVisible ? 0 : 15);
            this.oVerticalScrollBar.Size = new Dimension(15, IVarGet(__Usual.ToObject(this.oWindow.CanvasArea), "Height") - (!lHScrollbarVisible ? 0 : 15));
        }
    }
