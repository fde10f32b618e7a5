/*
 * Wraps a component classification record behind IImportComponentClassification and passes its
 * code, name and ID straight through.
 */
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Gui.WPF.SpreadSheet;
using Torvoza.Galtenix.Gui.WPF.Translation;
using IfcClasses = Torvoza.Galtenix.Gui.WPF.Translation.IfcClasses;

namespace Integration.IFCImport.Systems.Model {
    public class ImportComponentClassificationTdbImp : IImportComponentClassification {
        private readonly TdbComponentClassificationRecord imp;

        public ImportComponentClassificationTdbImp(TdbComponentClassificationRecord imp) {
            this.imp = imp;
        }

        public string Classification => imp.Classification;
        public string ClassificationName => imp.ClassificationName;
        public int Id => imp.ID;
        /// <summary>
        /// Exposes the wrapped record so the service can cast back from the interface and assign
        /// the record to a component.
        /// </summary>
        public TdbComponentClassificationRecord Source => imp;
    }
}
