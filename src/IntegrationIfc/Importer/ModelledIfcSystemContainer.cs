namespace Integration.Ifc.Importer
{
    using Integration.Concepts;
    using Integration.Concepts.Components.Concepts;
    using Integration.Concepts.Components.Loading.Modelled;

    using Infrastructure.Extensions;

    using Integration.Concepts.Model;

    /// <summary>
    /// Wraps a system of the IFC model so the loading chain can treat it as a modelled system; its
    /// external id is the system's GlobalId.
    /// </summary>
    public class ModelledIfcSystemContainer : IModelledSystemContainer
    {
        public ModelledIfcSystemContainer(IExternalItem externalSystem, ModelledSystemKey key, Discipline discipline, string baseEquipmentUniqueId = null)
        {
            externalSystem.ThrowIfNull(nameof(externalSystem));
            key.ThrowIfNull(nameof(key));

            this.ExternalSystem = externalSystem;
            this.Key = key;
            this.Discipline = discipline;
            this.BaseEquipmentUniqueId = baseEquipmentUniqueId;
        }

        public IExternalItem ExternalSystem { get; }

        public ModelledSystemExtId ExtID => new ModelledSystemExtId { Value = this.ExternalSystem.Id };

        public ModelledSystemKey Key { get; }

        public Discipline Discipline { get; }

        /// <summary>The system's label, as the wrapped item gives no separate text.</summary>
        public string Description => this.ExternalSystem.Label;

        public string BaseEquipmentUniqueId { get; }
    }
}
