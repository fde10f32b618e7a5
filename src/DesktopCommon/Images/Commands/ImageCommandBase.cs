using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Commands;
using Desktop.Common.Images.Services;
using Domain;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM;

namespace Desktop.Common.Images.Commands
{
    /// <summary>
    /// A picture command on the selected items of the focused kind of item.
    /// </summary>
    public abstract class ImageCommandBase : DesktopCommand
    {
        private readonly IImageUploadServiceResolver imageServiceResolver;

        protected ImageCommandBase(Mediator scope, IImageUploadServiceResolver imageServiceResolver, IDbItemBuilderFactory dbItemMapperBuilderFactory, IUserPreferenceService userPreferenceService, IUserPermission userPermission)
            : base(scope)
        {
            this.imageServiceResolver = imageServiceResolver;
        }

        /// <summary>True when the focused kind of item has pictures and some of it is selected.</summary>
        protected bool CanManipulateImageForSelectionOfFocusedEntityType()
        {
            return GetImageUploadServiceOfFocusedEntityType() != null && GetSelectedEntitiesOfFocusedEntityType().Any();
        }

        /// <summary>The upload service of the focused kind of item; null without a focus or for a kind without pictures.</summary>
        protected IImageUploadService GetImageUploadServiceOfFocusedEntityType()
        {
            var entityType = Scope.Focus.FocusedEntityType;
            return entityType == null ? null : imageServiceResolver.Resolve(entityType);
        }

        protected IEnumerable<ISupportImage> GetSelectedEntitiesOfFocusedEntityType()
        {
            var entityType = Scope.Focus.FocusedEntityType;
            return entityType == null
                ? Enumerable.Empty<ISupportImage>()
                : Scope.For(entityType).Selection.Get().OfType<ISupportImage>();
        }
    }
}
