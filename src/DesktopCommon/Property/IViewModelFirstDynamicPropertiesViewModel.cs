/*
 * Dynamic-properties view model that raises ViewUpdated when its view is updated.
 */
using System;
using Frontend.WPF.ViewModel;

namespace Desktop.Common.Property
{
	public interface IViewModelFirstDynamicPropertiesViewModel : IDynamicPropertiesViewModel, IViewModelFirstViewModelBase
	{
		event EventHandler ViewUpdated;
	}
}
