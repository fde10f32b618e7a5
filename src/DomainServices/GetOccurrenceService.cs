/*
 * Looks up a single occurrence through an ORM item reader, either by a numeric id given as a
 * string or by classification number, and returns null when nothing matches.
 */
using Domain;
using Infrastructure.ORM;
using System.Linq;

namespace Domain.Services
{
    public class GetOccurrenceService : IGetOccurrenceService
    {
        private readonly IDbItemBuilder<Occurrence> reader;

        public GetOccurrenceService( IDbItemBuilder<Occurrence> reader )
        {
            this.reader = reader;
        }

        public Occurrence GetByOccurrenceId( string occurrenceId )
        {
            int id;
            // A null or non-integer id, such as "12a", returns null without running a query.
            if (!int.TryParse( occurrenceId, out id ))
            {
                return null;
            }

            var filter = DbFilter.For<Occurrence>( f => f.Where( o => o.Id ).IsEqualTo( id ) );
            // When several items match, only the first one the reader yields is returned.
            return reader.GetItems( filter ).FirstOrDefault();
        }

        public Occurrence GetByOccurrenceNumber( string number )
        {
            var filter = DbFilter.For<Occurrence>( f => f.Where( o => o.ClassificationNumber ).IsEqualTo( number ));

            return reader.GetItems( filter ).FirstOrDefault();
        }
    }
}
