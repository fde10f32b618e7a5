using System;
using System.Collections.Generic;
using Infrastructure.ORM.Attribute;

namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// Makes an embeddable attribute picker from what is registered before: the attributes it
    /// offers and the checks it asks of each.
    /// </summary>
    public interface IEmbeddableAttributePickerViewModelFactory
    {
        /// <summary>The check whether an attribute is in use already (shown as such).</summary>
        void RegisterInUseCheck(Func<IAttribute, bool> isInUse);

        /// <summary>The check by string id whether an attribute may be offered at all.</summary>
        void RegisterIsAvailableCheck(Func<string, bool> isAvailable);

        void RegisterRuntimeAttributes(IEnumerable<IAttributeDescriptor> attributes);

        IEmbeddableAttributePickerViewModel CreateViewModel();
    }
}
