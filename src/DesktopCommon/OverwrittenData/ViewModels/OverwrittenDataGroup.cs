/*
 * Collects related overwritten field rows, wrapping each record in an element that shares the same
 * DynGuiModel.
 */
using Domain.Services.DynGUI;
using Domain.DynGui;
using Languages;
using System.Collections.Generic;
using System.Linq;
using Frontend.WPF.ViewModel;

namespace Desktop.Common.OverwrittenData.ViewModels
{
    public class OverwrittenDataGroup
    {
        private readonly DynGuiModel dynGuiModel;
        public OverwrittenDataGroup(DynGuiModel dynGuiModel, IEnumerable<IDerivedFieldData> data)
        {
            this.dynGuiModel = dynGuiModel;
            // ToList builds the rows once, so the same element objects, and their IsToRevert
            // flags, last across reads.
            Elements = data.Select(x => new OverwrittenDataElement(dynGuiModel, x)).ToList();
        }

        public IEnumerable<OverwrittenDataElement> Elements { get; private set; }

        /// <summary>
        /// Takes the name from the first element's flag only; with no elements, First throws.
        /// </summary>
        public string GroupName => dynGuiModel
            .GetFlag(Elements.First().Data.FlagNumber)
            .Name;
    }
}
