/*
 * Wraps a multi-line edit control, with an optional 20-pixel fixed-text label above it, as a GUI
 * element. The constructor stores the raw dimension settings, CalculateSize turns them into the
 * pixel size oSize, and Draw uses oSize to create the label and a plain, rich-text or resizing
 * edit control. LineCountChanged and ControlSizeChanged recompute the height, clamp it between
 * nMinHeight and nMaxHeight, apply the difference through Size and MoveY, and then ask the parent
 * window to adjust its row through _ResizeRowHeight. Every height that includes the label adds or
 * removes those 20 pixels.
 */
using System;
using System.Linq;
using XSharp;
using VO;

using Library_XSharp;

	/// <summary>
	/// The GUIElementMultiLine class.
	/// </summary>
	public class GUIElementMultiLine : GUIElementAbstractText
	{
		/// <summary>
		/// GUIElementMultiLine(aDim, nDimType, cLabelAbove, cToolTip, oParentWindowToResizeOn,
		/// nLabelOwnerAlignment): a multi-line edit sized by aDim {width, height} as nDimType reads it
		/// (pixels, rows, or percent of the window), with an optional label above it.
		/// </summary>
		public GUIElementMultiLine(params __Usual[] args)
		{
			__Usual uDim = _Arg(args, 0);
			__Usual uDimType = _Arg(args, 1);
			__Usual uLabel = _Arg(args, 2);
			__Usual uParent = _Arg(args, 4);
			__Usual uAlignment = _Arg(args, 5);
			// The default {200, 4} read as type 2 means 200 pixels wide and 4 rows high.
			this.aDim = XSharp.RT.Functions.IsArray(uDim) ? (__Array)uDim : new __Array(new __Usual[] { 200, 4 });
			this.nDimType = XSharp.RT.Functions.IsNumeric(uDimType) ? (int)uDimType : 2;
			this.cLabelAbove = XSharp.RT.Functions.IsString(uLabel) ? (string)uLabel : "";
			// Any argument that is not a Window leaves this null.
			this.oParentWindowToResizeOn = XSharp.__Usual.ToObject(uParent) as Window;
			this.nLabelOwnerAlignment = XSharp.RT.Functions.IsNumeric(uAlignment) ? (uint)uAlignment : 0u;
			// The tooltip is argument 3 and is passed on separately, while the size is passed as
			// NIL.
			_InitSizeAndToolTip(__Usual._NIL, _Arg(args, 3));
		}


		#region Declarations

		protected string cLabelAbove;
		protected __Array aDim;
		protected int nDimType;
		protected uint nLabelOwnerAlignment;
		protected _DisableEnableFixedText oFT;	//	Label above the control
		protected Boolean lAllowHorisontalScroll;

		protected Window oParentWindowToResizeOn;
		protected Boolean lMoveLabel;
		protected int nLineHeight;
		/// <summary>
		/// These bound the element height in ControlSizeChanged.
		/// </summary>
		protected int nMinHeight, nMaxHeight;
		protected Boolean lEnableRichText;
	 	
		#endregion

		public virtual Boolean RichText
		{
			get { return this.lEnableRichText; } 
			set { Boolean lValue = value; this.lEnableRichText = lValue; }
		}
		public virtual Boolean AllowHorisontalScroll
		{ 
			set
			{
				lAllowHorisontalScroll = value;
			}
		}
		public override Boolean HasChanged
		{
			get
			{
				
				Boolean lResult;
				if (lDeleted || lForceChanged)
				{
					return true;
				}
				lResult = !Library_XSharp.Functions.StrEqualsNulls(oCon.TextValue, cOrgValue);

				// For rich text, an empty original value paired with empty plain text in the
				// control counts as unchanged, even when the raw TextValue differs.
				if (this.lEnableRichText)
				{
					var lEmpty = this.cOrgValue ==String.Empty && ((_MultiLineRichEdit)oCon).PlainTextValue == string.Empty;
					return lResult && ! lEmpty;
				}

				return lResult;
			}
			
		}
		public virtual string LabelAbove
		{
			get { return cLabelAbove; }
		}
		public override Dimension Size
		{
			set
			{
				oSize = value;
				if (! XSharp.RT.Functions.Empty(oCon))
				{
					// The control is 20 pixels shorter than the element when a label sits above
					// it.
					oCon.Size = new Dimension(value.Width, value.Height - (XSharp.RT.Functions.Empty(cLabelAbove)? 0 : 20));
				}
			}
		}
		public virtual string GetPlainText()
		{
			if (this.lEnableRichText)
			{
				return ((_MultiLineRichEdit)this.oCon).PlainTextValue;
			}
			else
			{
				// Without rich text, this returns an empty string rather than the control's text.
				return "";
			}
		}
		public virtual void CalculateSize(Window oWin, DrawerProperties oProperties)
		{
			
			int nA = 0, nB = 0;
			// Type 3 reads aDim as pixels, 2 as width plus rows, and 1 as percent of the canvas;
			// any other value leaves 0 x 0, plus the label height.
			switch (nDimType)
			{
				case 3:
					nA = (int)aDim[0];
					nB = (int)aDim[1];
					break;
				case 2:
					nA = (int)aDim[0];
					// With aDim {200, 4} and a row spacing of 5, the height is 4*20 + 3*5 = 95.
					nB = (int)(aDim[1] * 20 + (aDim[1] - 1) * oProperties.VerticalSpacingBetweenRows);
					break;
				case 1:
					if (XSharp.RT.Functions.Empty(oWin))
					{
						Library_XSharp.Functions.DebugOutput("ERROR: Unable to draw percent size when owner not given - using default size.");
						nA = 140;
						nB= 20;
					}
					else if (XSharp.RT.Functions.IsInstanceOfUsual(oWin, "_FlatFlagSubWindow"))
					{
						nA = 140;
						// The width is fixed at 140, and rows come from a tenth of aDim[1], with
						// at least one; for example, 30 gives 3 rows, or 60 pixels.
						nB = (int)(XSharp.RT.Functions.Max(XSharp.RT.Functions.Round(aDim[1] * 0.1, 0), 1) * 20);
					}
					else
					{
						var oBB = (BoundingBox)__Usual.ToObject(oWin.CanvasArea);
						// On an 800x600 canvas with aDim {50, 50} and no label, the width is
						// 400-35 = 365 and the height is 300-38 = 262.
						nA = (int)(aDim[0] * oBB.Width / 100 - 20 - 15);
						nB = (int)(aDim[1] * oBB.Height / 100 - (XSharp.RT.Functions.Empty(cLabelAbove)? 0 : 20) - 20 - 3 - 7 - 8);
						if (nA < 0)
						{
							Library_XSharp.Functions.DebugOutput("ERROR: Negative width not allowed - is owner size set?");
							nA = 140;
						}
						if (nB < 0)
						{
							Library_XSharp.Functions.DebugOutput("ERROR: Negative height not allowed - is owner size set?");
							nB= 20;
						}
					}
					break;
			}
			// The label height is added after every case, the fallback sizes included.
			if (! XSharp.RT.Functions.Empty(cLabelAbove))
			{
				nB += 20;
			}
			oSize = new Dimension(nA, nB);
		}

		public override void _MarkElement(Infrastructure.DynGUI.MarkType nType)
		{
			base._MarkElement(nType);

			if (this.lEnableRichText)
			{
				var oControl = (_MultiLineRichEdit)oCon;

				// Marking paints the rich edit red, Deleted clears its color, MarkWarning turns it
				// pale yellow, and other types leave it unchanged.
				if (nType == Infrastructure.DynGUI.MarkType.Mark || nType == Infrastructure.DynGUI.MarkType.Deleted)
				{
					if (nType == Infrastructure.DynGUI.MarkType.Mark)
					{
						oControl.SetBackgroundColorRGB(255,0,0);
					}
					else
					{
						oControl.ClearBackgroundColor();
					}
				}
				else if (nType == Infrastructure.DynGUI.MarkType.MarkWarning)
				{
					oControl.SetBackgroundColorRGB(255, 238, 159);
				}
			}
		}
		
		public override void Disable(params __Usual[] _args)
		{
			if (!XSharp.RT.Functions.Empty(oFT))
			{
				//	Label above
				oFT.Disable();
			}
			base.Disable();
		}
		public override void Draw(VO.Window oOwner, VO.Point oPoint)
		{
			Dimension oDim;
			if (! XSharp.RT.Functions.Empty(cLabelAbove))
			{
				//	Label above
				oFT = new _DisableEnableFixedText(oOwner, -1, new Point(oPoint.X, oPoint.Y-20), new Dimension(_TextWidth(oOwner, cLabelAbove), 20), cLabelAbove);
				oFT.Font(oOwner.Font);
				oFT.Show();
				oFT.OwnerAlignment = nLabelOwnerAlignment;
				// The edit control gets the height left below the label.
				oDim = new Dimension(oSize.Width, oSize.Height-20);
			}
			else
			{
				oDim = oSize;
			}
			uint nStyle = 0x40211044u;	//	WS_CHILD | WS_VSCROLL | WS_TABSTOP | ES_WANTRETURN | ES_AUTOVSCROLL | ES_MULTILINE
			if (lAllowHorisontalScroll)
			{
				nStyle = nStyle | 0x00100000u;	//	WS_HSCROLL
			}


			if (! XSharp.RT.Functions.Empty(oDrawerProperties) && oDrawerProperties.ResizeMultilineControlsOnLineChange)
			{
				oParentWindowToResizeOn = oOwner;
				if (lEnableRichText)
				{
					// The rich edit starts at nMinHeight instead of the computed height.
					var oDim2 = new Dimension(oDim.Width, nMinHeight);
					// The control origin is offset by the full element height from oPoint, while
					// the label is offset by only 20.
					var oCtrl = new _MultiLineRichEdit(oOwner, -1, new Point(oPoint.X, oPoint.Y - oSize.Height) , oDim2, nStyle);
					oCtrl.GUIElement = this;
					oCtrl.NotifyOnHeightChange = true;
					oCon = oCtrl;
				}
				else
				{
					var oCtrl = new _MultiLineEditResize(oOwner, -1, new Point(oPoint.X, oPoint.Y-oSize.Height), oDim, nStyle);
					oCtrl.GUIElement = this;
					// The control font is swapped onto the owner to measure one line with
					// SizeText("A"), and the owner font is then restored; LineCountChanged uses
					// the resulting nLineHeight.
					var oOrgFont = (Font)__Usual.ToObject(oCtrl.ControlFont);
					var oPopFont = (Font)__Usual.ToObject(oOwner.Font);
					oOwner.Font = oOrgFont;
					nLineHeight = (int)XSharp.RT.Functions.IVarGet(__Usual.ToObject(oOwner.SizeText("A")), "Height");
					oOwner.Font = oPopFont;
					oCon = oCtrl;
				}
			}
			else
			{
				if (lEnableRichText)
				{
					oCon = new _MultiLineRichEdit(oOwner, -1, new Point(oPoint.X, oPoint.Y-oSize.Height), oDim, nStyle);
				}
				else
				{
					oCon = new _MultiLineEdit(oOwner, -1, new Point(oPoint.X, oPoint.Y-oSize.Height), oDim, nStyle);
				}
			}
			// The border style is removed after creation.
			oCon.SetStyle(0x00800000, false);	//	WS_BORDER
			oCon.ToolTipText = cToolTipText;
			oCon.Show();
			this.PostDraw();
		}
		public override void Enable(params __Usual[] _args)
		{
			if (!XSharp.RT.Functions.Empty(oFT))
			{
				//	Label above
				oFT.Enable();
			}
			base.Enable();
		}

		public virtual void ControlSizeChanged(int nHeight)
		{
			int nDiff;
			var nNewHeight = nHeight + (XSharp.RT.Functions.Empty(cLabelAbove)? 0 : 20);
			// With min 40, max 200 and a label, a control height of 300 gives 320, which is
			// clamped to 200.
			nNewHeight = Math.Min(Math.Max(nMinHeight, nNewHeight), nMaxHeight);
			nDiff = nNewHeight - oSize.Height;
			if (nDiff != 0)
			{
				// The Size setter stores oSize and resizes the control, minus the label height.
				Size = new Dimension(Size.Width, Size.Height + nDiff);
				// Clearing lMoveLabel makes MoveY shift only the control and keep the label in
				// place.
				lMoveLabel = false;
				// Moving by -nDiff offsets the element by the opposite of its height change.
				MoveY(-nDiff);
				lMoveLabel = true;
				// The parent is called only if it implements _ResizeRowHeight; otherwise a debug
				// message is written.
				if (! XSharp.RT.Functions.Empty(oParentWindowToResizeOn) && XSharp.RT.Functions.IsMethod(oParentWindowToResizeOn, "_ResizeRowHeight"))
				{
					XSharp.RT.Functions.Send(oParentWindowToResizeOn, "_ResizeRowHeight", this, nDiff);
				}
				else
				{
					Library_XSharp.Functions.DebugOutput("ERROR - unable to resize parent window. Must implement method '_ResizeRowHeight' in parent: ", oParentWindowToResizeOn);
				}
			}
			return;
		}
		public virtual void LineCountChanged(int nLines)
		{
			// A line height of 13 and 3 lines give 13*3 + 5 = 44 pixels.
			var nHeight = nLineHeight * nLines + 5;
			ControlSizeChanged(nHeight);
		}
		public override void MoveY(int nPixels)
		{
			if (! XSharp.RT.Functions.Empty(oFT) && lMoveLabel)
			{
				// OwnerAlignment is set to 0 while Origin is changed and restored afterwards.
				if (nLabelOwnerAlignment!=0)
				{
					oFT.OwnerAlignment = 0;
				}
				oFT.Origin = new Point(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oFT.Origin), "X"), XSharp.RT.Functions.IVarGet(__Usual.ToObject(oFT.Origin), "Y") + nPixels);
				if (nLabelOwnerAlignment!=0)
				{
					oFT.OwnerAlignment = nLabelOwnerAlignment;
				}
			}
			base.MoveY(nPixels);
			return;
		}
	}
