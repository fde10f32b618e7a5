/*
 * Same signature as IModelledInstancesCache.ResolveToExtId, so that method can be passed as this
 * delegate.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public delegate ModelledInstanceExtId ResolveToModelledInstanceExtId(ModelledInstanceId instanceId);
}
