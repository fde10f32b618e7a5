/*
 * Declares an interface exposing two settable parameterless System.Action properties, paired as
 * subscribe and unsubscribe.
 */
namespace Desktop.Common
{
	public interface IGuiElementLogic
	{
		System.Action UnSubscribeFromUnCheckedAction { get; set; }

		System.Action SubscribeToUnCheckedAction { get; set; }
	}
}
