using Frontend.WPF.PropertyChanged;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.Graph.ViewModel
{
    /// <summary>
    /// Base of the planner's properties panels: shows the object picked in the tree or on the
    /// diagram. Setting CurrentObject lets the panel take the new object, then notify its properties.
    /// </summary>
    internal abstract class PropertiesViewModel : PropertyChangedImpl
    {
        protected readonly Project _project;

        protected object _currentObject;

        protected PropertiesViewModel(Project p, bool isReadOnly)
        {
            _project = p;
            IsReadOnly = isReadOnly;
        }

        public bool IsReadOnly { get; }

        public object CurrentObject
        {
            get { return _currentObject; }
            set
            {
                OnCurrentObjectChanging(_currentObject, value);
                OnCurrentObjectChanged();
            }
        }

        protected virtual void OnCurrentObjectChanging(object oldObject, object newObject)
        {
        }

        protected virtual void OnCurrentObjectChanged()
        {
        }
    }
}
