/*
 * Builds a form element made of a text field, a button that runs a window method and an optional
 * clear button, whose kind comes from nType (0 editable field with clear button, 1 read-only field
 * with clear button, 2 read-only field without it, 3 a labelled button alone). The constructor
 * fixes sizes, Draw creates and lays out the child controls, and the other members act on those
 * controls once they exist. The button's result is kept in oMethodResult and shown in the field
 * through SetMethodResult, which can switch an editable element to read-only. Value and HasChanged
 * read either the typed text or that stored result, depending on lEditableResult.
 */
using System;
using System.Linq;
using XSharp;
using XSharp.Internal;
using VO;
using VOWin32APILibrary;
using Languages;
using Infrastructure.DynGUI;
using static XSharp.RT.Functions;
using Usual = XSharp.__Usual;

	public class GUIElementButton : GUIElement
	{
		/// <summary>
		/// GUIElementButton(cMethod, nType, cButtonLabel, cToolTip, oDimension): a button that calls
		/// method cMethod of its window. Types 0 to 2 show the method's result in a field beside the
		/// button (below 2 with a clear button); type 3 is a plain button with the label.
		/// </summary>
		public GUIElementButton(params Usual[] args)
		{
			Usual uSym = _Arg(args, 0);
			Usual uType = _Arg(args, 1);
			Usual uLabel = _Arg(args, 2);
			this.cSym = IsString(uSym) ? (string)uSym : "";
			this.nType = IsNumeric(uType) ? (int)uType : 0;
			this.cButtonLable = IsString(uLabel) ? (string)uLabel : "";
			// Spacing and button width must be set before Width below, because the Width setter
			// subtracts them to get the text field width.
			this.nSpaceBetweenElements = 3;
			this.nButtonWidth = 20;
			// Only type 0 starts editable; Draw repeats this for types 1 and 2, and
			// SetMethodResult may clear the flag later.
			this.lEditableResult = this.nType == 0;
			_InitSizeAndToolTip(_Arg(args, 4), _Arg(args, 3));
			// With no size given, type 3 gets width 20 and the others 200; for 200 the Width
			// setter leaves a field width of 200 - (2*3 + 2*20) = 154.
			this.Width = this.oSize == null ? (this.nType == 3 ? 20 : 200) : this.oSize.Width;
		}

		protected SingleLineEdit oSLE;
		protected PushButton oClear;
		protected bool lGetDataFromTextField;
		protected int nSpaceBetweenElements;
		protected int nSLEWidth;
		protected int nButtonWidth;
		protected int nType;
		protected string cButtonLable;
		protected string cSym;
		protected Window oOwner;
		/// <summary>
		/// Stays null until SetMethodResult runs, and Disable resets it to null.
		/// </summary>
		protected object oMethodResult;				// temporarily saves the result of the button's method for final output
		protected bool lEditableResult;				// lets the user specify his own result beside the one returned by oMethodResult
		public virtual PushButton ClearButton { get { return this.oClear; }}
		public override VO.Control Control { get { return this.oSLE; }}
		public override  bool HasChanged
		{
			get
			{
				if ( this.lDeleted || this.lForceChanged )
				{
					return true;
				}
				// Editable elements count as changed once the field holds any text; non-editable
				// ones once a method result is stored.
				if ( this.lEditableResult && !Empty( this.oSLE.TextValue ) )
				{
					return true;
				}
				return !this.lEditableResult && !Empty( this.oMethodResult );
			}
		}
		public virtual HyperLabel HyperLabel { get { return (HyperLabel)Usual.ToObject( this.oCon.HyperLabel ); }}
		public virtual PushButton SelectButton { get { return (PushButton)this.oCon; }}
		public virtual string TextValue { get { return (string)this.oSLE.TextValue; }}
		public override  Usual Value
		{
			get
			{
                // A plain labelled button carries no value and always reports 0.
                if ( ( this.nType == 3 ) )
				{
					return 0;
				}
				if ( this.lEditableResult )
				{
					return this.oSLE.TextValue;
				}
				return new Usual(this.oMethodResult);
			}
			set       
			{                                                                     
				Usual uUsual;                                                            

				if(this.nType == 3)
					return;

				uUsual = value;
				// Editable: the text and the stored result are both the same string, so
				// SetMethodResult keeps the element editable.
				if ( this.lEditableResult )
				{
					this.SetMethodResult( AsString( uUsual ), AsString( uUsual ) );
				}
				else
				{
					if ( Empty( uUsual ) )
					{
						this.SetMethodResult( "", AsString( uUsual ) );
					}
					else if ( (System.Type)Usual.ToObject( __InternalSend( uUsual, "GetType" ) ) == typeof(string[]) )
					{
						this.SetMethodResult( Language.GetLang( "LANG_SET" ), (string[])Usual.ToObject( uUsual ) );
					}
					else
					{
						this.SetMethodResult( Language.GetLang( "LANG_SET" ), AsString( uUsual ) );
					} 
				} 
			}
		}

		public override int Width
		{
			set
			{
				this.oSize = new Dimension( value, 20 );
				// The field gets what is left after two buttons and two gaps, and the height is
				// fixed at 20.
				this.nSLEWidth = this.oSize.Width - (2  * this.nSpaceBetweenElements + 2 * this.nButtonWidth);
			}
		}
		[ClipperCallingConvention(new string[] { })]
		public override void Clear(params Usual[] args)
		{
			base.Clear( );
			if ( !Empty( this.oSLE ) )
			{
				this.oSLE.TextValue = "";
				// Routes through the Value setter so the stored method result is emptied as well.
				this.Value = "";
			}
		}

		[ClipperCallingConvention(new string[] { })]
		public override void _DoSetReadOnly(params Usual[] args)
		{
			if ( this.lEnabled )
			{
				if ( this.lIsReadOnly )
				{
					if ( !Empty( this.oClear ) )
					{
						this.oClear.Disable( );
					}
					if ( !Empty( this.oCon ) )
					{
						this.oCon.Disable( );
					}
				}
				else
				{
					if ( !Empty( this.oClear ) )
					{
						this.oClear.Enable( );
					}
					if ( !Empty( this.oCon ) )
					{
						this.oCon.Enable( );
					}
				}
				if ( !Empty( this.oSLE ) )
				{
					// The field is writable only when the element is not read-only and the result
					// is still editable, so types 1 and 2 stay read-only.
					if ( !this.lIsReadOnly && this.lEditableResult )
					{
						this.oSLE.ReadOnly = false;
					}
					else
					{
						this.oSLE.ReadOnly = true;
					} 
				}
			}
		}

		public override void _MarkElement(MarkType nType)
		{
			if ( nType == MarkType.PostSaveOK || nType == MarkType.PostSaveError )
			{
				if ( !Empty( this.oSLE ) )
				{
					bool lRedraw;
					if ( nType == MarkType.PostSaveOK )
					{
						// Only a change of background needs a redraw: PostSaveOK redraws when no
						// background was set, PostSaveError when one had to be removed.
						lRedraw = Empty( this.oSLE.Background );
						this.oSLE.Background = new Brush( new Color( 4 ) );
					}
					else
					{
						lRedraw = !Empty( this.oSLE.Background );
						this.oSLE.Background = Usual._NIL;
					} 
					if ( lRedraw )
					{
						VOWin32APILibrary.Functions.SendMessage( this.oSLE.Handle( ), 512u, 0u, 0 );
					}
					// Saving marks are handled fully here when the field exists; every other mark,
					// and any mark before Draw, goes to the base class.
					return;
				}
			}
			base._MarkElement( nType );
		}

		/// <summary>This method gets called when the button gets clicked<para></para>
		/// Function can be overloaded to do attend some useful behaviour</summary>
		/// <param name="oCon">The button that has been clicked</param>
		/// <returns>true, if method was successful<para></para>
		/// false, if there was any kind of error</returns>
		public override  bool Click(VO.Control oCon)
		{
			new InfoBox( this.oOwner, "", Language.GetLang( "LANG_REPORT_METHOD_NOT_IMPLEMENTED" ) ).Show( );
			return true;
		}
        [ClipperCallingConvention(new string[] { })]
		public override void Disable(params Usual[] args)
		{
			base.Disable( );
			if ( !Empty( this.oClear ) )
			{
				this.oClear.Disable( );
			}
			// Dropping the stored result together with the field text leaves HasChanged false for
			// a non-editable element.
			this.oMethodResult = null;
			if ( !Empty( this.oSLE ) )
			{
				this.oSLE.Value = "";
				this.oSLE.Disable( );
			}
		}
		public override void Draw(Window oOwner, Point oPoint)
		{
			Point oTempPoint;
			Point oClearPoint;
			Point oSelectButtonPoint;
			Usual ufOA;
			this.oOwner = oOwner;
			// All controls sit on one row 20 high below oPoint: the field from X, the method
			// button one gap past the field, and the clear button one gap past the method button.
			oTempPoint = new Point( oPoint.X, oPoint.Y - 20 );
			oClearPoint = new Point( oTempPoint.X + this.nSLEWidth + this.nSpaceBetweenElements, oTempPoint.Y );
			oSelectButtonPoint = new Point( oClearPoint.X + this.nSpaceBetweenElements + this.nButtonWidth, oClearPoint.Y );
			ufOA = this.OwnerAlignment;
			// A pointer-valued alignment is turned into a new one for the two buttons, while the
			// field gets the unchanged alignment.
			if ( IsPtr( this.OwnerAlignment ) )
			{
				ufOA = this.GetMoveOwnerAlignmentOnly( (IntPtr)this.OwnerAlignment );
			}
			if ( this.nType != 3 )
			{
				this.oSLE = new SingleLineEdit( oOwner, -1, oTempPoint, new Dimension( this.nSLEWidth, 20 ), 128 );
				this.oSLE.SetStyle( 65536 );
				this.oSLE.SetStyle( 8388608, false );
				this.oSLE.ToolTipText = this.cToolTipText;
				this.oSLE.OwnerAlignment = this.OwnerAlignment;
				this.oSLE.Show( );
				if ( this.nType >= 1 )
				{
					this.oSLE.ReadOnly = true;
					this.lEditableResult = false;
				} 
			}
			this.oCon = new PushButton( oOwner, -1, oClearPoint, new Dimension( this.nButtonWidth, 20 ) );
			this.oCon.HyperLabel = new HyperLabel( String2Symbol( this.cSym ), "", "", "" );
			if ( this.nType != 3 )
			{
				((PushButton)this.oCon).Image = Library_XSharp.Functions.GetIcon( 5, 16 );
			}
			else
			{
				this.oCon.TextValue = this.cButtonLable;
			} 
			this.oCon.SetStyle( 65536 );
			this.oCon.ToolTipText = this.cToolTipText;
			this.oCon.Show( );
			// Only types 0 and 1 get a clear button; its name is "Clear" plus the method symbol,
			// and its value holds that symbol.
			if ( this.nType < 2 )
			{
				this.oClear = new PushButton( oOwner, -1, oSelectButtonPoint, new Dimension( this.nButtonWidth, 20 ) );
				this.oClear.HyperLabel = new HyperLabel( String2Symbol( "Clear" + this.cSym ), "", "", "" );
				this.oClear.Image = Library_XSharp.Functions.GetIcon( 240, 16 );
				this.oClear.SetStyle( 65536 );
				this.oClear.Value = this.cSym;
				this.oClear.OwnerAlignment = ufOA;
				this.oClear.Show( );
			} 
			this.PostDraw( );
			if ( this.nType != 3 )
			{
				// The method button gets its alignment only after PostDraw, and only when a field
				// sits beside it.
				this.oCon.OwnerAlignment = ufOA;
			} 
		}

		/// <summary>
		/// Splits the 32-bit alignment into eight 4-bit digits and adds them in pairs as fractions:
		/// height = lH1/lH2 + uiH1/uiH2, width = rH1/rH2 + wH1/wH2. When the two denominators are
		/// equal the numerators are simply added over that denominator; otherwise zero denominators
		/// become 1 and the sum is cross-multiplied. Example: 0x12001100 gives height 1/1 + 1/2 =
		/// 3/2 and width 0+0 over 0, so the decimal digits "00003200" are parsed as hex into
		/// 0x3200.
		/// </summary>
		private IntPtr GetMoveOwnerAlignmentOnly(IntPtr ptOrgOA)
		{
			int nOrgOA;
			uint uiH1;
			uint uiH2;
			uint wH1;
			uint wH2;
			uint lH1;
			uint lH2;
			uint rH1;
			uint rH2;
			uint nHeightNum;
			uint nHeightDen;
			uint nWidthNum;
			uint nWidthDen;
			nOrgOA = unchecked( (int)ptOrgOA.ToInt64( ) );
			uiH1 = unchecked( ( (uint)nOrgOA & 0xF0000000 ) / 0x10000000 );
			uiH2 = unchecked( (uint)( ( nOrgOA & 0x0F000000 ) / 0x01000000 ) );
			wH1 = unchecked( (uint)( ( nOrgOA & 0x00F00000 ) / 0x00100000 ) );
			wH2 = unchecked( (uint)( ( nOrgOA & 0x000F0000 ) / 0x00010000 ) );
			lH1 = unchecked( (uint)( ( nOrgOA & 0x0000F000 ) / 0x00001000 ) );
			lH2 = unchecked( (uint)( ( nOrgOA & 0x00000F00 ) / 0x00000100 ) );
			rH1 = unchecked( (uint)( ( nOrgOA & 0x000000F0 ) / 0x00000010 ) );
			rH2 = unchecked( (uint)( ( nOrgOA & 0x0000000F ) / 0x00000001 ) );
			if ( uiH2 != lH2 )
			{
				uiH2 = Math.Max( uiH2, 1u );
				lH2 = Math.Max( lH2, 1u );
				nHeightNum = lH1 * uiH2 + uiH1 * lH2;
				nHeightDen = uiH2 * lH2;
			}
			else
			{
				nHeightNum = lH1 + uiH1;
				nHeightDen = uiH2;
			} 
			if ( wH2 != rH2 )
			{
				wH2 = Math.Max( wH2, 1u );
				rH2 = Math.Max( rH2, 1u );
				nWidthNum = rH1 * wH2 + wH1 * rH2;
				nWidthDen = wH2 * rH2;
			}
			else
			{
				nWidthNum = rH1 + wH1;
				nWidthDen = wH2;
			} 
			return new IntPtr( Int32.Parse( String.Format( "0000{0}{1}{2}{3}", nHeightNum, nHeightDen, nWidthNum, nWidthDen ), System.Globalization.NumberStyles.HexNumber ) );
		}
        [ClipperCallingConvention(new string[] { })]
		public override void Enable(params Usual[] args)
		{
			base.Enable( );
			if ( !Empty( this.oClear ) )
			{
				this.oClear.Enable( );
			}
			if ( !Empty( this.oSLE ) )
			{
				this.oSLE.Enable( );
			}
		}
        [ClipperCallingConvention(new string[] { })]
		public override void Hide(params Usual[] args)
		{
			base.Hide( );
			if ( !Empty( this.oClear ) )
			{
				this.oClear.Hide( );
			}
			if ( !Empty( this.oSLE ) )
			{
				this.oSLE.Hide( );
			}
		}
		/// <summary>
		/// Expects Draw to have created the field. An editable element becomes read-only for good
		/// once it is given a string result that differs from the shown text, as when the Value
		/// setter shows a label for a stored value.
		/// </summary>
		public virtual void SetMethodResult(string cText, object oValue)
		{
			this.oSLE.TextValue = cText;
			this.oMethodResult = oValue;
			if ( this.lEditableResult && IsString( new Usual(oValue) ) && !Library_XSharp.Functions.StrEquals( cText, AsString( new Usual(oValue) ) ) )
			{
				this.lEditableResult = false;
			} 
		}
	}
