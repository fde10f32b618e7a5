using Integration.Concepts.Components.Concepts;
using Integration.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    /// <summary>
    /// Modelled system with its discipline.
    /// </summary>
    public interface IModelledSystemContainer
    {
        ModelledSystemExtId ExtID { get; }

        ModelledSystemKey Key { get; }

        Discipline Discipline { get; }

        string Description { get; }

    }
}
