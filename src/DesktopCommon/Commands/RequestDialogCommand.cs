using System.Collections.Generic;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Commands
{
    /// <summary>
    /// A ribbon button that asks for a dialog (the client's listeners answer the request and open
    /// the window). Its title and the rights it needs are set by the toolbar that shows it.
    /// </summary>
    public class RequestDialogCommand<TRequest> : DesktopCommand where TRequest : new()
    {
        private string title;
        private IStaticPermissionCheck[] permissions = { };

        public RequestDialogCommand(Mediator scope) : base(scope)
        {
        }

        public override string Title => title;

        /// <summary>Names the button and the rights it needs.</summary>
        public RequestDialogCommand<TRequest> Shown(string buttonTitle, params IStaticPermissionCheck[] minimumPermissions)
        {
            title = buttonTitle;
            permissions = minimumPermissions;
            return this;
        }

        protected override void ExecuteCore(object parameter) => Messenger.GlobalMessenger.Publish(new TRequest());

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => permissions;
    }
}
