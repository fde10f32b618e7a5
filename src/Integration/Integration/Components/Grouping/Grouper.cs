using Infrastructure.Extensions;
using Infrastructure.Framework.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Components.Grouping
{
    /// <summary>
    /// One level of a grouping chain. A grouper handles its own GroupBy flag and hands the members
    /// of each group it creates to its inner grouper, which may group further or skip itself.
    /// </summary>
    public abstract class Grouper : IGrouper
    {
        private readonly GroupBy groups;
        private readonly IGrouper innerGrouper;

        protected abstract IEnumerable<LinkedInstancesGroup> PerformGrouping(IEnumerable<LinkedInstanceOccurrence> candidates);

        protected Grouper(GroupBy groups, IGrouper innerGrouper)
        {
            this.groups = groups;
            this.innerGrouper = innerGrouper;
        }

        public IEnumerable<LinkedInstancesGroup> Group(IEnumerable<LinkedInstanceOccurrence> candidates, GroupBy groupBy)
        {
            // When this level's flag is not requested, it creates no groups, and candidates pass
            // unchanged to the inner grouper.
            if (ShouldGroup(groupBy))
            {
                // Create the top-level groups in this Grouper, and then inject groups from inner grouper into them.
                var topLevelGroups =
                    this.PerformGrouping(candidates)
                        .ToArray();

                // GroupElements mutates each group in place. The groups are therefore held in an
                // array first, so the returned objects are the ones that got children and
                // aggregates; a lazy PerformGrouping would otherwise build fresh groups.
                topLevelGroups.ForEach(g => GroupElements(g, groupBy));
                return topLevelGroups.ToArray();
            }

            return innerGrouper.Group(candidates, groupBy);
        }

        /// <summary>
        /// Run and attach inner goupings onto newly created groups of this Grouper.
        /// This level is 'Child' to newly created Top-level groups that it created.
        /// Which group is 'top-level' and which is 'child' is depend on the semantic of Grouper
        /// (eg, ArticleGrouper creates ArticleGroup, thus, Article-wise is a group at top-level of ArticleGrouper)
        /// </summary>
        /// <param name="group"></param>
        /// <param name="groupBy"></param>
        /// <returns></returns>
        protected LinkedInstancesGroup GroupElements(LinkedInstancesGroup group, GroupBy groupBy)
        {
            // run inner groupers, recursively, to attach groups to this group.
            var innerLevelGroups =
                innerGrouper
                    .Group(group.Instances, groupBy)
                    .Where(g => g != null)
                    .ToArray();
            // Null groups from the inner grouper are dropped.
            group.Children = innerLevelGroups;

            // not yet done, if there is no child groups attached
            if (!group.Children.Any())
            {
                // A leaf group, for example under a NullGrouper, gets no aggregate commands built
                // here. Its Aggregate properties keep whatever they already held.
                return group;
            }

            // aggregate commands attach with inner groups, into this group.
            BuildAndAddAggregateModelCommand(group);
            // The three aggregates are independent, so their order does not matter.
            BuildAndAddAggregatePlanCommand(group);
            BuildAndAggregateSyncCommand(group);

            return group;
        }

        /// <summary>
        /// A child's aggregate already summarises its subtree, so its ChildCommands are taken in
        /// place of the child's simple commands. This group's own aggregatable commands are added
        /// on top. Union drops duplicates by default equality, so a command reached twice is listed
        /// once. When nothing is found the aggregate is null, not empty.
        /// </summary>
        private static void BuildAndAddAggregateModelCommand(LinkedInstancesGroup group)
        {
            var groupsWithAggregate = group.Children.Where(c => c.AggregateModelCommand != null);
            var groupsWithoutAggregate = group.Children.Where(c => c.AggregateModelCommand == null);

            var commands1 = groupsWithAggregate.SelectMany(c => c.AggregateModelCommand.ChildCommands);
            var commands2 = groupsWithoutAggregate.SelectMany(c => c.SimpleModelCommands.Where(cmd => cmd is IAmAggregatable).Select(x => x as ICommand));
            var commands3 = group.SimpleModelCommands.Where(cmd => cmd is IAmAggregatable).Select(x => x as ICommand);

            // We do not add commands that run on other group here, because by aggregate is just a "summary" of command
            // running specification instead of a command, but its purpose is for report. The real running happens somewhere else.
            ICommand[] allCommands = commands1.Union(commands2).Union(commands3).ToArray();
            group.AggregateModelCommand = allCommands.Any() ? new AggregateModelCommand(allCommands) : null;
        }

        private static void BuildAndAddAggregatePlanCommand(LinkedInstancesGroup group)
        {
            var groupsWithAggregate = group.Children.Where(c => c.AggregatePlanCommand != null);
            var groupsWithoutAggregate = group.Children.Where(c => c.AggregatePlanCommand == null);

            var commands1 = groupsWithAggregate.SelectMany(c => c.AggregatePlanCommand.ChildCommands);
            var commands2 = groupsWithoutAggregate.SelectMany(c => c.SimplePlanCommands.Where(cmd => cmd is IAmAggregatable).Select(x => x as ICommand));
            var commands3 = group.SimplePlanCommands.Where(cmd => cmd is IAmAggregatable).Select(x => x as ICommand);

            // We do not add commands that run on other group here, because by aggregate is just a "summary" of command
            // running specification instead of a command, but its purpose is for report. The real running happens somewhere else.
            ICommand[] allCommands = commands1.Union(commands2).Union(commands3).ToArray();
            group.AggregatePlanCommand = allCommands.Any() ? new AggregatePlanCommand(allCommands) : null;
        }

        private static void BuildAndAggregateSyncCommand(LinkedInstancesGroup group)
        {
            var groupsWithAggregate = group.Children.Where(c => c.AggregateSyncCommand != null);
            var groupsWithoutAggregate = group.Children.Where(c => c.AggregateSyncCommand == null);

            var commands1 = groupsWithAggregate.SelectMany(c => c.AggregateSyncCommand.ChildCommands);
            // Sync aggregation uses each group's Commands filtered by ISyncModelAndPlan. It does
            // not use the simple command lists or IAmAggregatable.
            var commands2 = groupsWithoutAggregate.SelectMany(c => c.Commands.Where(cmd => cmd is ISyncModelAndPlan));
            var commands3 = group.Commands.Where(cmd => cmd is ISyncModelAndPlan).Select(x=>x);

            ICommand[] allCommands = commands1.Union(commands2).Union(commands3).ToArray();
            group.AggregateSyncCommand = allCommands.Any() ? new AggregateSyncCommand(allCommands) : null;

        }

        public bool ShouldGroup(GroupBy groupBy)
        {
            // HasFlag needs every bit of this level's value to be set in groupBy. With a zero
            // value it is always true.
            return groupBy.HasFlag(this.groups);
        }

    }

    public class InvalidGroupException : Exception
    {
        public InvalidGroupException(string message) : base(message) { }
    }

    /// <summary>
    /// Ends a grouper chain. It returns no groups, so the parent group keeps no children and builds
    /// no aggregates.
    /// </summary>
    public class NullGrouper : IGrouper
    {
        public IEnumerable<LinkedInstancesGroup> Group(IEnumerable<LinkedInstanceOccurrence> candidates, GroupBy groupBy)
        {
            return new List<LinkedInstancesGroup>();
        }

        public bool ShouldGroup(GroupBy groupBy)
        {
            return true;
        }
    }

}
