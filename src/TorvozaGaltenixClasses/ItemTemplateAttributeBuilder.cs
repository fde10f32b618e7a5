/*
 * Supplies the attribute list and prefixes for item templates to the AttributeBuilder base. The
 * search prefix and column prefix are both "it", and the export prefix starts as "template" and
 * can be changed. _BuildAttribs returns a fresh array with a search separator followed by three
 * basic attribute descriptions for code, name and template type.
 */
using VO;
using System.Windows;
using Library_XSharp;
using Languages;
using XSharp;
using RT = XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
    public class ItemTemplateAttributeBuilder : AttributeBuilder
    {
        #region Members
        private string cExportPrefix = "template";
        #endregion

        public ItemTemplateAttributeBuilder(Project oProject)
            : base(oProject)
        {
        }

        internal override string SearchPrefix
        {
            get
            {
                return "it";
            }
        }

        internal override string ColumnPrefix
        {
            get
            {
                return "it";
            }
        }

        internal override string ExportPrefix
        {
            get
            {
                return cExportPrefix;
            }
            set
            {
                cExportPrefix = value;
            }
        }

        /// <summary>
        /// Builds a new array on every call; of the three entries, only the code entry sets
        /// CanImportAttribute.
        /// </summary>
        internal override __Array _BuildAttribs()
        {
            __Array aAttribsTemp = new __Array();
            aAttribsTemp.Add(new AllAttribInfoSearchSeparator());
            RT.Functions.AAdd(aAttribsTemp, new AllAttribInfoBasic(Language.GetLang("LANG_CODE"), 1, h._roomfunctionnumber, 12, "CP", "XX.room_func_no", "room_func_no", 3) { CanImportAttribute = true });
            RT.Functions.AAdd(aAttribsTemp, new AllAttribInfoBasic(Language.GetLang("LANG_NAME"), 3, h._name, 14, "C", "XX.name", "room_name", 3));
            RT.Functions.AAdd(aAttribsTemp, new AllAttribInfoBasic(Language.GetLang("LANG_TEMPLATE_TYPE"), 4, h._templatetype, 14, "C", "XX.template_type", "template_type", 3));
            return aAttribsTemp;
        }
    }
}
