using System;
using System.Collections.Generic;
using System.Linq;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.ViewModel;
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The category selector (MultipleSelectorWindow) of a category group of configurations: the
	/// known categories to pick, and a new one to type ("IfcWall" or "IfcDoor#Fire door"). OK hands
	/// the pick to the callback as completed; closing otherwise hands nothing.
	/// </summary>
	public class AddAttributeConfigurationForCategoryViewModel : ViewModelBase
	{
		private readonly Action<CategorySelectionResult> onSelected;

		public AddAttributeConfigurationForCategoryViewModel(Action<CategorySelectionResult> onSelected, ICategoriesProvider categoriesProvider)
		{
			this.onSelected = onSelected;
			var selected = new HashSet<string>(categoriesProvider.GetSelectedCategories().Select(category => category.Key));
			Categories = categoriesProvider.GetCategories()
				.Concat(categoriesProvider.GetSelectedCategories())
				.GroupBy(category => category.Key)
				.Select(same => new CategoryItem(same.First(), selected.Contains(same.Key)))
				.ToList();
			OkCommand = new DelegateCommand(Ok);
			CancelCommand = new DelegateCommand(Close);
		}

		public IList<CategoryItem> Categories { get; }

		/// <summary>A category to add to the pick, its parts separated by '#'.</summary>
		public string NewCategory { get; set; }

		public DelegateCommand OkCommand { get; }

		public DelegateCommand CancelCommand { get; }

		private void Ok()
		{
			var picked = Categories.Where(item => item.IsSelected).Select(item => item.Category).ToList();
			if (!string.IsNullOrWhiteSpace(NewCategory) && picked.All(category => category.Key != NewCategory.Trim()))
			{
				picked.Add(new StringIdentifier(NewCategory.Trim().Split('#')));
			}
			onSelected(new CategorySelectionResult(picked, true));
			DialogResult = true;
			Close();
		}

		/// <summary>
		/// A category of the selector.
		/// </summary>
		public class CategoryItem : ObservableObject
		{
			private bool isSelected;

			public CategoryItem(IIdentifier category, bool isSelected)
			{
				Category = category;
				this.isSelected = isSelected;
			}

			public IIdentifier Category { get; }

			public string Label => Category.Key;

			public bool IsSelected
			{
				get { return isSelected; }
				set { SetProperty(ref isSelected, value); }
			}
		}
	}
}
