using System.Collections.Generic;
using System.Linq;
using Desktop.Common.DynGui.GuiElements;

namespace Desktop.Common.DynGui
{
    /// <summary>One flag (tab) of a form: its drawn groups and the field elements in them.</summary>
    public abstract class AbstractFlagViewModel
    {
        protected AbstractFlagViewModel(bool multiEditMode)
        {
            MultiEditMode = multiEditMode;
            Groups = new List<GroupViewModel>();
        }

        public bool MultiEditMode { get; }

        public List<GroupViewModel> Groups { get; }

        public IEnumerable<ElementViewModel> Elements => Groups.SelectMany(g => g.Elements);

        /// <summary>The value elements of all fields (no labels), in drawing order.</summary>
        public List<GuiElement> DataElements =>
            Elements.SelectMany(e => e.Fields).Select(f => f.DataElement).Where(e => e != null).ToList();

        /// <summary>All elements of all fields: value elements and their labels.</summary>
        public List<GuiElement> GuiElements =>
            Elements.SelectMany(e => e.Fields).SelectMany(f => f.GuiElements).Where(e => e != null).ToList();
    }
}
