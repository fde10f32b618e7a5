using System;

namespace Integration.Office
{
    /// <summary>
    /// Hands out a new spreadsheet of the chosen target: an XLSX file (the default, needs no
    /// Excel), Excel itself through COM, or a CSV file.
    /// </summary>
    public class CurrentSpreadSheetWrapper : ICurrentSpreadSheetWrapper
    {
        public SpreadSheetTarget CurrentTarget { get; set; } = SpreadSheetTarget.XLSX;

        /// <summary>
        /// The target by name ("XLSX", "COM", "CSV", any case).
        /// </summary>
        public string CurrentTargetAsString
        {
            get => CurrentTarget.ToString();
            set => CurrentTarget = Parse(value);
        }

        public ISpreadSheet GetCurrent()
        {
            return Get(CurrentTarget);
        }

        public ISpreadSheet Get(SpreadSheetTarget target)
        {
            switch (target)
            {
                case SpreadSheetTarget.XLSX:
                    return new XlsxSpreadSheet();
                case SpreadSheetTarget.COM:
                    return new ExcelWrapperBase();
                case SpreadSheetTarget.CSV:
                    return new CsvSpreadSheet();
                default:
                    throw new ArgumentOutOfRangeException(nameof(target), target, null);
            }
        }

        public ISpreadSheet Get(string target)
        {
            return Get(Parse(target));
        }

        private static SpreadSheetTarget Parse(string target)
        {
            if (!Enum.TryParse(target, true, out SpreadSheetTarget parsed) || !Enum.IsDefined(typeof(SpreadSheetTarget), parsed))
            {
                throw new ArgumentException($"Unknown spreadsheet target '{target}'.", nameof(target));
            }

            return parsed;
        }
    }
}
