/*
 * A placeholder view model for when nothing is selected: it is read-only, has an empty data label,
 * shows a localized no-selection label, and its Save, Load and AskToSave do nothing.
 */
using System.Collections.Generic;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui {
  public class EmptyDynGuiControlViewModel : DynGuiControlViewModel {
    public EmptyDynGuiControlViewModel() : base(new List<string>()) { }

    public override bool IsReadOnly { get { return true; } }


    public override string EntityDataLabel { get { return string.Empty; } }

    public override string Label { get { return Languages.Language.GetLang("LANG_NO_SELECTION"); } }

    public override void Save()      { }
    public override void Load()      { }
    public override void AskToSave() { }
  }
}
