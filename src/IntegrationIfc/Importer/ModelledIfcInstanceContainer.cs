/*
 * Holds one external occurrence as a modelled instance container, tied to its key, its article's
 * external id, the external ids of its systems and an optional room id. The external id and the
 * unique id both come from the occurrence's Id. The description sits behind a Lazy, so it is
 * computed only when first read.
 */
namespace Integration.Ifc.Importer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Integration.Concepts.Components.Concepts;
    using Integration.Concepts.Components.Loading;
    using Integration.Concepts.Components.Loading.Modelled;

    using Integration.Concepts.ExternalDataSources.Occurrences;

    using Infrastructure.Extensions;

    using Integration.Concepts.Model;

    public class ModelledIfcInstanceContainer : IModelledInstanceContainer
    {
        public ModelledIfcInstanceContainer(
            IExternalOccurrence native,
            ModelledInstanceKey key,
            ModelledArticleExtId articleExtId,
            IEnumerable<ModelledSystemExtId> systemExtIds,
            ModelledRoomExtId? modelledRoomExtExt,
            Lazy<string>? description = null)
        {
            native.ThrowIfNull(nameof(native));
            key.ThrowIfNull(nameof(key));
            // The room id is not checked, so it may be null for an instance that is in no room.
            articleExtId.ThrowIfNull(nameof(articleExtId));
            systemExtIds.ThrowIfNull(nameof(systemExtIds));

            this.ExtId = new ModelledInstanceExtId { Value = native.Id };
            this.Native = native;
            this.Key = key;
            this.Label = native.Label;
            // With no description given, reading it yields an empty string.
            this.Description = description ?? new Lazy<string>(() => string.Empty);
            this.ArticleExtId = articleExtId;
            // Empty system ids are dropped and the rest are copied into a new list. For example,
            // the input [A, empty, B] is stored as [A, B], so FirstOrDefault below never picks an
            // empty id.
            this.SystemExtIds = new List<ModelledSystemExtId>(systemExtIds.Where(id => !id.IsEmpty()));
            this.RoomExtId = modelledRoomExtExt;
            // Same value as ExtId.Value, which is the occurrence's Id.
            this.UniqueId = this.ExtId.Value;
        }

        public string Label { get; }

        public ModelledInstanceExtId ExtId { get; }

        public IExternalOccurrence Native { get; }

        public ModelledInstanceKey Key { get; }

        public Lazy<string> Description { get; }

        /// <summary>
        /// The interface sees a plain string, so reading this forces the Lazy.
        /// </summary>
        string IModelledInstanceContainer.Description => this.Description.Value;

        public ModelledArticleExtId ArticleExtId { get; }

        public IReadOnlyCollection<ModelledSystemExtId> SystemExtIds { get; }

        /// <summary>The first of the instance's systems; null when it is in none.</summary>
        ModelledSystemExtId IModelledInstanceContainer.SystemExtId => this.SystemExtIds.FirstOrDefault();

        public ModelledRoomExtId? RoomExtId { get; }

        public string UniqueId { get; }
    }
}
