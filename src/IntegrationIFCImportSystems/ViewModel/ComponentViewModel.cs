/*
 * A view model for one component row in an IFC import preview. It groups IFC instances under one
 * name, classification and article choice, and writes them to the database on import. The
 * constructor fills classification suggestions through the TFM suggestion services. Choosing a
 * classification rebuilds the article suggestions, which end with a new-article entry built from
 * Name. A row can mirror a source row in another system, and the source pushes its name and
 * inclusion to those mirrors. Import stores or reuses a component, links it to the system and
 * copies the mapped attributes, and SetImportStatus then drops a newly created occurrence if the
 * transaction failed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.Model;
using System.Windows.Media;
using Integration.IFCImport.Systems.ClassificationSuggestions;
using Domain;
using Frontend.Controls.WPF.ContextMenu;
using Frontend.WPF.Icons;
using Infrastructure.Extensions;
using Integration.IFCImport.Systems.DialogService;
using Desktop.Common.CommonDialogs;
using static Domain.ClassificationEntryFilters;
using Integration.Ifc;
using Ifc.Base;
using Ifc.Base.IfcClasses;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class ComponentViewModel : PreviewElementViewModel
    {
        /// <summary>
        /// IFC occurrences grouped under this row. The constructor adds the first one. Import,
        /// RefreshCachedProperties and the GlobalId lookup read the first entry, so the list must
        /// not be empty when those run.
        /// </summary>
        private readonly List<ComponentInstanceViewModel> instances;
        /// <summary>
        /// The database component this row maps to, either chosen from existing ones or set by
        /// Import. A non-null value marks the row as existing.
        /// </summary>
        private IImportComponent importOccurrence;
        private bool isIncluded;
        /// <summary>
        /// Merged property list built by RefreshCachedProperties. The flag below records whether it
        /// was built with instance properties, so a request of the other kind rebuilds it.
        /// </summary>
        private List<PropertyViewModel> cachedProperties;
        private bool cachedPropertiesHasInstanceInfo = false;
        /// <summary>
        /// GlobalId property of the first instance. GetProperties appends it on request when the
        /// cache lacks instance information.
        /// </summary>
        private PropertyViewModel instanceGlobalIDProperty;
        /// <summary>
        /// Set only when Import created a new component. SetImportStatus clears it and, on failure,
        /// drops the created occurrence.
        /// </summary>
        private bool isImportedInCurrentTransaction = false;
        private IImportComponentClassification classification;
        private IImportArticle selectedArticle;
        /// <summary>
        /// The current new-article placeholder. It is kept so it can be removed before a fresh one
        /// is added whenever Name or the classification changes.
        /// </summary>
        private IImportArticle importNewArticle;
        private readonly IClassificationSelector componentClassificationSelector;
        private string name;
        private readonly IClassificationEntryCacheManager classificationCacheManger;
        private bool isBaseComponent;
        /// <summary>
        /// Source row in another system that this row mirrors. A row with a source is disabled, and
        /// it takes the source's name, inclusion and persisted component.
        /// </summary>
        private ComponentViewModel isDuplicateOf;
        private SolidColorBrush importCountBackground;
        /// <summary>
        /// True once the user picks a classification through the selector. State is then green
        /// whatever the number of suggestions.
        /// </summary>
        private bool manualSelectedClassification = false;

        internal ComponentViewModel(IfcTypeObject ifcType, IfcObject ifcInstance, TdbImportComponentConfiguration config, string classificationType, SystemAndComponentBuilder logger, IClassificationSelector componentClassificationSelector, IClassificationEntryCacheManager componentClassificationCacheManager)
        {
            instances = new List<ComponentInstanceViewModel>();
            // The first instance is added before anything else, so a component never has zero
            // instances.
            AddInstance(ifcType, ifcInstance);
            ImportConfiguration = config;
            this.componentClassificationSelector = componentClassificationSelector;
            // These collections must exist before Classification is set below, because its setter
            // adds to them, rebuilds ArticleSuggestions and walks MembersInOtherSystems.
            ClassificationSuggestions = new ObservableCollection<IImportComponentClassification>();
            ArticleSuggestions = new ObservableCollection<IImportArticle>();
            MembersInOtherSystems = new List<ComponentViewModel>();
            IsNotAlreadyImported = true;
            this.classificationCacheManger = componentClassificationCacheManager;

            // Suggestions are computed only for an empty type or "TFM 3451:2009". For any other
            // type the row starts with no classification and empty suggestion lists.
            if (string.IsNullOrEmpty(classificationType) || classificationType == "TFM 3451:2009")
            {
                ComponentClassificationSuggestionServiceTfm tfmComponentSuggestionService = new ComponentClassificationSuggestionServiceTfm();
                // "TFM 3451:2009" uses the 2009 system service. A null or empty type uses the
                // older TFM service.
                ISetSystemClassificationSuggestionService setSystemClassificationSuggestionService = classificationType == "TFM 3451:2009"
                    ? (ISetSystemClassificationSuggestionService)new SetSystemClassificationSuggestionServiceTfm_3451_2009()
                    : new SetSystemClassificationSuggestionServiceTfmOld();

                ClassificationSuggestion suggestion = tfmComponentSuggestionService.GetClassificationSuggestion(ifcType, ifcInstance, config, logger);
                if (suggestion != null)
                {
                    // The system suggestion is set on the suggestion object before its records are
                    // read and before SystemClassificationSuggestion is copied from it.
                    setSystemClassificationSuggestionService.SetSystemClassificationSuggestion(suggestion, ifcType, ifcInstance, config, logger);
                    ClassificationSuggestions.AddRangeUnique(suggestion.GetClassificationRecords(this.classificationCacheManger, logger));
                    // Assigning through the property selects the first record and builds the
                    // article suggestions. For example, two records leave the first one selected,
                    // and State shows orange.
                    Classification = ClassificationSuggestions.Any() ? ClassificationSuggestions[0] : null;
                    SystemClassificationSuggestion = suggestion.SystemClassificationSuggestion;
                }
            }
        }

        public IImportComponentClassification Classification
        {
            get
            {
                return classification;
            }
            set
            {
                // A value that is not yet in the suggestions is added, so a manually chosen entry
                // also appears in the list. Article suggestions and mirrors are then refreshed.
                classification = value;

                if (value != null && !ClassificationSuggestions.Contains(value))
                    ClassificationSuggestions.Add(value);

                Notify("ExistingComponents");
                Notify("Classification");
                UpdateArticleSuggestions(Classification);
                UpdateDuplicateValues();
            }
        }

        public ObservableCollection<IImportComponentClassification> ClassificationSuggestions { get; private set; }

        public ObservableCollection<IImportArticle> ArticleSuggestions { get; private set; }

        private void UpdateArticleSuggestions(IImportComponentClassification forClassification)
        {
            // Cleared first. The new-article placeholder is added back by
            // UpdateNewArticleSuggestion, so a null classification leaves only that entry.
            ArticleSuggestions.Clear();

            //Can be null and this is fine
            if (forClassification != null)
            {
                // Only articles directly linked to the classification are offered. Indirect
                // matches are excluded.
                IEnumerable<Article> articles = classificationCacheManger.GetArticlesForClassification(forClassification.Classification, ClassificationEntryFilters.IncludeIndirectMatches.No);
                ArticleSuggestions.AddRangeUnique(articles.Select(a => new ImportArticle(a)));
            }

            UpdateNewArticleSuggestion();
        }

        private void UpdateNewArticleSuggestion()
        {
            // Removes the old placeholder so the list holds at most one new-article entry.
            if (ArticleSuggestions.Contains(importNewArticle))
                ArticleSuggestions.Remove(importNewArticle);

            importNewArticle = new ImportNewArticle(Name);
            ArticleSuggestions.Add(importNewArticle);

            //Select the article if its part of the suggestions
            IImportArticle suggestionsToSelect = ArticleSuggestions.FirstOrDefault(s => string.Equals(s.Name, Name, StringComparison.CurrentCultureIgnoreCase));
            // The selection changes only when a suggestion's name equals Name, ignoring case under
            // the current culture. Otherwise the previous SelectedArticle stays.
            if (suggestionsToSelect != null)
                SelectedArticle = suggestionsToSelect;

            Notify("ArticleState");
        }

        public IImportArticle SelectedArticle
        {
            get
            {
                return selectedArticle;
            }
            set
            {
                selectedArticle = value;
                Notify("ExistingComponents");
                Notify("SelectedArticle");
                UpdateDuplicateValues();
            }
        }

        public SolidColorBrush ArticleState
        {
            get
            {
                // White when already imported. Otherwise one suggestion is green, more than one is
                // orange and none is red. The count includes the new-article entry added by
                // UpdateNewArticleSuggestion.
                if (IsAlreadyImported)
                    return Brushes.White;

                return ArticleSuggestions.Count == 1 ? Brushes.Green : ArticleSuggestions.Count > 1 ? Brushes.Orange : Brushes.Red;
            }
        }

        public override ObservableCollection<ContextMenuItemViewModel> ContextMenuItems
        {
            // Returns a new empty collection on each read, so component rows show no context menu
            // items.
            get { return new ObservableCollection<ContextMenuItemViewModel>(); }
        }

        public bool IsBaseComponent
        {
            get
            {
                return isBaseComponent;
            }
            // ImportSystem must be set before assigning true. Setting true clears the flag on
            // every other base component in the system. The nested assignments pass false, so they
            // do not loop again.
            set
            {
                isBaseComponent = value;
                Notify("Icon");
                Notify("IsBaseComponent");

                //unselect other base components - there can only be one base component per system!
                if (value)
                    foreach (ComponentViewModel otherBaseComponent in ImportSystem.ImportComponents.Where(i => i != this && i.IsBaseComponent))
                        otherBaseComponent.IsBaseComponent = false;
            }
        }

        public bool IsNewNotDuplicateSystemMember
        {
            get { return IsNew && !IsDupliacateSystemMember; }
        }

        public bool IsNewDupliacateSystemMember
        {
            get { return IsDuplicateOf != null && IsNew; }
        }

        public bool IsDupliacateSystemMember
        {
            get { return IsDuplicateOf != null; }
        }

        /// <summary>
        /// True both for a mirror (it has a source) and for a source that has mirrors in other
        /// systems.
        /// </summary>
        public bool IsMultipleSystemMember
        {
            get { return IsDuplicateOf != null || MembersInOtherSystems.Any(); }
        }

        public SolidColorBrush ImportCountBackground
        {
            get
            {
                return importCountBackground;
            }
            set
            {
                importCountBackground = value;
                Notify("ImportCountBackground");
            }
        }

        /// <summary>
        /// Internal link to the source row. The setter dereferences the value, so it must not be
        /// null.
        /// </summary>
        internal ComponentViewModel IsDuplicateOf
        {
            get { return isDuplicateOf; }
            set
            {
                // Registers this row as a mirror of the source and refreshes the source's import
                // count. It also asks the source's system to re-evaluate its base component
                // suggestion. Assigning the same source twice adds this row twice.
                isDuplicateOf = value;
                Notify("IsMultipleSystemMember");
                Notify("IsNewNotDuplicateSystemMember");
                IsDuplicateOf.MembersInOtherSystems.Add(this);
                IsDuplicateOf.Notify("ImportCount");
                IsDuplicateOf.ImportSystem.UpdateBaseComponentStatusSuggestion();
            }
        }

        internal IList<ComponentViewModel> MembersInOtherSystems { get; private set; }

        public override bool IsEnabled
        {
            // Mirrors are never enabled, because their values come from the source.
            get { return (IsIncluded && IsDuplicateOf == null); }
        }

        public string MultipleSystemDescInfo
        {
            get
            {
                if (IsDuplicateOf == null)
                    return string.Empty;

                // Formats as "code: name - article label", leaving empty any part the source
                // lacks. A source with neither a classification nor an article gives " - ".
                return string.Format("{0} - {1}",
                                     IsDuplicateOf.Classification != null
                                         ? string.Format("{0}: {1}", IsDuplicateOf.Classification.Classification,
                                                         IsDuplicateOf.Classification.ClassificationName)
                                         : string.Empty,
                                     IsDuplicateOf.SelectedArticle != null ? IsDuplicateOf.SelectedArticle.Label : string.Empty);
            }
        }

        public string ImportCount
        {
            // An asterisk marks a mirror. For example, three instances on a mirror show "3*".
            get { return ImportInstances.Count.ToString() + (IsDuplicateOf != null ? "*" : string.Empty); }
        }

        private void UpdateDuplicateValues()
        {
            // Called after Name, Classification, SelectedArticle or IsIncluded change, so each
            // mirror follows its source.
            foreach (ComponentViewModel member in MembersInOtherSystems)
                member.UpdateDuplicateValuesFromSource();
        }

        private void UpdateDuplicateValuesFromSource()
        {
            // Writes the fields directly instead of using the setters. The mirror therefore
            // rebuilds no article suggestions and passes nothing further on. It counts as included
            // only when both its own system and the source are included.
            name = IsDuplicateOf.Name;
            isIncluded = ImportSystem.IsIncluded && IsDuplicateOf.IsIncluded;
            Notify("Name");
            Notify("IsIncluded");      
            Notify("CanInclude");
            Notify("MultipleSystemDescInfo");
        }

        public override ImageSource Icon
        {
            // The icon key depends only on whether this row is the system's base component.
            get { return IconManager.GetOccurrenceImage(IsBaseComponent ? "SystemComponent" : "Component", ""); }
        }

        public override int ImportElementCount
        {
            get { return ImportInstances.Count; }
        }

        public List<ComponentInstanceViewModel> ImportInstances
        {
            get { return instances; }
        }

        public SystemViewModel ImportSystem { get; set; }

        public bool IsExpanded
        {
            get { return false; }
        }

        public override bool IsIncluded
        {
            get
            {
                return isIncluded;
            }
            set
            {
                // Setting true also marks the owning system as included. Setting false leaves the
                // system's state unchanged.
                isIncluded = value;
                Notify("IsIncluded");
                Notify("IsNotIncluded");
                Notify("IsEnabled");

                if (isIncluded && ImportSystem != null)
                    ImportSystem.SetIncluded();

                UpdateDuplicateValues();
            }
        }

        public bool CanInclude
        {
            // A row can be included when it has no source, when its source is included, or when it
            // already maps to an existing component.
            get { return (isDuplicateOf == null || isDuplicateOf.IsIncluded || IsExisting); }
        }

        public override System.Windows.HorizontalAlignment IconHorizontalAlignment
        {
            get { return System.Windows.HorizontalAlignment.Right; }
        }

        public override string Label
        {
            get
            {
                // Shows the name and instance count, for example "Pump (3)". A localized tag and
                // the component number are appended once an occurrence is assigned.
                string returnValue = string.Format("{0} ({1})", Name, instances.Count);

                if (importOccurrence != null)
                    returnValue += string.Format(" [{0}: {1}]", Languages.Language.GetLang("LANG_MIDAFEN_SHORT"), importOccurrence.Number);

                return returnValue;
            }
        }

        public override string Name
        {
            get { return name; }
            set
            {
                name = value;
                UpdateNewArticleSuggestion();
                UpdateDuplicateValues();
            }
        }

        public override int Level
        {
            get { return 0; }
        }

        public SolidColorBrush State
        {
            get
            {
                if (IsAlreadyImported)
                    return Brushes.White;

                // A manual choice overrides the suggestion count. Without one, one suggestion is
                // green, several are orange and none is red.
                if (ClassificationSuggestions.Count == 1 || manualSelectedClassification)
                    return Brushes.Green;

                return ClassificationSuggestions.Count > 1 ? Brushes.Orange : Brushes.Red;
            }
        }

        public string SystemClassificationSuggestion { get; private set; }

        public IImportComponent ImportOccurrence
        {
            get
            {
                return importOccurrence;
            }
            set
            {
                // Assigning the same reference again does nothing, which avoids refreshing every
                // sibling row.
                if (importOccurrence == value)
                    return;

                importOccurrence = value;
                IsExisting = value != null;

                if (importOccurrence != null)
                {
                    // The Name setter rebuilds the article suggestions. The classification is
                    // written to the field, bypassing the setter's article rebuild and mirror
                    // update. The suggestions are then replaced by a new collection that holds
                    // only that classification. Assigning null keeps the previous name and
                    // classification.
                    Name = importOccurrence.Label;
                    classification = ImportOccurrence.GetClassification();
                    ClassificationSuggestions = new ObservableCollection<IImportComponentClassification>();
                    ClassificationSuggestions.Add(Classification);
                }

                // The set of components already taken has changed, so every other row refreshes
                // its existing-component choices.
                if (ImportSystem != null && ImportSystem.ImportComponents != null)
                    foreach (ComponentViewModel otherComponent in ImportSystem.ImportComponents.Where(c => c != this))
                        otherComponent.RefreshExisting();

                Notify("Classification");
                Notify("ClassificationSuggestions");
                Notify("Name");
                Notify("IsExisting");
                Notify("IsNew");
            }
        }

        public CompositeCollection ExistingComponents
        {
            get
            {
                // Null when there is no classification or the system has no database system.
                // ImportSystem itself must be set. The leading empty string gives the list an
                // empty first choice.
                CompositeCollection returnValue = null;

                if (Classification != null && ImportSystem.TdbSystem != null)
                {
                    IEnumerable<IExistingComponent> existingComponents = GetSelectableExistingComponents();
                    returnValue = new CompositeCollection { string.Empty, new CollectionContainer { Collection = existingComponents } };
                }

                // Reading the list also raises a change for CanChooseExisting, so its enabled
                // state follows the list contents.
                Notify("CanChooseExisting");

                return returnValue;
            }
        }

        public override bool CanChooseExisting
        {
            get
            {
                return IsIncluded && Classification != null && ImportSystem.TdbSystem != null && GetSelectableExistingComponents().Any();
            }
        }

        public TdbImportComponentConfiguration ImportConfiguration { get; set; }

        public void RefreshExisting()
        {
            Notify("CanChooseExisting");
            Notify("ExistingComponents");
        }

        public void RefreshInstanceCount()
        {
            Notify("ImportInstances");
        }

        public override void ChooseClassification(object param)
        {
            SelectSingleEntityResultSet<ClassificationEntry> classificationSelectorResult = componentClassificationSelector.SelectClassification();
            // A cancelled dialog leaves the classification, the manual flag and State as they
            // were.
            if (classificationSelectorResult.UserClickedOk)
            {
                Classification = new ImportComponentClassification(classificationSelectorResult.SelectedEntity);
                manualSelectedClassification = true;
                Notify("State");
            }
        }

        public void HandleComponentMoved(SystemViewModel newSystemVM, TdbImportComponentConfiguration newImportConfiguration)
        {
            ImportConfiguration = newImportConfiguration;
            ImportSystem = newSystemVM;
            // Cached properties depend on the configuration, so they are discarded and rebuilt on
            // the next GetProperties call.
            cachedProperties = null;
        }

        internal void AddInstance(IfcTypeObject type, IfcObject o)
        {
            instances.Add(new ComponentInstanceViewModel(o, type));
        }

        internal List<PropertyViewModel> GetProperties(bool getInstanceProperties, bool returnCachedProperties)
        {
            return GetProperties(getInstanceProperties, returnCachedProperties, false);
        }

        internal List<PropertyViewModel> GetProperties(bool getInstanceProperties, bool returnCachedProperties, bool alwaysReturnInstanceGlobalIDProperty)
        {
            //only create cache if not previously cached - calculating props are expensive in IFC
            if (cachedProperties!=null & returnCachedProperties)
            {
                // The cache is rebuilt when it is missing, when the caller declines it, or when
                // its instance-info flag differs. For example, a cache built without instance
                // properties is rebuilt by a call that asks for them.
                if (cachedPropertiesHasInstanceInfo != getInstanceProperties)
                    RefreshCachedProperties(getInstanceProperties);
            }
            else
                RefreshCachedProperties(getInstanceProperties);

            // When the cache lacks instance info, the result is a copy with the GlobalId property
            // appended. The cached list itself is not changed.
            if (alwaysReturnInstanceGlobalIDProperty && !cachedPropertiesHasInstanceInfo)
            {
                return new List<PropertyViewModel>(cachedProperties) { instanceGlobalIDProperty };
            }

            return cachedProperties;
        }

        internal bool Import(MidafenImportLogger logger, IImportComponentPersister persister, IImportSystemPersister importSystemPersister)
        {
            IImportComponent component = importOccurrence;

            // A mirror reuses its source's occurrence. That occurrence is still null if the source
            // has not been imported yet, which the check below reports, so sources must be
            // imported before their mirrors.
            if (IsDuplicateOf != null)
                component = IsDuplicateOf.ImportOccurrence;
            else if (component == null)
            {
                // Only the base component passes the system's classification to the persister.
                IImportSystemClassification baseComponentSystemClassification = IsBaseComponent ? ImportSystem.Classification : null;

                try
                {
                    component = persister.ImportComponent(SelectedArticle, Classification,
                                                          ImportInstances.Select(x => x.Instance),
                                                          classificationCacheManger, baseComponentSystemClassification,
                                                          logger);
                }
                catch (ArgumentException ex)
                {
                    // An ArgumentException from the persister is logged and only this row fails.
                    // Other exception types are not caught here.
                    logger.LogErr(ex.Message);
                    return false;
                }

                if (component == null)
                {
                    logger.LogErr("Error creating component: " + Name + " in system: " + ImportSystem.TdbSystem.Name);
                    return false;
                }

                logger.NoComponentsImported++;
                // Marks this row for rollback by SetImportStatus if the transaction later fails.
                isImportedInCurrentTransaction = true;
            }
            else
            {
                // For an existing component, only the GUIDs are updated from the current
                // instances.
                persister.UpdateGuids(component, ImportInstances.Select(x => x.Instance));
                logger.NoComponentsUpdated++;
            }

            if (component == null)
            {
                logger.LogErr("Error importing: " + Name + " in system: " + ImportSystem.TdbSystem?.Name + " because the duplicated component was not imported. Please check that you have selected an item for all components to be imported.");
                return false;
            }

            if (IsBaseComponent)
            {
                // The base component becomes the system's SystemComponent and the system is saved.
                // Other rows are added as members instead, and the new-membership flag is false
                // for mirrors.
                ImportSystem.TdbSystem.System.SystemComponent = component.Occurrence;
                importSystemPersister.Save(ImportSystem.TdbSystem);
            }
            else
            {
                bool isNew = (IsDuplicateOf == null);
                persister.SetSystemMembership(component, ImportSystem.TdbSystem, isNew);
            }

            Dictionary<string, object> occurrenceAttrValues = new Dictionary<string, object>();
            // Occurrence attributes are read from the first instance only. Mappings without a
            // target attribute are skipped. Dictionary.Add throws if two mappings share a target
            // attribute name.
            foreach (TdbImportComponentAttributeConfiguration attrConfig in ImportConfiguration.InstanceAttributes.Where(t => !string.IsNullOrEmpty(t.TdbAttribute)))
            {
                IExProperty value = instances.First().Instance.GetExProperty(attrConfig.IfcAttribute);
                if (value != null)
                    occurrenceAttrValues.Add(attrConfig.TdbAttribute, value.Value);
            }

            if (occurrenceAttrValues.Any())
                persister.SetOccurrenceAttributeValues(component.Occurrence, occurrenceAttrValues);

            Dictionary<string, object> articleAttrValues = new Dictionary<string, object>();
            ComponentInstanceViewModel firstInstance = instances.FirstOrDefault();
            if (firstInstance != null)
            {
                foreach (TdbImportComponentAttributeConfiguration attrConfig in ImportConfiguration.TypeAttributes.Where(t => !string.IsNullOrEmpty(t.TdbAttribute)))
                {
                    // Article attributes come from the first instance's type. They are skipped
                    // when that instance has no type or the type lacks the property.
                    IExProperty value = firstInstance.Type?.GetExProperty(attrConfig.IfcAttribute);
                    if (value != null)
                        articleAttrValues.Add(attrConfig.TdbAttribute, value.Value);
                }

                if (articleAttrValues.Any())
                    persister.SetArticleAttributeValues(component.Occurrence.Article, articleAttrValues);
            }

            // Written to the field, not the property, so neither Name nor the sibling rows are
            // refreshed. A later Import takes the update path.
            importOccurrence = component;
            return true;
        }

        internal void SetImportStatus(bool success)
        {
            // Acts only on rows that Import newly created. On failure the setter clears the
            // occurrence, which marks the row as new again and refreshes its siblings.
            if (isImportedInCurrentTransaction)
            {
                isImportedInCurrentTransaction = false;
                if (!success)
                    ImportOccurrence = null;
            }
        }

        internal void LoadNameFromInstance()
        {
            // Name is taken first from the configured "Name" property of the first instance that
            // has one. Failing that, it comes from a type name and then from an instance name. An
            // existing non-empty Name is kept when no instance supplies the property.
            ComponentInstanceViewModel instance = instances.FirstOrDefault(i => !string.IsNullOrEmpty(i.GetTdbProperty("Name", ImportConfiguration)));
            if (instance != null)
                Name = instance.GetTdbProperty("Name", ImportConfiguration);

            //Try with type name
            if (string.IsNullOrEmpty(Name))
            {
                // Only instances that have a type object are considered for the type name.
                IEnumerable<string> occurrenceFromType = instances.Where(i => i.Type != null && !string.IsNullOrEmpty(i.TypeName)).Select(i => i.TypeName);
                if (occurrenceFromType.Any())
                    Name = occurrenceFromType.First();

                // With instance name
                else
                {
                    IEnumerable<string> occurrenceFromName = instances.Where(i => !string.IsNullOrEmpty(i.InstanceName)).Select(i => i.InstanceName);
                    if (occurrenceFromName.Any())
                        Name = occurrenceFromName.First();
                }
            }

            // The Name setter does not raise its own change event, so it is raised here once.
            Notify("Name");
        }

        #region Private

        private void RefreshCachedProperties(bool getInstanceProperties)
        {
            TdbImportComponentConfiguration config = ImportConfiguration;
            Dictionary<string, PropertyViewModel> uniqueProps = new Dictionary<string, PropertyViewModel>();
            // Merges properties by label across all instances and skips null values. For example,
            // two instances with "Flow" values 10 and 12 give one entry holding both values, added
            // through AddValue.
            foreach (ComponentInstanceViewModel inst in ImportInstances)
                foreach (PropertyViewModel p in inst.GetProperties(config, getInstanceProperties).Where(p => p.Value != null))
                    if (uniqueProps.ContainsKey(p.Label))
                        uniqueProps[p.Label].AddValue(p.Value);
                    else
                        uniqueProps.Add(p.Label, p);
            // Indexes the first instance directly, so this throws if the row has no instances.
            instanceGlobalIDProperty = ImportInstances[0].GetInstanceProperty(IfcConfigKey.ToKey("GlobalId"), config);            
            cachedProperties = uniqueProps.Values.ToList();
            cachedPropertiesHasInstanceInfo = getInstanceProperties;
        }

        private IEnumerable<IExistingComponent> GetSelectableExistingComponents()
        {
            //Collect all selected components in other components
            IEnumerable<int> choosenComponents = ImportSystem.ImportComponents.Where(vm => vm != this && vm.ImportOccurrence != null).Select(vm => vm.ImportOccurrence.Id);
            // Offers existing components with the same classification code that are editable and
            // not taken by another row. Classification must be non-null here.
            return ImportSystem.ExistingComponents.Where(c => c.ClassificationCode == Classification.Classification && !choosenComponents.Contains(c.Id) && c.Editable);
        }
        #endregion
    }
}
