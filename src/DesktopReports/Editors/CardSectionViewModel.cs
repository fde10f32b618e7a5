using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Resources;

using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;

using Reports.Contracts;

namespace Desktop.Reports.Editors
{
    /// <summary>
    /// Editor for a card section: loads its properties as view models, lets the user add or remove
    /// them, and writes them back on save.
    /// </summary>
    public class CardSectionViewModel : ContentViewModel
    {
        private readonly CardSectionDto cardSection;
        private readonly IContentSectionAttributeService attributeService;
        private CardPropertyViewModel selectedPropertyVm;

        public CardSectionViewModel(CardSectionDto cardSection, IContentSectionAttributeService attributeService)
        {
            this.cardSection = cardSection;
            this.attributeService = attributeService;

            // Label and Editable are computed from the section as it was loaded and are not
            // recomputed after edits.
            Label = GenerateLabel();
            EditorTitle = Languages.Language.GetLang("LANG_EDIT_CARD"); // Edit: Card
            Editable = DetermineEditable();

            PropertyVms = new ObservableCollection<CardPropertyViewModel>();
            AddRemovePropertyCommand = new DelegateCommand(AddRemoveColumn);

            // Load runs last, after PropertyVms and the command exist, because it fills
            // PropertyVms.
            Load();
        }

        public ObservableCollection<CardPropertyViewModel> PropertyVms { get; }

        public CardPropertyViewModel SelectedPropertyVm
        {
            get => selectedPropertyVm;
            set
            {
                selectedPropertyVm = value;
                Notify(nameof(SelectedPropertyVm));
            }
        }

        public DelegateCommand AddRemovePropertyCommand { get; }

        public sealed override void Save()
        {
            // Properties that were skipped in Load are not in PropertyVms and are therefore
            // removed from the section on save.
            var properties = PropertyVms.Select(x => x.Save()).ToList();
            cardSection.Properties = properties.ToArray();
        }

        protected sealed override void Load()
        {
            if (!cardSection.Properties.Any()) { return; }

            var properties = new List<CardPropertyViewModel>();
            foreach (var property in cardSection.Properties)
            {
                // Properties without a Value, for example Data properties, are skipped and get no
                // view model.
                if (property.Value == null) { continue; }

                var propertyId = property.Value.PropertyId.Value;

                var attribute = attributeService.FindAttribute(propertyId);
                // Properties whose attribute or descriptor cannot be found are skipped rather than
                // failing the load.
                if (attribute == null) { continue; }

                var descriptor = attributeService.FindAttributeDescriptor(attribute.StringId);
                if (descriptor == null) { continue; }

                var propertyVm = new CardPropertyViewModel(property, attribute, descriptor);
                properties.Add(propertyVm);
            }

            AddPropertyVms(properties);
        }

        private void AddRemoveColumn()
        {
            var columns = PropertyVms.ToList();
            // The service edits the copied list; the visible collection is only rebuilt when it
            // reports a change.
            if (attributeService.AddRemoveProperties(columns)) { AddPropertyVms(columns); }
        }

        private string GenerateLabel()
        {
            // An explicit title always wins over any derived label.
            if (cardSection.Title != null) { return cardSection.Title.Value.TranslateOrGetValue(); }

            if (cardSection.Properties.Length == 1)
            {
                // In case of just one property label and value will be merged into one block, showing eg "Label: Value"

                // Set custom label where given
                if (cardSection.Properties.First().Label != null) { return cardSection.Properties.First().Label.Value.TranslateOrGetValue(); }

                // Set specific, non-translatable labels for special properties
                if (cardSection.Properties.First().Value?.PropertyId == "note") { return Languages.Language.GetLang("LANG_NOTE"); }; // Content of 'note' is always the same, NOT translatable
                if (cardSection.Properties.First().Value?.DataType == "qr") { return Languages.Language.GetLang("LANG_QR_CODE"); };

                // Fall through - No specific label could be found
            }

            // Automatic label from all properties - Will be used when more than one property is defined
            if (cardSection.Properties.Length > 1)
            {
                // With several properties, the labels are joined and cut to 35 characters, e.g.
                // "Name, Date, Location, Responsible person" becomes a truncated text ending in
                // "...". Properties without a Label are skipped.
                return cardSection.Properties.Where(x => x.Label != null).Select(x => x.Label.Value.Value.TranslateOrGetValue()).JoinNoEmpty(", ").Truncate(35, "...");
            }

            return string.Empty;
        }

        private void AddPropertyVms(IList<CardPropertyViewModel> propertyVms)
        {
            // The collection is cleared even when the new list is empty, so an empty result leaves
            // no properties and no selection change.
            PropertyVms.Clear();
            if (propertyVms.IsNullOrEmpty()) { return; }

            foreach (var propertyVm in propertyVms)
            {
                PropertyVms.Add(propertyVm);
            }

            // The first property is selected so the editor opens on an item.
            SelectedPropertyVm = propertyVms.FirstOrDefault();
        }

        private bool DetermineEditable()
        {
            // A card with no properties, or with any Data property, cannot be edited.
            if (cardSection.Properties.Length == 0 || cardSection.Properties.Any(x => x.Data != null))
            {
                return false; // No editor available for Data
            }

            if (cardSection.Properties.Length == 1 && cardSection.Properties[0].Value != null) // Note: Length > 1 can only apply to values which are editable
            {
                // Otherwise ImageEditorView pops up twice
                if (cardSection.Properties[0].Value.DataType == "qr") { return false; }

                // Other reason: Note property is read-only
                if (cardSection.Properties[0].Value.PropertyId == "note") { return false; }
            }

            return true;
        }
    }
}
