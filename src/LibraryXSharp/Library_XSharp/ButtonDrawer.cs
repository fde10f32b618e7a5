/*
 * Places a Close and a Save push button near the top right of the owner window when constructed,
 * and lets callers hide the Close button or hide and reshow the Save button. Both buttons are
 * created and shown by the only constructor, so the Hide and Show methods can rely on both fields
 * being set.
 */
namespace Library_XSharp
{
	public class ButtonDrawer
	{
		#region Protected Fields

		protected VO.PushButton oCloseButton;

		protected VO.PushButton oSaveButton;

		#endregion Protected Fields



		public virtual void HideCloseButton()
		{
			this.oCloseButton.Hide();
			return;
		}



		public virtual void HideSaveButton()
		{
			this.oSaveButton.Hide();
			return;
		}



		[XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "oOwner" })]
		public ButtonDrawer(params XSharp.__Usual[] _Args)
		{
			// The owner is the first argument, or NIL when none is passed.
			var owner = (_Args == null || _Args.Length < 1) ? XSharp.__Usual._NIL : _Args[0];

			// X is measured from the owner's CanvasArea width. With a width of 600, Close spans
			// 480 to 580 and Save, placed 120 further left, spans 360 to 460, leaving a 20-pixel
			// gap.
			this.oCloseButton = new VO.PushButton(owner, -1,
				XSharp.__Usual.op_Implicit((object)new VO.Point(XSharp.RT.Functions.IVarGet(
					XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(owner), "CanvasArea")),
					"Width") - 120, 9)),
				XSharp.__Usual.op_Implicit(new VO.Dimension(100, 20)));
			VO.HyperLabel hyperLabel;
			// The caption is looked up by key in the language table, and the symbol names the
			// button.
			hyperLabel = new VO.HyperLabel(new XSharp.__Symbol("ENDWINDOW"), Languages.Language.GetLang("LANG_CLOSE"));
			this.oCloseButton.HyperLabel = XSharp.__Usual.op_Implicit(hyperLabel);
			this.oCloseButton.OwnerAlignment = (XSharp.__Usual)20608;
			this.oCloseButton.Show();

			this.oSaveButton = new VO.PushButton(owner, -1,
				XSharp.__Usual.op_Implicit((object)new VO.Point(XSharp.RT.Functions.IVarGet(
					XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(owner), "CanvasArea")),
					"Width") - 240, 9)),
				XSharp.__Usual.op_Implicit(new VO.Dimension(100, 20)));
			VO.HyperLabel hyperLabel2;
			hyperLabel2 = new VO.HyperLabel(new XSharp.__Symbol("SAVE"), Languages.Language.GetLang("LANG_SAVE"));
			this.oSaveButton.HyperLabel = XSharp.__Usual.op_Implicit(hyperLabel2);
			this.oSaveButton.OwnerAlignment = (XSharp.__Usual)20608;
			this.oSaveButton.Show();
		}



		public virtual void ShowSaveButton()
		{
			this.oSaveButton.Show();
			return;
		}
	}
}
