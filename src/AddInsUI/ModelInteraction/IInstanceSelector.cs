/*
 * Selects model instances by unique id, either one or many, optionally zooming the view to them.
 */
using System.Collections.Generic;

namespace AddIns.UI.ModelInteraction
{
    public interface IInstanceSelector
    {
        void SelectInstance(string uniqueId);

        void SelectInstances(IEnumerable<string> uniqueIds);

        void SelectAndZoomTo(IEnumerable<string> uniqueIds);
    }
}
