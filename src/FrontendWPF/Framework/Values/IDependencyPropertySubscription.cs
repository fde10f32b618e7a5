namespace Frontend.WPF.Framework.Values;

/// <summary>
/// A subscription that follows one dependency property of an element.
/// </summary>
public interface IDependencyPropertySubscription
{
}
