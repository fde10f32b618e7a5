/*
 * Links elements of a flag view model to the checkbox that enables them. The constructor indexes
 * editable elements with a non-empty field id by that id, using ordinal comparison and keeping the
 * first group when an id repeats. Attach then finds each element whose definition names an
 * enabling field id. If that field has a GuiElementLogic element, the dependent element starts
 * disabled and follows that element's checkbox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.DynGui.GuiElements;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui
{
  class EnableDisablesByHandler
  {
    readonly List<GuiElement> elements;
    readonly IDictionary<string, List<GuiElement>> elementMap;
    public EnableDisablesByHandler (AbstractFlagViewModel flag)
    {
      elements = flag.GuiElements;
      var checkableProps = elements.GroupBy(e => e.FieldDefinition).Where(g => !String.IsNullOrEmpty(g.Key.Id) && !g.Key.ReadOnly);
      var dict = new Dictionary<string, List<GuiElement>>(StringComparer.Ordinal);
      foreach (var group in checkableProps)
        if (!dict.ContainsKey(group.Key.Id))
          dict.Add(group.Key.Id, group.ToList());
      elementMap = dict;
    }
    public void Attach()
    {
      var elementsWithHandler = elements.Where(e => !String.IsNullOrEmpty(e.FieldDefinition.EnabledDisabledById));
      foreach (var element in elementsWithHandler)
      {
        var enablingFieldId = element.FieldDefinition.EnabledDisabledById;
        if (elementMap.ContainsKey(enablingFieldId))
        {
          var disableByControl = elementMap[enablingFieldId].FirstOrDefault(e => e is GuiElementLogic);
          if (disableByControl != null)
          {
            // The element stays disabled until Checked fires, even if the box is already ticked;
            // unchecking also sets the element's Value to null.
            element.Control.IsEnabled = false;
            var e = element;

            ((System.Windows.Controls.CheckBox)disableByControl.Control).Checked += (sender, args) => { e.Control.IsEnabled = ((System.Windows.Controls.CheckBox)disableByControl.Control).IsChecked ?? false; };
            ((System.Windows.Controls.CheckBox)disableByControl.Control).Unchecked += (sender, args) => { e.Control.IsEnabled = false; e.Value = null; };
          }
        }
      }
    }
  }
}
