/*
 * Reads occurrences by building a new OccurrenceMapperBuilder on each call and handing it a filter
 * from componentListDbFilters. One overload starts from systems and the other from occurrences,
 * whose system components lead to systems.
 */
using System.Collections.Generic;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;

namespace Domain.Services.Systems
{
  public class SystemOccurrenceProvider : ISystemOccurrenceProvider
  {
    private readonly ISqlExecuter executer;
    private readonly IProject project;
    private readonly IComponentListDbFilters componentListDbFilters;

    public SystemOccurrenceProvider(ISqlExecuter executer, IProject project, IComponentListDbFilters componentListDbFilters)
    {
      this.executer = executer;
      this.project = project;
      this.componentListDbFilters = componentListDbFilters;
    }

    public IEnumerable<Occurrence> GetOccurrencesFor(IEnumerable<System> systems)
    {
      // A new builder is made on each call.
      DbItemBuilder<Occurrence> builder = new OccurrenceMapperBuilder(
        new OccurrenceMapper(), executer, project);
      // The filter from componentListDbFilters alone decides which rows are read, and the builder
      // maps those rows into Occurrence objects.
      return builder.GetItems(componentListDbFilters.CreateMembersBySystemsFilter(systems));
    }

    /// <summary>
    /// Occurrences in the systems that the given occurrences' system components belong to.
    /// </summary>
    public IEnumerable<Occurrence> GetOccurrencesFor(IEnumerable<Occurrence> occurrences)
    {
      // This builder is set up the same way as in the other overload, so a change to its
      // construction belongs in both.
      DbItemBuilder<Occurrence> builder = new OccurrenceMapperBuilder(new OccurrenceMapper(), executer, project);
      return builder
        .GetItems(componentListDbFilters.CreateOccurrencesInSystemComponentSystemsFilter(occurrences));
    }
  }
}
