using Domain;
using Languages;

namespace Desktop.Common.ExistingEquipments
{
    /// <summary>The title of an existing equipment item's dialog: the kind and the item's name.</summary>
    public class ExistingEquipmentLabel
    {
        public string Get(ExistingEquipment item)
        {
            var kind = Language.GetLang("LANG_EXISTING_EQUIPMENT");
            return item == null ? kind : kind + ": " + item.Name;
        }
    }
}
