using Integration.Components.Concepts;

namespace Integration.Components.Loading.Modelled
{
    /// <summary>
    /// Resolves an instance to the external id of its system.
    /// </summary>
    public delegate ModelledSystemExtId ResolveToModelledSystemExtId(ModelledInstanceId instanceId);
}
