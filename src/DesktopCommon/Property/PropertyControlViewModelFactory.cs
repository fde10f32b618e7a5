using System.Collections.Generic;
using Frontend.WPF.Services;
using Infrastructure.DynGUI;
using Infrastructure.Property.Model;

namespace Desktop.Common.Property
{
    /// <summary>Makes the property grids of the property panes, for one item or for several.</summary>
    public class PropertyControlViewModelFactory
    {
        private readonly IMessageBoxService messageBoxService;

        public PropertyControlViewModelFactory(IMessageBoxService messageBoxService)
        {
            this.messageBoxService = messageBoxService;
        }

        public PropertyControlViewModel CreateForSingleEdit(IList<IElementsGroup> groups, IEnumerable<IDisplayablePropertyDefinition> definitions) =>
            Create(false, groups, definitions);

        public PropertyControlViewModel CreateForMultipleEdit(IList<IElementsGroup> groups, IEnumerable<IDisplayablePropertyDefinition> definitions) =>
            Create(true, groups, definitions);

        private PropertyControlViewModel Create(bool isMultiEdit, IList<IElementsGroup> groups, IEnumerable<IDisplayablePropertyDefinition> definitions) =>
            new PropertyControlViewModel(isMultiEdit, messageBoxService) { ElementsGroups = groups, Definitions = definitions };
    }
}
