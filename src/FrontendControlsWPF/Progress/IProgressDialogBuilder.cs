using System;
using System.Windows;

namespace Frontend.Controls.WPF.Progress;

/// <summary>
/// Factory for building a <see cref="IProgressWindow"/> window.
/// </summary>
public interface IProgressDialogBuilder<out TSelf>
{
	/// <summary>
	/// Specifies various options for the dialog.
	/// </summary>
	/// <param name="optionsBuilder">Action responsible for the configuration of the dialog.</param>
	TSelf WithOptions(Action<ProgressDialogOptions> optionsBuilder);

	/// <summary>
	/// Sets owner of the front end window.
	/// </summary>
	TSelf WithOwner(Window owner);
}
