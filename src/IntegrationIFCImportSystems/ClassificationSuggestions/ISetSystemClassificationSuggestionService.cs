namespace Integration.IFCImport.Systems.ClassificationSuggestions
{
    using global::Ifc.Base.IfcClasses;
    using Integration.IFCImport.Systems.ImportConfiguration;
    using Integration.IFCImport.Systems.Model;

    /// <summary>
    /// Sets the system classification code of a component suggestion from the element's type
    /// object and/or occurrence.
    /// </summary>
    internal interface ISetSystemClassificationSuggestionService
    {
        void SetSystemClassificationSuggestion(
            ClassificationSuggestion res,
            IfcTypeObject ifcType,
            IfcObject ifcInstance,
            TdbImportComponentConfiguration importConfiguration,
            SystemAndComponentBuilder logger);
    }
}
