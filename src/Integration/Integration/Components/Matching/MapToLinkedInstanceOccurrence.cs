/*
 * Converts a fully extended instance record into a LinkedInstanceOccurrence with two views. The
 * modelled side pairs each modelled item with the planned item linked to it. The planned side
 * pairs each planned item with its linked modelled counterpart. Both views are built from the same
 * record.
 */
using System.Linq;

namespace Integration.Concepts.Components.Matching
{
    public class MapToLinkedInstanceOccurrence
    {
        /// <summary>
        /// Expects the record's Modelled and Planned parts and both Systems sequences to be
        /// non-null, since each is dereferenced directly.
        /// </summary>
        public LinkedInstanceOccurrence Translate(InstanceWithSystemAndRoomAndArticle instanceLinkInfo)
        {

            // The planned room maps to both a linked modelled room and a linked modelled space,
            // while the modelled side keeps room and space as two separate linked pairs. Systems
            // on both sides are deferred Select queries, so each enumeration builds new
            // LinkedSystem objects from the source sequences.
            var linkedInfo = new LinkedInstanceOccurrence
            {
                Modelled = new ModelledLink
                {
                    Instance = instanceLinkInfo.Modelled.Instance,
                    Article = new LinkedArticle
                    {
                        Modelled = instanceLinkInfo.Modelled.Article,
                        Planned = instanceLinkInfo.Modelled.LinkedPlannedArticle
                    },
                    Room = new LinkedRoom
                    {
                        Modelled = instanceLinkInfo.Modelled.Room,
                        Planned = instanceLinkInfo.Modelled.PlannedRoomLinkedToRoom
                    },
                    Space = new LinkedSpace
                    {
                        Modelled = instanceLinkInfo.Modelled.Space,
                        Planned = instanceLinkInfo.Modelled.PlannedRoomLinkedToSpace
                    },
                    Systems = instanceLinkInfo.Modelled.Systems.Select(x =>
                                                        new LinkedSystem
                                                        {
                                                            Modelled = x.System,
                                                            Planned = x.LinkedPlannedSystem
                                                        })
                },

                Planned = new PlannedLink
                {
                    Occurrence = instanceLinkInfo.Planned.Occurrence,
                    Article = new LinkedArticle
                    {
                        Planned = instanceLinkInfo.Planned.Article,
                        Modelled = instanceLinkInfo.Planned.LinkedModelledArticle
                    },
                    Room = new LinkedRoomAndSpace
                    {
                        Planned = instanceLinkInfo.Planned.Room,
                        ModelledRoom = instanceLinkInfo.Planned.LinkedModelledRoom,
                        ModelledSpace = instanceLinkInfo.Planned.LinkedModelledSpace
                    },
                    Systems = instanceLinkInfo.Planned.Systems.Select(x =>
                                                        new LinkedSystem
                                                        {
                                                            Planned = x.System,
                                                            Modelled = x.LinkedModelledSystem
                                                        })
                }

            };

            return linkedInfo;

        }

    }


}
