/*
 * Holds the modelled and planned article entries found in a room and lets callers look one up by
 * article. ArticlesFoundInRoomResultSet exposes two mutable lists that callers fill, and its two
 * lookup methods scan them in order and return the first entry with a matching id, or null.
 * Entries can only be built through the Create factories. These reject an empty id or a null
 * container or info, and they require the container, the info and the given id to agree, so each
 * entry carries one consistent id.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.Loading.Modelled;
using Integration.Concepts.Components.Loading.Planned;
using Integration.Concepts.ExternalDataSources.Articles;
using Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AddIns.UI.SyncBy.Rooms
{

    public class ArticlesFoundInRoomResultSet
    {
        public IList<ModelledArticleFoundInRoom> ModelledArticles { get; } = new List<ModelledArticleFoundInRoom>();
        public IList<PlannedArticleFoundInRoom> PlannedArticles { get; } = new List<PlannedArticleFoundInRoom>();

        public PlannedArticleFoundInRoom GetPlannedArticleFoundInRoom(Article forArticle)
        {
            // Converts the article's Id to a string and casts that to PlannedArticleId before
            // comparing. It returns null on an empty list or no match, and if ids repeat, the
            // earliest added entry wins.
            return PlannedArticles.FirstOrDefault(p => p.PlannedArticleId == (PlannedArticleId)forArticle.Id.ToString());
        }
        public ModelledArticleFoundInRoom ModelledArticleFoundInRoom(IExternalArticle forExternalArticle)
        {
            // Does the same lookup for modelled entries, but casts the external article's Id
            // straight to ModelledArticleId without going through a string.
            return ModelledArticles.FirstOrDefault(p => p.ModelledArticleId == (ModelledArticleId)forExternalArticle.Id);
        }
    }


    public class ModelledArticleFoundInRoom
    {
        public ModelledArticleId ModelledArticleId { get; }
        public IModelledArticleContainer ModelledArticleContainer { get; }
        public ModelledArticleInfo ModelledArticleInfo { get; }
        public IReadOnlyList<ModelledInstanceInfo> InstancesInRoom { get; }


        /// <summary>
        /// Being private, the constructor forces callers through Create, so no instance skips the
        /// id and null checks.
        /// </summary>
        private ModelledArticleFoundInRoom(ModelledArticleId modelledArticleExtId, IModelledArticleContainer modelledArticleContainer,
            ModelledArticleInfo modelledArticleInfo, IReadOnlyList<ModelledInstanceInfo> instancesInRoom)
        {
            ModelledArticleId = modelledArticleExtId;
            ModelledArticleContainer = modelledArticleContainer;
            ModelledArticleInfo = modelledArticleInfo;
            // Swapping null for an empty list keeps InstancesInRoom non-null, so callers can
            // enumerate it without a check.
            InstancesInRoom = instancesInRoom ?? new List<ModelledInstanceInfo>();
        }


        public static ModelledArticleFoundInRoom Create(ModelledArticleId modelledArticleId,
            IModelledArticleContainer modelledArticleContainer, ModelledArticleInfo modelledArticleInfo,
            IReadOnlyList<ModelledInstanceInfo> instancesInRoom)
        {
            // One combined guard covers an empty id and both nulls, so the message cannot say
            // which of them failed.
            if (modelledArticleId.IsEmpty()
                || modelledArticleContainer == null || modelledArticleInfo == null)
                throw new ArgumentException(
                    $"Either id '{modelledArticleId}' was empty, or the container ('{modelledArticleContainer}') or info holder ('{modelledArticleInfo}') was null.");
            // Compares the raw Value of the container's ExtID with the id's Value, while the next
            // check compares the info's typed Id directly.
            if (modelledArticleContainer.ExtID.Value != modelledArticleId.Value)
                throw new ArgumentException(
                    $"The container's id '{modelledArticleContainer.ExtID}' did not match the provided id '{modelledArticleId}'.");
            if (modelledArticleInfo.Id != modelledArticleId)
                throw new ArgumentException(
                    $"The info holder's id '{modelledArticleInfo.Id}' did not match the provided id '{modelledArticleId}'.");
            return new ModelledArticleFoundInRoom(modelledArticleId,
                modelledArticleContainer,
                modelledArticleInfo,
                instancesInRoom);
        }
    }

    public class PlannedArticleFoundInRoom
    {
        public PlannedArticleId PlannedArticleId { get; }
        public IPlannedArticleContainer PlannedArticleContainer { get; }
        public PlannedArticleInfo PlannedArticleInfo { get; }
        public IReadOnlyList<PlannedOccurrenceInfo> OccurrencesInPlannedRoom { get; }

        private PlannedArticleFoundInRoom(
            PlannedArticleId plannedArticleExtId, IPlannedArticleContainer plannedArticleContainer, 
            PlannedArticleInfo plannedArticleInfo, IReadOnlyList<PlannedOccurrenceInfo> occurrencesInPlannedRoom)
        {
            PlannedArticleId = plannedArticleExtId;
            PlannedArticleContainer = plannedArticleContainer;
            PlannedArticleInfo = plannedArticleInfo;
            // As with modelled entries, a null occurrence list becomes an empty one.
            OccurrencesInPlannedRoom = occurrencesInPlannedRoom ?? new List<PlannedOccurrenceInfo>();
        }

        public static PlannedArticleFoundInRoom Create(PlannedArticleId plannedArticleId, IPlannedArticleContainer plannedArticleContainer,
            PlannedArticleInfo plannedArticleInfo, IReadOnlyList<PlannedOccurrenceInfo> occurrencesInPlannedRoom)
        {
            // Emptiness is tested by equality with PlannedArticleId.Empty rather than an IsEmpty
            // call.
            if (plannedArticleId == PlannedArticleId.Empty
                || plannedArticleContainer == null || plannedArticleInfo == null)
                throw new ArgumentException(
                    $"Either id '{plannedArticleId}' was empty, or the container ('{plannedArticleContainer}') or info holder ('{plannedArticleInfo}') was null.");
            // The container's ExtID is compared through its string form against the id's Value,
            // matching the string conversion the lookup in GetPlannedArticleFoundInRoom relies on.
            if (plannedArticleContainer.ExtID.ToString() != plannedArticleId.Value)
                throw new ArgumentException(
                    $"The container's id '{plannedArticleContainer.ExtID}' did not match the provided id '{plannedArticleId}'.");
            // Only after both id checks pass is the entry built, so a stored entry's container,
            // info and id always match.
            if (plannedArticleInfo.Id != plannedArticleId)
                throw new ArgumentException(
                    $"The info holder's id '{plannedArticleInfo.Id}' did not match the provided id '{plannedArticleId}'.");
            return new PlannedArticleFoundInRoom(plannedArticleId,
                plannedArticleContainer,
                plannedArticleInfo,
                occurrencesInPlannedRoom);
        }
    }
}
