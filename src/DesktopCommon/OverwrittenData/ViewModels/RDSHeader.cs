/*
 * Column header texts for the RDS view, calling the inherited side the template value and the
 * overwritten side the derived value.
 */
using Languages;
using Desktop.Common.OverwrittenData.ViewModels;

namespace Desktop.Common.OverwrittenData.ViewModels
{
    public class RDSHeader : IHeaderLabels
    {
        public string InheritedValue => Language.GetLang("LANG_TEMPLATE_VALUE");
        public string OverwrittenValue => Language.GetLang("LANG_DERIVED_VALUE");
        public string RemoveOverwrittenValue => Language.GetLang("LANG_REMOVE_DERIVED_VALUE");
    }
}
