using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Perspective;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;

namespace Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations
{
    /// <summary>
    /// A row of model instances of one type in one room that no planned occurrence stands for:
    /// the article and room are read by the keys of the current configurations.
    /// </summary>
    public class ExternalOccurrencesOnlyRowViewModel : BaseRowViewModel
    {
        private readonly IInstanceGroupedForType instanceGroup;
        private readonly IAttributeConfiguration roomConfiguration;
        private readonly IAttributeConfiguration articleConfiguration;

        public ExternalOccurrencesOnlyRowViewModel(IInstanceGroupedForType instanceGroup, IAttributeConfiguration roomConfiguration,
            IAttributeConfiguration articleConfiguration, int statusCode, string statusMessage, object statusIcon, ModuleType perspectiveType)
            : base(statusCode, statusMessage, statusIcon, perspectiveType)
        {
            this.instanceGroup = instanceGroup;
            this.roomConfiguration = roomConfiguration;
            this.articleConfiguration = articleConfiguration;
        }

        public override IOccurrenceMatchResult MatchResult => null;

        public override IEnumerable<Domain.Occurrence> Occurrences => Enumerable.Empty<Domain.Occurrence>();

        public override IEnumerable<IExternalOccurrence> ExternalInstances => instanceGroup.Instances ?? Enumerable.Empty<IExternalOccurrence>();

        public override string ArticleNumber => KeyValueOf(instanceGroup.Article, articleConfiguration);

        public override string ArticleName => instanceGroup.Article?.Label;

        public override string RoomNumber => instanceGroup.Room == null ? null : KeyValueOf(instanceGroup.Room, roomConfiguration) ?? instanceGroup.Room.Number;

        public override string RoomName => instanceGroup.Room?.Name;
    }
}
