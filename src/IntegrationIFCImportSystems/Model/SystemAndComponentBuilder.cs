/*
 * Turns IFC objects into component view models grouped by import configuration and group value,
 * matches them against stored components, and later moves existing components into the systems
 * they already belong to. BuildComponentsFromIfcObjects groups the objects and passes the groups
 * to BuildExistingComponentsFromComponentViewModels, which merges or splits them by stored
 * component id. ValidateAndAddExistingSystems then reworks a SystemsPreviewViewModel, reading each
 * existing component's ImportOccurrence. The componentGuidsBuilt map and the classification
 * warnings live as long as the builder, so duplicate detection spans every call made on one
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Domain;
using Frontend.Infrastructure;
using Ifc.Base.IfcClasses;
using Integration.IFCImport.Systems.ClassificationSuggestions;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.ViewModel;
using Infrastructure.Extensions;
using Languages;
using Integration.IFCImport.Systems.DialogService;

namespace Integration.IFCImport.Systems.Model
{
    public class SystemAndComponentBuilder
    {
        /// <summary>
        /// Maps an IFC GlobalId to the first component view model built for it. It is never
        /// cleared, so a GlobalId met again, even in a later call, marks the new view model as a
        /// duplicate.
        /// </summary>
        private readonly Dictionary<string, ComponentViewModel> componentGuidsBuilt;
        private readonly string classificationType;
        private readonly IClassificationSelector componentClassificationSelector;
        private readonly IExistingSystemCacheManager systemsCache;
        private readonly IClassificationEntryCacheManager systemClassificationCache;
        private readonly ISystemClassificationsFromComponentClassificationsService systemClassificationsFromComponentClassificationsService;
        private readonly IUserPermission forUser;
        /// <summary>
        /// Created lazily by LogBuildWarning. Being a SortedSet, it drops repeated messages and
        /// keeps them sorted.
        /// </summary>
        private SortedSet<string> classificationWarnings;
        private readonly IImportComponentLoader componentLoader;
        private readonly IClassificationEntryCacheManager componentClassificationCache;
        private readonly IImportSystemsManager systemsManager;
        private readonly IClassificationSelector systemClassificationSelector;

        public SystemAndComponentBuilder(string importClassificationType, IClassificationSelector componentClassificationSelector, IImportComponentLoader componentLoader, IClassificationEntryCacheManager componentClassificationCache, IImportSystemsManager systemsManager, IClassificationSelector systemClassificationSelector, IExistingSystemCacheManager existingSystemsCache, IClassificationEntryCacheManager systemClassificationCache, ISystemClassificationsFromComponentClassificationsService systemClassificationsFromComponentClassificationsService, IUserPermission forUser)
        {
            this.componentClassificationSelector = componentClassificationSelector;
            this.componentLoader = componentLoader;
            this.componentClassificationCache = componentClassificationCache;
            this.systemsManager = systemsManager;
            systemsCache = existingSystemsCache;
            this.systemClassificationCache = systemClassificationCache;
            this.systemClassificationsFromComponentClassificationsService = systemClassificationsFromComponentClassificationsService;
            this.forUser = forUser;
            this.systemClassificationSelector = systemClassificationSelector;
            this.classificationType = importClassificationType;
            componentGuidsBuilt = new Dictionary<string, ComponentViewModel>();
        }

        public string ClassificationWarnings {
            // Null until the first warning is logged, so an empty string means no warnings.
            get { return classificationWarnings != null ? string.Join(Environment.NewLine, classificationWarnings) : string.Empty; }
        }

        public IList<ComponentViewModel> BuildComponentsFromIfcObjects(IEnumerable<IfcObject> objects, TdbImportConfiguration configuration, SystemViewModel addToSystem, IProgress progress)
        {
            // Two-level grouping: first by import configuration, then by group value. Objects that
            // share both become instances of one view model.
            var noSystemComponentViewModelConfigurationCache = new Dictionary<TdbImportComponentConfiguration, Dictionary<string, ComponentViewModel>>();
            // Materialises the sequence once, so counting and iterating do not enumerate the
            // source twice.
            var ifcObjects = objects as IfcObject[] ?? objects.ToArray();
            int totalNoIfcObjects = ifcObjects.Count();
            int curIfcObj = 0;

            foreach (var obj in ifcObjects)
            {
                if (progress != null)
                {
                    // The counter advances only when progress is supplied, and objects skipped
                    // below still count towards the total.
                    progress.AdvanceAndProgress(string.Format(Language.GetLang("LANG_NUMBER_OF_COMPONENTS_WITH_NO_SYSTEM"),
                        ++curIfcObj, totalNoIfcObjects));
                }
                // Openings and virtual elements never become components.
                if (!(obj is IfcOpeningElement) && !(obj is IfcVirtualElement))
                {
                    IfcTypeObject type = null;
                    if (obj.IsTypedBy != null)
                    {
                        // Only the first type relation is used; an object with no type relation,
                        // or a null IsTypedBy, is grouped with a null type.
                        var definedByType = obj.IsTypedBy.FirstOrDefault();
                        if (definedByType != null)
                        {
                            type = definedByType.RelatingType;
                        }
                    }
                    var config = configuration.GetComponentConfiguration(type, obj);

                    Dictionary<string, ComponentViewModel> componentCache;
                    if (noSystemComponentViewModelConfigurationCache.ContainsKey(config))
                    {
                        componentCache = noSystemComponentViewModelConfigurationCache[config];
                    }
                    else
                    {
                        componentCache = new Dictionary<string, ComponentViewModel>();
                        noSystemComponentViewModelConfigurationCache[config] = componentCache;
                    }
                    // The grouping key within one configuration. For example, three objects whose
                    // group value is the same string end up as one view model with three
                    // instances.
                    var value = config.GetGroupValue(obj, type);

                    if (componentCache.ContainsKey(value))
                    {
                        var component = componentCache[value];
                        component.AddInstance(type, obj);
                        // A GlobalId that is already registered keeps pointing at the first
                        // component built for it.
                        if (!componentGuidsBuilt.ContainsKey(obj.GlobalId))
                        {
                            componentGuidsBuilt.Add(obj.GlobalId, component);
                        }
                    }
                    else
                    {
                        var component = new ComponentViewModel(type, obj, config, classificationType, this,
                            componentClassificationSelector, componentClassificationCache);

                        component.ImportSystem = addToSystem;
                        // A GlobalId seen before, in this call or an earlier one, still gets its
                        // own view model, flagged as a duplicate of the first. The map entry is
                        // left as it was.
                        if (componentGuidsBuilt.ContainsKey(obj.GlobalId))
                        {
                            var definerComponent = componentGuidsBuilt[obj.GlobalId];
                            component.IsDuplicateOf = definerComponent;
                        }
                        else
                        {
                            componentGuidsBuilt.Add(obj.GlobalId, component);
                        }

                        componentCache.Add(value, component);
                    }

                }
            }

            var noSystemViewModels = new List<ComponentViewModel>();
            foreach (var importConfiguration in noSystemComponentViewModelConfigurationCache)
            {
                foreach (var item in importConfiguration.Value.Values)
                {
                    // Groups with a runtime configuration keep the inclusion state the view model
                    // set itself, and the others are preselected for import.
                    if (!item.ImportConfiguration.IsRuntimeConfiguration)
                    {
                        item.IsIncluded = true;
                    }
                    noSystemViewModels.Add(item);
                }
            }

            // The grouped view models are then reconciled with components that already exist.
            return BuildExistingComponentsFromComponentViewModels(noSystemViewModels);
        }

        internal void LogBuildWarning(string message)
        {
            if (classificationWarnings == null)
            {
                classificationWarnings = new SortedSet<string>();
            }
            classificationWarnings.Add(message);
        }


        /// <summary>
        /// For each view model, asks the loader how many stored component ids its instances map to.
        /// None keeps it as a new component, one links it to that stored component, and more splits
        /// its instances by stored id. usedExistingComponents ensures each stored id is represented
        /// by a single view model across the whole input, and later matches add their instances to
        /// it.
        /// </summary>
        internal IList<ComponentViewModel> BuildExistingComponentsFromComponentViewModels(IEnumerable<ComponentViewModel> components)
        {
            var viewModels = new List<ComponentViewModel>();
            var usedExistingComponents = new Dictionary<int, ComponentViewModel>();

            foreach (var vm in components)
            {
                var existing = componentLoader.GetExistingComponentIds(vm).ToList();
                // No match: the view model stays a new component and takes its name from an
                // instance.
                if (existing.Count == 0)
                {
                    vm.LoadNameFromInstance();
                    viewModels.Add(vm);
                }
                else if (existing.Count == 1)
                {
                    var id = existing[0];
                    // Another view model already claimed this stored id, so vm's instances are
                    // merged into it and vm itself is left out of the result.
                    if (usedExistingComponents.ContainsKey(id))
                    {
                        var existingVM = usedExistingComponents[id];
                        foreach (var item in vm.ImportInstances)
                        {
                            existingVM.AddInstance(item.Type, item.Instance);
                        }
                    }
                    else
                    {
                        // comp is null when the loader returns nothing for the id, and it is
                        // assigned as is.
                        var comp = componentLoader.GetByIds(new[] {id}, vm.ImportConfiguration.Configuration)
                            .FirstOrDefault();
                        usedExistingComponents[id] = vm;
                        vm.ImportOccurrence = comp;
                        vm.IsNotAlreadyImported = false;
                        vm.IsIncluded = true;
                        viewModels.Add(vm);
                    }
                }
                else
                {
                    // The original vm is not returned in this branch; its instances are
                    // redistributed. Instances without a stored id all go into one new view model
                    // created from the first such instance.
                    ComponentViewModel conflicted = null;
                    // Stored ids of all instances, loaded with one GetByIds call. For instances
                    // mapping to 7, 7, 9 and none, the result is a view model for 7 with two
                    // instances, one for 9, and one conflicted view model for the rest.
                    var ids =
                        from i in vm.ImportInstances
                        select i.Instance into obj
                        select componentLoader.GetExistingComponentId(obj)
                        into id
                        where id.HasValue
                        select id.Value;

                    var existingComponents = componentLoader.GetByIds(ids, vm.ImportConfiguration.Configuration);

                    foreach (var instanceVM in vm.ImportInstances)
                    {
                        var existingComponentId =
                            componentLoader.GetExistingComponentId(instanceVM.Instance);
                        if (existingComponentId.HasValue)
                        {
                            var compId = existingComponentId.Value;
                            if (usedExistingComponents.ContainsKey(compId))
                            {
                                usedExistingComponents[compId].AddInstance(instanceVM.Type, instanceVM.Instance);
                            }
                            else
                            {
                                // Picks the loaded component by occurrence id, or null when it was
                                // not among those loaded.
                                var comp = existingComponents.FirstOrDefault(c => c.Occurrence.Id == compId);

                                var newComp = new ComponentViewModel(
                                    instanceVM.Type, instanceVM.Instance, vm.ImportConfiguration, this.classificationType, this,
                                    this.componentClassificationSelector, this.componentClassificationCache);

                                newComp.ImportOccurrence = comp;
                                newComp.ImportSystem = vm.ImportSystem;
                                usedExistingComponents[compId] = newComp;
                                newComp.IsIncluded = true;
                                newComp.IsNotAlreadyImported = false;
                                viewModels.Add(newComp);
                            }
                        }
                        else if (conflicted == null)
                        {
                            conflicted = new ComponentViewModel(
                                    instanceVM.Type, instanceVM.Instance, vm.ImportConfiguration, this.classificationType, this,
                                    this.componentClassificationSelector, this.componentClassificationCache);

                            conflicted.ImportSystem = vm.ImportSystem;
                        }
                        else
                        {
                            conflicted.AddInstance(instanceVM.Type, instanceVM.Instance);
                        }
                    }
                    if (conflicted != null)
                    {
                        viewModels.Add(conflicted);
                    }
                }
            }
            return viewModels;
        }

        /// <summary>
        /// Moves each existing component whose stored system differs from the system it was placed
        /// in. It goes into a view model for its stored system, reusing one already present or
        /// creating one. Afterwards, systems that have neither an IFC system nor components are
        /// removed.
        /// </summary>
        internal void ValidateAndAddExistingSystems(SystemsPreviewViewModel systemsVM, Dispatcher dispatcher)
        {
            var usedSystems = new Dictionary<int, SystemViewModel>();
            // A snapshot of the systems, so systems added during the loop are not visited.
            // ComponentInSystemIfExisting still finds them through usedSystems.
            var systems = systemsVM.GetSystems().ToArray();

            foreach (var system in systems)
            {
                // Iterates a copy because components are removed from the system's list inside the
                // loop.
                foreach (var component in system.ImportComponents.ToList())
                {
                    if (component.IsExisting && !component.IsDupliacateSystemMember)
                    {
                        // A move is needed when the target system is new, or when the stored
                        // component is neither a member of the target Tdb system by primary system
                        // id nor that system's own system component.
                        if (component.ImportSystem.IsNew ||
                            (component.ImportOccurrence.PrimarySystemId != component.ImportSystem.TdbSystem.Id &&
                             component.ImportOccurrence.Id != component.ImportSystem.TdbSystem.System.SystemComponent.Id))
                        {
                            var existing = ComponentInSystemIfExisting(usedSystems, systems, component);
                            if (existing != null)
                            {
                                var importSystem = component.ImportSystem;
                                var existingComponent =
                                    existing.ImportComponents.FirstOrDefault(
                                        ic =>
                                            ic.ImportOccurrence != null &&
                                            ic.ImportOccurrence.Id == component.ImportOccurrence.Id);
                                // The destination already holds a view model for the same stored
                                // component. This one's instances are merged into it, and the view
                                // model is removed rather than moved.
                                if (existingComponent != null)
                                {
                                    existingComponent.ImportInstances.AddRange(component.ImportInstances);
                                    existingComponent.RefreshInstanceCount();
                                    importSystem.ImportComponents.Remove(component);
                                }
                                else
                                {
                                    importSystem.ImportComponents.Remove(component);
                                    component.ImportSystem = existing;
                                    existing.ImportComponents.Add(component);
                                    if (component.IsIncluded)
                                    {
                                        existing.SetIncluded();
                                    }
                                }
                                // If nothing in the source system is still included, the source is
                                // excluded too. This includes the case where it has no components
                                // left, since All is true on an empty list.
                                if (importSystem.IsIncluded)
                                {
                                    if (importSystem.ImportComponents.All(c => !c.IsIncluded))
                                    {
                                        importSystem.IsIncluded = false;
                                    }
                                }
                            }
                            else
                            {
                                // No view model exists for the stored system yet, so one is
                                // created with the source's configuration. It is registered under
                                // the primary system id so later components with that id join it.
                                existing = new SystemViewModel(component.ImportSystem.Configuration,
                                    new List<ComponentViewModel>(), systemsVM, this.systemsManager,
                                    this.systemClassificationSelector, this.forUser);

                                // A primary system id of 0 or less leaves TdbSystem unset, but the
                                // view model is still keyed under that id in usedSystems.
                                if (component.ImportOccurrence.PrimarySystemId > 0)
                                {
                                    existing.TdbSystem =
                                        this.systemsManager.GetSystemById(component.ImportOccurrence.PrimarySystemId);
                                }

                                existing.ImportComponents.Add(component);
                                existing.IsNotAlreadyImported = false;
                                component.ImportSystem.ImportComponents.Remove(component);
                                component.ImportSystem = existing;
                                if (component.IsIncluded)
                                {
                                    existing.IsIncluded = true;
                                }
                                // Add cannot meet an existing key here, because
                                // ComponentInSystemIfExisting returns any system already keyed by
                                // this id.
                                usedSystems.Add(component.ImportOccurrence.PrimarySystemId, existing);
                                systemsVM.AddSystem(existing);
                            }
                        }
                    }
                }
            }
            // Read again so that systems created above are included in the cleanup.
            systems = systemsVM.GetSystems().ToArray();

            foreach (var systemViewModel in systems)
            {
                if (systemViewModel.IfcSystem == null && systemViewModel.ImportComponents.Count == 0)
                {
                    systemsVM.RemoveSystem(systemViewModel);
                }
            }
        }

        /// <summary>
        /// usedSystems is checked first so systems created during this pass are found. Otherwise
        /// the match is by TdbSystem id, or null when none matches.
        /// </summary>
        internal SystemViewModel ComponentInSystemIfExisting(Dictionary<int, SystemViewModel> usedSystems, IEnumerable<SystemViewModel> systems, ComponentViewModel component)
        {
            if (usedSystems.ContainsKey(component.ImportOccurrence.PrimarySystemId))
            {
                return usedSystems[component.ImportOccurrence.PrimarySystemId];
            }
            return systems.FirstOrDefault(sys => sys.TdbSystem != null && sys.TdbSystem.Id == component.ImportOccurrence.PrimarySystemId);
        }

        /// <summary>
        /// Gathers classification codes from the components: their suggestions when the list is not
        /// null, skipping null entries, otherwise the component's own classification. A non-null
        /// but empty suggestion list contributes nothing, and the HashSet removes repeated codes.
        /// The service turns these into system codes, which are looked up in the cache and filtered
        /// with IgnoreNulls. The Select steps are deferred, so the cache lookups happen when the
        /// result is enumerated.
        /// </summary>
        internal IEnumerable<IImportSystemClassification> GetSystemClassificationSuggestionsFromComponents(IEnumerable<ComponentViewModel> components)
        {
            var codes = new HashSet<string>();
            foreach (var component in components)
            {
                if (component.ClassificationSuggestions != null)
                {
                    foreach (var classification in component.ClassificationSuggestions)
                    {
                        if (classification != null)
                        {
                            codes.Add(classification.Classification);
                        }
                    }
                }
                else
                {
                    if (component.Classification != null)
                    {
                        codes.Add(component.Classification.Classification);
                    }
                }
            }
            var entries = this.systemClassificationsFromComponentClassificationsService
                .GetSuggestionsFor(codes)
                .Select(code => this.systemClassificationCache.GetClassificationEntryByCode(code))
                .IgnoreNulls();

            return entries.Select(entry => new ImportSystemClassification(entry));
        }

        /// <summary>
        /// Returns null for a null IFC system or when the cache holds no system for it. Otherwise
        /// it pairs the cached system with its classification.
        /// </summary>
        internal IImportSystem GetExistingMatchedSystem(IfcSystem ifcSystem)
        {
            if (ifcSystem == null)
            {
                return null;
            }
            var systemDto = systemsCache.GetSystemForIfcSystem(ifcSystem);
            if (systemDto == null)
            {
                return null;
            }

            var systemClassificationDto = systemsCache.GetSystemClassificationForSystem(systemDto);

            return new ImportSystem(systemDto, systemClassificationDto);
        }
    }
}
