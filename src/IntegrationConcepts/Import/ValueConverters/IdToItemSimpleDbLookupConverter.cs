using System;
using System.Globalization;
using Infrastructure.ORM;
using Integration.Concepts.Import.Errors;
using Languages;

namespace Integration.Concepts.Import.ValueConverters
{
    /// <summary>
    /// Turns an imported id into the item it stands for, read from the database (within the
    /// filter, when one is given). An empty value gives no item; an id that is no number or finds
    /// no item is an error.
    /// </summary>
    public class IdToItemSimpleDbLookupConverter<TItem> : IImportValueConverter
        where TItem : DbParametricItem, new()
    {
        private readonly IDbItemBuilder<TItem> reader;
        private readonly string attributeLabel;
        private readonly DbFilter applyFilter;

        public IdToItemSimpleDbLookupConverter(IDbItemBuilder<TItem> reader, string attributeLabel, DbFilter applyFilter = null)
        {
            this.reader = reader;
            this.attributeLabel = attributeLabel;
            this.applyFilter = applyFilter;
        }

        public ValidationResult Convert(object value)
        {
            var text = System.Convert.ToString(value, CultureInfo.InvariantCulture)?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return new ValidationResult(null);
            }

            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
            {
                return new ValidationResult(value, new ValueValidationError(value, Language.GetLang("LANG_INVALID_VALUE"), attributeLabel));
            }

            var item = applyFilter == null
                ? reader.GetItem(id)
                : reader.Filter(applyFilter).GetItem(id);
            return item == null
                ? new ValidationResult(value, new ValueValidationError(value, Language.GetLang("LANG_NOT_FOUND"), attributeLabel))
                : new ValidationResult(item);
        }
    }
}
