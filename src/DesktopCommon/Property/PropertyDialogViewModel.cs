using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Property.Model;
using Frontend.Controls.WPF.Property;
using Frontend.WPF.PropertyChanged;
using Infrastructure.Property.Model;

namespace Desktop.Common.Property
{
    /// <summary>
    /// The property grid of a dialog: the groups and rows its data provider names, over the
    /// provider's item; a save writes the changed rows through the provider.
    /// </summary>
    public class PropertyDialogViewModel : PropertyChangedImpl
    {
        private readonly ElementGroupBuilder groupBuilder;
        private readonly IPropertiesDrawer drawer;
        private object view;

        public PropertyDialogViewModel(ElementGroupBuilder groupBuilder, IPropertiesDrawer drawer)
        {
            this.groupBuilder = groupBuilder;
            this.drawer = drawer;
        }

        public IPropertyDialogDataProvider DataProvider { get; private set; }

        public PropertyControlViewModel PropertyVM { get; private set; }

        public string Title => DataProvider?.Title;

        /// <summary>The drawn grid (null before a load).</summary>
        public object View => PropertyVM == null ? null : view ??= drawer.Draw(PropertyVM);

        /// <summary>
        /// Shows the rows of <paramref name="dataProvider"/> with the values of its provider's item;
        /// with <paramref name="focusedProperty"/> the keyboard goes into the grid.
        /// </summary>
        public Task LoadAsync(IPropertyDialogDataProvider dataProvider, IDisplayablePropertyDefinition focusedProperty, CancellationToken cancellationToken = default)
        {
            DataProvider = dataProvider;
            // Read once: a provider may build new groups on each read.
            var groups = dataProvider.PropertiesGroupCollection;
            view = null;
            PropertyVM = new PropertyControlViewModel(false)
            {
                ElementsGroups = groupBuilder.GetGroups(groups.Groups),
                Definitions = groups.Definitions
            };
            PropertyVM.LoadItem(new List<IDisplayablePropertiesProvider> { dataProvider.Provider });
            if (focusedProperty != null)
                PropertyVM.SetFocus();

            Notify(nameof(PropertyVM));
            Notify(nameof(View));
            Notify(nameof(Title));
            return Task.CompletedTask;
        }

        public void Unload()
        {
            DataProvider = null;
            PropertyVM = null;
            view = null;
            Notify(nameof(View));
        }

        /// <summary>A row was changed since the load or the last save.</summary>
        public bool CanSave() => PropertyVM != null && PropertyVM.HasChanges;

        public Task SaveAsync(CancellationToken cancellationToken = default)
        {
            PropertyVM?.Save();
            return Task.CompletedTask;
        }
    }
}
