/*
 * Backs the editor for a single stored image. It keeps the image bytes and reacts to four view
 * events: replace from a file, save to a file, delete, and show the full picture. A replacement
 * must pass a size limit, a downsizing step and a trial conversion before it is stored. Each
 * successful replace or delete sets IsDirty. Its setter then raises change notifications for the
 * dirty-dependent styling and for the image itself, so callers must assign ImageData before
 * setting IsDirty.
 */
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using Frontend.Infrastructure.Images;
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModel;
using Languages;
using Torvoza.Galtenix.Settings.View;

namespace Torvoza.Galtenix.Settings.ViewModel
{
    public class ImageEditViewModel : ViewModelBase<ImageEditView>
    {
        /// <summary>
        /// 50 * 1024 * 1024 bytes. Only files strictly larger are rejected, so a file of exactly
        /// 52428800 bytes is accepted.
        /// </summary>
        private const int FilesizeThreshold = 52428800; //50MB

        private readonly string label;
        private readonly int maxHeight;
        private readonly ImageConverter converter;
        private bool isDirty;

        /// <summary>
        /// maxHeight is handed to the downsizer on every edit. The default of 100000 is a loose
        /// bound for callers that pass no limit.
        /// </summary>
        public ImageEditViewModel(ImageEditView view, byte[] image, string label, int maxHeight = 100000)
            : base(view)
        {
            this.ImageData = image;
            this.label = label;
            this.maxHeight = maxHeight;
            view.Edit += this.ViewEdit;
            view.Download += this.ViewDownload;
            view.Delete += this.ViewDelete;
            view.DisplayFullPicture += this.ViewDisplayFullPicture;

            // A freshly loaded image starts out clean, so it is drawn with normal weight and a
            // gray border.
            this.IsDirty = false;

            this.converter = new ImageConverter();
        }

        /// <summary>
        /// Converts ImageData on every read through the shared converter, whose cache ViewEdit
        /// clears before loading new bytes.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage Image
        {
            get { return this.converter.ToBitmapImage(this.ImageData); }
        }

        public string HelpText
        {
            get { return Language.GetLang(this.label + "_HELP_TEXT"); }
        }

        /// <summary>
        /// Besides the styling properties, the setter also notifies Image and HasImage. This is
        /// what refreshes the picture after a delete or an edit, because those methods only change
        /// ImageData beforehand.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                this.isDirty = value;
                this.Notify(() => this.FontWeight);
                this.Notify(() => this.BorderColor);
                this.Notify(() => this.Image);
                this.Notify(() => this.HasImage);
            }
        }

        public byte[] ImageData { get; private set; }

        public string FontWeight
        {
            get { return this.IsDirty ? "bold" : "normal"; }
        }

        public string BorderColor
        {
            get { return this.IsDirty ? "Red" : "Gray"; }
        }

        public string Label
        {
            get { return Language.GetLang(this.label); }
        }

        public bool HasImage
        {
            get
            {
                // This becomes false after a delete, because ViewDelete sets ImageData to null.
                return this.ImageData != null;
            }
        }

        private void ViewDisplayFullPicture()
        {
            DialogHelper.ShowDialog(new PicturePreview(this.Image), this, true);
        }

        /// <summary>
        /// Only clears the bytes in memory. The change is persisted later by whoever reads
        /// ImageData while IsDirty is true.
        /// </summary>
        private void ViewDelete()
        {
            this.ImageData = null;
            this.IsDirty = true;
        }

        /// <summary>
        /// Decodes the held bytes with System.Drawing and writes the decoded image to the chosen
        /// path.
        /// </summary>
        private void ViewDownload(string filename)
        {
            using (var stream = new MemoryStream(this.ImageData))
            using (var image = System.Drawing.Image.FromStream(stream))
            {
                image.Save(filename);
            }
        }

        private void ViewEdit(string filename)
        {
            if (new FileInfo(filename).Length > FilesizeThreshold)
            {
                this.Error(Language.GetLang("LANG_FILE_TOO_BIG"));
                return;
            }

            // The downsizer writes its result to a separate file whose path comes back through the
            // out parameter. That file is read and then deleted below.
            ImageDownsizer downsizer = ImageDownsizer.DownSizeAndSave(filename, this.maxHeight, out string downsizedFilename);

            if (downsizer.HasError)
            {
                this.Error(downsizer.Exception.Message);
                return;
            }

            byte[] data = File.ReadAllBytes(downsizedFilename); File.Delete(downsizedFilename);

            // Clears the cache first so the trial conversion really decodes the new bytes. Its
            // result is discarded, and only HasError is used to validate the data.
            this.converter.ClearCache();
            this.converter.ToBitmapImage(data);

            if (this.converter.HasError)
            {
                this.Error(Language.GetLang("LANG_COULD_NOT_OPEN_IMAGE_BECAUSE_OF_INVALID_DATA") + System.Environment.NewLine + System.Environment.NewLine + Language.GetLang("LANG_DETAILS") + ": GetBitmap Exception: " + this.converter.Exception?.Message);
                return;
            }

            // State changes only here, after every check has passed. Any failure leaves the
            // previous image and dirty flag untouched.
            this.ImageData = data;
            this.IsDirty = true;
        }
    }
}
