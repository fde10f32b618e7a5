using System.Collections.Generic;
using Domain;

namespace Integration.Concepts.Import.OccurrenceImporter
{
    public interface IOccurrenceResponsibilityProvider
    {
        IEnumerable<Responsibility> GetWritableResponsibilitiesForCurrentUser();
    }
}
