using Ifc.Base.IfcClasses;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.Model;

namespace Integration.IFCImport.Systems.ClassificationSuggestions
{
  /// <summary>
  /// Suggests component classification codes for an imported element from its type object and/or
  /// its occurrence. A null result means no suggestion.
  /// </summary>
  internal interface IComponentClassificationSuggestionService
  {
    ClassificationSuggestion GetClassificationSuggestion(IfcTypeObject ifcType, IfcObject ifcInstance, TdbImportComponentConfiguration importConfiguration,
                                                         SystemAndComponentBuilder logger);
  }
}
