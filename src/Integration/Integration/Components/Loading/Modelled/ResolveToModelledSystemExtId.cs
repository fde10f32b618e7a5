/*
 * Same signature as IModelledInstancesCache.ResolveToSystemExtId, so that method can be passed as
 * this delegate.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public delegate ModelledSystemExtId ResolveToModelledSystemExtId(ModelledInstanceId instanceId);
}
