using Frontend.WPF.ViewModel;

using Reports.Contracts;

namespace Desktop.Reports.Editors
{
    /// <summary>
    /// The editor view model of one section's content (card, table, dynamic form): its label in the
    /// designer, the title of its editor dialog, whether it can be edited, and Save, which writes
    /// the edits back into the section it was made from.
    /// </summary>
    public abstract class ContentViewModel : ViewModelBase
    {
        private string label;

        public string Label
        {
            get => label;
            protected set
            {
                label = value;
                Notify(nameof(Label));
            }
        }

        public string EditorTitle { get; protected set; }

        public bool Editable { get; protected set; }

        /// <summary>
        /// True when the content stands inside another section rather than as the report's
        /// top-level content.
        /// </summary>
        public bool SubContent { get; set; }

        /// <summary>
        /// Writes the edits into the section the view model was made from; content that cannot be
        /// edited has nothing to write.
        /// </summary>
        public virtual void Save()
        {
        }

        /// <summary>
        /// Takes the edits into <paramref name="contentSection"/> after its editor was confirmed.
        /// </summary>
        public virtual void UpdateContent(ContentSectionDto contentSection)
        {
            Save();
        }

        protected virtual void Load()
        {
        }
    }
}
