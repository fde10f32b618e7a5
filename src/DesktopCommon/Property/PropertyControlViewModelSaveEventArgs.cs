using System;
using System.Collections.Generic;
using Frontend.Controls.WPF.Property;

namespace Desktop.Common.Property
{
    /// <summary>
    /// The items a property control is about to save (or add). The handler runs the save through
    /// <see cref="SaveCallback"/> (which writes the edited rows to the items and stores them) and
    /// sets <see cref="Cancel"/> when it was refused, so the control keeps the edited values.
    /// </summary>
    public class PropertyControlViewModelSaveEventArgs : EventArgs
    {
        public PropertyControlViewModelSaveEventArgs(IReadOnlyList<IDisplayablePropertiesProvider> items, Func<IEnumerable<IDisplayablePropertiesProvider>, bool> saveCallback)
        {
            Items = items;
            SaveCallback = saveCallback;
        }

        public IReadOnlyList<IDisplayablePropertiesProvider> Items { get; }

        public Func<IEnumerable<IDisplayablePropertiesProvider>, bool> SaveCallback { get; }

        public bool Cancel { get; set; }
    }
}
