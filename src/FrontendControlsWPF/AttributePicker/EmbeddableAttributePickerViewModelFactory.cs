using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM.Attribute;

namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// Makes the picker of the registered attributes: those the availability check refuses are
    /// left out, the others are grouped by their attribute group.
    /// </summary>
    public class EmbeddableAttributePickerViewModelFactory : IEmbeddableAttributePickerViewModelFactory
    {
        private Func<IAttribute, bool> isInUse = attribute => false;
        private Func<string, bool> isAvailable = stringId => true;
        private IEnumerable<IAttributeDescriptor> attributes = Enumerable.Empty<IAttributeDescriptor>();

        public void RegisterInUseCheck(Func<IAttribute, bool> isInUse)
        {
            this.isInUse = isInUse;
        }

        public void RegisterIsAvailableCheck(Func<string, bool> isAvailable)
        {
            this.isAvailable = isAvailable;
        }

        public void RegisterRuntimeAttributes(IEnumerable<IAttributeDescriptor> attributes)
        {
            this.attributes = attributes;
        }

        public IEmbeddableAttributePickerViewModel CreateViewModel()
        {
            return new EmbeddableAttributePickerViewModel(attributes.Where(attribute => isAvailable(attribute.StringId)), isInUse);
        }
    }
}
