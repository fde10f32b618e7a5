/*
 * Holds the text producers and display flags that configure a progress dialog. Each text is a
 * function of the current progress report, so callers can replace how titles, messages,
 * progress-bar text and log lines are formatted. The setters reject null, so reading a producer
 * never yields null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Frontend.Infrastructure.Progress;
using Infrastructure.Extensions;
using Languages;

namespace Frontend.Controls.WPF.Progress
{
	/// <summary>
	/// Various options for a <see cref="BackgroundProgressDialog"/>.
	/// </summary>
	public sealed class ProgressDialogOptions
	{
		/// <summary>
		/// Returns empty text when the progress value is zero. When no maximum is set, it returns
		/// only the current and maximum values with no percentage; otherwise it adds a rounded
		/// percentage of the minimum-to-maximum span, with a missing minimum counting as 0. For
		/// minimum 10, maximum 30 and current 15, the value is (15 - 10) / (30 - 10) * 100 = 25,
		/// shown as "15 / 30 (25%)".
		/// </summary>
		private static string CreateDefaultProgressBarMessage(Frontend.Infrastructure.Progress.Progress progress)
		{
			if (progress.Value.IsZero)
			{
				return string.Empty;
			}

			if (!progress.Value.Maximum.HasValue)
			{
				return $"{progress.Value.Current} / {progress.Value.Maximum}";
			}

			double min = progress.Value.Minimum.GetValueOrDefault();
			double max = progress.Value.Maximum.Value;
			double percentage = (progress.Value.Current - min) / (max - min) * 100;

			return $"{progress.Value.Current} / {progress.Value.Maximum} ({percentage:0}%)";
		}

		/// <summary>
		/// The title and main message both default to the localized please-wait text and ignore the
		/// progress argument.
		/// </summary>
		private Func<Frontend.Infrastructure.Progress.Progress, string> title = _ => Language.GetLang("LANG_PLEASE_WAIT");
		private Func<Frontend.Infrastructure.Progress.Progress, string> mainMessage = _ => Language.GetLang("LANG_PLEASE_WAIT");
		private Func<Frontend.Infrastructure.Progress.Progress, string> message = p => p.Message.Text;
		private Func<Frontend.Infrastructure.Progress.Progress, string> progressBarMessage = CreateDefaultProgressBarMessage;
		/// <summary>
		/// Each log line puts the message's time stamp, in hours, minutes, seconds and
		/// milliseconds, before the message text.
		/// </summary>
		private Func<Frontend.Infrastructure.Progress.Progress, string> logMessage = p => $"{p.Message.DateTime:HH:mm:ss.fff}: {p.Message.Text}";

		/// <summary>
		/// Title of the dialog.
		/// </summary>
		public Func<Frontend.Infrastructure.Progress.Progress, string> Title
		{
			[return: NotNull]
			get => title;
			[param: DisallowNull]
			set
			{
				value.ThrowIfNull(nameof(value));
				title = value;
			}
		}

		/// <summary>
		/// Main message for the dialog.
		/// Main message is a more general message than <see cref="Message"/> that shows once and does not change.
		/// </summary>
		public Func<Frontend.Infrastructure.Progress.Progress, string> MainMessage
		{
			[return: NotNull]
			get => mainMessage;
			[param: DisallowNull]
			set
			{
				value.ThrowIfNull(nameof(value));
				mainMessage = value;
			}
		}

		/// <summary>
		/// Message in general that changes often.
		/// </summary>
		public Func<Frontend.Infrastructure.Progress.Progress, string> Message
		{
			[return: NotNull]
			get => message;
			[param: DisallowNull]
			set
			{
				value.ThrowIfNull(nameof(value));
				message = value;
			}
		}

		/// <summary>
		/// Message shown in the progress bar.
		/// </summary>
		public Func<Frontend.Infrastructure.Progress.Progress, string> ProgressBarMessage
		{
			[return: NotNull]
			get => progressBarMessage;
			[param: DisallowNull]
			set
			{
				value.ThrowIfNull(nameof(value));
				progressBarMessage = value;
			}
		}

		/// <summary>
		/// Message shown in the logs.
		/// </summary>
		public Func<Frontend.Infrastructure.Progress.Progress, string> LogMessage
		{
			[return: NotNull]
			get => logMessage;
			[param: DisallowNull]
			set
			{
				value.ThrowIfNull(nameof(value));
				logMessage = value;
			}
		}

		/// <summary>
		/// Every flag defaults to false except CloseManuallyIfErrors, which starts as true.
		/// </summary>
		public bool ShowCancelButton { get; set; }
		public bool ShowProgressBar { get; set; }
		public bool ShowLogs { get; set; }
		public bool ShowLogsIfErrors { get; set; }
		public bool CloseAutomatically { get; set; }
		public bool CloseManuallyIfErrors { get; set; } = true;
		public bool EnableHyperlinks { get; set; }
	}
}
