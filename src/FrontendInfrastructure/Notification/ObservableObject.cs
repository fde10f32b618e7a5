using Frontend.WPF.PropertyChanged;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// An object that tells its bindings of changed properties (Notify), under the name the
    /// import configurations and editable values use; the change notification is PropertyChangedImpl's.
    /// </summary>
    public abstract class ObservableObject : PropertyChangedImpl
    {
    }
}
