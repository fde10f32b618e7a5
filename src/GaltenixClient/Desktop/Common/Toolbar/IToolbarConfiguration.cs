using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Desktop.Common.Toolbar.Controls;
using Frontend.WPF.Visibility;

namespace Desktop.Common.Toolbar
{
    /// <summary>The toolbar a perspective shows while it is selected: its tabs.</summary>
    public interface IToolbarConfiguration
    {
        IReadOnlyList<ToolbarTab> Tabs { get; }
    }

    /// <summary>A toolbar of tabs, each of groups of items, built in the order they are added.</summary>
    public class ToolbarConfiguration : IToolbarConfiguration
    {
        private readonly List<ToolbarTab> tabs = new List<ToolbarTab>();

        public IReadOnlyList<ToolbarTab> Tabs => tabs;

        public ToolbarTab AddTab(string title)
        {
            var tab = new ToolbarTab(title);
            tabs.Add(tab);
            return tab;
        }
    }

    /// <summary>A ribbon tab: its groups.</summary>
    public sealed class ToolbarTab
    {
        private readonly List<ToolbarGroup> groups = new List<ToolbarGroup>();

        public ToolbarTab(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public IReadOnlyList<ToolbarGroup> Groups => groups;

        public ToolbarGroup AddGroup(string title)
        {
            var group = new ToolbarGroup(title);
            groups.Add(group);
            return group;
        }
    }

    /// <summary>A ribbon group: its items.</summary>
    public sealed class ToolbarGroup
    {
        private readonly List<ToolbarItem> items = new List<ToolbarItem>();

        public ToolbarGroup(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public IReadOnlyList<ToolbarItem> Items => items;

        /// <summary>A button over the command (a toggle button for a two-state command), shown while the rules allow.</summary>
        public ToolbarGroup Add(DesktopCommand command, params IVisibilityRule[] rules)
        {
            items.Add(new ToolbarItem(command.Title, new ToolbarButtonViewModel(command.Scope, command), null, null, rules));
            return this;
        }

        /// <summary>A menu button whose entries the provider gives when it opens.</summary>
        public ToolbarGroup Add(string title, IMenuItemProvider menuItemProvider, params IVisibilityRule[] rules)
        {
            items.Add(new ToolbarItem(title, null, menuItemProvider, null, rules));
            return this;
        }

        /// <summary>A plain button over a command that is no desktop command (a ribbon menu item).</summary>
        public ToolbarGroup Add(string title, ICommand command, params IVisibilityRule[] rules)
        {
            items.Add(new ToolbarItem(title, null, null, command, rules));
            return this;
        }
    }

    /// <summary>
    /// An item of a ribbon group: a button over a desktop command, a menu of a menu-item provider,
    /// or a plain command; shown while each of its visibility rules is met.
    /// </summary>
    public sealed class ToolbarItem
    {
        public ToolbarItem(string title, ToolbarButtonViewModel button, IMenuItemProvider menuItemProvider, ICommand command, IEnumerable<IVisibilityRule> visibilityRules)
        {
            Title = title;
            Button = button;
            MenuItemProvider = menuItemProvider;
            Command = command ?? button?.Command;
            VisibilityRules = visibilityRules.ToList();
        }

        public string Title { get; }

        public ToolbarButtonViewModel Button { get; }

        public IMenuItemProvider MenuItemProvider { get; }

        public ICommand Command { get; }

        public bool IsToggle => Command is ITwoStateCommand;

        public IReadOnlyList<IVisibilityRule> VisibilityRules { get; }

        public bool IsVisible => VisibilityRules.All(rule => rule.IsVisible) && (MenuItemProvider?.CanBeVisible ?? Button?.CanBeVisible ?? true);
    }
}
