using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Perspective;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;

namespace Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations
{
    /// <summary>A row of a planned occurrence that the model holds no instance of.</summary>
    public class GaltenixOccurrencesOnlyRowViewModel : BaseRowViewModel
    {
        private readonly Domain.Occurrence occurrence;

        public GaltenixOccurrencesOnlyRowViewModel(Domain.Occurrence occurrence, int statusCode, string statusMessage, object statusIcon, ModuleType perspectiveType)
            : base(statusCode, statusMessage, statusIcon, perspectiveType)
        {
            this.occurrence = occurrence;
        }

        public override IOccurrenceMatchResult MatchResult => null;

        public override IEnumerable<Domain.Occurrence> Occurrences => new[] { occurrence };

        public override IEnumerable<IExternalOccurrence> ExternalInstances => Enumerable.Empty<IExternalOccurrence>();

        public override string ArticleNumber => occurrence.Article?.Number;

        public override string ArticleName => occurrence.Article?.Name;

        public override string RoomNumber => occurrence.Room?.RoomFunctionNumber;

        public override string RoomName => occurrence.Room?.Name;
    }
}
