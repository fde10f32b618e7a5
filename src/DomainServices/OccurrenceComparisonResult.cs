/*
 * Immutable outcome of comparing a source occurrence with a target occurrence, where either id may
 * be absent.
 */
namespace Domain.Services
{
    public class OccurrenceComparisonResult
    {
        public OccurrenceComparisonResult( int? sourceOccurrenceId, int? targetOccurrenceId, OccurrenceComparisonStatus status )
        {
            this.SourceOccurrenceId = sourceOccurrenceId;
            this.TargetOccurrenceId = targetOccurrenceId;
            this.Status = status;
        }

        public int? SourceOccurrenceId { get; }

        public int? TargetOccurrenceId { get; }

        public OccurrenceComparisonStatus Status { get; }

        public override string ToString()
        {
            // A null id formats as empty text, so source 5 with no target yields (5,,status)
            // wrapped in literal double quotes.
            return string.Format( "\"({0},{1},{2})\"", this.SourceOccurrenceId, this.TargetOccurrenceId, this.Status );
        }
    }
}
