/*
 * Builds the WPF controls for one element definition and lays them out in a DockPanel. Draw picks
 * a GuiElement type for each field definition, wraps it with optional label elements, and records
 * them in a new FieldViewModel added to the inherited Fields. It then docks the whole rendered
 * list so that the last resizable element fills the remaining space. EnableEditing acts only on
 * the elements from the most recent Draw, so it does nothing before the first call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Desktop.Common.DynGui.GuiElements;
using Desktop.DynGui.GuiElements;
using Desktop.Common.Property.Model;
using Infrastructure;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui {
  public class ElementViewModel : AbstractElementViewModel {
    readonly IList<IFieldDefinition> fields;
    readonly bool                    isMultiEdit;

    /// <summary>
    /// Replaced on every Draw; it holds labels, data elements and an optional custom element in
    /// display order, and the docking step depends on that order.
    /// </summary>
    List<GuiElement> renderedElements = new List<GuiElement>();

    public ElementViewModel(IElementDefinition definition, bool isMultiEditMode) : base(definition) {
      Definition  = definition;
      fields      = definition.Fields;
      isMultiEdit = isMultiEditMode;
    }


    public void EnableEditing(bool enable) {
      renderedElements.ForEach((element) => { element.EnableEditing(enable); });
    }

    public override void Draw(DockPanel panel) {
      renderedElements = new List<GuiElement>();
      foreach (IFieldDefinition def in fields) {
        GuiElement element;
        switch (def.Type) {
          case FieldDataType.LabelText:
            element = new GuiElementFixedText(def);
            break;
          case FieldDataType.Flag:
            element = new GuiElementLogic(def);
            break;
          case FieldDataType.Numeric:
            element = new GuiElementNumeric(def);
            break;
          case FieldDataType.MultiLineStringImmutable:
            element            = new GuiElementSimpleMultiLine(def);
            element.Background = System.Windows.Media.Brushes.LightYellow;
            ((GuiElementSimpleMultiLine) element).SetupPopOutMode(GuiElements.Popups.PopUpBackgroundColor.Yellow);
            break;
          case FieldDataType.MultiLineString:
            element = new GuiElementSimpleMultiLine(def);
            ((GuiElementSimpleMultiLine) element).SetupPopOutMode();
            break;
          case FieldDataType.RichText:
            element = new GuiElementMultiLineTelerikRichText(def);
            ((GuiElementMultiLineTelerikRichText) element).SetupPopOutMode();
            break;
          case FieldDataType.Quantity:
            // For example, GuiNumber 4 gives a combobox and requires the definition to implement
            // IComboBoxFieldDefinition, while 3 or lower gives radio buttons.
            if (def.GuiNumber > 3) { // > 3 => 4 is the Enum-Path
              element = new GuiElementCombobox((IComboBoxFieldDefinition) def);
            }
            else {
              element = new GuiElementRadioButtons(def);
            }

            break;
          case FieldDataType.Date:
            element = new GuiElementDate(def);
            break;
          case FieldDataType.BtnText:
          case FieldDataType.Button:
            // Both button types share one element class, and the cast requires an
            // IButtonFieldDefinition.
            element = new GuiElementButton((IButtonFieldDefinition) def, isMultiEdit);
            break;
          case FieldDataType.Color:
            element = new GuiElementColor(def);
            break;
          default:
            element = new GuiElementText(def);
            break;
        }

        // Only ever sets the flag, so when ReadOnly is false the element keeps its own default.
        if (def.ReadOnly) {
          element.IsReadOnly = true;
        }

        var field = new FieldViewModel();
        Fields.Add(field);

        // A label is created only for non-empty label text; a left label goes into the list before
        // the data element, so it also docks before it.
        if (def.LabelShow == LabelPosition.Left && !string.IsNullOrEmpty(def.Label)) {
          var labelElement = new GuiElementLabel(def);
          renderedElements.Add(labelElement);
          field.LableElements.Add(labelElement);
        }

        renderedElements.Add(element);
        field.DataElement = element;

        if (def.LabelShow == LabelPosition.Right && !string.IsNullOrEmpty(def.Label)) {
          var labelElement = new GuiElementLabel(def);
          renderedElements.Add(labelElement);
          field.LableElements.Add(labelElement);
        }
      }

      // Appended after all the fields, so it ends up at the right end, or becomes the fill element
      // if it is the last resizable one.
      if (Definition is CustomPropertyElement customElement) {
        renderedElements.Add(new CustomGuiElement(customElement));
      }

      // Example: for [A, B resizable, C, D], B is dockLast, A docks left and the right list is D
      // then C. Right-docked children stack inward from the right edge, so the reversal keeps the
      // visual order A, B, C, D.
      GuiElement                 dockLast            = renderedElements.FindLast(e => e.IsResizable);
      // With no resizable element, dockLast is null and no element equals it, so every element
      // docks left and the right list is empty.
      IEnumerable<GuiElement>    leftDockedElements  = renderedElements.TakeWhile(i => !Equals(i, dockLast));
      IEnumerable<GuiElement>    rightDockedElements = renderedElements.SkipWhile(i => leftDockedElements.Contains(i) || Equals(i, dockLast)).Reverse();

      foreach (GuiElement leftDockedElement in leftDockedElements) {
        DockPanel.SetDock(leftDockedElement.VisualElement, Dock.Left);
        panel.Children.Add(leftDockedElement.VisualElement);
      }

      foreach (GuiElement rightDockedElement in rightDockedElements) {
        DockPanel.SetDock(rightDockedElement.VisualElement, Dock.Right);
        panel.Children.Add(rightDockedElement.VisualElement);
      }

      if (dockLast != null) {
        // A NaN width lets the control stretch over the space the docked elements leave, because
        // the DockPanel fills that space with its last child.
        dockLast.Control.Width = double.NaN;
        panel.Children.Add(dockLast.VisualElement);
      }
      else {
        // Without a fill element, the last left-docked child keeps its own size instead of
        // stretching.
        panel.LastChildFill = false;
      }
    }
  }
}
