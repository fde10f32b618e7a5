/*
 * Copies field data between data managers and the dynamic GUI's flag view models in both
 * directions. Loading goes through Load or OnFlagSelected, which pick single-edit mode for exactly
 * one manager and multi-edit mode for several; multi-edit mode shows only the values that all
 * managers share. Saving walks every flag's data elements back into each manager before that
 * manager's Save runs. Loaded flag definitions are remembered in loadedFlags so each is filled
 * only once. Value-changed handlers added during single-edit loading stay attached until Release
 * removes them.
 */
namespace Desktop.Common.DynGui
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Desktop.Common.DynGui.GuiElements;

    using Domain;
    using Domain.DynGui;
    using Domain.Services.DynGUI;

    using Infrastructure;
    using Infrastructure.DynGUI;
    using Infrastructure.Extensions;

    public class FieldDataBinder
    {
        private readonly IList<IFieldDataManager> managers;
        /// <summary>
        /// Flag definitions already filled from the managers. A repeated load of the same flag is
        /// skipped, and this class never removes entries.
        /// </summary>
        private readonly IList<IFlagDefinition> loadedFlags;
        /// <summary>
        /// Every handler attached through the GuiElement.ValueProperty descriptor, kept so that
        /// Release can detach exactly these.
        /// </summary>
        private readonly List<Tuple<GuiElement, EventHandler>> registeredEventHandlers = new List<Tuple<GuiElement, EventHandler>>();
        private readonly AbstractDynUIViewModel dynUIViewModel;

        public FieldDataBinder(AbstractDynUIViewModel dynUIViewModel, IList<IFieldDataManager> managers)
        {
            this.dynUIViewModel = dynUIViewModel;
            this.managers = managers;
            this.loadedFlags = new List<IFlagDefinition>();
        }

        public IList<IFieldDataManager> Managers
        {
            get { return this.managers; }
        }

        /// <summary>
        /// Loads only the selected flag, using the same single-edit or multi-edit choice as Load.
        /// </summary>
        public void OnFlagSelected(object sender, FlagSelectedEventArgs args)
        {
            if (this.managers.Count == 0)
            {
                this.dynUIViewModel.Disable();
                return;
            }

            if (this.managers.Count > 1)
            {
                this.LoadMultiEditMode(args.Result);
            }
            else
            {
                this.LoadSingleEditMode(args.Result);
            }
        }

        /// <summary>
        /// Has a side effect: current GUI values are written into every manager before each one is
        /// asked whether anything changed.
        /// </summary>
        public bool HasAnyFieldDataChanged()
        {
            this.managers.ForEach(this.SaveToManager);
            return this.managers.Any(b => b.HasAnyFieldDataChanged());
        }

        public void Load()
        {
            if (this.managers.Count == 0)
            {
                this.dynUIViewModel.Disable();
                return;
            }

            if (this.managers.Count > 1)
            {
                // In multi-edit mode no flag-level marks are applied.
                this.dynUIViewModel.FlagViewModels.ForEach(this.LoadMultiEditMode);
                return;
            }

            this.dynUIViewModel.FlagViewModels.ForEach(this.LoadSingleEditMode);
            // In single-edit mode each flag also gets the mark type that the only manager reports
            // for its FlagNo; every flag definition is expected to be a FlagCache.
            this.dynUIViewModel.Definition.Flags.ForEach(
                f =>
                    {
                        var f2 = ((FlagCache)f);
                        var markType = this.managers[0].GetMarkTypeIfFlagHasAny(f2.FlagNo);
                        this.dynUIViewModel.MarkFlag(f2, markType);
                    });
        }

        public void Save()
        {
            // All managers receive the GUI values before any Save runs. The Save results are
            // ignored here, whereas SaveItem returns its result.
            this.managers.ForEach(this.SaveToManager);
            this.managers.ForEach(m => m.Save());
        }

        public bool SaveItem(IFieldDataManager manager)
        {
            this.SaveToManager(manager);
            return manager.Save();
        }

        /// <summary>
        /// Handlers added with DependencyPropertyDescriptor.AddValueChanged stay registered until
        /// they are removed, so this must run before the binder is dropped.
        /// </summary>
        public void Release()
        {
            var pd = DependencyPropertyDescriptor.FromProperty(GuiElement.ValueProperty, typeof(GuiElement));
            this.registeredEventHandlers.ForEach(
                tuple =>
                    {
                        pd.RemoveValueChanged(tuple.Item1, tuple.Item2);
                    });
            this.registeredEventHandlers.Clear();
        }

        private static void SaveFlagToManager(AbstractFlagViewModel flagResult, IFieldDataManager manager)
        {
            foreach (var ge in flagResult.DataElements)
            {
                // Only FieldCache definitions are stored. Label-like elements without one are
                // skipped.
                var field = ge.FieldDefinition as FieldCache;
                if (field == null)
                {
                    continue;
                }

                // In multi-edit mode a disabled control means the field is not being edited for
                // all items, so existing values are left untouched.
                if (flagResult.MultiEditMode && !ge.Control.IsEnabled)
                {
                    continue;
                }

                var fd = manager.GetField(field);
                var isEmpty = ge.IsEmpty();
                if (fd == null)
                {
                    // No record is created for an empty element that has no stored field.
                    if (isEmpty)
                    {
                        continue;
                    }

                    fd = manager.CreateField(field);
                }

                // A newly created field still receives a value only if the element has changed. An
                // empty element is written as null rather than as its default value.
                if (ge.HasChanged)
                {
                    fd.ValueAsObject = isEmpty ? null : ge.Value;
                }
            }
        }

        /// <summary>
        /// Treats null, false, an empty string, an int 0 and a double that IsZero accepts as empty;
        /// any other type counts as filled.
        /// </summary>
        private static bool IsValueEmpty(object value)
        {
            if (value == null)
            {
                return true;
            }

            if (value is bool)
            {
                return !((bool)value);
            }

            var text = value as string;
            if (text != null)
            {
                return string.IsNullOrEmpty(text);
            }

            if (value is int)
            {
                return (int)value == 0;
            }

            // The as double? cast succeeds only for a boxed double, so other numeric types fall
            // through to false.
            var number = value as double?;
            if (number.HasValue)
            {
                return number.Value.IsZero();
            }

            return false;
        }

        private static void Reset(GuiElement element)
        {
            element.Value = null;
            // Read-only definitions keep their read-only state and background; only editable
            // fields are restored.
            if (!element.FieldDefinition.ReadOnly)
            {
                element.IsReadOnly = false;
                element.Background = null;
            }

            element.RemoveMark();
        }

        private static void OnValueChange(GuiElement element)
        {
            UpdateMarkerOnField(element);
        }

        private static void OnDerivedValueChange(GuiElement element, IDerivedFieldData data)
        {
            UpdateMarkerOnDerivedField(element, data);
        }

        /// <summary>
        /// Used for elements without stored data, so any value typed into them gets a red mark.
        /// </summary>
        private static void UpdateMarkerOnField(GuiElement element)
        {
            if (element.IsEmpty())
            {
                element.RemoveMark();
                return;
            }

            element.Mark(Brushes.Red, string.Empty);
        }

        private static void UpdateMarkerOnDerivedField(GuiElement element, IDerivedFieldData data)
        {
            // Example: a standard value of false and an empty element count as equal through
            // IsValueEmpty, so no mark is shown even though Equals fails.
            if (object.Equals(data.StdValueAsObject, element.Value) || (IsValueEmpty(data.StdValueAsObject) && element.IsEmpty()))
            {
                element.RemoveMark();
                return;
            }

            element.Mark(Brushes.Red, data.ToolTipText);
        }

        private static void MarkElement(IDynamicFieldData fieldData, GuiElement fieldElement)
        {
            // Only sets read-only and never clears it; Reset is what makes a field editable again.
            if (fieldData.ReadOnly)
            {
                fieldElement.IsReadOnly = true;
            }


            // The three MarkType checks are independent; Changed also copies a non-empty tooltip
            // onto the control.
            if (fieldData.MarkType == MarkType.Changed)
            {
                fieldElement.Background = new SolidColorBrush(Color.FromRgb(255, 238, 159));
                if (!string.IsNullOrEmpty(fieldData.ToolTipText))
                {
                    fieldElement.Control.ToolTip = fieldData.ToolTipText;
                }
            }

            if (fieldData.MarkType == MarkType.Warning)
            {
                fieldElement.Mark(Brushes.Red, fieldData.ToolTipText);
            }

            if (fieldData.MarkType == MarkType.Conflicting)
            {
                fieldElement.Mark(Brushes.Blue, fieldData.ToolTipText);
            }
        }

        private void LoadMultiEditMode(FlagViewModel flag)
        {
            var guiElements = flag.DataElements;
            // If any manager has no item, the elements are reset but the flag is not recorded as
            // loaded, so a later call tries again.
            if (managers.Any(m => !m.HasItem()))
            {
                guiElements.ForEach(Reset);
                return;
            }

            if (this.loadedFlags.Contains(flag.Definition))
            {
                return;
            }

            this.loadedFlags.Add(flag.Definition);
            guiElements.ForEach(Reset);

            // One element per field definition, keyed by its Id. ToDictionary throws if two
            // different definitions share an Id.
            var guiElementsByName = guiElements.GroupBy(e => e.FieldDefinition).ToDictionary(g => g.Key.Id, g => g.FirstOrDefault());
            var mergedValues = new Dictionary<string, object>(StringComparer.Ordinal);
            var dfdByFieldId = new Dictionary<string, IDynamicFieldData>(StringComparer.Ordinal);
            var first = true;
            foreach (var manager in this.managers)
            {
                // Field keys are built from FieldNo, GroupElementNo, GroupNo and FlagNo and must
                // match the element's FieldDefinition.Id.
                var dynamicFieldDataList = manager.GetAsArray(((FlagCache)flag.Definition).No).ObjectArrayToList<IDynamicFieldData>();
                // The first manager defines which fields take part. Fields that appear only in
                // later managers are ignored.
                if (first)
                {
                    first = false;
                    foreach (var dfd in dynamicFieldDataList)
                    {
                        var name = dfd.FieldNo + dfd.GroupElementNo + dfd.GroupNo + dfd.FlagNo;
                        if (guiElementsByName.ContainsKey(name))
                        {
                            dfdByFieldId.Add(name, dfd);
                            mergedValues.Add(name, dfd.ValueAsObject);
                        }
                    }
                }
                else
                {
                    foreach (var fd in dfdByFieldId)
                    {
                        var elementData = fd.Value;
                        var fieldId = elementData.FieldNo + elementData.GroupElementNo + elementData.GroupNo + elementData.FlagNo;
                        // Once a merged value is null it stays null. Example: values "A", "A", "B"
                        // from three managers leave "A" after the second manager and null after
                        // the third.
                        if (mergedValues[fieldId] != null)
                        {
                            var data = dynamicFieldDataList.FirstOrDefault(x => x.FieldNo + x.GroupElementNo + x.GroupNo + x.FlagNo == fieldId);
                            // A field that is missing or null in any manager also clears the
                            // merged value.
                            if (data == null || data.ValueAsObject == null)
                            {
                                mergedValues[fd.Key] = null;
                                continue;
                            }

                            if (!mergedValues[fieldId].Equals(data.ValueAsObject))
                            {
                                mergedValues[fieldId] = null;
                            }
                        }
                    }
                }
            }

            // Null merged values are skipped, so their elements stay empty after Reset. Marks come
            // from the first manager's field data.
            foreach (var element in mergedValues)
            {
                if (element.Value != null)
                {
                    var control = guiElementsByName[element.Key];
                    if (control != null)
                    {
                        control.Value = element.Value;
                        MarkElement(dfdByFieldId[element.Key], control);
                    }
                }
            }

            // The whole flag becomes read-only if any single manager is read-only.
            flag.ReadOnly = this.managers.Any(m => m.ReadOnly);
        }

        private void LoadSingleEditMode(FlagViewModel flag)
        {
            var dynFlag = (FlagCache)flag.Definition;
            var guiElements = flag.DataElements;
            var manager = this.managers.First();
            if (!manager.HasItem())
            {
                guiElements.ForEach(Reset);
                return;
            }

            if (this.loadedFlags.Contains(flag.Definition))
            {
                return;
            }

            this.loadedFlags.Add(flag.Definition);

            guiElements.ForEach(Reset);

            flag.ReadOnly = manager.FlagIsReadOnly(dynFlag.No);


            var guiElementsByName = guiElements.GroupBy(e => e.FieldDefinition).ToDictionary(g => g.Key.Id, g => g.FirstOrDefault());

            var allElementsData = manager.GetAsArray(dynFlag.No).ObjectArrayToList<IDynamicFieldData>();
            // Duplicate keys are reduced with DistinctByOrEmpty before ToDictionary, which throws
            // on a repeated key.
            var elementsData = allElementsData.DistinctByOrEmpty(d => d.FieldNo + d.GroupElementNo + d.GroupNo + d.FlagNo).ToList();
            var elementsDataByName = elementsData.ToDictionary(d => d.FieldNo + d.GroupElementNo + d.GroupNo + d.FlagNo);

            // Values are assigned before any value-changed handler is attached, so loading itself
            // triggers no marks.
            foreach (var elementData in elementsData)
            {
                var name = elementData.FieldNo + elementData.GroupElementNo + elementData.GroupNo + elementData.FlagNo;
                if (guiElementsByName.ContainsKey(name))
                {
                    var element = guiElementsByName[name];
                    element.Value = elementData.ValueAsObject;
                    MarkElement(elementData, element);
                }
            }

            if (manager.MarkElements)
            {
                var pd = DependencyPropertyDescriptor.FromProperty(GuiElement.ValueProperty, typeof(GuiElement));
                // Elements with derived data compare against their standard value, and elements
                // without data mark any input. Elements with plain, non-derived data get no
                // handler.
                foreach (var gui in guiElementsByName)
                {
                    if (elementsDataByName.ContainsKey(gui.Key))
                    {
                        var related = elementsDataByName[gui.Key];
                        var fieldData = related as IDerivedFieldData;
                        if (fieldData != null)
                        {
                            // Each handler is stored in registeredEventHandlers so that Release
                            // can detach exactly the same delegate instance.
                            EventHandler guiOnValueChanged = (a1, a2) => OnDerivedValueChange(gui.Value, fieldData);
                            pd.AddValueChanged(gui.Value, guiOnValueChanged);
                            this.registeredEventHandlers.Add(new Tuple<GuiElement, EventHandler>(gui.Value, guiOnValueChanged));
                        }
                    }
                    else
                    {
                        EventHandler guiOnValueChanged = (a1, a2) => OnValueChange(gui.Value);
                        pd.AddValueChanged(gui.Value, guiOnValueChanged);
                        this.registeredEventHandlers.Add(new Tuple<GuiElement, EventHandler>(gui.Value, guiOnValueChanged));
                    }
                }
            }
        }

        private void SaveToManager(IFieldDataManager manager)
        {
            // Every flag view model is copied, not only the flags that were loaded.
            this.dynUIViewModel.FlagViewModels.ForEach(f => SaveFlagToManager(f, manager));
        }
    }
}
