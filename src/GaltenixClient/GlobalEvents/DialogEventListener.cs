/*
 * Opens the client's dialogs in answer to request messages; the constructor subscribes one handler
 * per request type on GlobalMessenger. Room and article requests reuse a dialog that is already
 * open while a dialog mediator is active, and otherwise open a new one inside its own
 * NewMediatorScope. Requests by id load their items through the item builder factory and republish
 * them as ordinary dialog requests, so they pass through the same handlers. The file and
 * new-product handlers write the dialog result back onto the request object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Desktop.Articles.ArticleDialog;
using Desktop.Common;
using Desktop.Common.Events;
using Desktop.Common.Files;
using Desktop.Common.MainViews;
using Desktop.Common.Perspective;
using Desktop.Common.Views;
using Desktop.Rooms.RoomDialog;
using Desktop.Reports;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using static Frontend.Infrastructure.Notification.Messenger;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Multithreading;
using Frontend.WPF.ViewModel;
using Infrastructure.ORM;
using Integration.Concepts.Syntax;

namespace Galtenix.Client.GlobalEvents
{
	using Report = Domain.Report;
	class DialogEventListener
	{
		private readonly IViewFinder viewFinder;
		private readonly GetMainWindow getMainWindow;
		private readonly IDbItemBuilderFactory itemMapperBuilderFactory;
		private readonly Func<IPerspectiveModule> mainViewFactory;
		private readonly Func<FileViewModelFactory> fileViewModelFactory;
		private readonly IInjectionFactory<IDialogHelper> dialogHelper;
		private readonly Func<PdfReportDetailsDialogViewModel> reportDialogViewModelFactory;

		public DialogEventListener(IViewFinder viewFinder,
		                           GetMainWindow getMainWindow,
		                           IDbItemBuilderFactory itemMapperBuilderFactory,
		                           Func<IPerspectiveModule> mainViewFactory,
		                           Func<FileViewModelFactory> fileViewModelFactory, 
		                           IInjectionFactory<IDialogHelper> dialogHelper,
		                           Func<PdfReportDetailsDialogViewModel> reportDialogViewModelFactory)
		{
			this.viewFinder = viewFinder;
			this.getMainWindow = getMainWindow;
			this.itemMapperBuilderFactory = itemMapperBuilderFactory;
			this.mainViewFactory = mainViewFactory;
			this.fileViewModelFactory = fileViewModelFactory;
			this.dialogHelper = dialogHelper;
			this.reportDialogViewModelFactory = reportDialogViewModelFactory;
			GlobalMessenger.SubscribeTo<RequestArticleDialog>(OpenArticleDialog);
			// Both room request types share the generic OpenRoomDialog, closed over Room or
			// RoomTemplate with its matching view model type.
			GlobalMessenger.SubscribeTo<RequestRoomDialog<Room>>(OpenRoomDialog<Room, RoomDialogViewModel>);
			GlobalMessenger.SubscribeTo<RequestRoomDialog<RoomTemplate>>(OpenRoomDialog<RoomTemplate, RoomTemplateDialogViewModel>);
			GlobalMessenger.SubscribeTo<RequestReportDialog>(ShowReportDialog);
			GlobalMessenger.SubscribeTo<RequestFileDialog>(ShowFileDialog);
			GlobalMessenger.SubscribeTo<RequestRoomDialogById<Room>>(OpenRoomDialogById);
			GlobalMessenger.SubscribeTo<RequestArticleDialogById>(OpenArticleDialogById);
			GlobalMessenger.SubscribeTo<RequestNewProductDialog>(ShowNewProductDialog);
		}

		/// <summary>
		/// Resets to the first tab, reloads only when the requested room's Id differs from the
		/// loaded one (a view model with no room always loads), then applies the requested tab, the
		/// occurrence selection and next/previous navigation.
		/// </summary>
		private static void LoadRoom<TViewType>(RequestRoomDialog<TViewType> request, 
		                                        AbstractRoomDialogViewModel<TViewType> vm)
			where TViewType : AbstractRoom, new()
		{
			vm.SelectedTab = vm.Tabs.FirstOrDefault();
			if (vm.Room?.Id != request.Room.Id)
			{
				vm.Load(request.Room);
			}
			SetSelectedTabFromRequest(request, vm);
			if (request.OccurrenceSelection != null)
			{
				DispatcherHelper.DelayedExecution(() => vm.LoadSelection(request.OccurrenceSelection), 500);
			}
			if (request.AvailableRooms.Any())
			{
				// An empty AvailableRooms leaves the view model's navigation as it was.
				vm.EnableNextPrevNavigation(request.AvailableRooms.ToList());
			}
		}

		/// <summary>
		/// For EquipmentList the tab is matched by EquipmentListId against TabTypeId; for any other
		/// type it is the first tab of that type. When nothing matches, the first tab set in
		/// LoadRoom stays selected.
		/// </summary>
		private static void SetSelectedTabFromRequest<TViewType>(RequestRoomDialog<TViewType> request, 
		                                                         AbstractRoomDialogViewModel<TViewType> vm)
			where TViewType : AbstractRoom, new()
		{
			var newTab = request.DefaultTab == RoomDialogTabType.EquipmentList
				? vm.Tabs.OfType<IEquipmentListTab>().FirstOrDefault(i => i.EquipmentListId == request.TabTypeId) as ITabsViewModel
				: vm.Tabs.FirstOrDefault(i => i.TabType == request.DefaultTab);
			if (newTab != null && !ReferenceEquals(newTab, vm.SelectedTab))
			{
				// Assigned only for a different instance, so an unchanged selection is not set
				// again.
				vm.SelectedTab = newTab;
			}
		}

		private void OpenRoomDialog<TRoom, TViewType>(RequestRoomDialog<TRoom> request)
			where TRoom : AbstractRoom, new()
			where TViewType : AbstractRoomDialogViewModel<TRoom>
		{
			var maybeOpenDialog = DetermineIfDialogIsAlreadyOpen<RoomDialogView>();
			if (maybeOpenDialog.HasValue)
			{
				// An open RoomDialogView is refreshed only if its view model handles the same room
				// type, so a Room dialog never takes a RoomTemplate request.
				if (maybeOpenDialog.Value.DataContext is AbstractRoomDialogViewModel<TRoom>)
				{
					var vm = (AbstractRoomDialogViewModel<TRoom>) maybeOpenDialog.Value.DataContext;
					LoadRoom(request, vm);
				}
				else
				{
					// The current mediator is popped so the recursive call decides again with the
					// mediator below it; the finally pushes it back even if that call throws.
					var currentScope = DialogStatus.GetDialogMediator();
					try
					{
						DialogStatus.PopDialogMediator();
						OpenRoomDialog<TRoom, TViewType>(request);
					}
					finally
					{
						DialogStatus.PushDialogMediator(currentScope);
					}
				}
				return;
			}
			// The scope name follows the room type, e.g. "RoomDialog" or "RoomTemplateDialog".
			using (new NewMediatorScope(typeof (TRoom).Name + "Dialog"))
			{
				var dialog = new RoomDialogView(typeof (TViewType));
				// The cast assumes the view's DataContext is an instance of TViewType.
				var vm = (TViewType) dialog.DataContext;
				LoadRoom(request, vm);
				DialogHelper.ShowModalStatic(dialog);
				// Unload runs after the modal call returns, still inside the mediator scope.
				vm.Unload();
			}
		}

		/// <summary>
		/// Returns the open dialog only while a dialog mediator is active; without one, even an
		/// open dialog yields Nothing and callers open a new dialog.
		/// </summary>
		private Maybe<T> DetermineIfDialogIsAlreadyOpen<T>()
		{
			var maybeOpenDialog = viewFinder.FindOpenDialogOfType<T>();
			if (DialogStatus.GetDialogMediator() != null && maybeOpenDialog.HasValue)
			{
				return maybeOpenDialog;
			}
			return Maybe<T>.Nothing;
		}

		private void OpenArticleDialog(RequestArticleDialog request)
		{
			var openArticleDialogNavigator = Frontend.Infrastructure.DI.Container.Instance.Get<OpenArticleDialogNavigator>();
			var maybeOpenDialog = DetermineIfDialogIsAlreadyOpen<ArticleDialogView>();
			if (maybeOpenDialog.HasValue)
			{
				// Reusing the open dialog narrows the navigator to the single requested article,
				// so ArticlesToIterateOver is not used on this path.
				openArticleDialogNavigator.Articles = new List<Article> {request.Article};
				((ArticleDialogViewModel) maybeOpenDialog.Value.DataContext).Load(request.Article);
				return;
			}
			// A new dialog is opened by the navigator with the requested list to step through,
			// inside its own ArticleDialog scope.
			using (new NewMediatorScope("ArticleDialog"))
			{
				openArticleDialogNavigator.SelectionBehavior = request.DialogSelectionBehavior;
				openArticleDialogNavigator.OpenItem(request.Article, request.ArticlesToIterateOver.ToList());
			}
		}

		private void ShowReportDialog(RequestReportDialog dialogEvent)
		{
			var report = itemMapperBuilderFactory.Get<Report>().GetItem(dialogEvent.ReportId);
			// An unknown report id ends the handler without showing a dialog.
			if (report == null)
				return;
			using (var scope = new NewMediatorScope("ReportDialog"))
			{
				var viewModel = reportDialogViewModelFactory();
				var dialogView = new PdfReportDetailsDialogView(viewModel);
				viewModel.Report = report;
				// The report also becomes the scope's Report selection, so anything reading the
				// selection in this mediator sees the same report.
				scope.Scope.For<Report>().Selection.Set(report);
				viewModel.ContentVm.SetExtraFieldValues(dialogEvent.Options);
				dialogHelper.Create().ShowModal(dialogView);
			}
		}

		private void ShowFileDialog(RequestFileDialog request)
		{
			// Every request builds a new view with the main window; unlike the room and article
			// handlers there is no reuse check.
			var viewModel = new FileDialogViewModel(new FileDialogView(getMainWindow()),
			                                        request.File,
			                                        fileViewModelFactory(),
			                                        mainViewFactory());
			// The result and the file, which the dialog may have replaced, are written back onto
			// the request so the code holding it can read them.
			request.DialogResult = DialogHelper.StaticShowModalDialog(viewModel.View, viewModel);
			request.File = viewModel.Dialog.File;
		}

		private static void ShowNewProductDialog(RequestNewProductDialog request)
		{
			// ShowDialog returns a nullable bool; only true counts as accepted, while false and
			// null both give false.
			request.DialogResult = new Desktop.Common.Dialogs.Product.NewProductDialogView(request.Product).ShowDialog() == true;
		}

		/// <summary>
		/// The available room ids are turned into strings and matched against RoomFunctionNumber,
		/// not Id; e.g. ids 12 and 40 become "12" and "40". A null id list gives an empty list,
		/// which leaves navigation off in LoadRoom.
		/// </summary>
		private void OpenRoomDialogById<TRoom>(RequestRoomDialogById<TRoom> request)
			where TRoom : AbstractRoom, new()
		{
			var room = itemMapperBuilderFactory.Get<TRoom>().GetItem(request.RoomId);
			var availableRooms = request.AvailableRoomIds == null
				                     ? new List<TRoom>()
				                     : itemMapperBuilderFactory.Get<TRoom>().GetItems(DbFilter.For<TRoom>(f =>
					                     f.Where(r => r.RoomFunctionNumber).In(request.AvailableRoomIds.Select(id => id.ToString()))));
			DialogStatus.PushDialogMediator(new Mediator("internal room dialog mediator from vulcan"));
			try
			{
				// The rebinder is disposed before the finally pops the pushed mediator, so
				// teardown runs in reverse order of setup.
				using (new DialogNinjectRebinder(Frontend.Infrastructure.DI.Container.NinjectInstance))
				{
					// Publishing inside the pushed mediator makes DetermineIfDialogIsAlreadyOpen see a
					// mediator, so an open room dialog is reused. The pop afterwards is in a
					// finally and also runs if publishing throws.
					GlobalMessenger.Publish(new RequestRoomDialog<TRoom>(room,
					                                                     availableRooms,
					                                                     request.DefaultTab,
					                                                     request.TabTypeId,
					                                                     null));
				}
			}
			finally
			{
				DialogStatus.PopDialogMediator();
			}
		}

		private void OpenArticleDialogById(RequestArticleDialogById request)
		{
			// Articles are filtered by Id directly. Unlike the room path no mediator is pushed
			// here, so an open article dialog is reused only if a mediator is already active.
			var article = itemMapperBuilderFactory.Get<Article>().GetItem(request.ArticleId);
			var articlesToIterateOver = request.ArticleIdsToIterateOver == null
				                            ? new List<Article>()
				                            : itemMapperBuilderFactory.Get<Article>().GetItems(DbFilter.For<Article>(f => f
					                                                                                                          .Where(r => r.Id)
					                                                                                                          .In(request.ArticleIdsToIterateOver)));
			using (new DialogNinjectRebinder(Frontend.Infrastructure.DI.Container.NinjectInstance))
			{
				GlobalMessenger.Publish(new RequestArticleDialog(article, articlesToIterateOver, request.DialogSelectionBehavior));
			}
		}
	}
}
