using Frontend.WPF.Dialogs;
using Languages;

namespace Desktop.Ifc.Dialogs
{
	/// <summary>Shows <see cref="ConnectIfcModelView"/> with OK and Cancel.</summary>
	public class ConnectIfcModelDialog : IConnectIfcModelDialog
	{
		private readonly IDialogHelper dialogHelper;

		public ConnectIfcModelDialog(IDialogHelper dialogHelper)
		{
			this.dialogHelper = dialogHelper;
		}

		public bool Ask(ConnectIfcModelViewModel model)
		{
			return dialogHelper.ShowModalWithOkCancelButtons(new ConnectIfcModelView(), model, Language.GetLang("LANG_CONNECT_TO_IFC"));
		}
	}
}
