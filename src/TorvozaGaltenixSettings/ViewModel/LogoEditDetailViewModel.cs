/*
 * Edits the four logo images of one project. Reload reads the project row and builds one
 * ImageEditViewModel per image column, each with its label and maximum height. Each editor is
 * mapped to the column it came from, and that mapping later drives SaveChanges. SaveChanges writes
 * back only the dirty images, each to its own column, and then clears their flags. Undo runs
 * Reload, which discards edits by rebuilding every editor from the database. Closing offers to
 * save when anything is unsaved.
 */
using System.Collections.Generic;
using System.Linq;
using Frontend.Infrastructure.Data;
using Frontend.WPF.ViewModel;
using Languages;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Settings.View;

namespace Torvoza.Galtenix.Settings.ViewModel
{
    public class LogoEditDetailViewModel : ViewModelBase<LogoEditDetailView>, IDetail
    {
        private readonly string projectId;
        /// <summary>
        /// Maps each editor to its column name, and the name is inserted directly into the UPDATE
        /// statement. It starts empty, so ImageViews yields nothing until a row has been read.
        /// </summary>
        private IDictionary<ImageEditViewModel, string> images = new Dictionary<ImageEditViewModel, string>();

        public LogoEditDetailViewModel(LogoEditDetailView view, string projectId)
            : base(view)
        {
            this.projectId = projectId;
            this.View.Save += this.SaveChanges;
            this.View.Close += this.OnClose;
            this.View.Undo += this.Reload;
            // Loads during construction so ImageViews is filled before the view binds to it.
            this.Reload();
        }

        public event System.Action Close;

        public IEnumerable<ImageEditView> ImageViews
        {
            get
            {
                return this.images.Keys.Select(x => x.View);
            }
        }

        public bool IsDirty
        {
            get
            {
                // True as soon as any one of the four editors has unsaved changes.
                return this.images.Any(x => x.Key.IsDirty);
            }
        }

        public void SaveChanges()
        {
            foreach (ImageEditViewModel viewModel in this.images.Keys)
            {
                if (viewModel.IsDirty)
                {
                    // The parameters are positional: the image bytes, which are null after a
                    // delete, fill the first placeholder and the project id fills the second.
                    QueryLegacy.ExecuteNonQuery(
                        $"UPDATE project SET {this.images[viewModel]} = ? WHERE id = ?",
                        viewModel.ImageData, this.projectId );

                    // The flag is cleared only after the update call returns, so an editor whose
                    // write throws stays dirty.
                    viewModel.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// Each row read replaces the whole dictionary, so if several rows match, the last one
        /// wins. If none match, the previous editors stay in place.
        /// </summary>
        private void Reload()
        {
            using (IQueryLegacyResult result = QueryLegacy.ExecuteQuery($"SELECT image_small, image_small2, image_large, image_large_print FROM project WHERE id = '{this.projectId?.Replace("'", "''")}'"))
            {
                while (!result.EOF)
                {
                    // Height limits are 100 for the two small logos and 250 for the large one. The
                    // print logo uses the editor's default of 100000.
                    this.images = new Dictionary<ImageEditViewModel, string>
                    {
                        { new ImageEditViewModel(new ImageEditView(), result.FieldGetBinaryByName("image_small"), "LANG_CHANGE_SMALL_LOGO", 100), "image_small" },
                        { new ImageEditViewModel(new ImageEditView(), result.FieldGetBinaryByName("image_small2"), "LANG_LOGO_SMALL_ALTERNATE", 100), "image_small2" },
                        { new ImageEditViewModel(new ImageEditView(), result.FieldGetBinaryByName("image_large"), "LANG_CHANGE_BIG_LOGO", 250), "image_large" },
                        { new ImageEditViewModel(new ImageEditView(), result.FieldGetBinaryByName("image_large_print"), "LANG_LOGO_PRINTING"), "image_large_print" }
                    };

                    result.Skip(1);
                }
            }

            // The editors and their views are all new instances, so the view has to be told to
            // rebind.
            this.Notify(() => this.ImageViews);
        }

        private void OnClose()
        {
            // The prompt only appears when something is dirty. Answering no closes the screen
            // without saving.
            if (IsDirty && this.AskForBool(Language.GetLang("LANG_ASK_TO_SAVE_CHANGES")))
                SaveChanges();

            this.Close.Invoke();
        }
    }
}
