using System;
using System.Collections.Generic;
using Domain.DynGui;
using Domain.Services.Logs;
using Infrastructure;

namespace Domain.ORM.Mapper.LogMapper
{
    /// <summary>
    /// Compares the versions of the stored values of DynGui fields: each row is one field's value
    /// of one item, so a version with another value gives an entry named after the field, a first
    /// version one from nothing to the value and a deleted row one from the value to nothing.
    /// Values of fields the model does not hold are left out.
    /// </summary>
    public class DynGuiVersionRowAnalyzer : VersionRowAnalyzer<DynGuiDataForLogsWithCompositeId>
    {
        private readonly DynGuiModel model;
        private readonly Func<DynGuiDataForLogsWithCompositeId, int> getId;

        public DynGuiVersionRowAnalyzer(DynGuiModel model, Func<DynGuiDataForLogsWithCompositeId, int> getId)
        {
            this.model = model;
            this.getId = getId;
        }

        protected override object GetRowKey(DynGuiDataForLogsWithCompositeId item)
        {
            return (getId(item), item.FlagNo, item.GroupNo, item.GroupElementNo, item.FieldNo);
        }

        protected override IEnumerable<ILogEntry> Created(IVersionRow<DynGuiDataForLogsWithCompositeId> first)
        {
            var field = GetField(first.Item);
            if (field == null)
                yield break;

            var value = FormatValue(field, first.Item);
            if (value.Length > 0)
                yield return Entry(first.VersionStart, first.UserName, EditActionLabel, field.FieldGroupNameWithoutDataTypeInfo(), string.Empty, value);
        }

        protected override IEnumerable<ILogEntry> Changed(IVersionRow<DynGuiDataForLogsWithCompositeId> previous, IVersionRow<DynGuiDataForLogsWithCompositeId> current)
        {
            var field = GetField(current.Item);
            if (field == null)
                yield break;

            var oldValue = FormatValue(field, previous.Item);
            var newValue = FormatValue(field, current.Item);
            if (oldValue != newValue)
                yield return Entry(current.VersionStart, current.UserName, EditActionLabel, field.FieldGroupNameWithoutDataTypeInfo(), oldValue, newValue);
        }

        protected override IEnumerable<ILogEntry> Deleted(IVersionRow<DynGuiDataForLogsWithCompositeId> last)
        {
            var field = GetField(last.Item);
            if (field == null)
                yield break;

            var value = FormatValue(field, last.Item);
            if (value.Length > 0)
                yield return Entry(last.VersionEnd, string.Empty, EditActionLabel, field.FieldGroupNameWithoutDataTypeInfo(), value, string.Empty);
        }

        private Field GetField(DynGuiDataForLogsWithCompositeId data)
        {
            return model.GetField(data.FlagNo, data.GroupNo, data.GroupElementNo, data.FieldNo);
        }

        /// <summary>The value as the field's type shows it: a yes/no, a number, the chosen text of a choice, or the text.</summary>
        private static string FormatValue(Field field, DynGuiDataForLogsWithCompositeId data)
        {
            switch (field.FieldCache.Type)
            {
                case FieldDataType.Boolean:
                    return Format(data.LogicValue);
                case FieldDataType.Float:
                case FieldDataType.Decimal:
                    return Format(data.NumericValue);
                case FieldDataType.Integer:
                    var choices = field.FieldCache.DataEnum;
                    var index = (int)data.NumericValue;
                    return choices != null && index >= 0 && index < choices.Length ? Format(choices[index]) : Format(data.NumericValue);
                default:
                    return data.TextValue ?? string.Empty;
            }
        }
    }
}
