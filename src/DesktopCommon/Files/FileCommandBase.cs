/*
 * Base for file commands that holds a lazily resolved file service and decides whether the current
 * selection of a file-carrying entity type may be edited.
 */
using System;
using System.Linq;
using Desktop.Common.Commands;
using Domain;
using Domain.Services.Files;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Files
{
    public abstract class FileCommandBase : DesktopCommand
    {
        protected FileCommandBase(Mediator scope, Lazy<IGenericFileService> genericFileService) : base(scope)
        {
            GenericFileService = genericFileService;
        }

        public Lazy<IGenericFileService> GenericFileService { get; }

        /// <summary>
        /// Returns false for an empty selection; otherwise every selected entity must pass the
        /// service's edit check, so one read-only item disables the command.
        /// </summary>
        protected bool HaveEditableSelection<TEntity>(IUserPermission userPermission) where TEntity : class, ISupportFile
        {
            var selection = Scope.For<TEntity>().Selection.Get();
            if (!selection.Any())
            {
                return false;
            }

            // The check function is fetched once and then applied to each entity.
            var canEditFunc = GenericFileService.Value.CanEditFileFunc<TEntity>(userPermission);
            return selection.All(entity => canEditFunc(entity));
        }
    }
}
