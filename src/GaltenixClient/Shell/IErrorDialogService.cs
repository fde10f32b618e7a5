/*
 * Contract for the restart-failure dialog, implemented by ErrorDialogService.
 */
using System.ComponentModel;
using Frontend.WPF.Services;

namespace Galtenix.Client.Shell;

internal interface IErrorDialogService
{
    TaskDialogResultSet ShowUnableToRestartDialog(Win32Exception exception);
}
