/*
 * Tells the property panel that FileMeta items are handled here and supplies a fresh
 * FileEditPropertiesViewModel for them from the injected factory delegate.
 */
#region Using Directives

using Desktop.Common.Property.Providers;
using Domain;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using System;

#endregion

namespace Desktop.Common.Files
{
    /// <summary>
    ///     Provider of display properties for all types of files.
    /// </summary>
    public class FileDisplayablePropertiesProvider : PropertyPanelTypeViewModelProviderBase
    {
        private readonly Func<FileEditPropertiesViewModel> fileEditPropertiesViewModelFactory;

        public FileDisplayablePropertiesProvider(Mediator scope,
                                                 Func<FileEditPropertiesViewModel> fileEditPropertiesViewModelFactory)
            : base(scope)
        {
            this.fileEditPropertiesViewModelFactory = fileEditPropertiesViewModelFactory;
        }

        public override bool CanProvideFor(Type type)
        {
            // This is an exact type match, so derived types such as ArticleFile are rejected by
            // the equality test.
            return type == typeof(FileMeta);
        }        

        #region IDisplayablePropertiesProvider Members

        public override Desktop.Common.Property.IDynamicPropertiesViewModel CreateViewModelForType(Type type, IView view)
        {
            // Type and view are ignored; each call invokes the factory and so returns a new view
            // model.
            return fileEditPropertiesViewModelFactory();
        }
        #endregion
    }
}
