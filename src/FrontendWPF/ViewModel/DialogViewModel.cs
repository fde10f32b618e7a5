namespace Frontend.WPF.ViewModel;

/// <summary>
/// The view model of a dialog: it sets its properties with notification and closes its window
/// through <see cref="ViewModelBase.Close"/>.
/// </summary>
public abstract class DialogViewModel : ViewModelBase
{
}
