/*
 * Describes a dynamic GUI section for the report editor: the constructor stores the section and
 * the report root, sets a label and editor title, and always marks the section as not editable.
 */
using Reports.Contracts;
using Domain;

namespace Desktop.Reports.Editors
{
    public class DynGuiSectionViewModel : ContentViewModel
    {
        private readonly DynGuiSectionDto dynGuiSection;
        private readonly ReportRootDto root;

        public DynGuiSectionViewModel(DynGuiSectionDto dynGuiSection, ReportRootDto root)
        {
            this.dynGuiSection = dynGuiSection;
            this.root = root;

            Label = GenerateLabel();
            EditorTitle = Languages.Language.GetLang("LANG_EDIT_DYN_GUI"); // Edit: Dynamic GUI 
            Editable = false;
        }

        private string GenerateLabel()
        {
            // The label depends only on the resource named in the root's content section data,
            // compared with pluralized Pascal-case entity names; Room and RoomTemplate share one
            // label, and any other resource gets the generic one.
            var entity = root.ContentSection.Data.Resource;
            if (entity == PublicNames.ToPlural("Item", PublicNameCasingConvention.Pascal)) { return Languages.Language.GetLang("LANG_ITEM_DATA"); } // Label: Item data
            if (entity == PublicNames.ToPlural("Room", PublicNameCasingConvention.Pascal)) { return Languages.Language.GetLang("LANG_RFP"); } // Label: RFP
            if (entity == PublicNames.ToPlural("RoomTemplate", PublicNameCasingConvention.Pascal)) { return Languages.Language.GetLang("LANG_RFP"); } // Label: RFP

            return Languages.Language.GetLang("LANG_DYNAMIC_GUI"); // Label: Dynamic GUI
        }
    }
}
