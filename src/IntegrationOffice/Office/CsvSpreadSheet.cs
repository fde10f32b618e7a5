using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Integration.Office
{
    /// <summary>
    /// Spreadsheet kept as comma separated text (the CSV target). The separator is the culture's
    /// list separator, as Excel expects it; values are written in the culture. CSV holds one sheet
    /// a file: a further sheet goes to "name_sheet.csv" beside the first. Text has no fonts,
    /// colours, borders or merged cells, so those settings write nothing.
    /// </summary>
    public class CsvSpreadSheet : FileSpreadSheet
    {
        private readonly CultureInfo culture;

        public CsvSpreadSheet() : this(CultureInfo.CurrentCulture)
        {
        }

        public CsvSpreadSheet(CultureInfo culture)
        {
            this.culture = culture;
        }

        protected override string FileExtension => ".csv";

        private string Separator => culture.TextInfo.ListSeparator;

        protected override void Save(string path)
        {
            for (var i = 0; i < Sheets.Count; i++)
            {
                var sheetPath = i == 0
                    ? path
                    : Path.Combine(Path.GetDirectoryName(path) ?? string.Empty,
                                   Path.GetFileNameWithoutExtension(path) + "_" + Sheets[i].Name + FileExtension);
                File.WriteAllText(sheetPath, ToText(Sheets[i]), new UTF8Encoding(true));
            }
        }

        private string ToText(Sheet sheet)
        {
            var text = new StringBuilder();
            for (var row = 1; row <= sheet.LastRow; row++)
            {
                for (var column = 1; column <= sheet.LastColumn; column++)
                {
                    if (column > 1)
                    {
                        text.Append(Separator);
                    }

                    sheet.ColumnFormats.TryGetValue(column, out var format);
                    text.Append(Quote(Format(sheet.Get(row, column), format)));
                }

                text.Append("\r\n");
            }

            return text.ToString();
        }

        private string Format(object value, string format)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case DateTime date when format == "D":
                    return date.ToString("d", culture);
                case DateTime date:
                    return date.ToString("g", culture);
                case IFormattable number when format == "I":
                    return Convert.ToInt64(number, culture).ToString(culture);
                case IFormattable formattable:
                    return formattable.ToString(null, culture);
                default:
                    return Convert.ToString(value, culture);
            }
        }

        private string Quote(string field)
        {
            if (field.IndexOfAny(new[] { '"', '\r', '\n' }) < 0 && !field.Contains(Separator))
            {
                return field;
            }

            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// The separator is the first of the list separator, ";", "," and tab that the first line
        /// holds.
        /// </summary>
        protected override void Load(string path)
        {
            var lines = SplitRecords(File.ReadAllText(path));
            var separator = new[] { Separator, ";", ",", "\t" }.FirstOrDefault(s => lines.Length > 0 && lines[0].Contains(s)) ?? Separator;
            var sheet = AddSheet(Path.GetFileNameWithoutExtension(path));
            for (var row = 0; row < lines.Length; row++)
            {
                var fields = SplitFields(lines[row], separator);
                for (var column = 0; column < fields.Count; column++)
                {
                    if (fields[column].Length > 0)
                    {
                        sheet.Set(row + 1, column + 1, fields[column]);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the text into records at line breaks outside quotes.
        /// </summary>
        private static string[] SplitRecords(string text)
        {
            var records = new List<string>();
            var current = new StringBuilder();
            var inQuotes = false;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '"')
                {
                    inQuotes = !inQuotes;
                }

                if (!inQuotes && (c == '\r' || c == '\n'))
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }

                    records.Add(current.ToString());
                    current.Clear();
                    continue;
                }

                current.Append(c);
            }

            if (current.Length > 0)
            {
                records.Add(current.ToString());
            }

            return records.ToArray();
        }

        private static List<string> SplitFields(string record, string separator)
        {
            var fields = new List<string>();
            var current = new StringBuilder();
            var inQuotes = false;
            for (var i = 0; i < record.Length; i++)
            {
                var c = record[i];
                if (c == '"')
                {
                    if (inQuotes && i + 1 < record.Length && record[i + 1] == '"')
                    {
                        current.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = !inQuotes;
                    }

                    continue;
                }

                if (!inQuotes && string.CompareOrdinal(record, i, separator, 0, separator.Length) == 0)
                {
                    fields.Add(current.ToString());
                    current.Clear();
                    i += separator.Length - 1;
                    continue;
                }

                current.Append(c);
            }

            fields.Add(current.ToString());
            return fields;
        }

    }
}
