/*
 * Covariant provider that returns an implementation of TImp.
 */
namespace Integration.Concepts.Components
{
    public interface IProvideAnImplementation<out TImp>
    {
        TImp GetImplementation();
    }
}
