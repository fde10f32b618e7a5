using Integration.Components.Concepts;

namespace Integration.Components.Loading.Modelled
{
    /// <summary>
    /// Resolves an internal instance id to its external id.
    /// </summary>
    public delegate ModelledInstanceExtId ResolveToModelledInstanceExtId(ModelledInstanceId instanceId);
}
