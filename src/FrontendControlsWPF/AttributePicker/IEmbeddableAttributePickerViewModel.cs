using System;
using System.Collections.Generic;
using Infrastructure.ORM.Attribute;

namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// An attribute picker shown inside another view: a tree of attributes by group.
    /// </summary>
    public interface IEmbeddableAttributePickerViewModel
    {
        /// <summary>Fired with the newly selected entry of the tree, or null.</summary>
        event Action<ILabeledItem> SelectionChanged;

        IAttributeTreeViewModel TreeViewModel { get; }

        /// <summary>The attributes the user has marked.</summary>
        IEnumerable<IAttributeDescriptor> GetSelectedAttributes();

        /// <summary>Hides the attributes of the string ids that the tree has; other ids are ignored.</summary>
        void HideIfExists(IEnumerable<string> stringIds);
    }
}
