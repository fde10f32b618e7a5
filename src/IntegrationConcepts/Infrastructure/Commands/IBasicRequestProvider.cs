using Integration.Concepts.Syntax;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// Looks at one item to import and, when it applies, gives the request it calls for or the
    /// reason no request can be made; Nothing when it does not apply.
    /// </summary>
    public interface IBasicRequestProvider<in T>
    {
        Maybe<Either<ICommandRequest, ICommandRequestFailure>> AppliesTo(T component, ICommandGenerationContext context);
    }
}
