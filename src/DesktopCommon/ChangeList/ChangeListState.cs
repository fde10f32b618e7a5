using System;
using Domain.Services.ChangeLists;

namespace Desktop.Common.ChangeList
{
	/// <summary>
	/// The application's one change-list logging state: whether writes are logged to a change list,
	/// and with which change list and note. Raises IsLoggingStartedChanged when logging starts or stops.
	/// </summary>
	public sealed class ChangeListState : IChangeListStatus
	{
		private static readonly Lazy<ChangeListState> Singleton = new(() => new ChangeListState());

		private ChangeListState()
		{
		}

		public static ChangeListState Instance => Singleton.Value;

		public bool IsLoggingStarted { get; private set; }

		public int LogWithChangeListId { get; private set; }

		public string LogWithNote { get; private set; }

		public event Action IsLoggingStartedChanged;
	}
}
