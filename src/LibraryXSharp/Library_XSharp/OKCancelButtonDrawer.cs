/*
 * Draws an OK and a Cancel push button on an owner window and lets callers disable either one or
 * re-enable OK. The one-argument constructor uses the owner's canvas width, y 9 and alignment
 * 20608; the other takes those values as arguments, and both go through DrawButtons.
 */
namespace Library_XSharp
{
	public class OKCancelButtonDrawer
	{
		#region Protected Fields

		protected VO.PushButton oCancelButton;

		protected VO.PushButton oOKButton;

		#endregion Protected Fields



		public virtual void DisableCancelButton()
		{
			this.oCancelButton.Disable();
			return;
		}



		public virtual void DisableOKButton()
		{
			this.oOKButton.Disable();
			return;
		}



		public virtual void EnableOKButton()
		{
			this.oOKButton.Enable();
			return;
		}



		public OKCancelButtonDrawer(VO.Window oOwner)
		{
			this.DrawButtons(oOwner, 20608,
				(int)XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oOwner.CanvasArea), "Width"), 9);
			return;
		}



		public OKCancelButtonDrawer(VO.Window oOwner, int nOwnerAlignment, int nWindowWidth, int nY)
		{
			this.DrawButtons(oOwner, nOwnerAlignment, nWindowWidth, nY);
			return;
		}



		private void DrawButtons(VO.Window oOwner, int nOwnerAlignment, int nWindowWidth, int nY)
		{
			int nOKStyle;
			int nOKId;
			int nCancelId;
			// A DIALOGWINDOW owner gets IDs 1 and 2 and OK style 65537; any other owner gets ID -1
			// for both buttons and style 65536.
			if (XSharp.RT.Functions.IsInstanceOfUsual(XSharp.__Usual.op_Implicit(oOwner), "DIALOGWINDOW"))
			{
				nOKStyle = 65537;
				nOKId = 1;
				nCancelId = 2;
			}
			else
			{
				nOKStyle = 65536;
				nOKId = -1;
				nCancelId = -1;
			}
			// Positions are measured from nWindowWidth. For 500, OK spans 310 to 390 and Cancel
			// 400 to 480; both are 80 by 20 with a 10-pixel gap between them.
			this.oOKButton = new VO.PushButton(XSharp.__Usual.op_Implicit(oOwner), nOKId,
				XSharp.__Usual.op_Implicit(new VO.Point(nWindowWidth - 190, nY)),
				XSharp.__Usual.op_Implicit(new VO.Dimension(80, 20)), "", nOKStyle);
			VO.HyperLabel hyperLabel;
			// Captions come from the language table, and the symbols name the buttons.
			hyperLabel = new VO.HyperLabel(new XSharp.__Symbol("OK"), Languages.Language.GetLang("LANG_OK"));
			this.oOKButton.HyperLabel = XSharp.__Usual.op_Implicit(hyperLabel);
			this.oOKButton.OwnerAlignment = (XSharp.__Usual)nOwnerAlignment;
			this.oOKButton.Show();
			this.oCancelButton = new VO.PushButton(XSharp.__Usual.op_Implicit(oOwner), nCancelId,
				XSharp.__Usual.op_Implicit(new VO.Point(nWindowWidth - 100, nY)),
				XSharp.__Usual.op_Implicit(new VO.Dimension(80, 20)), "", 65536);
			VO.HyperLabel hyperLabel2;
			hyperLabel2 = new VO.HyperLabel(new XSharp.__Symbol("CANCEL"), Languages.Language.GetLang("LANG_CANCEL"));
			this.oCancelButton.HyperLabel = XSharp.__Usual.op_Implicit(hyperLabel2);
			this.oCancelButton.OwnerAlignment = (XSharp.__Usual)nOwnerAlignment;
			this.oCancelButton.Show();
			return;
		}
	}
}
