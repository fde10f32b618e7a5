/*
 * Gives the designer a parameterless view model, passing null for every dependency except a
 * preferences factory.
 */
using Domain;
using Domain.Entities;

namespace Desktop.Common.Images.Dialogs
{
    public class ImageExportDialogDesignTimeModel : ImageExportDialogViewModel<Article, ArticleImage>
    {
        public ImageExportDialogDesignTimeModel() : base(null, null, null, null, () => new ImageExportPreferencesViewModel())
        {
        }
    }
}
