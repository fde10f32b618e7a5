/*
 * Single-line edit that passes each key-up event, together with the control itself, to
 * DialogFunctions._keyup first and then to the base KeyUp, as _DialogRightSLE does.
 */
namespace Library_XSharp
{
	public class _DialogSingleLineEdit : VO.SingleLineEdit
	{
		public _DialogSingleLineEdit(object oOwner, object nId, object oPoint, object oDimension, object kStyle)
			: base(oOwner, nId, oPoint, oDimension, kStyle)
		{
		}

		#region Overridden Methods

		[XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "oE" })]
		public override XSharp.__Usual KeyUp(params XSharp.__Usual[] _Args)
		{
			// A missing event argument becomes NIL.
			var e1 = (_Args == null || _Args.Length < 1) ? XSharp.__Usual._NIL : _Args[0];

			DialogFunctions._keyup(e1, XSharp.__Usual.op_Implicit(this));
			return base.KeyUp(e1);
		}

		#endregion Overridden Methods
	}
}
