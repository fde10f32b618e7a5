/*
 * Wraps a TdbComponent and its TdbManager as an import component. It exposes the component's
 * number, name, system and ID, and resolves the component's classification through the manager.
 */
using System;
using Domain;
using Integration.Ifc.Gui;
using Integration.Ifc.Translators;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Gui.WPF.SpreadSheet;
using Torvoza.Galtenix.Gui.WPF.Translation;
using IfcClasses = Torvoza.Galtenix.Gui.WPF.Translation.IfcClasses;

namespace Integration.IFCImport.Systems.Model {
    public class ImportComponentTdbImp : IImportComponent, IExistingComponent {
        readonly TdbComponent imp;
        private readonly TdbManager manager;

        public ImportComponentTdbImp(TdbComponent imp, TdbManager manager) {
            this.imp = imp;
            this.manager = manager;
        }

        /// <summary>
        /// Looks up the record by the component's ClassificationId in the manager's hash table and
        /// wraps it in a new wrapper on each call.
        /// </summary>
        public IImportComponentClassification GetClassification() {
            return
                new ImportComponentClassificationTdbImp(
                    (TdbComponentClassificationRecord)
                    manager.GetComponentClassificationRecordsHashTable()[imp.ClassificationId]);
        }

        public string Number => imp.Number;

        public string Name => imp.Name;

        /// <summary>
        /// Label, ClassificationCode and Editable have no setter and are not assigned in the
        /// constructor, so they keep their default values.
        /// </summary>
        public string Label { get; }

        public int PrimarySystemId => imp.SystemID;

        /// <summary>
        /// Reading Occurrence always throws an ApplicationException.
        /// </summary>
        public Occurrence Occurrence => throw new ApplicationException("not in use");

        public TdbSystem System => (TdbSystem)imp.System;

        public string ClassificationCode { get; }

        public int Id => imp.ID;

        public bool Editable { get; }
        public TdbComponent Source => imp;
    }
}
