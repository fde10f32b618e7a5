namespace Frontend.Controls.WPF.Misc
{
	/// <summary>
	/// Shows short notifications to the user.
	/// </summary>
	public interface INotifier
	{
		/// <summary>
		/// Implementations decide where and how long the text is shown.
		/// </summary>
		void NotifyInformation(string text);

		void NotifyWarning(string text);

		void NotifySuccess(string text);

		void NotifyError(string text);
	}
}
