/*
 * Edits one report table column, initialised from a TableColumnDto and its attribute definition.
 * Header, group, width and aggregate are held as bindable properties, and Save writes them back
 * into the same DTO instance. Reading IsWidthValid both validates the width and caches a
 * percentage in widthInPercent. GetWidthDto later uses that cached value, so the saved width
 * depends on the last time IsWidthValid was read.
 */
using Frontend.WPF.ViewModel;
using Reports.Contracts;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Desktop.Reports.Editors
{
    public class ListColumnViewModel : ViewModelBase
    {
        private readonly TableColumnDto columnDto;
        private readonly IAttributeDefinition definition;

        private string header;
        private string width;
        private int widthInPercent;
        private AggregateTypeViewModel selectedAggregateTypeVm;

        public ListColumnViewModel(TableColumnDto columnDto, IAttributeDefinition definition)
        {
            this.columnDto = columnDto;
            this.definition = definition;

            Header = this.columnDto.Header.Value;
            HeaderGroup = this.columnDto.HeaderGroup?.Value;
            Width = this.columnDto.Width.Value;
            AggregateTypeVms = ((AggregateType[]) Enum.GetValues(typeof(AggregateType))).ToListOf()
               .Select(x => new AggregateTypeViewModel(x)).ToList();

            // A column with no aggregate maps to the None entry, so IsAggregateSelected starts as
            // false.
            SelectedAggregateTypeVm = columnDto.Aggregate == null ? AggregateTypeVms.FirstOrDefault(x => x.Type == AggregateType.None)
               : AggregateTypeVms.FirstOrDefault(x => x.Type == columnDto.Aggregate.Type.EnumValue);
        }

        public string PropertyStringId => definition.StringId;
        public string PropertyLabel => definition.Label;

        public string Header
        {
            get => header;
            set
            {
                // An empty or null header falls back to the attribute's label, so the header is
                // never left blank.
                header = value.IsNullOrEmpty() ? definition.Label : value;
                Notify();
            }
        }

        public string HeaderGroup { get; set; }

        public string Width
        {
            get => width;
            set
            {
                width = value;
                Notify();
                Notify(nameof(IsWidthValid));
            }
        }

        /// <summary>
        /// Accepts "*" or an integer from 1 to 100, with an optional trailing %, after trimming.
        /// For example, " 50% " trims to "50%", the % is stripped to give "50", and 50 is cached. A
        /// value like "150" is rejected and caches 0.
        /// </summary>
        public bool IsWidthValid
        {
            get
            {
                if (Width.IsNullOrEmpty())
                {
                    widthInPercent = 0;
                    return false;
                }

                if (Width.Trim().Equals("*", StringComparison.Ordinal))
                {
                    widthInPercent = 0;
                    return true;
                }

                var widthValue = Width.Trim();
                if (widthValue.EndsWith("%", StringComparison.Ordinal))
                {
                    widthValue = widthValue.Substring(0, widthValue.Length - 1);
                }
                if (int.TryParse(widthValue, out var widthValueInPercent))
                {
                    var isValid = widthValueInPercent > 0 && widthValueInPercent <= 100;
                    widthInPercent = isValid ? widthValueInPercent : 0;
                    return isValid;
                }

                // TryParse has failed here, so its out value is 0 and the cached percentage is
                // reset.
                widthInPercent = widthValueInPercent;
                return false;
            }
        }

        public IList<AggregateTypeViewModel> AggregateTypeVms { get; }

        public AggregateTypeViewModel SelectedAggregateTypeVm
        {
            get => selectedAggregateTypeVm;
            set
            {
                selectedAggregateTypeVm = value;
                Notify();
                Notify(nameof(IsAggregateSelected));
            }
        }

        /// <summary>
        /// Throws if SelectedAggregateTypeVm is null, which can happen when a lookup in the
        /// constructor finds no match.
        /// </summary>
        public bool IsAggregateSelected => SelectedAggregateTypeVm.Type != AggregateType.None;

        public string AggregateLabel { get; set; }

        public TableColumnDto Save()
        {
            columnDto.Header = new LabelDto {Value = new LanguageStringDto(Header)};
            columnDto.HeaderGroup = HeaderGroup.IsNullOrEmpty() ? null : new LabelDto {Value = HeaderGroup};
            columnDto.Width = GetWidthDto();

            // When no aggregate is selected, the aggregate is cleared, and any AggregateLabel
            // typed by the user is discarded.
            if (IsAggregateSelected)
            {
                columnDto.Aggregate = new TableColumnAggregate
                {
                    Type = new EnumStringDto<AggregateType>(SelectedAggregateTypeVm.Type),
                    Label = new InlineLabelDto {Value = AggregateLabel}
                };
            }
            else
            {
                columnDto.Aggregate = null;
            }

            return columnDto;
        }

        /// <summary>
        /// A cached percentage wins, so a valid "50" is always saved as "50%". Otherwise an exact
        /// "*" is kept as it is, and any other text, including invalid values, is saved trimmed.
        /// </summary>
        private WidthStringDto GetWidthDto()
        {
            if (widthInPercent > 0)
            {
                return new WidthStringDto($"{widthInPercent}%");
            }

            if (Width != null && Width.Equals("*", StringComparison.Ordinal))
            {
                return new WidthStringDto("*");
            }

            return new WidthStringDto(Width?.Trim());
        }
    }
}
