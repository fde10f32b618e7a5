using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.PropertyChanged;
using Frontend.WPF.View;
using Frontend.WPF.ViewModel;
using Infrastructure.ORM;
using Languages;

namespace Desktop.Common.LazyTreeViews
{
    /// <summary>
    /// The tree of the project's room levels: each level under its parent, the root levels at the
    /// top. Choosing a level selects it in the scope; a level added or changed elsewhere (a copy, a
    /// move) reads the tree again. The tree control stands in no file: the pane has no view.
    /// </summary>
    public class RoomLevelTreeViewModel : PropertyChangedImpl, IPaneViewModel
    {
        private readonly Mediator scope;
        private readonly IProject project;
        private readonly IDbItemBuilderFactory builderFactory;
        private RoomLevelTreeItem selectedItem;

        public RoomLevelTreeViewModel(Mediator scope, IProject project, IDbItemBuilderFactory builderFactory)
        {
            this.scope = scope;
            this.project = project;
            this.builderFactory = builderFactory;
            scope.For<RoomLevel>().Add.After += OnLevelsChanged;
            scope.For<RoomLevel>().Edit.After += OnLevelsChanged;
            Reload();
        }

        public ObservableCollection<RoomLevelTreeItem> Roots { get; } = new ObservableCollection<RoomLevelTreeItem>();

        public RoomLevelTreeItem SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                Notify(nameof(SelectedItem));
                if (value != null)
                    scope.For<RoomLevel>().Selection.SetFor(this, new[] { value.Level });
            }
        }

        public IView View => null;

        public Title Title { get; } = new Title { PaneName = Language.GetLang("LANG_FUNCTIONS") };

        public string SerializationTag => GuidToPaneConfigurationMap.GetSerializationTagForType(GetType());

        public bool CanClosePane => true;

        public PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Right;

        public Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default) => Task.FromResult(true);

        public bool CanFocus() => true;

        public Task OnFocusedAsync(CancellationToken cancellationToken = default) =>
            scope.Focus.SetAsync(GetType(), typeof(RoomLevel), cancellationToken);

        /// <summary>Reads the project's room levels and builds the tree from their parents.</summary>
        public void Reload()
        {
            var levels = builderFactory.Get<RoomLevel>().Filter(new DbFilter("project_id = :project", new Dictionary<string, object> { { "project", project.Id } })).Get();
            var items = levels.ToDictionary(level => level.Id, level => new RoomLevelTreeItem(level));
            Roots.Clear();
            foreach (var item in items.Values.OrderBy(item => item.Level.Number))
            {
                if (item.Level.ParentId.HasValue && items.TryGetValue(item.Level.ParentId.Value, out var parent))
                    parent.Children.Add(item);
                else
                    Roots.Add(item);
            }
        }

        private void OnLevelsChanged(List<RoomLevel> levels) => Reload();
    }

    /// <summary>A room level in the tree, with its child levels.</summary>
    public class RoomLevelTreeItem
    {
        public RoomLevelTreeItem(RoomLevel level)
        {
            Level = level;
        }

        public RoomLevel Level { get; }

        public string Label => Level.NameAndNumber;

        public ObservableCollection<RoomLevelTreeItem> Children { get; } = new ObservableCollection<RoomLevelTreeItem>();
    }
}
