using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Perspective;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;

namespace Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations
{
    /// <summary>
    /// A row of a match result: the planned article and occurrences beside the model instances.
    /// The article is the planned one, else the one the instances' key names; the room is the
    /// model's room, else the planned occurrences' room.
    /// </summary>
    public class OccurrenceMatchResultRowViewModel : BaseRowViewModel
    {
        private readonly IAttributeConfiguration roomConfiguration;
        private readonly IAttributeConfiguration articleConfiguration;

        public OccurrenceMatchResultRowViewModel(IOccurrenceMatchResult matchResult, IAttributeConfiguration roomConfiguration,
            IAttributeConfiguration articleConfiguration, int statusCode, string statusMessage, object statusIcon, ModuleType perspectiveType)
            : base(statusCode, statusMessage, statusIcon, perspectiveType)
        {
            MatchResult = matchResult;
            this.roomConfiguration = roomConfiguration;
            this.articleConfiguration = articleConfiguration;
        }

        public override IOccurrenceMatchResult MatchResult { get; }

        public override IEnumerable<Domain.Occurrence> Occurrences => MatchResult.PlannedOccurrences ?? Enumerable.Empty<Domain.Occurrence>();

        public override IEnumerable<IExternalOccurrence> ExternalInstances => MatchResult.ExternalInstances ?? Enumerable.Empty<IExternalOccurrence>();

        public override string ArticleNumber => MatchResult.PlannedArticle != null
            ? MatchResult.PlannedArticle.Number
            : KeyValueOf(ExternalInstances.FirstOrDefault(), articleConfiguration);

        public override string ArticleName => MatchResult.PlannedArticle?.Name ?? ExternalInstances.FirstOrDefault()?.Label;

        public override string RoomNumber => MatchResult.ExternalRoom != null
            ? KeyValueOf(MatchResult.ExternalRoom, roomConfiguration) ?? MatchResult.ExternalRoom.Number
            : Occurrences.FirstOrDefault(o => o.Room != null)?.Room.RoomFunctionNumber;

        public override string RoomName => MatchResult.ExternalRoom != null
            ? MatchResult.ExternalRoom.Name
            : Occurrences.FirstOrDefault(o => o.Room != null)?.Room.Name;
    }
}
