/*
 * Declares the two-step contract for importing IFC objects as components: first create a named
 * component under a system, then fill its data from the IFC instances and their type, with a bool
 * that reports success.
 */
using System.Collections.Generic;
using Ifc.Base.IfcClasses;
using Integration.Ifc;
using Integration.IFCImport.Systems.ImportConfiguration;
using Torvoza.Galtenix.Classes;

namespace Integration.IFCImport.Systems.Model {
    public interface IImportComponentService {
        IImportComponent ImportComponent(TdbSystem tdbSystem, Project project,
            IImportComponentClassification classification, string name);

        bool ImportComponentData(IImportComponent component, IEnumerable<IfcObject> instances,
            IfcTypeObject importType, TdbImportComponentConfiguration importConfiguration,
            IImportComponentClassification classification, MidafenImportLogger logger);
    }
}
