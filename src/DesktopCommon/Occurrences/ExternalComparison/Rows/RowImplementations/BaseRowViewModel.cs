using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Perspective;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;

namespace Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations
{
    /// <summary>
    /// A row of the occurrence comparison list: the planned occurrences and model instances it
    /// stands for, its status (code, message, icon) and what the list's columns show.
    /// </summary>
    public abstract class BaseRowViewModel
    {
        protected BaseRowViewModel(int statusCode, string statusMessage, object statusIcon, ModuleType perspectiveType)
        {
            StatusCode = statusCode;
            StatusMessage = statusMessage;
            StatusIcon = statusIcon;
            PerspectiveType = perspectiveType;
        }

        /// <summary>The match the row shows; null for a row of one side only.</summary>
        public abstract IOccurrenceMatchResult MatchResult { get; }

        public abstract IEnumerable<Domain.Occurrence> Occurrences { get; }

        public abstract IEnumerable<IExternalOccurrence> ExternalInstances { get; }

        public int StatusCode { get; }

        public string StatusMessage { get; }

        /// <summary>The status image (an ImageSource; null for none).</summary>
        public object StatusIcon { get; }

        /// <summary>The perspective whose list shows the row.</summary>
        public ModuleType PerspectiveType { get; }

        public abstract string ArticleNumber { get; }

        public abstract string ArticleName { get; }

        public abstract string RoomNumber { get; }

        public abstract string RoomName { get; }

        /// <summary>The planned quantity: the sum of the occurrences' quantities.</summary>
        public decimal PlannedQuantity => Occurrences.Sum(o => o.Quantity);

        /// <summary>The modelled quantity: the number of model instances.</summary>
        public int ModelledQuantity => ExternalInstances.Count();

        /// <summary>The value of the configuration's key attribute the item has; null when it has none.</summary>
        protected static string KeyValueOf(Integration.Concepts.Model.IReadOnlyExternalItem item, Integration.Concepts.IAttributeConfiguration configuration)
        {
            var key = configuration?.ExternalAttributeKeyDefinition;
            if (item == null || key == null)
                return null;
            return item.GetElementValue(key)?.Value?.ToString();
        }
    }
}
