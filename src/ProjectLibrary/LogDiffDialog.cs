/*
 * Dialog that hosts a WPF LogDialogView, bound to its LogDialogViewModel, inside a legacy window;
 * SetLogRecord hands the record to the view model. HasChanged is always false and QueryClose
 * always returns true, so closing is never held up.
 */
using Desktop.Common.Dialogs.Legacy;
using VO;
using XSharp;
using Torvoza.Galtenix.View.LogDialog;
using Torvoza.Galtenix.ViewModel.LogDialog;
using Torvoza.Galtenix.Classes;
using static VOWin32APILibrary.Functions;

public class LogDiffDialog : WpfContainerDialog
{
    LogDialogViewModel oViewModel;
    LogDialogView oView;
    public LogDiffDialog(Window oOwner)
	: base(oOwner)
	{
		oView = new LogDialogView();
		oViewModel = new LogDialogViewModel(oView);
		UserControl = new WpfUserControl(oView , this , -1 , new Point(0 , 0) , new Dimension(100 , 100));
    }
	public virtual void SetLogRecord(LogRecordNew oLog)
	{
		oViewModel.SetLogRecord(oLog);
    }

    public override bool HasChanged => false;

    public override __Usual QueryClose(params __Usual[] a)
    {
        var oE = a != null && a.Length > 0 ? a[0] : __Usual._NIL;
        return true;
    }
}
