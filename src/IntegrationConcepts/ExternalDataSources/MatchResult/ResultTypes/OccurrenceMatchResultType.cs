namespace Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes
{
    /// <summary>
    /// How planned occurrences and model instances of an article compare. The two matches are
    /// numbered 1 and 2: the comparison list shows these numbers as their status codes.
    /// </summary>
    public enum OccurrenceMatchResultType
    {
        /// <summary>Planned and modelled in the same room, as many in the model as planned.</summary>
        OccurrenceMatch = 1,

        /// <summary>Planned and modelled in the same room, in other quantities.</summary>
        OccurrenceQuantityMismatch = 2,

        /// <summary>Modelled only: no planned occurrence stands for the instances.</summary>
        NoOccurrenceMatch_ConnectionToGaltenixMissing,

        /// <summary>Modelled in a room that matches no room of the project.</summary>
        NoOccurrenceMatch_UnidentifiableRoom,

        /// <summary>Planned only: the model holds no instance of it.</summary>
        NoOccurrenceMatch_PositionDataMissing,

        /// <summary>Modelled as an article that matches no article of the project.</summary>
        NoOccurrenceMatch_UnidentifiableArticle,

        /// <summary>Matched, but modelled outside any room.</summary>
        NoOccurrenceMatch_MatchedNonRoom,
    }
}
