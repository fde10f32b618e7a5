using System;
using System.Collections.Generic;
using System.Linq;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM.Attribute;

namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// The picker's tree: one group per attribute group, the attributes under it. Hidden attributes
    /// stay in the tree, marked not visible.
    /// </summary>
    public class EmbeddableAttributePickerViewModel : ObservableObject, IEmbeddableAttributePickerViewModel, IAttributeTreeViewModel
    {
        private ILabeledItem selectedItem;

        public EmbeddableAttributePickerViewModel(IEnumerable<IAttributeDescriptor> attributes, Func<IAttribute, bool> isInUse)
        {
            Groups = attributes
                .GroupBy(attribute => attribute.GroupName ?? string.Empty)
                .Select(group => new AttributeGroupViewModel(group.Key, group.Select(attribute => new DescriptorAttributeViewModel(attribute, isInUse)).ToList()))
                .ToList();
        }

        public event Action<ILabeledItem> SelectionChanged;

        public IList<AttributeGroupViewModel> Groups { get; }

        public IAttributeTreeViewModel TreeViewModel => this;

        /// <summary>The entry the tree shows as selected; setting it tells SelectionChanged.</summary>
        public ILabeledItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (SetProperty(ref selectedItem, value))
                {
                    SelectionChanged?.Invoke(value);
                }
            }
        }

        private IEnumerable<DescriptorAttributeViewModel> Attributes => Groups.SelectMany(group => group.Attributes);

        public IEnumerable<IAttributeDescriptor> GetSelectedAttributes()
        {
            return Attributes.Where(attribute => attribute.IsVisible && attribute.IsSelected).Select(attribute => attribute.AttributeDescriptor).ToList();
        }

        public void HideIfExists(IEnumerable<string> stringIds)
        {
            var hidden = new HashSet<string>(stringIds.Where(id => id != null));
            foreach (var attribute in Attributes)
            {
                attribute.IsVisible = !hidden.Contains(attribute.StringId);
            }
        }

        public void HideTreeViewitemFor(string stringId)
        {
            foreach (var attribute in Attributes.Where(attribute => attribute.StringId == stringId))
            {
                attribute.IsVisible = false;
                attribute.IsSelected = false;
                if (ReferenceEquals(SelectedItem, attribute))
                {
                    SelectedItem = null;
                }
            }
        }

        public void ShowTreeViewItemFor(string stringId, bool select)
        {
            foreach (var attribute in Attributes.Where(attribute => attribute.StringId == stringId))
            {
                attribute.IsVisible = true;
                if (select)
                {
                    SelectedItem = attribute;
                }
            }
        }
    }

    /// <summary>
    /// A group of the picker's tree.
    /// </summary>
    public class AttributeGroupViewModel : ObservableObject, IAttributeGroup
    {
        public AttributeGroupViewModel(string label, IList<DescriptorAttributeViewModel> attributes)
        {
            Label = label;
            Attributes = attributes;
        }

        public string Label { get; }

        public IList<DescriptorAttributeViewModel> Attributes { get; }
    }

    /// <summary>
    /// An attribute of the picker's tree; the user marks it with IsSelected.
    /// </summary>
    public class DescriptorAttributeViewModel : ObservableObject, IDescriptorAttribute
    {
        private readonly Func<IAttribute, bool> isInUse;
        private bool isSelected;
        private bool isVisible = true;

        public DescriptorAttributeViewModel(IAttributeDescriptor attributeDescriptor, Func<IAttribute, bool> isInUse)
        {
            AttributeDescriptor = attributeDescriptor;
            this.isInUse = isInUse;
        }

        public IAttributeDescriptor AttributeDescriptor { get; }

        public string StringId => AttributeDescriptor.StringId;

        public string Label => AttributeDescriptor.Label;

        public bool IsInUse => isInUse(this);

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (SetProperty(ref isVisible, value))
                {
                    Notify(nameof(IsInUse));
                }
            }
        }

        public override string ToString() => Label;
    }
}
