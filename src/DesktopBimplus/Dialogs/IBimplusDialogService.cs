/*
 * Shows the login and team/project selection dialogs that the connect command uses in sequence.
 */
using System.Windows;
using Desktop.Common;

namespace Desktop.Bimplus.Dialogs
{
    public interface IBimplusDialogService
    {
        LoginDialogResult ShowLoginDialog();
        TeamProjectResult ShowTeamProjectSelectionDialog();
    }
}
