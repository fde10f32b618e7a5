/*
 * Command that opens the dialog for importing existing articles and gives a write-equipment check
 * as its minimum permission.
 */
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure.Notification;
using Languages;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Articles.Commands {
    public sealed class ArticleImportEquipmentCommand : ArticleImportExportCommandBase {

        private readonly IUserPermission userPermission;


        public override string Title { get; } = Language.GetLang("LANG_IMPORT_EXISTING_ARTICLES_FROM_EXCEL");

        public ArticleImportEquipmentCommand(Mediator scope, IUserPermission userPermission) : base(scope) {
            this.userPermission = userPermission;
        }

        /// <summary>
        /// Returns the dialog task without awaiting it, so the command completes, faults or cancels
        /// along with the dialog; the parameter is ignored.
        /// </summary>
        protected override Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken) {
            return DialogRequest.ShowAsync<RequestImportExistingItemsDialog>(cancellationToken);
        }

        /// <summary>
        /// Builds a new one-item list on each call, with the check bound to the injected
        /// userPermission.
        /// </summary>
        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() {
            return new List<IStaticPermissionCheck>(){
                new HasAtLeastWriteEquipmentPermission(this.userPermission),
            };
        }
    }
}
