/*
 * One row in a list of overwritten fields. It wraps a derived field record, turns its inherited
 * and overwritten values into display text, and resolves the field and flag names through the
 * DynGuiModel. Raw values are converted to strings, trimmed and checked against a small map: .T.
 * and .F. become localized yes and no, NIL and "/  /" become empty text, and any other text is
 * shown as it is. IsToRevert is a flag the user sets, and changing it notifies the view.
 */
using Domain.Services.DynGUI;
using Domain.DynGui;
using Languages;
using Frontend.WPF.ViewModel;
using System.Collections.Generic;

namespace Desktop.Common.OverwrittenData.ViewModels
{
    public class OverwrittenDataElement : ViewModelBase
    {
        private readonly DynGuiModel dynGuiModel;
        private bool isToRevert;
        /// <summary>
        /// Built for each instance, so the yes and no texts are in the language active when the row
        /// was created.
        /// </summary>
        private readonly IDictionary<string, string> conversionMap = new Dictionary<string, string>()
        {
            {"NIL", string.Empty},
            {".T.", Language.GetLang("LANG_YES")},
            {".F.", Language.GetLang("LANG_ANSWER_NO")},
            {"/  /", string.Empty}
        };

        public OverwrittenDataElement(DynGuiModel dynGuiModel, IDerivedFieldData data)
        {
            this.dynGuiModel = dynGuiModel;
            IsToRevert = false;
            Data = data;
        }

        public IDerivedFieldData Data { get; private set; }

        public bool IsToRevert
        {
            get { return isToRevert; }
            set
            {
                isToRevert = value;
                Notify(() => IsToRevert);
            }
        }

        public string ParentValue
        {
            get
            {
                // RDS records take the parent value from StandardValue, and all other kinds use
                // StdValueAsObject.
                if (Data is RDSDynamicFieldData rdsData)
                {
                    return ToDisplayField(rdsData.StandardValue?.ToString());
                }
                else
                {
                    return ToDisplayField(Data.StdValueAsObject?.ToString());
                }
            }
        }

        public string Value => ToDisplayField(Data.OverwrittenValueAsObject?.ToString());

        /// <summary>
        /// Only the field type numeric_data is right-aligned.
        /// </summary>
        public string Alignment => Data.FieldType == "numeric_data" ? "Right" : "Left";

        /// <summary>
        /// The flag, group, element and field numbers together locate the field in the model on
        /// each read.
        /// </summary>
        public string FieldName => dynGuiModel
            .GetField(Data.FlagNumber, Data.GroupNumber, Data.GroupElementNumber, Data.FieldNumber)
            .FieldGroupNameWithoutDataTypeInfo();

        public string FlagName => dynGuiModel
            .GetFlag(Data.FlagNumber)
            .Name;

        private string ToDisplayField(string property)
        {
            if (property == null)
            {
                return string.Empty;
            }
            // Trimming first lets padded values match the map. For example, " .T. " becomes the
            // localized yes and " 12 " becomes "12".
            var value = property.Trim();
            if (!conversionMap.ContainsKey(value))
            {
                return value;
            }
            return conversionMap[value];
        }
    }
}
