/*
 * An editor factory that offers no editing. It reports itself as not editable and unable to show
 * either editor, returns null for both the view and copies, and ignores show requests.
 */
using System;
using System.Windows.Controls;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories
{
    public class DummyEditorFactory : IEditorFactory
    {
        public string Label => "Dummy";

        public bool IsEditable => false;
        public bool CanShowContentEditor => false;
        public bool CanShowFilterEditor => false;

        /// <summary>
        /// Settable but never read by this class.
        /// </summary>
        public Func<ContentSectionDataFilterViewModel> CreateDataFilterVm { get; set; }

        public UserControl CreateContentEditorView()
        {
            return null;
        }

        /// <summary>
        /// A copied section gets null here rather than a new factory.
        /// </summary>
        public IEditorFactory CreateCopy(ContentSectionDto contentSectionCopy)
        {
            return null;
        }

        public void ShowContentEditor(ContentSectionDto contentSection) { }

        public void ShowFilterEditor(ContentSectionDto contentSection, Type entityType) { }
    }
}
