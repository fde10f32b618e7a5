/*
 * Edits a number in a right-aligned single-line edit bound to a FieldSpec. The constructor takes a
 * given spec or builds an N spec from digits and decimals. Draw creates the control and applies
 * the spec, and Load sets the value and puts the caret at the end.
 */
using Torvoza.Galtenix.Classes;
using VO;

using VOWin32APILibrary;

using Library_XSharp;


using XSharp;


public class GUIElementNumeric : GUIElement
{
	/// <summary>
	/// GUIElementNumeric(nDigits, nDecimals, oFieldSpec, oDimension, cToolTip): a right-aligned
	/// number edit; without a field spec one is made from the digits and decimals.
	/// </summary>
	public GUIElementNumeric(params XSharp.__Usual[] args)
	{
		XSharp.__Usual uFieldSpec = _Arg(args, 2);
		// A FieldSpec argument wins; otherwise digits default to 9 and decimals to 0. For example,
		// (7, 2) gives an N spec of length 7 with 2 decimals.
		if (XSharp.RT.Functions.IsObject(uFieldSpec) && XSharp.__Usual.ToObject(uFieldSpec) is FieldSpec oSpec)
		{
			this.oFieldSpec = oSpec;
		}
		else
		{
			XSharp.__Usual uDigits = _Arg(args, 0);
			XSharp.__Usual uDecimals = _Arg(args, 1);
			int nDigits = XSharp.RT.Functions.IsNumeric(uDigits) ? (int)uDigits : 9;
			int nDecimals = XSharp.RT.Functions.IsNumeric(uDecimals) ? (int)uDecimals : 0;
			this.oFieldSpec = new FieldSpec(new HyperLabel(new XSharp.__Symbol("NUMERIC")), "N", nDigits, nDecimals);
		}
		_InitSizeAndToolTip(_Arg(args, 3), _Arg(args, 4));
		if (this.oSize == null)
		{
			this.oSize = new Dimension(80, 20);
		}
	}

	public override bool HasChanged
	{
		get
		{
			// The saved text is compared with the control's value rendered as a float string; when
			// both are empty nothing is reported, and deletion or a forced change always counts as
			// changed.
			return this.lDeleted || this.lForceChanged || (!Library_XSharp.Functions.StrEqualsNulls(this.cOrgValue, XSharp.RT.Functions.AsString((float)this.oCon.Value)) && (!XSharp.RT.Functions.Empty(this.cOrgValue) || !XSharp.RT.Functions.Empty(this.oCon.Value)));
		}
	}
	public override XSharp.__Usual Value
	{
		get
		{
			return this.oCon.Value;
		}
	}
	public override int Width
	{
		set
		{
			// The height is kept from the current size, or set to 20 when there is none.
			this.oSize = new Dimension(value, (!XSharp.RT.Functions.Empty(this.oSize)) ? this.oSize.Height : 20);
		}
	}
	public override void Draw(Window oOwner, Point oPoint)
	{
		_RightSLE rightSLE = new _RightSLE(oOwner, -1, new Point(oPoint.X, oPoint.Y - 20), this.oSize, 1073807490);
		rightSLE.FocusSelectStyle = (XSharp.__Usual)0;

		this.oCon = rightSLE;
		this.oCon.FieldSpec = (XSharp.__Usual)this.oFieldSpec;
		if (VOGUIClasses.Functions.__DBCSEnabled())
		{
			// With DBCS enabled, a picture of # marks is built from the spec length, capped at
			// 4096. With decimals, for example length 9 and 2 decimals, 6 marks, a point and 2
			// marks give ######.##, which is 9 characters.
			XSharp.__Usual uSpec = XSharp.Core.Functions.Replicate("#", (uint)XSharp.RT.Functions.Min(this.oFieldSpec.Length, 4096));
			if (this.oFieldSpec.Decimals > 0)
			{
				int nIntegerDigits = this.oFieldSpec.Length - this.oFieldSpec.Decimals;
				uSpec = XSharp.Core.Functions.Left((string)uSpec, (uint)(nIntegerDigits - 1)) + "." + XSharp.Core.Functions.Replicate("#", (uint)this.oFieldSpec.Decimals);
			}

			rightSLE.CreateFormattedString(uSpec, this.oFieldSpec.ValType, uSpec);
		}
		this.oCon.ToolTipText = this.cToolTipText;
		this.oCon.ValueChanged = (XSharp.__Usual)false;
		this.oCon.Show();
		this.PostDraw();
	}
	public override void Load(DynamicFieldData OFD)
	{
		this.oCon.Value = OFD.Value;
		VO.SingleLineEdit singleLineEdit = (VO.SingleLineEdit)this.oCon;
		uint nLength = (uint)(((string)this.oCon.TextValue != null) ? ((string)this.oCon.TextValue).Length : 0);
		// An empty selection at the text's length puts the caret after the last character.
		singleLineEdit.Selection = new Selection(nLength, nLength);
		this.oCon = singleLineEdit;
		this.PostLoad(OFD);
	}
}
