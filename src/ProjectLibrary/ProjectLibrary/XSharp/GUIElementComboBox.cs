/*
 * Implements a combo box form element that also owns a read-only text box, shown in place of the
 * combo box while the element is read-only. Draw fills the combo box with the choices, adding an
 * empty first choice for type 5, and creates the read-only box; every member that touches that box
 * needs Draw to have run first. Value changes go to the combo box and its text is copied to the
 * read-only box, and the read-only box hands its own Value sets back to the element, so both
 * controls show the same choice. _DoSetReadOnly swaps which control is visible, and lControlShown
 * keeps it from showing either one while the element is hidden.
 */
using System;
using XSharp;
using XSharp.Internal;
using VOWin32APILibrary;
using VO;
using Languages;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using Usual = XSharp.__Usual;

	public partial class ReadOnlyComboboxControl : SingleLineEdit
	{
		/// <summary>The read-only box that stands for a combo box element (oGuiElement) while it can't be edited.</summary>
		public ReadOnlyComboboxControl(object oOwner, object nId, object oPoint, object oDimension, object kStyle, GUIElementComboBox oGuiElement)
			: base(oOwner, nId, oPoint, oDimension, kStyle)
		{
			this.oGuiElement = oGuiElement;
		}

		protected GUIElementComboBox oGuiElement;
		public override Usual Value
		{
			set       
			{                                                                     
				Usual uUsual;                                                            

				uUsual = value; 
				// Sets made on the read-only box go through the element, so the combo box receives
				// the value and both controls stay in step.
				this.oGuiElement.Value = uUsual;
			}
		}
	}
	public partial class GUIElementComboBox : GUIElement
	{
		/// <summary>
		/// GUIElementComboBox(aElems, nType, oDimension, cToolTip, lSort): a combo box of the choices
		/// (each a value or a {text, value} pair); the type says how it lists them (5 adds an empty
		/// choice in front, 6 and 7 are editable). The choices are sorted unless lSort is false.
		/// </summary>
		public GUIElementComboBox(params Usual[] args)
		{
			Usual uElems = _Arg(args, 0);
			Usual uType = _Arg(args, 1);
			Usual uSort = _Arg(args, 4);
			this.aElems = IsArray(uElems) ? (__Array)uElems : new __Array(new Usual[0]);
			// Without a numeric type the element uses type 4; sorting is on unless a logical false
			// is passed.
			this.nType = IsNumeric(uType) ? (int)uType : 4;
			this.lSort = !IsLogic(uSort) || (bool)uSort;
			_InitSizeAndToolTip(_Arg(args, 2), _Arg(args, 3));
			if (this.oSize == null)
			{
				this.oSize = new Dimension(150, 20);
			}
		}

		protected int nType;
		protected __Array aElems;
		protected bool lSort;
		protected bool lControlShown;
		private ReadOnlyComboboxControl oReadOnlyControl;

		public override VO.Control  Control
		{
			get
			{
				if (this.lIsReadOnly)
				{
					return oReadOnlyControl;
				}
				return base.Control;
			}
		}

		public override Usual OwnerAlignment
		{
			set
			{
				Usual ufOA;
				ufOA = value; 
				base.OwnerAlignment = ufOA; 
				if (this.oReadOnlyControl != null)
					this.oReadOnlyControl.OwnerAlignment = ufOA; 
			}
		}
		public virtual int Type { get { return this.nType; }}
		public override Usual Value
		{
			get
			{
				// A logical false counts as a value and is returned as is; any other empty value
				// comes back as "".
				if ( IsLogic( this.oCon.Value ) || !Empty( this.oCon.Value ) )
				{
					return this.oCon.Value;
				}
				return "";
			}
			set       
			{                                                                     
				Usual uUsual;                                                            

				uUsual = value; 
				this.oCon.Value = uUsual;
				this.oReadOnlyControl.TextValue = this.oCon.TextValue;
			}
		}

		public override bool HasChanged
		{
			get
			{
				if ( this.lDeleted || this.lForceChanged )
				{
					return true;
				}
				// Change is judged on the string form of the current value against cOrgValue.
				return !Library_XSharp.Functions.StrEqualsNulls( AsString( this.Value ), this.cOrgValue );
			}
		}

		public override int Width
		{
			set
			{
				// Only the width changes; the current height is kept.
				this.oSize = new Dimension( value, this.oSize.Height );
			}
		}
		[ClipperCallingConvention(new string[] { })]
		public override void Clear(params Usual[] args)
		{
			this.oReadOnlyControl.TextValue = "";
			base.Clear( );
		}
		[ClipperCallingConvention(new string[] { })]
		public override void Hide(params Usual[] args)
		{
			base.Hide( );
			if (this.oReadOnlyControl != null)
				this.oReadOnlyControl.Hide( );
			this.lControlShown = false;
		}
		[ClipperCallingConvention(new string[] { })]
		public override void Show(params Usual[] args)
		{
			base.Show( );
			if ( this.lIsReadOnly )
			{
				this.oCon.Hide( );
				this.oReadOnlyControl.Show( );
			} 
			// Remembers that the element is visible, so _DoSetReadOnly may show whichever control
			// becomes active.
			this.lControlShown = true;
		}
		[ClipperCallingConvention(new string[] { })]
		public override void ResetDefaultValues(params Usual[] args)
		{
			this.oReadOnlyControl.ValueChanged = false;
			this.oReadOnlyControl.ToolTipText = this.cToolTipText;
			base.ResetDefaultValues( );
		}
		[ClipperCallingConvention(new string[] { })]
		public override void PostDraw(params Usual[] args)
		{
			base.PostDraw( );
			this.oReadOnlyControl.OwnerAlignment = this.nOwnerAlignment;
		}
		public override void SetBackground(Brush oBrush)
		{
			base.SetBackground( oBrush );
			this.oReadOnlyControl.Background = oBrush;
		}
		[ClipperCallingConvention(new string[] { })]
		public override void _DoSetReadOnly(params Usual[] args)
		{
			if ( this.lIsReadOnly )
			{
				this.oCon.Disable( );
				// The text is copied between the two controls only when the read-only state has
				// really changed, so a repeated call does not overwrite either one.
				if ( this.lIsReadOnlyChanged )
				{
					this.oReadOnlyControl.TextValue = ((_ComboBox)this.oCon).TextValue;
				} 
				this.oReadOnlyControl.ReadOnly = true;
				this.oCon.Hide( );
				if ( this.lControlShown )
				{
					this.oReadOnlyControl.Show( );
				} 
			}
			else
			{
				if ( this.lEnabled )
				{
					this.Enable( );
				} 
				if ( this.lIsReadOnlyChanged )
				{
					((_ComboBox)this.oCon).TextValue = this.oReadOnlyControl.TextValue;
				} 
				// The read-only box always stays read-only, even while it is hidden.
				this.oReadOnlyControl.ReadOnly = true;
				this.oReadOnlyControl.Hide( );
				if ( this.lControlShown )
				{
					this.oCon.Show( );
				} 
			} 
		}
		public override void Draw(Window oOwner, Point oPoint)
		{
			int uiStyle;
			_ComboBox oListBox;
			__Array aArray;
			if ( this.nType == 6 || this.nType == 7 )
			{
				uiStyle = 1;
			}
			else
			{
				uiStyle = 2;
			}
			// The combo box ends at oPoint.Y like the read-only box but reaches 50 further, giving
			// room for its list.
			oListBox = new _ComboBox( oOwner, -1,
				new Point( oPoint.X, oPoint.Y - this.oSize.Height - 50 ),
				new Dimension( this.oSize.Width, this.oSize.Height + 50 ),
				uiStyle, 2162752 );
			
			if ( this.lSort )
			{
				oListBox.SetStyle( 256, true );
			} 
			// Type 5 works on a copy so aElems is left as it was: AAdd grows the copy by one, AIns
			// opens the first slot, and that slot gets an empty pair or an empty string to match
			// the first choice, so {"a","b"} becomes {"", "a", "b"}.
			if ( this.nType == 5 && ALen( this.aElems ) > 0 )
			{
				aArray = ACloneShallow( this.aElems );
				AAdd( aArray, "" );
				AIns( aArray, 1 );
				if ( IsArray( this.aElems[ 0 ] ) )
				{
					aArray[ 0 ] = new __Array( new Usual[] { "", "" } );
				}
				else
				{
					aArray[ 0 ] = "";
				} 
			}
			else
			{
				aArray = this.aElems;
			} 
			oListBox.FillUsing( aArray );
			oListBox.ToolTipText = this.cToolTipText;
			oListBox.Show( );
			this.oCon = oListBox;
			
			uint uiRdStyle = 65664u;
			// The read-only box takes the element's own size and lies over the part of the combo
			// box next to oPoint.Y.
			this.oReadOnlyControl = new ReadOnlyComboboxControl( oOwner, -1, new Point( oPoint.X, oPoint.Y - this.oSize.Height ), this.oSize, uiRdStyle, this );
			this.oReadOnlyControl.SetStyle( 8388608, false );
			this.oReadOnlyControl.ReadOnly = true;
			if ( !Empty( this.oFieldSpec ) )
			{
				this.oCon.FieldSpec = this.oFieldSpec;
			} 
			this.oCon.ToolTipText = this.cToolTipText;
			this.PostDraw( );
		}

		public override void Load(DynamicFieldData OFD)
		{
			this.oCon.Value = OFD.Value;
			this.PostLoad( OFD );
			// The copy comes after PostLoad so the read-only box shows the text for the loaded
			// value.
			this.oReadOnlyControl.TextValue = this.oCon.TextValue;
		}
	}
