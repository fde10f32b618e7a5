/*
 * Implements the import service over the Tdb classes. ImportComponent creates a child component of
 * a system with the classification's record and wraps it. ImportComponentData sets the quantity,
 * copies configured attribute values from the first instance and from the type, assigns the
 * classification, and saves the component together with the instances' GUIDs. Both methods cast
 * their interface arguments to the Tdb wrapper classes, so objects from another implementation
 * cause an invalid cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ifc.Base.IfcClasses;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.Messages;
using Integration.IFCImport.Systems.TdbIfcViewer;
using Integration.Ifc;
using Integration.Ifc.Translators;
using Torvoza.Galtenix.Classes;

namespace Integration.IFCImport.Systems.Model {
    public class ImportComponentServiceTdbImp : IImportComponentService {
        public IImportComponent ImportComponent(TdbSystem tdbSystem, Project project,
            IImportComponentClassification classification, string name) {
            // The project's manager is handed to the wrapper so that it can later look up the
            // classification record by ID.
            return new ImportComponentTdbImp(new TdbSystemLevelItemFactory().CreateChildComponent(
                    tdbSystem, project,
                    ((ImportComponentClassificationTdbImp)classification).Source, name),
                (TdbManager)project.TdbManager);
        }

        public bool ImportComponentData(IImportComponent component,
            IEnumerable<IfcObject> instances,
            IfcTypeObject importType,
            TdbImportComponentConfiguration importConfiguration,
            IImportComponentClassification classification,
            MidafenImportLogger logger) {
            var tdbComponent = ((ImportComponentTdbImp)component).Source;
            // Materialises the sequence once, so that Count, indexing and the GUID projection
            // below do not enumerate it again.
            var instances1 = instances as IList<IfcObject> ?? instances.ToList();
            // Two or more instances mark the component as type-unique, with a quantity equal to
            // the count (3 instances give Quantity 3); one or zero instances give Quantity 1 and
            // IsTypeUnique false.
            if (instances1.Count > 1) {
                tdbComponent.IsTypeUnique = true;
                tdbComponent.Quantity = instances1.Count;
            }
            else {
                tdbComponent.IsTypeUnique = false;
                tdbComponent.Quantity = 1;
            }

            // NAME is skipped because the component already got its name when it was created. The
            // bool result is kept, so a failed field save also makes the method report failure.
            var valuesSaved = SetValues(logger, tdbComponent, importConfiguration, new List<string> {"NAME"}, instances1, importType);
            tdbComponent.ClassificationRec = ((ImportComponentClassificationTdbImp)classification).Source;
            // One GUID string per instance, in instance order.
            var ifcGuids = instances1.Select(instance => instance.GlobalId.ToString()).ToArray();
            // SaveAndUpdateGuids runs even when the field save already failed; the method returns
            // true only if both saves succeed.
            return tdbComponent.SaveAndUpdateGuids(ifcGuids) && valuesSaved;
        }

        private bool SetValues(MidafenImportLogger logger,
            TdbComponent tdbComponent, TdbImportComponentConfiguration ImportConfiguration, List<string> exludeAttribs,
            IList<IfcObject> instances, IfcTypeObject type) {
            // Binds the configuration's field manager to this component before any values are
            // imported or saved.
            ImportConfiguration.FieldManager.Item = tdbComponent;
            foreach (var attributeConfiguration in ImportConfiguration.InstanceAttributes) {
                if ((attributeConfiguration.ImportAttribute != null) &&
                    (!exludeAttribs.Contains(attributeConfiguration.ImportAttribute.AttributeStringId.ToUpper()))) {
                    // Instance attributes are read only from the first instance; the other
                    // instances contribute only to the count and the GUIDs.
                    var prop = instances[0].GetExProperty(attributeConfiguration.IfcAttribute);
                    attributeConfiguration.ImportAttribute.Logger = logger;
                    attributeConfiguration.ImportAttribute.ImportDataValue(tdbComponent, prop.Value, string.Empty,
                        string.Empty, string.Empty);
                }
            }

            // Type attributes are skipped entirely when no IFC type is given.
            if (type != null)
                foreach (var attributeConfiguration in ImportConfiguration.TypeAttributes) {
                    if ((attributeConfiguration.ImportAttribute != null) &&
                        (!exludeAttribs.Contains(attributeConfiguration.ImportAttribute.AttributeStringId.ToUpper()))) {
                        var prop = type.GetExProperty(attributeConfiguration.IfcAttribute);
                        attributeConfiguration.ImportAttribute.Logger = logger;
                        attributeConfiguration.ImportAttribute.ImportDataValue(tdbComponent, prop.Value, string.Empty,
                            string.Empty, string.Empty);
                    }
                }

            // Only SaveResult.FieldSaveError counts as a failure; any other save result returns
            // true.
            return !(ImportConfiguration.FieldManager.SaveOptimized() == SaveResult.FieldSaveError);
        }
    }
}
